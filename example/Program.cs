/*
 * Takes a gate, build and day count from the command line, writes a line into a temporary file
 * named by FileTemp and prints its name, clears the gate and build cache with that count, prints
 * its Cache.Init record and then clears the temporary files.
 */
using System;
using System.IO;

using Library;
using LibWorkPath;

namespace Example {
    // ライブラリの使い方を示す
    public class Program {
        // GATE BUILD KEEP を受け取って実行する
        public static void Main(string[] args) {
            string gate = args[0];
            string build = args[1];
            // Fewer than three arguments or a non-numeric count throws here, before anything is
            // written.
            int keep = int.Parse(args[2]);

            // 一時的ファイルの名前を得て書き込む
            FileTemp temp = new FileTemp(gate, build);
            string name = temp.GetFileName();
            File.WriteAllText(name, "FileTemp" + Environment.NewLine);
            Console.WriteLine(name);

            // キャッシュをクリアして統計記録ファイルを表示する
            string folder = WorkPath.FolderBuild(WorkPathType.Cache, gate, build);
            FileCache cache = new FileCache(folder);
            cache.FileClear(keep);
            // FolderBuild ends the path with a separator, so concatenation names a file inside the
            // folder.
            Console.Write(File.ReadAllText(folder + "Cache.Init"));

            // 一時的ファイルを削除する
            temp.FileClear();
        }
    }
}
