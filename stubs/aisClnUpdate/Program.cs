// Stand-in for the client updater aisClnUpdate.exe: copies the unpacked files of updates/ over the program's folder.
using System;
using System.IO;

static class Program
{
    static void Main()
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        var updates = Path.Combine(dir, "updates");
        foreach (var file in Directory.GetFiles(updates, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(dir, file.Substring(updates.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
            Console.WriteLine("updated " + target);
        }
    }
}
