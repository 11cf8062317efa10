/*
 * Builds per-gate, per-build work folder paths under the user's local application data folder.
 */
using System;
using System.IO;

namespace LibWorkPath {
    // 作業フォルダの種類
    public enum WorkPathType {
        // キャッシュ用のフォルダ
        Cache
    }

    // 作業フォルダのパスを作る
    public static class WorkPath {
        // ゲートとビルドの作業フォルダを区切り文字付きで返す
        public static string FolderBuild(WorkPathType type, string gate, string build) {
            string root = Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create);
            // Gate G, build B and type Cache give root/G/B/Cache/ with a trailing separator; only
            // the root is created here.
            return Path.Combine(root, gate, build, type.ToString()) + Path.DirectorySeparatorChar;
        }
    }
}
