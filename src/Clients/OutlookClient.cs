using System;
using System.IO;
using System.Linq;
using NetOffice.OutlookApi;
using System.Runtime.InteropServices;

namespace GDrive.Explorer.MSOfficeAddIn.Clients
{
    class OutlookClient:BaseClient
    {
        Application app;
        public OutlookClient()
        {
            // Attaches to the already running Outlook instance; throws if none is registered as
            // active.
            app = new Application(null, Marshal.GetActiveObject("Outlook.Application"));
        }

        public override string ActiveDocument
        {
            get
            {
                // The open item, else the first one selected in the main window; the cast gives null
                // when it is not a mail, and the next line then throws; OnAction shows that as an error box.
                MailItem mail = (app.ActiveInspector()?.CurrentItem ?? app.ActiveExplorer().Selection[1]) as MailItem;
                // An empty subject still yields a usable file name by stamping the creation time
                // down to the second.
                string mailSubject = string.IsNullOrEmpty(mail.Subject) ? ("No Subject - " + mail.CreationTime.ToString("yyyyMMddHHmmss")) : mail.Subject;

                //removed invalid file name characters from mail subject
                char[] invalidChars = Path.GetInvalidFileNameChars();
                foreach (char chr in invalidChars)
                {
                    mailSubject = mailSubject.Replace(chr.ToString(), string.Empty);
                }

                //create file in temp folder
                string tempFile = Path.Combine(Path.GetTempPath(), mailSubject.Replace(':', ' ').TrimEnd('.') + ".msg");
                mail.SaveAs(tempFile);
                return tempFile;
            }
        }
    }
}
