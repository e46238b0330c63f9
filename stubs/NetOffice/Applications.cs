// Stands in for NetOffice, which NuGet does not serve: the wrappers of the Office applications'
// objects that the add-in uses, each reaching the host object it wraps by late binding.
using System;
using System.Reflection;

namespace NetOffice
{
    /// <summary>
    /// Unlike NetOffice's COMObject, these wrappers are not IDisposable and never release the COM
    /// proxy they hold.
    /// </summary>
    public abstract class HostObject
    {
        readonly object proxy;
        protected HostObject(object proxy) { this.proxy = proxy; }

        protected static object Invoke(object target, string name, BindingFlags flags, params object[] args)
        {
            return target.GetType().InvokeMember(name, flags, null, target, args);
        }

        protected object Get(string name) => Invoke(proxy, name, BindingFlags.GetProperty);
        protected object Call(string name, params object[] args) => Invoke(proxy, name, BindingFlags.InvokeMethod, args);
    }

    // A workbook, document or presentation; an unsaved one has an empty Path.
    public abstract class HostFile : HostObject
    {
        protected HostFile(object proxy) : base(proxy) { }
        public string Path => (string)Get("Path");
        public string Name => (string)Get("Name");
    }
}

namespace NetOffice.ExcelApi
{
    public class Application : HostObject
    {
        public Application(object parent, object proxy) : base(proxy) { }
        /// <summary>
        /// A missing workbook is wrapped here as a Workbook around null, while NetOffice gives
        /// null.
        /// </summary>
        public Workbook ActiveWorkbook => new Workbook(Get("ActiveWorkbook"));
        public string Name => (string)Get("Name");
    }

    public class Workbook : HostFile { public Workbook(object proxy) : base(proxy) { } }
}

namespace NetOffice.WordApi
{
    public class Application : HostObject
    {
        public Application(object parent, object proxy) : base(proxy) { }
        public Document ActiveDocument => new Document(Get("ActiveDocument"));
    }

    public class Document : HostFile { public Document(object proxy) : base(proxy) { } }
}

namespace NetOffice.PowerPointApi
{
    public class Application : HostObject
    {
        public Application(object parent, object proxy) : base(proxy) { }
        public Presentation ActivePresentation => new Presentation(Get("ActivePresentation"));
    }

    public class Presentation : HostFile { public Presentation(object proxy) : base(proxy) { } }
}

namespace NetOffice.OutlookApi
{
    public class Application : HostObject
    {
        public Application(object parent, object proxy) : base(proxy) { }
        public Inspector ActiveInspector() => Call("ActiveInspector") is object proxy ? new Inspector(proxy) : null;
        public Explorer ActiveExplorer() => new Explorer(Call("ActiveExplorer"));

        // A MailItem when the item is a mail (its Class is olMail, 43), else the item as it is.
        internal static object Item(object item) => Equals(Invoke(item, "Class", BindingFlags.GetProperty), 43) ? new MailItem(item) : item;
    }

    public class Inspector : HostObject
    {
        public Inspector(object proxy) : base(proxy) { }
        public object CurrentItem => Application.Item(Get("CurrentItem"));
    }

    public class Explorer : HostObject
    {
        public Explorer(object proxy) : base(proxy) { }
        public Selection Selection => new Selection(Get("Selection"));
    }

    public class Selection : HostObject
    {
        public Selection(object proxy) : base(proxy) { }
        public object this[int index] => Application.Item(Call("Item", index));
    }

    public class MailItem : HostObject
    {
        public MailItem(object proxy) : base(proxy) { }
        public string Subject => (string)Get("Subject");
        public DateTime CreationTime => (DateTime)Get("CreationTime");
        public void SaveAs(string path) => Call("SaveAs", path);
    }
}
