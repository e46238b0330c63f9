// Stands in for Office and for COM, which this machine does not have:
//   mono OfficeHost.exe <word|excel|powerpoint|outlook> <document path | mail subject> [<application> <document>]...
// runs each application given with one open document (or, for outlook, a mail), registers it in
// a stand-in for COM's running-object table, and loads and clicks the add-in in the first as Office does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using HarmonyLib;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Tools;
using NetOffice.Tools;

namespace OfficeHost
{
    public class Document
    {
        public string Path { get; set; }
        public string Name { get; set; }
    }

    public class Mail
    {
        public int Class => 43; // olMail
        public string Subject { get; set; }
        public DateTime CreationTime { get; } = DateTime.Now;
        public void SaveAs(string path) => File.WriteAllText(path, "Subject: " + Subject + "\r\n\r\n");
    }

    public class Inspector
    {
        public object CurrentItem { get; set; }
    }

    // A running Office application; ToString gives the name that Office's object has in .NET.
    public abstract class App
    {
        readonly string typeName;
        public readonly string[] RibbonIds;
        public object Open;
        public string Window;

        protected App(string typeName, params string[] ribbonIds)
        {
            this.typeName = typeName;
            RibbonIds = ribbonIds;
        }

        public string Name => "Microsoft " + GetType().Name;

        public RegisterIn Product => (RegisterIn)Enum.Parse(typeof(RegisterIn), GetType().Name);
        public override string ToString() => typeName;
    }

    public class Word : App
    {
        public Word() : base("Microsoft.Office.Interop.Word.ApplicationClass", "Microsoft.Word.Document") { }
        public object ActiveDocument => Open;
    }

    public class Excel : App
    {
        public Excel() : base("System.__ComObject", "Microsoft.Excel.Workbook") { }
        public object ActiveWorkbook => Open;
    }

    public class PowerPoint : App
    {
        public PowerPoint() : base("System.__ComObject", "Microsoft.PowerPoint.Presentation") { }
        public object ActivePresentation => Open;
    }

    public class Outlook : App
    {
        public Outlook() : base("Microsoft.Office.Interop.Outlook.ApplicationClass", "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Read") { }

        // The mail is selected in the main window (the application here), then opened in its own.
        public Inspector ActiveInspector() => Window.EndsWith(".Read") ? new Inspector { CurrentItem = Open } : null;
        public Outlook ActiveExplorer() => this;
        public Outlook Selection => this;
        public object Item(int index) => new[] { Open }[index - 1];
    }

    class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
    }

    // COM's running-object table, which Mono lacks: Marshal.GetActiveObject answers from it.
    [HarmonyPatch(typeof(Marshal), nameof(Marshal.GetActiveObject))]
    static class RunningObjectTable
    {
        public static readonly Dictionary<string, object> Running = new Dictionary<string, object>();

        static bool Prefix(string progID, ref object __result)
        {
            if (!Running.TryGetValue(progID, out __result))
            {
                throw new COMException("Operation unavailable", unchecked((int)0x800401E3)); // MK_E_UNAVAILABLE
            }
            return false;
        }
    }

    static class Program
    {
        const string AddInProgId = "GDrive Explorer MSOffice AddIn.Addin";

        static void Main(string[] args)
        {
            new Harmony("OfficeHost").PatchAll();
            App app = null;
            for (int i = args.Length - 2; i >= 0; i -= 2) // the first is the host; the others run beside it
            {
                app = (App)Activator.CreateInstance(Type.GetType("OfficeHost." + args[i], true, true));
                string file = app is Outlook ? null : Path.GetFullPath(args[i + 1]);
                app.Open = file == null ? (object)new Mail { Subject = args[i + 1] }
                    : new Document { Path = File.Exists(file) ? Path.GetDirectoryName(file) : "", Name = Path.GetFileName(file) };
                RunningObjectTable.Running[app.Product + ".Application"] = app;
            }

            Type type = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GDrive.Explorer.MSOfficeAddIn.dll"))
                .GetTypes().Single(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == AddInProgId);
            if (!type.GetCustomAttribute<MultiRegisterAttribute>().Products.Contains(app.Product))
            {
                return;
            }
            var addin = (COMAddin)Activator.CreateInstance(type);
            IDTExtensibility2 extensibility = addin;
            Array custom = new object[0];
            extensibility.OnConnection(app, ext_ConnectMode.ext_cm_Startup, addin, ref custom);
            extensibility.OnStartupComplete(ref custom);
            foreach (string ribbonId in app.RibbonIds)
            foreach (var button in XDocument.Parse(addin.GetCustomUI(app.Window = ribbonId)).Descendants().Where(e => e.Name.LocalName == "button"))
            {
                var control = new RibbonControl { Id = (string)button.Attribute("id") };
                type.GetMethod((string)button.Attribute("onAction")).Invoke(addin, new object[] { control });
                Console.WriteLine(app.Product + ": pressed " + control.Id);
            }
            extensibility.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
