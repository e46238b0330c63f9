using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace GDrive.Explorer.MSOfficeAddIn.Tests
{
    // Runs the add-in in OfficeHost with MyGDrive registered in the ordinary form "<program>" "%1",
    // from a folder whose path has a space. The tests share the user's registry: they stay in this
    // one class, whose tests xunit runs one at a time, and each puts back the verb it found.
    public class SendTests : IDisposable
    {
        const string Verb = @"SOFTWARE\Classes\*\shell\MyGDrive";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Field initializers run before the constructor body, so this reads the verb before
        /// Register replaces it; null when absent, and Dispose then deletes the verb.
        /// </summary>
        readonly string saved = (string)Registry.CurrentUser.OpenSubKey(Verb + @"\command")?.GetValue(null);
        /// <summary>
        /// The space in "My Drive" makes the registered program path need its quotes.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "My Drive " + Guid.NewGuid())).FullName;
        readonly string program;

        public SendTests()
        {
            program = Path.Combine(folder, "MyGDrive.exe");
            File.Copy(Path.Combine(Bin, "MyGDrive.exe"), program);
            Register("\"" + program + "\" \"%1\"");
        }

        public void Dispose()
        {
            Register(saved);
            Directory.Delete(folder, true);
        }

        static void Register(string command)
        {
            // Clears the whole tree first so no stale subkey outlives the test; false keeps a
            // missing key from throwing.
            Registry.CurrentUser.DeleteSubKeyTree(Verb, false);
            if (command != null)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(Verb + @"\command")) key.SetValue(null, command);
            }
        }

        string SavedDocument(string name)
        {
            string document = Path.Combine(folder, name);
            File.WriteAllText(document, "content of " + name);
            return document;
        }

        // Runs OfficeHost with no display; returns the file that arrives in a new MyGDrive folder
        // within five seconds, or null.
        string Send(params string[] args)
        {
            string drive = Path.Combine(folder, Guid.NewGuid().ToString());
            // Each argument is quoted, so an empty subject still arrives as an argument;
            // UseShellExecute must be false for EnvironmentVariables to apply.
            var start = new ProcessStartInfo(Path.Combine(Bin, "OfficeHost.exe"), string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false };
            start.EnvironmentVariables.Remove("DISPLAY");
            // A fresh folder for each send, so SingleOrDefault sees only this send's file and
            // throws if two arrive.
            start.EnvironmentVariables["MYGDRIVE_DIR"] = drive;
            // TMPDIR points into the test folder, which Dispose deletes.
            start.EnvironmentVariables["TMPDIR"] = folder;
            using (var host = Process.Start(start))
            {
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
            }
            // Polls every 100 ms, since the file may arrive after the host has exited.
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 5000; Thread.Sleep(100))
            {
                string file = Directory.Exists(drive) ? Directory.GetFiles(drive).SingleOrDefault() : null;
                if (file != null) return file;
            }
            return null;
        }

        [Theory]
        [InlineData("word", "report.docx", "excel")]
        [InlineData("excel", "book.xlsx", "powerpoint")]
        [InlineData("powerpoint", "deck.pptx", "excel")]
        public void SendsTheHostsActiveSavedDocument(string application, string name, string beside)
        {
            string document = SavedDocument(name);
            // A second application with another document runs beside, so sending its file fails
            // the name check.
            string sent = Send(application, document, beside, SavedDocument("other"));
            Assert.Equal(name, Path.GetFileName(sent));
            Assert.Equal(File.ReadAllBytes(document), File.ReadAllBytes(sent));
        }

        [Fact]
        public void SendsTheOpenMailSavedAsMsg()
        {
            Assert.Equal("Q3 plan.msg", Path.GetFileName(Send("outlook", "Q3 plan")));
        }

        [Fact]
        public void NamesTheMailFileFromItsSubject()
        {
            // "Re: Q3/Q4 plan..." gives "Re  Q3Q4 plan": the colon becomes a space, the slash and
            // trailing dots go.
            Assert.Equal("Re  Q3Q4 plan.msg", Path.GetFileName(Send("outlook", "Re: Q3/Q4 plan...")));
            // One second back, since the name's timestamp has whole seconds only.
            DateTime before = DateTime.Now.AddSeconds(-1);
            string name = Path.GetFileName(Send("outlook", ""));
            Assert.InRange(DateTime.ParseExact(name, "'No Subject - 'yyyyMMddHHmmss'.msg'", null), before, DateTime.Now);
        }

        [Fact]
        public void SendsNothingWithoutAVerbWhoseQuotedPercentOneFollowsTheProgram()
        {
            string document = SavedDocument("report.docx");
            // No verb, an unquoted form, and a quoted %1 placed before the program must each send
            // nothing.
            Register(null);
            Assert.Null(Send("word", document));
            Register(program + " %1");
            Assert.Null(Send("word", document));
            Register("\"%1\" \"" + program + "\"");
            Assert.Null(Send("word", document));
        }
    }
}
