/*
 * Deletes old files from a cache folder at most once per wait period, and keeps a record file
 * inside that folder. The constructors create the folder and set the wait in days. FileClear reads
 * the record and uses its last clear date to decide whether to run. It then deletes files whose
 * last write date is old enough and saves the date, keep days and counts back into the record.
 * FileItem holds each file's name with the write time captured when the folder is listed.
 */
using System;
using System.IO;
using System.Collections;

using LibInit;

namespace Library {
    // キャッシュディレクトリを管理
    public class FileCache {
        // キャッシュディレクトリのパスを保持
        public string path;

        // クリア要求を受け付ける最短時間を保持
        public int wait;

        // インスタンスを初期化する
        public FileCache(string path) {
            this.path = path;
            Directory.CreateDirectory(path);
            // With a wait of 1, a clear that ran today blocks any further clear until tomorrow.
            wait = 1; // 日付単位
        }

        // インスタンスを初期化する
        public FileCache(string path, int wait) {
            this.path = path;
            Directory.CreateDirectory(path);
            this.wait = wait;
        }

        // FileClear関数のオーバーロード
        public void FileClear() {
            // A keep of 0 deletes every file last written today or earlier.
            FileClear(0);
        }

        // 指定日数以上前のファイルを削除する
        public void FileClear(int keep) {
            DateTime date = DateTime.Today;

            // ファイルの統計記録ファイルの名前を作る
            int n1 = path.LastIndexOf(Path.DirectorySeparatorChar);
            int n2 = path.LastIndexOf(Path.DirectorySeparatorChar, n1 - 1);
            string name = Path.GetFullPath(path + path.Substring(n2 + 1, n1 - n2 - 1) + ".Init");

            // 日付クリア用の統計記録ファイルを読み込む
            InitFile init = new InitFile();
            if (File.Exists(name)) {
                init.FileLoad(name);
            }

            // 記録に基づいて今日はクリアしているかを調査する
            bool okay = true;
            if (init.Exists("FileClear")) {
                DateTime oldDate = init.GetDateTime("FileClear");
                // With a wait of 1, a last clear made yesterday gives today, which is not later
                // than today, so the clear runs; a clear made today blocks it.
                if (oldDate.Date.AddDays(this.wait) > date) {
                    okay = false;
                }
            }

            // クリアの必要がある場合にクリアする
            if (okay) {
                try {
                    // 問題になりそうな箇所から例外を投げておくことに注意
                    ArrayList list = new ArrayList();
                    string[] files = Directory.GetFiles(path, "*.*");
                    for (int i = 0, j = files.Length; i < j; ++i) {
                        // The record file sits in the same folder, so it is skipped with a
                        // case-insensitive compare of the full paths.
                        if (String.Compare(Path.GetFullPath(files[i]), name, true) != 0) {
                            list.Add(new FileItem(files[i]));
                        }
                    }
                    // 古いファイルなので削除する
                    int cntTotal = 0, cntDelete = 0, cntFail = 0;
                    foreach (FileItem item in list) {
                        ++cntTotal;
                        // With a keep of 2, a file written two days ago gives today and is
                        // deleted, while one written yesterday is kept; failed deletes are only
                        // counted.
                        if (!(item.date.Date.AddDays(keep) > date)) {
                            try {
                                File.Delete(item.name);
                                ++cntDelete;
                            } catch {
                                ++cntFail;
                            }
                        }
                    }
                    // 記録を作る
                    init.TokenClear();
                    init.TokenSet("FileClear", date);
                    init.TokenSet("KeepDays", keep);
                    init.TokenSet("CountTotal", cntTotal);
                    init.TokenSet("CountDelete", cntDelete);
                    init.TokenSet("CountFail", cntFail);
                    // An exception anywhere in this block leaves the old record in place, so the
                    // next call tries the clear again.
                    init.FileSave(name);
                } catch {
                }
            }
        }

        // 一時的ファイルの管理情報
        protected class FileItem {
            // ファイル名を保持
            public string name;

            // ファイルの最終更新日を保持
            public DateTime date;

            // インスタンスを初期化する
            public FileItem() {
                name = String.Empty;
                date = DateTime.MinValue;
            }

            // インスタンスを初期化する
            public FileItem(string name) {
                this.name = name;
                this.date = File.GetLastWriteTime(name);
            }
        }
    }
}
