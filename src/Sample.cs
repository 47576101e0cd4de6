/*
 * Copies a folder named startdazn, resolved against the current directory, into a fixed path, then
 * writes a desktop shortcut dazn.lnk to the copied executable. FolderCopy recurses through
 * subfolders and pauses for a key only at the outermost level. Main then creates the shell COM
 * object through late binding, sets and saves the shortcut, and releases both objects.
 */
namespace Sample
{
    using System;
    using System.Runtime.InteropServices;

    internal class Sample
    {
        private static void Main(string[] args)
        {
            // The shortcut is still created afterwards, even when FolderCopy reports that the
            // source is missing.
            FolderCopy("startdazn", @"C:\clich\conpass\startdazn");
            Console.WriteLine("ショートカット作成中");
            // リンク先
            var linkFolderPath = @"C:\clich\conpass\startdazn";
            // 作成先、ショートカット名
            string shortcutPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "dazn.lnk");

            // リンク先
            var srcPath = @"C:\clich\conpass\startdazn\startdazn.exe";



            // for Late Binding
            Type shell = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"))
                ?? Type.GetType("IWshRuntimeLibrary.WshShell");
            // Because the object is dynamic, CreateShortcut and the property sets resolve at run
            // time through COM, with no interop assembly referenced.
            dynamic shellActivate = Activator.CreateInstance(shell);

            // ショートカットを作る
            dynamic shellLink = shellActivate.CreateShortcut(shortcutPath);

            shellLink.TargetPath = srcPath;  // ショートカットのリンク先
            shellLink.IconLocation = linkFolderPath + "\\dazn.ico";  // 使うアイコン
            shellLink.WorkingDirectory = linkFolderPath;  // 作業用フォルダ
            shellLink.WindowStyle = 1;    // ウィンドウスタイル(1:通常、3:最大化、7:最小化)
            shellLink.Description = "ALOGIN Start dazn"; // コメント

            shellLink.Save();  // リンク先の情報をファイルに出力して確定

            // COM オブジェクトの解放
            if (Marshal.IsComObject(shellLink))
            {
                // The link is released before the shell object that created it.
                Marshal.FinalReleaseComObject(shellLink);
            }
            if (Marshal.IsComObject(shellActivate))
            {
                Marshal.FinalReleaseComObject(shellActivate);
            }

            // Keeps the console window open until a key is pressed.
            Console.ReadKey();
        }

        //フォルダをコピーする
        private static void FolderCopy(string srcPath, string destinationPath, bool waitForKey = true)
        {
            //フォルダを作成する
            if (System.IO.Directory.Exists(destinationPath))
            {
                Console.WriteLine("既に存在します");
            }
            else
            {
                // CreateDirectory also creates missing parents, such as C:\clich and conpass.
                System.IO.Directory.CreateDirectory(destinationPath);
                Console.WriteLine("フォルダを作成しました");
            }

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(srcPath);

            //コピー元のディレクトリがなければ終了
            if (!di.Exists)
            {
                // The destination folder has already been created by this point, so a missing
                // source leaves it empty.
                Console.WriteLine("ERROR:" + srcPath + " doesnt exist!");
                Console.ReadKey();
                return;
            }
            //コピー先のディレクトリ名を作る
            System.IO.DirectoryInfo[] dirs = di.GetDirectories();
            //ファイルをコピー
            System.IO.FileInfo[] files = di.GetFiles();
            foreach (System.IO.FileInfo file in files)
            {
                //ファイルをコピーし、同名の時は、上書きする
                string destFileName = System.IO.Path.Combine(destinationPath, file.Name);
                // Passing true overwrites an existing file of the same name instead of throwing.
                file.CopyTo(destFileName, true);
            }

            //サブディレクトリもコピーする
            foreach (System.IO.DirectoryInfo dir in dirs)
            {
                // For example, a subfolder img maps to C:\clich\conpass\startdazn\img, which the
                // recursive call creates.
                string destDirName = System.IO.Path.Combine(destinationPath, dir.Name);
                // Only the outermost call waits for a key, once the whole tree is copied.
                FolderCopy(dir.FullName, destDirName, false);//再帰
            }
            //キー入力待ち
            if (waitForKey)
            {
                Console.ReadKey();
            }
        }
    }
}
