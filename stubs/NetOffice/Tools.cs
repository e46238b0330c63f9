// Stands in for NetOffice, which NuGet does not serve: the attributes, events and base class of
// an Office add-in that the add-in uses, and the side of it that Office calls.
using System;
using System.IO;
using NetOffice.Tools;

namespace NetOffice.Tools
{
    public enum ext_ConnectMode { ext_cm_AfterStartup, ext_cm_Startup, ext_cm_External, ext_cm_CommandLine, ext_cm_Solution, ext_cm_UISetup }
    public enum ext_DisconnectMode { ext_dm_HostShutdown, ext_dm_UserClosed, ext_dm_UISetupComplete, ext_dm_SolutionClosed }

    public delegate void OnConnectionEventHandler(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
    public delegate void OnStartupCompleteEventHandler(ref Array custom);
    public delegate void OnDisconnectionEventHandler(ext_DisconnectMode RemoveMode, ref Array custom);

    // What Office calls of an add-in as it loads and unloads it.
    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
    }

    public class COMAddinAttribute : Attribute
    {
        /// <summary>
        /// Keeps none of its arguments, unlike NetOffice's attribute, which exposes them as Name,
        /// Description and LoadBehavior.
        /// </summary>
        public COMAddinAttribute(string name, string description, int loadBehavior) { }
    }

    public class CustomUIAttribute : Attribute
    {
        public CustomUIAttribute(string resourceName) { ResourceName = resourceName; }
        public string ResourceName { get; }
    }
}

namespace NetOffice.OfficeApi
{
    public interface IRibbonControl
    {
        string Id { get; }
    }
}

namespace NetOffice.OfficeApi.Tools
{
    public enum RegisterIn { Excel, Word, Outlook, PowerPoint }

    public class MultiRegisterAttribute : Attribute
    {
        public MultiRegisterAttribute(params RegisterIn[] products) { Products = products; }
        public RegisterIn[] Products { get; }
    }

    public class COMAddin : IDTExtensibility2
    {
        public event OnConnectionEventHandler OnConnection;
        public event OnStartupCompleteEventHandler OnStartupComplete;
        public event OnDisconnectionEventHandler OnDisconnection;

        void IDTExtensibility2.OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            OnConnection?.Invoke(Application, ConnectMode, AddInInst, ref custom);
        }

        void IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
            OnStartupComplete?.Invoke(ref custom);
        }

        void IDTExtensibility2.OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            OnDisconnection?.Invoke(RemoveMode, ref custom);
        }

        // The ribbon that Office asks for: the embedded resource that the add-in's [CustomUI] names.
        public string GetCustomUI(string RibbonID)
        {
            Type type = GetType();
            var customUI = (CustomUIAttribute)Attribute.GetCustomAttribute(type, typeof(CustomUIAttribute));
            using (var reader = new StreamReader(type.Assembly.GetManifestResourceStream(customUI.ResourceName)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
