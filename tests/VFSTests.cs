/*
 * Tests VFS on the local disk inside a fresh temp folder per test, deleted in Dispose, and also
 * tests FileTask's process handling. Transfert is a progress sink that only records whether the
 * last transfer ended.
 */
using Pelmevel.Base;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    class Transfert : InfoTransfert
    {
        public bool ended;
        public void SetPercent(byte n) { }
        public void SetPercent(int n, int d) { }
        public void SetPercent(Iterator i) { }
        public void SetPercent(IteratorSimple i) { }
        /// <summary>
        /// SetStart clears ended, so a copy must call SetEnd afterwards for the FileCopy test to
        /// pass.
        /// </summary>
        public void SetStart() { ended = false; }
        public void SetEnd() { ended = true; }
        public void SetOperationName(string fdesc) { }
        public byte GetPercent() { return 0; }
        public string GetOperationName() { return ""; }
        public void SetTransfertError(string fdesc) { }
        public void AddInfoTransfert(InfoTransfert child) { }
    }

    public class VFSTests : IDisposable
    {
        private readonly MAC mac = new MAC("");
        private readonly VFS vfs = new VFS();
        private readonly Transfert it = new Transfert();
        /// <summary>
        /// A GUID keeps runs apart, and the trailing "/" lets tests append names directly.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "vfs" + Guid.NewGuid().ToString("N")) + "/";

        public VFSTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void FileIsSetReadAppendedAndKilled()
        {
            string f = dir + "a.txt";
            Assert.True(vfs.FileSet(mac, f, "one").noFault());
            Assert.True(vfs.FileAppend(mac, f, "two").noFault());
            Assert.Equal("one\ntwo", vfs.FileGet(mac, f).retVar);
            // Content that differs only by surrounding spaces counts as unchanged and gives false;
            // "three" differs, is written and gives true.
            Assert.False(vfs.FileSetIfIsDIfferent(mac, f, " one\ntwo ").retVar);
            Assert.True(vfs.FileSetIfIsDIfferent(mac, f, "three").retVar);
            Assert.Equal("three", vfs.FileGet(mac, f).retVar);

            Assert.True(vfs.FileKillIfExist(mac, f).noFault());
            Assert.False(vfs.FileExist(mac, f).retVar);
            // Killing a file that is already missing still succeeds.
            Assert.True(vfs.FileKillIfExist(mac, f).noFault());
        }

        [Fact]
        public void TreeIsCopiedMeasuredSearchedAndKilled()
        {
            string src = dir + "src/";
            string dst = dir + "dst/";
            // FolderMake makes src and sub along with deep.
            vfs.FolderMake(mac, src + "sub/deep");
            vfs.FileSet(mac, src + "a.txt", "alpha");
            vfs.FileSet(mac, src + "sub/deep/b.txt", "key inside");
            vfs.FolderMake(mac, dst);

            Assert.True(vfs.TreeCopy(mac, it, src, dst).noFault());
            Assert.Equal("key inside", vfs.FileGet(mac, dst + "sub/deep/b.txt").retVar);
            // 15 bytes: "alpha" is 5 and "key inside" is 10.
            Assert.Equal(15, vfs.TreeSpace(mac, it, dst).retVar);
            // Only b.txt contains "key", and the hit comes back as a full path under dst.
            ArrayString found = vfs.SearchFilesWithKey(mac, it, dst, "key", null, null);
            Assert.Equal(1, found.Size());
            Assert.Equal(dst + "sub/deep/b.txt", found.Get(0));

            // TreeKill removes a non-empty tree, which plain FileKill refuses in LocalDiskFaults.
            Assert.True(vfs.TreeKill(mac, it, dst).noFault());
            Assert.False(vfs.FolderExist(mac, dst).retVar);
        }

        [Fact]
        public void FileCopyKeepsBinaryBytes()
        {
            byte[] bytes = new byte[70000];
            // Seed 1 gives the same 70000 bytes each run; byte-for-byte equality shows that binary
            // data passes through unchanged.
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(dir + "bin", bytes);

            Assert.True(vfs.FileCopy(mac, it, dir + "bin", dir + "copy").noFault());
            // The copy must have reported its end to the progress sink.
            Assert.True(it.ended);
            Assert.Equal(bytes, File.ReadAllBytes(dir + "copy"));
        }

        [Fact]
        public void FilterFilesKeepsOnlyOrDropsExtensions()
        {
            ArrayString v = new ArrayString();
            v.Add("a.txt");
            v.Add("b.LOG");
            v.Add("c.exe");

            // The second argument drops extensions and the third keeps them, matched without
            // regard to case since ".log" keeps "b.LOG"; a null keep list applies only the drops.
            Assert.Equal("a.txt, b.LOG", vfs.FilterFiles(v, new[] { ".exe" }, new[] { ".txt", ".log" }).toString());
            Assert.Equal("a.txt, c.exe", vfs.FilterFiles(v, new[] { ".log" }, null).toString());
        }

        [Fact]
        public void LocalDiskFaults()
        {
            // Listing a missing folder, writing into a missing folder and killing a non-empty
            // folder each fail, and the failed kill leaves the file in place.
            Assert.False(vfs.FolderList(mac, it, dir + "missing").noFault());
            Assert.False(vfs.FileSet(mac, dir + "none/f", "x").noFault());
            vfs.FolderMake(mac, dir + "full");
            vfs.FileSet(mac, dir + "full/f", "x");
            Assert.False(vfs.FileKill(mac, dir + "full").noFault());
            Assert.True(vfs.FileExist(mac, dir + "full/f").retVar);

            InfoRet copy = vfs.FileCopy(mac, it, dir + "missing.txt", dir + "copy.txt");
            // A missing source is an error, not a bug, and the message names it.
            Assert.False(copy.noError());
            Assert.Contains("missing.txt", copy.getFault());
        }

        [Fact]
        public void ProcessPathsGoToFileTask()
        {
            // With FileTask added, "process." plus a process id names a running process: it exists
            // while the process runs, and FileKill ends it within five seconds.
            vfs.AddFileInterface(new FileTask());
            using (Process p = Process.Start("sleep", "30"))
            {
                string path = "process." + p.Id;
                Assert.True(vfs.FileExist(mac, path).retVar);

                vfs.FileKill(mac, path);
                Assert.True(p.WaitForExit(5000));
            }
            // A "process." path with no such process does not exist.
            Assert.False(vfs.FileExist(mac, "process./no/such/program").retVar);
        }

        [Fact]
        public void FileTaskExecutesAndListsProcesses()
        {
            FileTask task = new FileTask();
            // Output comes back without a trailing newline.
            Assert.Equal("hello", task.Execute(mac, "echo", "hello", null).retVar);
            // The two lines are fed to the command's input; running it on a task with a 10-second
            // wait turns a hang into a failure.
            Task<InfoRetString> cat = Task.Run(() => task.Execute(mac, "cat", "", new[] { "one", "two" }));
            Assert.True(cat.Wait(10000));
            Assert.Equal("one\ntwo", cat.Result.retVar);

            using (Process p = Process.Start("sleep", "30"))
            {
                Thread.Sleep(300);
                // After 300 ms, the listing of processes by program path must include this sleep.
                Assert.Contains("/bin/sleep", task.FolderList(mac, it, "", false, true).toString());
                p.Kill();
            }
        }
    }
}
