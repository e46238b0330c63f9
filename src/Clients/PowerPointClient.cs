/*
 * Attaches to the running PowerPoint instance and gives the active presentation's full path, built
 * from its folder and file name. GetActiveObject throws when PowerPoint is not running.
 */
using System.IO;
using System.Runtime.InteropServices;
using NetOffice.PowerPointApi;

namespace GDrive.Explorer.MSOfficeAddIn.Clients
{
    class PowerPointClient:BaseClient
    {
        Application app;
        public PowerPointClient()
        {
            app = new Application(null, Marshal.GetActiveObject("PowerPoint.Application"));
        }

        public override string ActiveDocument
        {
            get
            {
                return Path.Combine(app.ActivePresentation.Path,
                       app.ActivePresentation.Name);
            }
        }
    }
}
