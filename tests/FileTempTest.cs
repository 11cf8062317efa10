/*
 * Checks FileTemp for a random gate. Its path is the Temp subfolder of the Cache work folder and
 * exists at once. GetFileName hands out rising ~N.TMP names, creates each file and skips a name
 * taken by a folder. FileClear removes the files, and eight threads sharing the path get 160
 * distinct files.
 */
using System;
using System.IO;
using System.Threading;

using Library;
using LibWorkPath;
using Xunit;

namespace Library.Tests {
    // FileTempの試験
    public class FileTempTest {
        // ゲートとビルドの一時フォルダで名前を確保して削除する
        [Fact]
        public void GateBuildNamesAndClear() {
            string gate = "Gate" + Guid.NewGuid().ToString("N");
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            try {
                FileTemp temp = new FileTemp(gate, "Build");
                string path = temp.GetPath();
                // FolderBuild already ends with a separator, so Temp is appended directly.
                Assert.Equal(WorkPath.FolderBuild(WorkPathType.Cache, gate, "Build") + "Temp" +
                    Path.DirectorySeparatorChar, path);
                Assert.StartsWith(Path.Combine(local, gate) + Path.DirectorySeparatorChar, path);
                Assert.True(Directory.Exists(path));

                Assert.Equal(path + "~0.TMP", temp.GetFileName());
                Assert.Equal(path + "~1.TMP", temp.GetFileName());
                Assert.True(File.Exists(path + "~0.TMP"));
                Assert.True(File.Exists(path + "~1.TMP"));

                // 確保できない名前は飛ばす
                Directory.CreateDirectory(path + "~2.TMP");
                Assert.Equal(path + "~3.TMP", temp.GetFileName());

                temp.FileClear();
                Assert.Empty(Directory.GetFiles(path));

                // 同時に求めた名前は重ならない
                Thread[] threads = new Thread[8];
                // The barrier releases all eight threads together, so their GetFileName calls
                // overlap.
                Barrier barrier = new Barrier(threads.Length);
                for (int i = 0; i < threads.Length; ++i) {
                    threads[i] = new Thread(() => {
                        barrier.SignalAndWait();
                        for (int j = 0; j < 20; ++j) {
                            new FileTemp(path).GetFileName();
                        }
                    });
                    threads[i].Start();
                }
                for (int i = 0; i < threads.Length; ++i) {
                    threads[i].Join();
                }
                // 8 threads times 20 calls gives 160; any name handed out twice would leave fewer
                // files.
                Assert.Equal(threads.Length * 20, Directory.GetFiles(path).Length);
            } finally {
                // Removes the whole gate folder under local application data, not just Temp.
                Directory.Delete(Path.Combine(local, gate), true);
            }
        }
    }
}
