using System;
using System.IO;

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
            } finally {
                Directory.Delete(Path.Combine(local, gate), true);
            }
        }
    }
}
