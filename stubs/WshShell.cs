// Stand-in for the Windows Script Host shell object (WScript.Shell), a COM class that exists only on
// Windows. Off Windows, Main makes this class instead; Save writes the shortcut's properties to its
// file as one Name=value line a property.
namespace IWshRuntimeLibrary
{
    using System.IO;

    public class WshShell
    {
        public WshShortcut CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    public class WshShortcut
    {
        private readonly string pathLink;

        internal WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string TargetPath { get; set; }

        public string IconLocation { get; set; }

        public string WorkingDirectory { get; set; }

        public int WindowStyle { get; set; }

        public string Description { get; set; }

        public void Save()
        {
            File.WriteAllLines(pathLink, new[]
            {
                "TargetPath=" + TargetPath,
                "IconLocation=" + IconLocation,
                "WorkingDirectory=" + WorkingDirectory,
                "WindowStyle=" + WindowStyle,
                "Description=" + Description,
            });
        }
    }
}
