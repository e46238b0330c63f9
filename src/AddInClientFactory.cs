/*
 * Picks and builds the client object for the Office host the add-in runs in, and runs an external
 * command on a file. The constructor stores the host's application object and its ToString text,
 * which serves as the lookup key. Each read of CurrentClient looks that key up in a fixed table
 * and creates a new client instance, so every read returns a fresh client. ExecuteVerb takes a
 * command line holding a quoted %1 and starts its program part with the file as the argument.
 */
using System;
using System.Collections.Generic;
using NetOffice.ExcelApi;
using System.Windows.Forms;

namespace GDrive.Explorer.MSOfficeAddIn
{
    public class AddInClientFactory
    {
        string currentModule;
        Object currentModuleApplication;
        internal AddInClientFactory(Object application)
        {
            currentModule = application.ToString();
            currentModuleApplication = application;
        }

        internal IAddInClient CurrentClient
        {
            get
            {
                IAddInClient client = null;
                Type clientType = null;
                // An unknown key leaves client null, which ProcessCommand then ignores.
                if (clientDictionary.TryGetValue(currentModule,out clientType))
                {
                    if (clientType != null)
                    {
                        client = Activator.CreateInstance(clientType) as IAddInClient;
                    }
                    else
                    {
                        try
                        {
                            // Excel and PowerPoint share one key, so the host's name tells them apart;
                            // PowerPoint is used when that fails.
                            client = Activator.CreateInstance(new NetOffice.ExcelApi.Application(null, currentModuleApplication).Name == "Microsoft Excel" ? typeof(Clients.ExcelClient) : typeof(Clients.PowerPointClient)) as IAddInClient;
                        }
                        catch 
                        {
                            client = Activator.CreateInstance(typeof(Clients.PowerPointClient)) as IAddInClient;
                        }
                    }
                }

                return client;
            }
        }


        /// <summary>
        /// A null type marks a key that more than one host can give, so CurrentClient has to work
        /// out the host at run time.
        /// </summary>
        static IDictionary<string, Type> clientDictionary = new Dictionary<string, Type>() { 
            { "Microsoft.Office.Interop.Word.ApplicationClass", typeof(Clients.WordClient) }, 
            { "System.__ComObject", null }, //For excel as well as powerpoint
            { "Microsoft.Office.Interop.Outlook.ApplicationClass", typeof(Clients.OutlookClient) } 
        };

        internal void ExecuteVerb(string command, string file)
        {

            int startindex;
            // The index must be above zero, so a command without the quoted %1, or one starting
            // with it, runs nothing. For "app.exe" "%1", the text before the match is trimmed of
            // quotes and spaces to app.exe, and the file is passed in quotes as its one argument.
            if ((startindex = command.IndexOf("\"%1\"")) > 0)
            {
                //Remove " and %1 and add file name
                System.Diagnostics.Process.Start(command.Substring(0, startindex).Trim('"', ' '), "\"" + file + "\"");
            }
        }

        internal void DisposeImage(string verb)
        {
        }

    }
}
