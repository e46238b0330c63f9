using System.Runtime.InteropServices;
using System.IO;
using NetOffice.ExcelApi;

namespace GDrive.Explorer.MSOfficeAddIn.Clients
{
    class ExcelClient:BaseClient
    {
        Application app;
        public ExcelClient()
        {
            // Binds to the running Excel instance; throws when Excel is not active.
            app = new Application(null, Marshal.GetActiveObject("Excel.Application"));
        }

        public override string ActiveDocument
        {
            get
            {
                // An unsaved workbook has an empty Path, so the result is not an existing file and
                // the user is asked to save.
                return Path.Combine(app.ActiveWorkbook.Path,
                       app.ActiveWorkbook.Name);
            }
        }
    }
}
