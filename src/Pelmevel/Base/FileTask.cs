/*
 * Exposes running Windows processes through the FileInterface file-style operations. Paths take
 * the form "process.<pid>" or "process.<full executable path>". GetIdAndRemovePrefix turns such a
 * path into process ids, and the other operations work on those ids: FileRename, FileKill,
 * FileMove and FileSet kill, suspend or resume processes, while FileExist, FileSize, FileDate and
 * FileType report liveness, summed virtual memory, start time and base priority.
 * SanitizeProcessPath maps a pid to its executable path through WMI and reports the jar for Java
 * processes. Execute starts a program and returns its captured output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Security.Policy;
using System.Threading;

namespace Pelmevel.Base
{
    public class FileTask : FileInterface
    {
        /// <summary>
        /// Used as the class tag in every error result built here.
        /// </summary>
        private const string ClassName = "FileTask";

        /// <summary>
        /// Win32 thread access rights passed to OpenThread; only SUSPEND_RESUME is requested in
        /// this class.
        /// </summary>
        public enum ThreadAccess : int
        {
            TERMINATE = (0x0001),
            SUSPEND_RESUME = (0x0002),
            GET_CONTEXT = (0x0008),
            SET_CONTEXT = (0x0010),
            SET_INFORMATION = (0x0020),
            QUERY_INFORMATION = (0x0040),
            SET_THREAD_TOKEN = (0x0080),
            IMPERSONATE = (0x0100),
            DIRECT_IMPERSONATION = (0x0200)
        }

        /// <summary>
        /// OpenThread returns IntPtr.Zero when the thread cannot be opened, and SuspensionProcess
        /// checks for that.
        /// </summary>
        [DllImport("kernel32.dll")]

        static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);

        [DllImport("kernel32.dll")]

        static extern uint SuspendThread(IntPtr hThread);

        [DllImport("kernel32.dll")]

        static extern int ResumeThread(IntPtr hThread);

        [DllImport("kernel32.dll")]

        static extern bool CloseHandle(IntPtr hObject);

        public FileTask()
        {
        }

        /// <summary>
        /// Accepts exactly the paths carrying the "process." prefix that GetIdAndRemovePrefix
        /// strips.
        /// </summary>
        public bool Competentie(string path)
        {
            return path.StartsWith("process.");
        }

        /// <summary>
        /// Suspends or resumes a process one thread at a time. Pids 0 and 4 are skipped;
        /// SanitizeProcessPath names them System Idle Process and System. Win32 keeps a suspend
        /// count per thread, so two pauses need two resumes. Every exception is swallowed, so a
        /// process that has exited or cannot be read is ignored without any report.
        /// </summary>
        public void SuspensionProcess(int PID, bool pause)
        {
            if (PID != 0 && PID != 4)
            {
                try
                {

                    using (Process pr = System.Diagnostics.Process.GetProcessById(PID))
                    {
                        if (pr.ProcessName == string.Empty)
                            return;

                        foreach (ProcessThread pT in pr.Threads)
                        {
                            // A thread that cannot be opened is skipped, and the remaining threads
                            // are still handled.
                            IntPtr pOpenThreadWrapper = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pT.Id);

                            if (pOpenThreadWrapper == IntPtr.Zero)
                            {
                                continue;
                            }

                            if (pause)
                                SuspendThread(pOpenThreadWrapper);
                            else
                                ResumeThread(pOpenThreadWrapper);

                            // Each opened handle is closed inside the loop, so handles do not pile
                            // up across threads.
                            CloseHandle(pOpenThreadWrapper);
                            pT.Dispose();
                        }
                    }
                }
                catch (Exception)
                { }
            }
        }


        /// <summary>
        /// Resolves a pid to the path of its executable. Pids 4 and 0 get fixed names without a WMI
        /// query. Any other pid goes through Win32_Process; if no row matches, the result is an
        /// empty string rather than an error.
        /// </summary>
        public InfoRetString SanitizeProcessPath(int processId)
        {
            if (processId == 4)
            {
                return new InfoRetString("System");
            } else
            if (processId == 0) { 

                return new InfoRetString("System Idle Process");
            }
        
            // processId is an int, so concatenating it can only produce digits and a sign.
            string query = "SELECT ExecutablePath,CommandLine FROM Win32_Process WHERE ProcessId = " + processId;
            string s = "";
            try
            {
                using (var searcher = new ManagementObjectSearcher(query))
                using (var results = searcher.Get()) 
                using (var mo = results.Cast<ManagementObject>().FirstOrDefault())
                {
                    if (mo != null)
                    { 
                        // ExecutablePath can come back null for processes WMI cannot read, and it
                        // is then turned into "".
                        s  = (string)mo["ExecutablePath"];
                        if (s == null) { s = ""; } else
                        {
                            //a path may be returned as \\?\C:\.....
                            if (s.StartsWith("\\\\?\\") && s.Length> 4) s = s.Substring(4);
                            }

                        // For Java launchers the jar named on the command line is reported
                        // instead. For "java -jar app.jar", posA is 5 and posB is 13, so
                        // Substring(10, 7) yields "app.jar". Without both markers, the java.exe
                        // path is kept.
                        if (s.EndsWith("javac.exe") || s.EndsWith("java.exe"))
                        {
                            string line = (string)mo["CommandLine"];
                            int posA = line.IndexOf("-jar ");
                            int posB = line.IndexOf(".jar");
                            if (posA != -1 && posB != -1)
                            {
                                s = line.Substring(posA + 5, posB - posA - 5 + 4);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

                // The failure is printed to the console and also returned as an error result.
                Console.WriteLine(e.Message);
                return new InfoRetString(ClassName, "SanitizeProcessPath", e.Message, false);
            }

            return new InfoRetString( s);
        }
        /// <summary>
        /// Older variant that reads Process.MainModule instead of WMI. It waits 200 ms before
        /// reading the file name, compares in lower case, and takes the arguments from
        /// StartInfo.Arguments.
        /// </summary>
        public InfoRetString SanitizeProcessPathOLD(int pid)
        {
            if (pid ==4)
            {
                return new InfoRetString("System");
            } else
            if (pid == 0)
            {

                return new InfoRetString("System Idle Process");
            }
            try
            {
                using (Process p = Process.GetProcessById(pid))
                {
                    // When there is no main module, control falls through to the error return at
                    // the end.
                    if (p!=null && p.MainModule != null)                    
                    using ( ProcessModule m = p.MainModule)
                    if (m != null)
                    {
                        Thread.Sleep(200);
                            string filePath = "";
                        try
                        {
                            filePath = m.FileName;
                        }
                        catch (Exception)
                        {
                                filePath = "";
                         }
                        if (filePath != null)
                        {
                            string p2 = filePath.ToLower();
                            if (p2.EndsWith("javac.exe") || p2.EndsWith("java.exe"))
                            {
                                
                                string line =p.StartInfo.Arguments ;
                                int posA = line.IndexOf("-jar ");
                                int posB = line.IndexOf(".jar");
                                    if (posA != -1 && posB != -1)
                                    {
                                        // Unlike SanitizeProcessPath, this keeps the jar name
                                        // without ".jar": "-jar app.jar" gives "app".
                                        filePath = line.Substring(posA + 5, posB - posA - 5);
                                    }
                            }

                                return new InfoRetString(filePath);
                        } 
                    }
                }
            }
            catch (NullReferenceException)
            {
                return new InfoRetString(ClassName, "SanitizeProcessPath", "Null in System.Diagnostics.ProcessModule.get_FileName()", false );
            }
            catch (Exception e)
            {
                return new InfoRetString(ClassName, "SanitizeProcessPath", e.Message,false);
            }

            // Reached when the main module or its file name is null.
            return new InfoRetString(ClassName, "SanitizeProcessPath", "Null in System.Diagnostics.ProcessModule.get_FileName()", false);
        }

        /// <summary>
        /// Applies the action chosen by the first letter of command to every matched pid. "k" kills
        /// the process and waits up to 5 seconds, "p" pauses it and "r" resumes it; other letters
        /// do nothing. Kill failures are swallowed.
        /// </summary>
        public InfoRet FileRename(MAC mac, string path, string command)
        {
            int[] lid = GetIdAndRemovePrefix(path);
            for (int ix = 0; ix < lid.Length; ix++)
            {
                if (command.StartsWith("k"))
                {
                    try
                    {
                        using (Process pr = System.Diagnostics.Process.GetProcessById(lid[ix]))
                        {
                            pr.Kill();
                            pr.WaitForExit(5000);
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
                else
                if (command.StartsWith("p"))
                    SuspensionProcess(lid[ix], true);
                else
                if (command.StartsWith("r"))
                    SuspensionProcess(lid[ix], false);
            }

            // After a kill, the path is resolved again from scratch. If a process matching it
            // still exists, for example one with the same executable path, the "Process killed but
            // already running" result is returned.
            if (command.StartsWith("k"))
            {
                InfoRetBool ret = FileExist(mac, path);
                if (ret.noFault())
                {
                    if (ret.retVar)
                        return new InfoRet(ClassName, "FileRename", "Process killed but already running", true);
                    else
                        return new InfoRet();
                }
                else
                    return new InfoRet(ClassName, "FileRename", ret);
            }
                return new InfoRet();
        }

        /// <summary>
        /// The kill action is the fixed command "k".
        /// </summary>
        public InfoRet FileKill(MAC mac, string path)
        {
            return FileRename(mac, path, "k");
        }

        /// <summary>
        /// The third argument is passed through as the action command.
        /// </summary>
        public InfoRet FileMove(MAC mac, string path, string s)
        {
            return FileRename(mac, path, s);
        }

        public InfoRet FileAppend(MAC mac, string path, string s)
        {
            return new InfoRet(ClassName, "FileAppend", "Not exist an equivalent in FileHttp", false);
        }

        /// <summary>
        /// Returns success only when FileRename reports no fault; otherwise it returns a fixed
        /// message.
        /// </summary>
        public InfoRet FileSet(MAC mac, string path, string s)
        {
            if (FileRename(mac, path, s).noFault())
                return new InfoRet();
            else
                return new InfoRet(ClassName, "FileSet", "accepted only k,e,p,r", true);
        }

        /// <summary>
        /// Decodes the bytes as ASCII and uses them as the action command.
        /// </summary>
        public bool FileSet(MAC mac, string path, byte[] s)
        {
            return FileSet(mac, path, ASCIIEncoding.ASCII.GetString(s, 0, s.Length)).noFault();
        }

        public GeneralProposeOutputStream FileSetStream(MAC mac, string path)
        {

            return null;
        }

        /// <summary>
        /// Lists the main-module path of every process. path, folders and files are not used. Pids
        /// 0 and 4 and processes whose module cannot be read are left out, and progress is reported
        /// through IT.
        /// </summary>
        public ArrayString FolderList(MAC mac, InfoTransfert IT, string path, bool folders, bool files)
        {
            IT.SetStart();
            Process[] processlist = Process.GetProcesses();
            ArrayString als = new ArrayString();
            string s;
            for (int ix = 0; ix < processlist.Length; ix++)
            {
                IT.SetPercent(ix, processlist.Length);
                try
                {
                    if (processlist[ix].Id != 0 && processlist[ix].Id != 4)
                    {
                        s = processlist[ix].MainModule.FileName;
                        //https://blogs.msdn.microsoft.com/oldnewthing/20081020-00/?p=20693/
                        if (s.Length > 4 && s[5] == ':') s = s.Substring(4);
                        als.Add(s);
                    }
                }
                catch (Exception e)
                {
                }
                finally
                {
                    // Every process object from GetProcesses is disposed, whether or not reading
                    // its module succeeded.
                    processlist[ix].Dispose();
                }
            }
            IT.SetEnd();

            return als;
        }

        /// <summary>
        /// Returns the main-module path of the first matched pid, or an empty string on no match or
        /// any failure.
        /// </summary>
        private string FileGet(MAC mac, string path)
        {
            try
            {
                int[] l = GetIdAndRemovePrefix(path);
                if (l.Length > 0)
                {
                    using (Process pr = System.Diagnostics.Process.GetProcessById(l[0]))
                    {
                        return pr.MainModule.FileName;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return String.Empty;
        }

        /// <summary>
        /// The returned stream wraps the path string produced by FileGet, not the contents of the
        /// file.
        /// </summary>
        public GeneralProposeInputStream FileGetStream(MAC mac, string path)
        {
            return new StreamReaderVariable(FileGet(mac, path));
        }

        /// <summary>
        /// Adds VirtualMemorySize64 over all matched pids. Processes that cannot be read add
        /// nothing, and an empty match gives 0.
        /// </summary>
        public InfoRetLong FileSize(MAC mac, string path)
        {
            long size = 0;
            try
            {
                int[] l = GetIdAndRemovePrefix(path);
                for (int i = 0; i < l.Length; i++)
                {
                    try
                    {
                        using (Process pr = System.Diagnostics.Process.GetProcessById(l[i]))
                        {
                            size += pr.VirtualMemorySize64;
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }

                return new InfoRetLong(size);
            }
            catch (Exception e)
            {
                // Catches failures while resolving the path, such as int.Parse rejecting "12abc".
                return new InfoRetLong(ClassName, "FileSize", "Unable to get file size [" + path + "] with error [" + e.Message + "]", true);
            }
        }

        /// <summary>
        /// Reports the process base priority as text, for example "8" for a normal-priority
        /// process; empty when nothing matches or on failure.
        /// </summary>
        public string FileType(MAC mac, string path)
        {
            try
            {
                int[] l = GetIdAndRemovePrefix(path);

                if (l.Length > 0)
                {
                    using (Process pr = System.Diagnostics.Process.GetProcessById(l[0]))
                    {
                        return pr.BasePriority.ToString();
                    }
                }
            }
            catch (Exception e)
            {
            }

            return String.Empty;
        }

        /// <summary>
        /// GetProcessById throws for a pid that is not running, and any exception here counts as
        /// not existing.
        /// </summary>
        public InfoRetBool FileExist(MAC mac, int id)
        {
            try
            {
                using (Process pr = System.Diagnostics.Process.GetProcessById(id))
                {
                    int i = pr.Id;
                }
            }
            catch (Exception e)
            {
                return new InfoRetBool(false);
            }
            return new InfoRetBool(true);
        }
        public Time FolderCreation(string path)
        {
            return new Time(ClassName, "FolderCreation", "Not exist an equivalent in FileTask", false);
        }

        /// <summary>
        /// GetProcessesByName expects names without the extension, so "notepad.exe" is searched as
        /// "notepad".
        /// </summary>
        public InfoRetBool FileExistByProcessName(string name)
        {
            if (name.EndsWith(".exe"))
                name = name.Substring(0, name.Length - 4);

            bool found = false;
            try
            {
                Process[] prs = Process.GetProcessesByName(name);

                if (prs.Length != 0)
                    found = true;

                for (int i = 0; i < prs.Length; i++)
                {
                    prs[i].Dispose();
                }
            }
            catch (Exception e)
            {
                return new InfoRetBool(ClassName, "FileExistByProcessName", e.Message, false );
            }

            return new InfoRetBool(found);
        }
        /// <summary>
        /// True only when at least one pid matched and every matched pid is still running.
        /// </summary>
        public InfoRetBool FileExist(MAC mac, string path)
        {
            int[] lid = GetIdAndRemovePrefix(path);
            for (int ix = 0; ix < lid.Length; ix++)
                if (!FileExist(mac, lid[ix]).retVar)
                    return new InfoRetBool(false);

            return new InfoRetBool(lid.Length > 0);
        }

        //return StartTime.ToFileTime()
        public InfoRetLong FileDate(MAC mac, string path)
        {
            try
            {
                // Only the first pid is used. An empty match throws IndexOutOfRangeException,
                // which becomes the error result.
                using (Process pr = System.Diagnostics.Process.GetProcessById(GetIdAndRemovePrefix(path)[0]))
                {
                    // ToFileTime gives the start time in 100-nanosecond ticks since 1601 UTC.
                    return new InfoRetLong(pr.StartTime.ToFileTime());
                }
            }
            catch (Exception e)
            {
                return new InfoRetLong(ClassName, "FileDate", "Unable to get file date [" + path + "] with error [" + e.Message + "]", true);
            }
        }

        /// <summary>
        /// Strips "process." (8 characters), so "process.1234" becomes [1234]. If the rest starts
        /// with a digit, the whole rest is parsed as one pid. Otherwise it is compared,
        /// lower-cased, with each process's full main-module path, which can match several pids or
        /// none.
        /// </summary>
        private int[] GetIdAndRemovePrefix(string path)
        {
            if (path.StartsWith("process."))
                path = path.Substring(8);

            if (path.Length > 0 && char.IsNumber(path[0]))
            {
                int[] ids = { int.Parse(path) };
                return ids;
            }
            else
            {
                //Cerco il processo con il nome indicato
                path = path.ToLower();

                Process[] prs = Process.GetProcesses();
                List<int> matches = new List<int>();

                for (int ix = 0; ix < prs.Length; ix++)
                {
                    try
                    {
                        // Processes whose main module cannot be read throw here and are skipped. A
                        // bare file name like "notepad.exe" matches nothing, because the full path
                        // is compared.
                        string s = prs[ix].MainModule.FileName;
                        if (path == s.ToLower())
                            matches.Add(prs[ix].Id);
                    }
                    catch (Exception e)
                    {
                    }

                    prs[ix].Dispose();
                }


                return matches.ToArray();
            }
        }

        public InfoRet FileCopy(MAC mac, string path, string s)
        {
            return new InfoRet(ClassName, "FolderExist", "Not yet implemented", true);
        }

        public InfoRetBool FolderExist(MAC mac, string path)
        {
            return new InfoRetBool(ClassName, "FolderExist", "Not yet implemented", true);
        }

        public InfoRet FolderMake(MAC mac, string path)
        {
            return new InfoRet(ClassName, "FolderExist", "Not yet implemented", true);
        }

        /// <summary>
        /// Runs path with args and returns the trimmed standard output. The standard error is
        /// returned when the output is empty. A leading "/" is removed, and "/" is converted to the
        /// platform separator.
        /// </summary>
        public InfoRetString Execute(MAC mac, string path, string args, string[] input)
        {
            if (path.StartsWith("/"))
                path = path.Substring(1);

            if (mac.CanExecute(path))
            {
                path = path.Replace('/', System.IO.Path.DirectorySeparatorChar);

                string output = string.Empty;
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(path);
                    startInfo.Arguments = args;
                    // The child process runs in the directory that contains the executable.
                    startInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(path);
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardOutput = true;
                    startInfo.RedirectStandardError = true;
                    if (input != null)
                        startInfo.RedirectStandardInput = true;
                    startInfo.CreateNoWindow = true;

                    using (Process p = Process.Start(startInfo))
                    {
                        if (input != null)
                        {
                            for (int i = 0; i < input.Length; i++)
                            {
                                p.StandardInput.WriteLine(input[i]);
                            }
                            // Closing standard input after the lines are written lets the child
                            // see end of input.
                            p.StandardInput.Close();
                        }
                        output = p.StandardOutput.ReadToEnd().Trim();
                        if (output.Length == 0)
                            output = p.StandardError.ReadToEnd().Trim();
                    }

                    return new InfoRetString(output);
                }
                catch (Exception e)
                {
                    return new InfoRetString(ClassName, "Execute", "Command [" + path + "] args [" + args + "] error [" + e.Message + "]", true);
                }
            }
            else
                return new InfoRetString(ClassName, "Execute", mac, path + " " + args);
        }

        /// <summary>
        /// Always returns a default result, whatever the action is.
        /// </summary>
        public InfoRet HaveAccess(MAC mac, string path, char action)
        {
            return new InfoRet();
        }

        public InfoRetString Informations(MAC mac, string path)
        {
            return new InfoRetString(string.Empty);
        }

    }
}
