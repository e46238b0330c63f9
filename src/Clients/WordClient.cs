/*
 * Attaches to the running Word instance and gives the active document's full path, built from its
 * folder and file name. GetActiveObject throws when Word is not running.
 */
using System.Runtime.InteropServices;
using System.IO;
using NetOffice.WordApi;

namespace GDrive.Explorer.MSOfficeAddIn.Clients
{
    class WordClient:BaseClient
    {
        Application app;

        public WordClient()
        {
            app = new Application(null, Marshal.GetActiveObject("Word.Application"));
        }

        public override string ActiveDocument
        {
            get
            {
                return Path.Combine(app.ActiveDocument.Path,
                       app.ActiveDocument.Name);
            }
        }

        
    }
}
