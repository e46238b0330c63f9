using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GDrive.Explorer.MSOfficeAddIn.Tests
{
    public class AddinTests
    {
        [Fact]
        public void RibbonHoldsTheButtonThatOnActionHandles()
        {
            var ribbon = XDocument.Parse(new Addin().GetCustomUI("Microsoft.Word.Document"));
            // Single fails if the ribbon holds no button or more than one.
            var button = ribbon.Descendants().Single(e => e.Name.LocalName == "button");
            Assert.Equal("customButton1", (string)button.Attribute("id"));
            Assert.Equal("OnAction", (string)button.Attribute("onAction"));
        }
    }
}
