/*
 * Start runs each known engine's command with --version through FileTask and keeps those that run
 * without a fault. ScanSyncFile runs every kept engine on a path. ScanSyncString first writes the
 * text to a temporary file, scans it, then deletes it. Stop empties the list, so later scans
 * report no virus.
 */
using Pelmevel.Base;
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelmevel.Optional
{
    /// <summary>
    /// Scans with the antivirus engines installed on the machine, through their command-line
    /// scanners.
    /// </summary>
    public class ScanByAntivirus
    {
        const string ClassName = "ScanByAntivirus";

        private class Engine
        {
            public string command;
            public string arguments;
            public string detection;

            public Engine(string command, string arguments, string detection)
            {
                this.command = command;
                this.arguments = arguments;
                this.detection = detection;
            }
        }

        /// <summary>
        /// The arguments are a String.Format pattern with the quoted path as {0}; a detection is
        /// output that contains the detection text.
        /// </summary>
        private static readonly Engine[] known = { new Engine("clamscan", "--no-summary \"{0}\"", " FOUND") };

        private List<Engine> engines = new List<Engine>();
        private MAC mac = new MAC(new Profile().MandatoryAccessControl());
        private VFS vfs = new VFS();
        private FileTask task = new FileTask();

        public void Start()
        {
            engines.Clear();
            foreach (Engine engine in known)
                if (task.Execute(mac, engine.command, "--version", null).noFault())
                    engines.Add(engine);
        }

        public void Stop()
        {
            engines.Clear();
        }

        public ScanResult ScanSyncFile(string path)
        {
            ScanResult result = new ScanResult();
            foreach (Engine engine in engines)
            {
                InfoRetString r1 = task.Execute(mac, engine.command, String.Format(engine.arguments, path), null);
                // A failed run is reported and counts as no detection; one engine's hit is enough,
                // and later engines cannot clear it.
                if (!r1.noFault())
                    Report.SError(ClassName, "ScanSyncFile", r1);
                else if (r1.retVar.Contains(engine.detection))
                    result.isVirus = true;
            }
            return result;
        }

        public ScanResult ScanSyncString(string s, string extension)
        {
            // A GUID name keeps calls apart, and the caller's extension ends the name.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            InfoRet r1 = vfs.FileSet(mac, path, s);
            // If the temporary file cannot be written, the fault is reported and the result says
            // no virus.
            if (!r1.noFault())
            {
                Report.SError(ClassName, "ScanSyncString", r1);
                return new ScanResult();
            }
            ScanResult result = ScanSyncFile(path);
            vfs.FileKill(mac, path);
            return result;
        }
    }
}
