/*
 * A COM add-in registered for Excel, Word, Outlook and PowerPoint that adds a ribbon button in
 * each host and sends the current document to an external command. On connection it builds an
 * AddInClientFactory from the host's application object, and OnAction relies on that having
 * happened. A button click takes a new client from the factory and asks it for the active
 * document's path. When that file exists, the command read from the current user's registry is run
 * on it. Any exception raised during the click is caught and shown in a message box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NetOffice.OfficeApi;
using NetOffice.Tools;

namespace GDrive.Explorer.MSOfficeAddIn
{
	[GuidAttribute("AF80D26B-66CE-4DC0-B67F-EBD52D46DE5E")]
	[ProgId("GDrive Explorer MSOffice AddIn.Addin")]
	[COMAddin("GDrive.Explorer.MSOfficeAddIn", "MSOffice AddIns for GDrive Explorer", 3)]
	[CustomUI("GDrive.Explorer.MSOfficeAddIn.RibbonUI.xml")]
    [NetOffice.OfficeApi.Tools.MultiRegister(NetOffice.OfficeApi.Tools.RegisterIn.Excel, NetOffice.OfficeApi.Tools.RegisterIn.Word, NetOffice.OfficeApi.Tools.RegisterIn.Outlook, NetOffice.OfficeApi.Tools.RegisterIn.PowerPoint)]
	public class Addin : global::NetOffice.OfficeApi.Tools.COMAddin
	{
        AddInClientFactory currentFactory;
        string command;
		public Addin() :
			base()
		{
            this.OnStartupComplete += new NetOffice.Tools.OnStartupCompleteEventHandler(Addin_OnStartupComplete);
            this.OnConnection += new NetOffice.Tools.OnConnectionEventHandler(Addin_OnConnection);
            this.OnDisconnection += new NetOffice.Tools.OnDisconnectionEventHandler(Addin_OnDisconnection);
		}
        void Addin_OnConnection(object Application, global::NetOffice.Tools.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            currentFactory = new AddInClientFactory(Application);
        }

        void Addin_OnStartupComplete(ref Array custom)
        {
        }

        void Addin_OnDisconnection(global::NetOffice.Tools.ext_DisconnectMode RemoveMode, ref Array custom)
        {
        }

        public void OnAction(global::NetOffice.OfficeApi.IRibbonControl control)
        {
            string errorMessage;

            try
            {
                switch (control.Id)
                {
                    case "customButton1":
                        ProcessCommand(currentFactory.CurrentClient);
                        break;
                    default:
                        MessageBox.Show("Unkown Control Id: " + control.Id);
                        break;
                }


            }
            catch (Exception ex)
            {
                // {1} is the newline, so the message reads as a blank line, then Details:, then a
                // blank line, then the exception text.
                errorMessage = string.Format("{1}{1}Details:{1}{1}{0}", ex.Message, Environment.NewLine);
                MessageBox.Show("An error occured in OnAction: " + errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void ProcessCommand(IAddInClient client)
        {
            // If there is no client for an unknown host, or the command is empty, nothing happens
            // and no message is shown.
            if (client != null && !string.IsNullOrEmpty(Command))
            {
                string activeDocPath = client.ActiveDocument;

                // A document that has never been saved has no file on disk, so it fails this check
                // and the user is asked to save it.
                if (System.IO.File.Exists(activeDocPath))
                {
                    currentFactory.ExecuteVerb(Command, activeDocPath);
                }
                else
                {
                    MessageBox.Show("Please save the document");
                }
            }
        }

        private string Command
        {
            get
            {
                // The command is read once and cached. The empty string marks a missing key, so
                // the registry is not read again and ProcessCommand skips the action.
                if (command == null)
                {
                    command = "";
                    using (var registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\*\shell\MyGDrive\command"))
                    if (registryKey != null)
                    {
                        // GetValue(null) reads the key's default value, which is the command line
                        // that ExecuteVerb parses.
                        command = registryKey.GetValue(null).ToString();
                    }
                }
                return command;
            }
        }
	}
}
