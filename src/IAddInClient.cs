/*
 * Contract for host clients: ActiveDocument gives the path of the host's current document.
 */
using System.Windows.Forms;

namespace GDrive.Explorer.MSOfficeAddIn
{
    interface IAddInClient
    {
        string ActiveDocument { get; }
    }
}
