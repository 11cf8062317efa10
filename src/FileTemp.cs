/*
 * Manages a temporary folder: the constructors create it, FileClear empties it, and GetFileName
 * claims a free file name in it by creating an empty .TMP file. Paths are built by plain
 * concatenation, so the folder path needs a trailing separator.
 */
using System;
using System.IO;

using LibWorkPath;

namespace Library {
    public class FileTemp {
        // パスを保持
        public string path;

        // インスタンスを初期化する
        public FileTemp(string gate, string build) {
            path = WorkPath.FolderBuild(WorkPathType.Cache, gate, build) + "Temp" +
                Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
        }

        // インスタンスを初期化する
        public FileTemp(string path) {
            this.path = path;
            Directory.CreateDirectory(path);
        }

        // 一時的ファイルを削除する
        public void FileClear() {
            // Only files directly inside the folder are removed, and any file that cannot be
            // deleted is skipped without notice.
            string[] files = Directory.GetFiles(path, "*.*");
            for (int i = 0, j = files.Length; i < j; ++i) {
                try {
                    File.Delete(files[i]);
                } catch {
                }
            }
        }

        // パスを返す
        public string GetPath() {
            return path;
        }

        // ファイル名を返す
        public string GetFileName() {
            string res = String.Empty;

            string[] files = Directory.GetFiles(path, "*.*");
            for (int i = 0; i < int.MaxValue; ++i) {
                // 使う名前を決める
                string name = "~" + i.ToString("X");
                // 名前が使われていないか調べる
                bool flag = false;
                for (int j = files.Length, k = 0; k < j; ++k) {
                    string temp = Path.GetFileNameWithoutExtension(files[k]);
                    // A prefix match counts as taken: with ~0.TMP and ~1A.TMP present, ~0 and ~1
                    // are both taken and ~2.TMP is returned.
                    if (temp.StartsWith(name)) {
                        flag = true;
                        break;
                    }
                }
                if (!flag) {
                    res = path + name + ".TMP";
                    // 見つかった名前を使うファイルを先に作っておく
                    try {
                        // The file is created at once to claim the name. If the name is already
                        // taken, the next number is tried; any other failure ends the search.
                        FileStream stream =
                            new FileStream(res, FileMode.CreateNew, FileAccess.Write);
                        stream.Close();
                    } catch {
                        if (Path.Exists(res)) {
                            continue;
                        }
                        res = String.Empty;
                    }
                    break;
                }
            }

            // An empty string means no file could be created, so callers must check for it.
            return res;
        }
    }
}
