/*
 * Checks FileCache.FileClear on a random folder under the temp directory. Keeping three days
 * deletes only the five-day-old file and writes counts to Store.Init. A second call the same day
 * deletes nothing. A relative path with zero days deletes every other file and leaves the record.
 */
using System;
using System.IO;

using Library;
using Xunit;

namespace Library.Tests {
    // FileCacheの試験
    public class FileCacheTest {
        // 古いファイルを削除して統計記録ファイルを残す
        [Fact]
        public void FileClearKeepsRecord() {
            string root = Path.Combine(Path.GetTempPath(), "Cache" + Guid.NewGuid().ToString("N"));
            string path = Path.Combine(root, "Store") + Path.DirectorySeparatorChar;
            // The record is expected to be named after the folder's last part, here Store.
            string record = path + "Store.Init";
            try {
                Directory.CreateDirectory(path);
                File.WriteAllText(path + "a.txt", "a");
                File.WriteAllText(path + "b.txt", "b");
                File.WriteAllText(path + "c.txt", "c");
                File.SetLastWriteTime(path + "b.txt", DateTime.Now.AddDays(-2));
                File.SetLastWriteTime(path + "c.txt", DateTime.Now.AddDays(-5));

                // 指定日数以上前のファイルだけを削除する
                new FileCache(path).FileClear(3);
                Assert.True(File.Exists(path + "a.txt"));
                Assert.True(File.Exists(path + "b.txt"));
                Assert.False(File.Exists(path + "c.txt"));
                string[] lines = File.ReadAllLines(record);
                Assert.Contains("CountTotal=3", lines);
                Assert.Contains("CountDelete=1", lines);

                // 今日はクリア済みなので何も削除しない
                new FileCache(path).FileClear();
                // Two files and the record remain, so three files show that nothing was deleted.
                Assert.Equal(3, Directory.GetFiles(path).Length);

                // 相対パスでも統計記録ファイルを数えずに残す
                string relative = Path.GetRelativePath(Directory.GetCurrentDirectory(), path);
                Assert.False(Path.IsPathRooted(relative));
                new FileCache(relative, 0).FileClear();
                Assert.Equal(new string[] { record }, Directory.GetFiles(path));
                lines = File.ReadAllLines(record);
                // Only the two remaining data files are counted, so the record itself is left out
                // of the total.
                Assert.Contains("CountTotal=2", lines);
                Assert.Contains("CountDelete=2", lines);
            } finally {
                // Deletes the whole random root even when an assertion fails.
                Directory.Delete(root, true);
            }
        }
    }
}
