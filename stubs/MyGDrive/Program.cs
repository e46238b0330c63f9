// Stands in for the program behind the MyGDrive shell verb, which uploads a file to the user's
// drive (a sign-in service, not rebuilt here): "--install" registers the verb as its installer
// would, and a file handed to it is copied into the folder that stands for the drive.
using System;
using System.IO;
using Microsoft.Win32;

static class Program
{
    static void Main(string[] args)
    {
        if (args[0] == "--install")
        {
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Classes\*\shell\MyGDrive\command")
                .SetValue(null, "\"" + typeof(Program).Assembly.Location + "\" \"%1\"");
            return;
        }
        string drive = Environment.GetEnvironmentVariable("MYGDRIVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "MyGDrive");
        Directory.CreateDirectory(drive);
        string copy = Path.Combine(drive, Path.GetFileName(args[0]));
        File.Copy(args[0], copy, true);
        Console.WriteLine("MyGDrive: uploaded " + args[0] + " to " + copy);
    }
}
