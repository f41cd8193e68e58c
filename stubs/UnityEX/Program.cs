// Stand-in for UnityEX.exe, the asset import tool that a real translation archive carries into the game's
// _Data folder. Only what INSTALL_SHAREDASSETS_CMD in MainWindow.xaml.cs calls: `import "<file>"`, run in the
// _Data folder, puts the translated copy that the archive left at Unity_Assets_Files\<file> in place of <file>.
using System;
using System.IO;

namespace UnityEX
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "import")
            {
                File.Copy(Path.Combine("Unity_Assets_Files", args[1]), args[1], true);
                return 0;
            }

            Console.WriteLine("Usage: UnityEX.exe import \"<file>\"  (run in the game's _Data folder)");
            return 1;
        }
    }
}
