/*
 * Default client whose ActiveDocument is null until a host client overrides it.
 */
using System.Windows.Forms;

namespace GDrive.Explorer.MSOfficeAddIn.Clients
{
    abstract class BaseClient : IAddInClient
    {
        public virtual string ActiveDocument
        {
            get
            {
                return null;
            }
        }
    }
}
