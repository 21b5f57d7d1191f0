/*
 * Local-disk backend: each operation maps to a System.IO call and turns any exception into a
 * returned error result (bug false) that names the path and the exception message, so callers test
 * noFault instead of catching. Values come back in the retVar of InfoRet subtypes. Every operation
 * takes a MAC, and HaveAccess is the one that asks it for permission.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelmevel.Base
{
    /// <summary>
    /// The local disk. Paths are used as VFS gives them, with "/" between the parts.
    /// </summary>
    public class FileFile : FileInterface
    {
        const string ClassName = "FileFile";

        public bool Competentie(string path)
        {
            return true;
        }

        /// <summary>
        /// File.Exists gives false, not a fault, for a missing path or for a folder.
        /// </summary>
        public InfoRetBool FileExist(MAC mac, string path)
        {
            return new InfoRetBool(File.Exists(path));
        }

        public InfoRetBool FolderExist(MAC mac, string path)
        {
            return new InfoRetBool(Directory.Exists(path));
        }

        /// <summary>
        /// Reads the whole file into memory at once; on failure the returned reader is an error
        /// holding no bytes, so a copy from it reads nothing.
        /// </summary>
        public GeneralProposeInputStream FileGetStream(MAC mac, string path)
        {
            try
            {
                return new StreamReaderVariable(File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                return new StreamReaderVariable(ClassName, "FileGetStream", "Unable to read the file [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Replaces any existing content; when the parent folder is missing the write throws and
        /// the error result is returned.
        /// </summary>
        public InfoRet FileSet(MAC mac, string path, string s)
        {
            try
            {
                File.WriteAllText(path, s);
                return new InfoRet();
            }
            catch (Exception e)
            {
                return new InfoRet(ClassName, "FileSet", "Unable to write the file [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Creates the file when it is missing and writes s at the end exactly as given.
        /// </summary>
        public InfoRet FileAppend(MAC mac, string path, string s)
        {
            try
            {
                File.AppendAllText(path, s);
                return new InfoRet();
            }
            catch (Exception e)
            {
                return new InfoRet(ClassName, "FileAppend", "Unable to append to the file [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// An open failure is held in the returned stream's fault state rather than returned here,
        /// so callers check noFault on the stream.
        /// </summary>
        public GeneralProposeOutputStream FileSetStream(MAC mac, string path)
        {
            return new StreamWriterFile(path);
        }

        /// <summary>
        /// Length in bytes; a missing file throws and comes back as an error.
        /// </summary>
        public InfoRetLong FileSize(MAC mac, string path)
        {
            try
            {
                return new InfoRetLong(new FileInfo(path).Length);
            }
            catch (Exception e)
            {
                return new InfoRetLong(ClassName, "FileSize", "Unable to get file size [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Last write time as a Windows file time, a count of 100-nanosecond ticks.
        /// </summary>
        public InfoRetLong FileDate(MAC mac, string path)
        {
            try
            {
                return new InfoRetLong(File.GetLastWriteTime(path).ToFileTime());
            }
            catch (Exception e)
            {
                return new InfoRetLong(ClassName, "FileDate", "Unable to get file date [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Also makes every missing parent folder, and succeeds when the folder already exists.
        /// </summary>
        public InfoRet FolderMake(MAC mac, string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return new InfoRet();
            }
            catch (Exception e)
            {
                return new InfoRet(ClassName, "FolderMake", "Unable to make the folder [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Creation time in a Time result; unlike the other operations it takes no MAC.
        /// </summary>
        public Time FolderCreation(string path)
        {
            try
            {
                return new Time(Directory.GetCreationTime(path));
            }
            catch (Exception e)
            {
                return new Time(ClassName, "FolderCreation", "Unable to get the creation of [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Returns names only, not full paths: subfolders when folders is true and files when files
        /// is true.
        /// </summary>
        public ArrayString FolderList(MAC mac, InfoTransfert IT, string path, bool folders, bool files)
        {
            try
            {
                List<string> names = new List<string>();
                DirectoryInfo dir = new DirectoryInfo(path);
                if (folders)
                    foreach (DirectoryInfo d in dir.GetDirectories())
                        names.Add(d.Name);
                if (files)
                    foreach (FileInfo f in dir.GetFiles())
                        names.Add(f.Name);
                // Folders and files are sorted together by char code, so "B" comes before "a"
                // whatever the culture.
                names.Sort(String.CompareOrdinal);

                ArrayString v = new ArrayString();
                foreach (string name in names)
                    v.Add(name);
                return v;
            }
            catch (Exception e)
            {
                return new ArrayString(ClassName, "FolderList", "Unable to list the folder [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        public InfoRet FileRename(MAC mac, string path, string s)
        {
            try
            {
                // A folder path is moved as a folder; anything else goes to File.Move.
                if (Directory.Exists(path))
                    Directory.Move(path, s);
                else
                    File.Move(path, s);
                return new InfoRet();
            }
            catch (Exception e)
            {
                return new InfoRet(ClassName, "FileRename", "Unable to move [" + path + "] to [" + s + "] with error [" + e.Message + "]", false);
            }
        }

        public InfoRet FileKill(MAC mac, string path)
        {
            try
            {
                // Directory.Delete without recursion throws on a non-empty folder, so such a
                // folder is reported as an error and left in place.
                if (Directory.Exists(path))
                    Directory.Delete(path);
                else
                    File.Delete(path);
                return new InfoRet();
            }
            catch (Exception e)
            {
                return new InfoRet(ClassName, "FileKill", "Unable to delete [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        /// <summary>
        /// Action letters map to MAC checks: r read, w write, l list, x execute.
        /// </summary>
        public InfoRet HaveAccess(MAC mac, string path, char action)
        {
            bool allowed;
            switch (action)
            {
                case 'r':
                    allowed = mac.CanFileRead(path);
                    break;
                case 'w':
                    allowed = mac.CanFileWrite(path);
                    break;
                case 'l':
                    allowed = mac.CanFileList(path);
                    break;
                case 'x':
                    allowed = mac.CanExecute(path);
                    break;
                default:
                    // An unknown letter is marked as a bug, not an error.
                    return new InfoRet(ClassName, "HaveAccess", "Unknown action [" + action + "]", true);
            }
            if (allowed)
                return new InfoRet();
            // A refusal is an error whose message names the MAC and the path.
            return new InfoRet(ClassName, "HaveAccess", mac, path);
        }

        public InfoRetString Informations(MAC mac, string path)
        {
            try
            {
                // FileAttributes flags as text, such as "ReadOnly, Archive".
                return new InfoRetString(File.GetAttributes(path).ToString());
            }
            catch (Exception e)
            {
                return new InfoRetString(ClassName, "Informations", "Unable to read the attributes of [" + path + "] with error [" + e.Message + "]", false);
            }
        }
    }
}
