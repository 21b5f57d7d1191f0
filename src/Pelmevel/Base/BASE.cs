/*
 * Routes file and folder requests by path to a pluggable backend and builds compound operations on
 * top of the single-file primitives those backends supply. The backend for a path is the first
 * registered FileInterface whose Competentie accepts it, else a fresh FileFile. Append, move,
 * conditional write and delete, recursive listing, deletion, copy, size and content search all
 * call back into the same VFS primitives, so routing is decided again for every path touched.
 * Results travel as InfoRet-family objects tested with noFault, and a failure is wrapped with the
 * class and method name before being returned. Long operations report progress through an
 * InfoTransfert passed in by the caller.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Net.Security;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics.Eventing;
using System.Security.Cryptography;
using System.Management;
using System.Drawing;
using encryption;
using Rijndael256;
using System.Net.Mail;
using System.Media;


namespace Pelmevel.Base
{
    /// <summary>
    /// Holds the list of external backends and dispatches every operation through FileManager; it
    /// keeps no other per-path state.
    /// </summary>
    public class VFS
    {

            /// <summary>
            /// Used as the class-name argument whenever a fault is wrapped, so errors raised here
            /// can be traced back to this class.
            /// </summary>
            const string ClassName = "VFS";
            /// <summary>
            /// Registration order matters: FileManager scans this list from the front and stops at
            /// the first match, so an earlier backend shadows a later one for any path both accept.
            /// </summary>
            List<FileInterface> ext;
            public VFSExtends Extends;

            public VFS()
            {
                    // Extends receives this instance before ext is created, so its constructor
                    // must not route any path through this VFS yet.
                    Extends = new VFSExtends(this);
                    ext = new List<FileInterface>();

            }
            // external file systems
            public void AddFileInterface(FileInterface externalFuse)
            {
                    // No null or duplicate check is made; a backend added twice is matched at its
                    // first position and is listed twice under "/".
                    ext.Add(externalFuse);
            }
            /// <summary>
            /// A path is served by the first interface registered in ext whose Competentie accepts
            /// it, else by a new FileFile. A null path still gets a FileFile after its stack trace
            /// is logged.
            /// </summary>
            private FileInterface FileManager(string path)
            {
                if(path == null)
                      Console.WriteLine("StackTrace: '{0}'", Environment.StackTrace);
                else
                    foreach (FileInterface fi in ext)
                        if (fi.Competentie(path))
                            return fi;
                // A new FileFile is built on every call that no registered backend claims, so no
                // state is kept between calls on the default backend.
                return new FileFile();
            }
            /// <summary>
            /// Returns true when it wrote the file and false when the content already matched. Trim
            /// on both sides means that leading or trailing whitespace alone never causes a
            /// rewrite. The stored text is read through FileGet, which turns CRLF into LF, so value
            /// is LF-normalised too before the comparison.
            /// </summary>
            public InfoRetBool FileSetIfIsDIfferent(MAC mac, string path, string value)
            {
                    InfoRetBool r1 = FileExist(mac, path);

                    if (r1.noFault())
                    {
                            if (r1.retVar)
                            {
                                    /* file exist */
                                    InfoRetString r2 = FileGet(mac, path);
                                    if (r2.noFault())
                                    {
                                            // Worked case: stored "a\n" and value "a\r\n  " both
                                            // become "a", so false is returned and nothing is
                                            // written.
                                            if (r2.retVar.Trim().CompareTo(value.Replace("\r\n", "\n").Trim()) == 0)
                                                    return new InfoRetBool(false);
                                            		// The original value is written, not the normalised
                                            		// one, so any CRLF in it reaches the backend
                                            		// unchanged.
                                            		InfoRet r3 = FileSet(mac, path, value);
                                            		if (r3.noFault())
                                                    	return new InfoRetBool(true);
                                            		return new InfoRetBool(VFS.ClassName, "FileSetIfIsDIfferent", r3);
                                    }
                                    return new InfoRetBool(VFS.ClassName, "FileSetIfIsDIfferent", r2);
                            }
                            /* file does not exist */
                            InfoRet r4 = FileSet(mac, path, value);
                            if (r4.noFault())
                                    return new InfoRetBool(true);
                            return new InfoRetBool(VFS.ClassName, "FileSetIfIsDIfferent", r4);
                    }
                    return new InfoRetBool(VFS.ClassName, "FileSetIfIsDIfferent", r1);
            }
            /// <summary>
            /// Every search string must occur somewhere in the text read by FileGet (AND, not OR);
            /// an empty search array yields true.
            /// </summary>
            public bool FileCountain(MAC mac, string path, string[] search)
            {
                    string s = FileGet(mac, path).retVar;

                    for (int i = 0; i < search.Length; i++)
                            if (s.IndexOf(search[i]) == -1)
                                    return false;
                    return true;
            }
            public InfoRetLong FileSize(MAC mac, string path)
            {
                    return FileManager(path).FileSize(mac, path);
            }
            public InfoRetString FileGet(MAC mac, string path)
            {
                    // The whole stream is read into memory through toString before line endings
                    // are normalised, so large files are held in full.
                    return new InfoRetString(this.FileGetStream(mac, path).toString().Replace("\r\n", "\n"));
            }
            public GeneralProposeInputStream FileGetStream(MAC mac, string path)
            {
                    return FileManager(path).FileGetStream(mac, path);
            }
            public InfoRetLong FileDate(MAC mac, string path)
            {
                    return FileManager(path).FileDate(mac, path);
            }
            public InfoRetString FileShow(MAC mac, string path)
            {
                    // The extension tests run first and short-circuit, so the size is only queried
                    // for other paths; ".zip" is matched in lower and upper case, while ".tar.gz"
                    // and ".jar" are matched only in lower case. A file reporting a size of 1001
                    // gives an empty string.
                    if (path.EndsWith(".zip") || path.EndsWith(".ZIP") || path.EndsWith(".tar.gz") || path.EndsWith(".jar") || FileSize(mac, path).retVar > 1000)
			{
				return new InfoRetString(String.Empty);
			}

                    return FileGet(mac, path);
            }
            public InfoRet FileSet(MAC mac, string path, string s)
            {
                    return FileManager(path).FileSet(mac, path, s);
            }
            public InfoRet FileAppend(MAC mac, string path, string s)
            {
                    // An existing file gets a "\n" before the new text so that the text starts on
                    // its own line; a missing file is created with the text alone, without a
                    // leading newline.
                    InfoRetBool r1 = FileExist(mac, path);
                    if (r1.noFault())
                    {
                            if (r1.retVar)
                            {
                                    /* file exist */
                                    StringBuilder sb = new StringBuilder();
                                    sb.Append("\n");
                                    sb.Append(s);
                                    // Example: an existing file holding "a" and s = "b" sends
                                    // "\nb" to the backend's own FileAppend.
                                    return FileManager(path).FileAppend(mac, path, sb.ToString());
                            }
                            /* file does not exist */
                            InfoRet r2 = FileSet(mac, path, s);
                            // On success a fresh InfoRet is returned and r2 is dropped.
                            if (r2.noFault())
                                    return new InfoRet();
                            return new InfoRet(VFS.ClassName, "FileAppend", r2);
                    }
                    return new InfoRet(VFS.ClassName, "FileAppend", r1);
            }
            public GeneralProposeOutputStream FileSetStream(MAC mac, string path)
            {
                    return FileManager(path).FileSetStream(mac, path);
            }
            public InfoRet FileKill(MAC mac, string path)
            {
                    return FileManager(path).FileKill(mac, path);
            }
            /// <summary>
            /// A missing file counts as success; only a fault from the existence check or from the
            /// delete is returned.
            /// </summary>
            public InfoRet FileKillIfExist(MAC mac, string path)
            {
                    InfoRetBool r1 = FileExist(mac, path);
                    if (r1.noFault())
                    {
                            if (r1.retVar)
                            {
                                    /* file exist */
                                    InfoRet r2 = this.FileKill(mac, path);
                                    if (!r2.noFault())
                                            return new InfoRet(VFS.ClassName, "FileKillIfExist", r2);
                            }
                            return new InfoRet();
                    }
                    return new InfoRet(VFS.ClassName, "FileKillIfExist", r1);
            }
            public InfoRet FileRename(MAC mac, string path, string s)
            {
                    return FileManager(path).FileRename(mac, path, s);
            }
            public InfoRet FileCopy(MAC mac, InfoTransfert info, string src, string dst)
            {
                    StreamInvestigation si = new StreamInvestigation();
                    // Arguments are evaluated left to right, so the source stream is opened before
                    // the destination stream, and both are opened before CopyStream runs.
                    return si.CopyStream(info, FileGetStream(mac, src), FileSetStream(mac, dst));
            }
            public InfoRet FileCopy(MAC mac, InfoTransfert info, GeneralProposeInputStream src, GeneralProposeOutputStream dst)
            {
                    StreamInvestigation si = new StreamInvestigation();
                    return si.CopyStream(info, src, dst);
            }
            public InfoRet FileMove(MAC mac, InfoTransfert info, string src, string dst)
            {
                    // The source is deleted only after the copy reports no fault. If the delete
                    // then fails, both source and destination remain and the "Subrutine" fault is
                    // returned.
                    InfoRet r1 = FileCopy(mac, info, src, dst);
                    if (r1.noFault())
                    {
                            /* copy file was sucefull, delete source */
                            InfoRet r2 = FileKill(mac, src);
                            if (r2.noFault())
                            {
                                    /* no error */
                                    return new InfoRet();
                            }
                            return new InfoRet(VFS.ClassName, "FileMove", "Subrutine", r2);
                    }
                    return new InfoRet(VFS.ClassName, "FileMove", "Unable to copy the file [" + src + "] to [" + dst + "]", r1);
            }
            public string FileType(MAC mac, string path)
            {
                    // The same value is returned for every path; neither mac nor path is
                    // consulted.
                    return "File";
            }
            /// <summary>
            /// Compares the text from the first ':' onwards in each path. The compare only happens
            /// when both paths contain a colon and neither colon sits at index 1. Example: "ab:/x"
            /// and "cd:/x" both give ":/x" and so return true; "C:/x" against anything returns true
            /// because its colon is at index 1.
            /// </summary>
            private bool isSameFS(string path, string s)
            {
                    bool r = true;
                    int ipath = path.IndexOf(':');
                    int is_ = s.IndexOf(':');
                    if (ipath != -1 && is_ != -1 && ipath != 1 && is_ != 1)
                    {
                            /* same file system */
                            if (path.Substring(ipath).CompareTo(s.Substring(is_)) != 0)
                                    r = false;
                    }
                    return r;
            }


            public InfoRet FolderMakeIfNotExist(MAC mac, string path)
            {
                    // An existing folder counts as success. A fault from the existence check is
                    // wrapped and returned before any creation is tried.
                    InfoRetBool r1 = FolderExist(mac, path);
                    if (r1.noFault())
                    {
                            if (!r1.retVar)
                            {
                                    /* create folder on path */
                                    InfoRet r2 = FolderMake(mac, path);
                                    if (!r2.noFault())
                                            return new InfoRet(VFS.ClassName, "FolderMakeIfNotExist", r2);
                            }
                    }
                    else return new InfoRet(VFS.ClassName, "FolderMakeIfNotExist", r1);
                    return new InfoRet();
            }
            public InfoRet FolderMake(MAC mac, string path)
            {
                    return FileManager(path).FolderMake(mac, path);
            }
            public InfoRet TreeKill(MAC mac, InfoTransfert IT, string path)
            {
                    // Files are deleted before folders so that each folder is empty by the time it
                    // is removed. A failed delete is recorded and the loop carries on rather than
                    // stopping.
                    ArrayString v = this.GetTree(mac, IT, path, false, true, null, null);
                    if (!v.noFault())
		{
                      return new InfoRet(VFS.ClassName, "TreeKill", v);
                    }

                    bool ret = true;
                    ArrayString errors = new ArrayString();

                    for (int i = 0; i < v.Size(); i++)
                    {
                            // FileKill is also used for folders in the second pass, so each
                            // backend's FileKill must be able to remove an empty folder.
                            if (!this.FileKill(mac, v.Get(i)).noFault())
                            {
                                    ret = false;
                                    errors.Add(v.Get(i));
                            }
                            // Progress is reported as i of the total, starting at 0 for the first
                            // file.
                            IT.SetPercent(i, v.Size());
                    }
                    // The folder list is taken only after the files are gone, and it comes out
                    // parent before child, so it is walked from the end: each child goes before
                    // its parent.
                    v = this.GetTree(mac, IT, path, true, false, null, null);
                    if(!v.noFault())
			      return new InfoRet(VFS.ClassName, "TreeKill", v);
                    

                    // GetTree puts the root itself at index 0, so the root folder is the last
                    // entry deleted.
                    for (int i = v.Size() - 1; i >= 0; i--)
                    {
                            if (!this.FileKill(mac, v.Get(i)).noFault())
                            {
                                    ret = false;
                                    errors.Add(v.Get(i));
                            }
                            // This counts upward from 1 to the total while the index runs
                            // downward.
                            IT.SetPercent(v.Size() - i, v.Size());
                    }

                    if (ret)
                            return new InfoRet();
                    return new InfoRet(VFS.ClassName, "TreeKill", "Not all file was deleted form path [" + path + "] [" + errors.toString() + "]", true);
            }
            public InfoRetBool FileExist(MAC mac, string path)
            {
			return FileManager(path).FileExist(mac, path);
            }
            public InfoRetBool FolderExist(MAC mac, string path)
            {
			return FileManager(path).FolderExist(mac, path);
            }
            public ArrayString FolderListOnlyFolders(MAC mac, InfoTransfert IT, string path)
            {
                    return FolderList(mac, IT, path, true, false);
            }
            public ArrayString FolderListOnlyFiles(MAC mac, InfoTransfert IT, string path)
            {
                    return FolderList(mac, IT, path, false, true);
            }
            public ArrayString FolderList(MAC mac, InfoTransfert IT, string path)
            {
                    return FolderList(mac, IT, path, true, true);
            }
            public ArrayString FolderList(MAC mac, InfoTransfert IT, string path, bool folders, bool files, string[] extensionException, string[] extensionOnly)
            {
                    return FilterFiles(FolderList(mac, IT, path, folders, files), extensionException, extensionOnly);
            }
            public ArrayString FolderList(MAC mac, InfoTransfert IT, string path, bool folders, bool files)
            {
                    IT.SetStart();
                    IT.SetOperationName(path);
                    // The backend listing is wrapped in a new ArrayString so that the root entries
                    // below can be added to it.
                    ArrayString v = new ArrayString(FileManager(path).FolderList(mac, IT, path, folders, files));

                    // Only the exact string "/" gets the registry hive names and the external
                    // listings; "//" or "" do not.
                    if (path.CompareTo("/") == 0)
                    {
                            if (folders)
                            {
                                    v.Add("HKEY_LOCAL_MACHINE");
                                    v.Add("HKEY_CURRENT_USER");
                                    v.Add("HKEY_CLASSES_ROOT");
                                    v.Add("HKEY_CURRENT_CONFIG");
								v.Add("HKEY_USERS");
                            }
				
                            // Every registered backend is asked to list "/", so the root view
                            // merges all external file systems with the default one.
                            for (int i = 0; i < ext.Count; i++)
                            {
                                    v.Add(ext[i].FolderList(mac, IT, path, folders, files));
                            }
                    }

                    IT.SetEnd();
                    return v;
            }
            public long FolderSize(MAC mac, InfoTransfert IT, string path)
            {
                    // Sums retVar from every file under path. Unlike TreeSpace, a fault on one
                    // file does not stop the sum.
                    ArrayString v = this.GetTree(mac, IT, path, false, true, null, null);
                    long l = 0;
                    for (int i = 0; i < v.Size(); i++)
                            l += this.FileSize(mac, v.Get(i)).retVar;
                    return l;
            }
            public Time FolderCreation(string path)
            {
                    return FileManager(path).FolderCreation(path);
            }
            public ArrayString SearchFilesWithKey(MAC mac, InfoTransfert IT, string path, string key, string[] extensionException, string[] extensionOnly)
            {
                    ArrayString ret = new ArrayString();
                    ArrayString v = this.GetTree(mac, IT, path, false, true, extensionException, extensionOnly);

                    for (int i = 0; i < v.Size(); i++)
                    {
                            // The path test runs first, so file content is read only when the key
                            // is not in the path. Because FileShow returns "" for archives and for
                            // files over 1000, such files can match only by path. Example: key
                            // "log" matches "/a/log.txt" without any read.
                            if (v.Get(i).IndexOf(key) != -1 || !FileShow(mac, v.Get(i)).retVar.IndexOf(key).Equals(-1))
                                    ret.Add(v.Get(i));
                    }



                    return ret;
            }

            public ArrayString GetTreeOnlyFiles(MAC mac, InfoTransfert IT, string path)
            {
                    return GetTree(mac, IT, path, false, true, null, null);
            }
            public ArrayString GetTreeOnlyFiles(MAC mac, InfoTransfert IT, string path, string[] extensionException, string[] extensionOnly)
            {
                    return GetTree(mac, IT, path, false, true, extensionException, extensionOnly);
            }
            public ArrayString GetTreeOnlyFolders(MAC mac, InfoTransfert IT, string path)
            {
                    return GetTree(mac, IT, path, true, false, null, null);
            }
            public ArrayString GetTree(MAC mac, InfoTransfert IT, string path)
            {
                    return GetTree(mac, IT, path, true, true, null, null);
            }
            /// <summary>
            /// Walks the tree depth-first in pre-order, using ldirs as a stack. Folder entries end
            /// with "/", and file entries are their folder's path followed by the file name, placed
            /// right after that folder. Example: for root "/r/" with subfolders a and b, the output
            /// is "/r/", the files of "/r/", then "/r/a/" and everything beneath it, then "/r/b/".
            /// </summary>
            public ArrayString GetTree(MAC mac, InfoTransfert IT, string path, bool folders, bool files, string[] extensionException, string[] extensionOnly)
            {
                    // The trailing slash is needed because child paths are built by plain
                    // concatenation with w.
                    if (!path.EndsWith("/"))
                            path = path + "/";

                    IT.SetOperationName(path);
                    ArrayString v = new ArrayString();
                    ArrayString value, dirs;
                    List<string> ldirs = new List<string>();
                    ldirs.Add(path);

                    while (ldirs.Count != 0)
                    {
                            String w = ldirs[0];
                            if (folders)
                                    v.Add(w);
                            if (files)
                            {
                                    // The extension filters apply only to files; folders are
                                    // always walked and, when requested, always listed.
                                    value = this.FilterFiles(this.FolderListOnlyFiles(mac, IT, w), extensionException, extensionOnly);
                                    if (value != null)
                                    {
                                            for (int i = 0; i < value.Size(); i++)
                                                    v.Add(w + value.Get(i));
                                    }
                            }

                            dirs = this.FolderListOnlyFolders(mac, IT, w);
                            // The current folder is removed before its children are inserted at
                            // indices 0..n-1. This places the children ahead of its remaining
                            // siblings, in listing order, which gives the depth-first order.
                            ldirs.RemoveAt(0);
                            if (dirs != null)
                            {
                                    for (int i = 0; i < dirs.Size(); i++)
                                            ldirs.Insert(i, w + dirs.Get(i) + "/");
                            }

                    }

                    // There is no matching SetStart here; each FolderList call inside the walk
                    // calls SetStart and SetEnd itself.
                    IT.SetEnd();
                    return v;
            }
            public InfoRetLong TreeSpace(MAC mac, InfoTransfert IT, string path)
            {
                    // Unlike FolderSize, the first file whose size cannot be read aborts the whole
                    // total and returns that fault.
                    if (!path.EndsWith("/"))
                            path = path + "/";

                    ArrayString v = this.GetTreeOnlyFiles(mac, IT, path);
                    IT.SetOperationName("Space calculation: " + path);
                    long j = 0;
                    for (int i = 0; i < v.Size(); i++)
                    {
                            InfoRetLong r1 = FileSize(mac, v.Get(i));
                            if (r1.noFault())
                                    j += r1.retVar;
                            else return new InfoRetLong(VFS.ClassName, "TreeSpace", r1);

                    }
                    return new InfoRetLong(j);
            }
            public ArrayString TreeCopy(MAC mac, InfoTransfert IT, string src, string dst)
            {
                    // Both roots are given a trailing slash so that Substring(src.Length) yields
                    // the path relative to src, which can then be appended to dst.
                    if (!dst.EndsWith("/"))
                            dst = dst + "/";
                    if (!src.EndsWith("/"))
                            src = src + "/";

                    ArrayString folders;
                    ArrayString files;
                    ArrayString errors;
                    bool has = true;

                    // Folders come parent before child from GetTree, so each folder is created
                    // after its parent. All folders are made before any file is copied.
                    folders = GetTreeOnlyFolders(mac, IT, src);
                    files = GetTreeOnlyFiles(mac, IT, src);
                    IT.SetOperationName("Folder copy: " + src);
                    IT.SetStart();
                    int to = folders.Size() + files.Size();
                    int cur = 0;
                    errors = new ArrayString();
                    for (int i = 0; i < folders.Size(); i++)
                    {
                            cur++;
                            // The src root is skipped because it equals the first folder entry,
                            // and dst itself is not created here. Example: src "/s/", folder
                            // "/s/a/" and dst "/d/" give "/d/a/".
                            if (src.CompareTo(folders.Get(i)) != 0 && !FolderMake(mac, dst + folders.Get(i).Substring(src.Length)).noFault())
                            {
                                    has = false;
                                    errors.Add(folders.Get(i));
                            }
                            IT.SetPercent(cur, to);
                    }
                    for (int i = 0; i < files.Size(); i++)
                    {
                            cur++;
                            if (!FileCopy(mac, IT, files.Get(i), dst + files.Get(i).Substring(src.Length)).noFault())
                            {
                                    has = false;
                                    errors.Add(files.Get(i));
                            }
                            IT.SetPercent(cur, to);
                    }
                    IT.SetEnd();
                    if (has)
                    {
                            // On full success the list of source file paths is returned, not the
                            // destination paths.
                            return files;
                    }
                    // The failed source paths are reported both to the progress object and in the
                    // returned fault.
                    IT.SetTransfertError(errors.toString());
                    return new ArrayString(VFS.ClassName, "CopyTree", "Error on copying: " + errors.toString(), true);
            }
            /// <summary>
            /// With no filters the same list instance is returned, not a copy. When extensionOnly
            /// is given, extensionException is ignored. Each suffix is matched as given or in upper
            /// case, so ".txt" matches "a.txt" and "A.TXT" but not "a.Txt".
            /// </summary>
            public ArrayString FilterFiles(ArrayString v, string[] extensionException, string[] extensionOnly)
            {
                    if (extensionException == null && extensionOnly == null)
                            return v;
                    ArrayString vf = new ArrayString();
                    bool fl;
                    for (int i = 0; i < v.Size(); i++)
                    {
                            if (extensionOnly != null)
                            {
                                    fl = false;
                                    for (int t = 0; t < extensionOnly.Length; t++)
                                            if (v.Get(i).EndsWith(extensionOnly[t]) || (v.Get(i).EndsWith(extensionOnly[t].ToUpper())))
                                                    fl = true;
                            }
                            else
                            {
                                    fl = true;
                                    for (int t = 0; t < extensionException.Length; t++)
                                            if (v.Get(i).EndsWith(extensionException[t]) || (v.Get(i).EndsWith(extensionException[t].ToUpper())))
                                                    fl = false;
                            }
                            if (fl)
                                    vf.Add(v.Get(i));

                    }
                    return vf;
            }
            public InfoRet HaveAccess(MAC mac, string path, char action)
            {
                    return FileManager(path).HaveAccess(mac, path, action);
            }
            public InfoRetString Informations(MAC mac, string path)
            {
                    return FileManager(path).Informations(mac, path);
            }
            /// <summary>
            /// Removes at most one leading "/" and turns every "/" into "\". Example: "/a/b"
            /// becomes "a\b".
            /// </summary>
            public string SantizeExternal(string s)
            {
                    if (s.StartsWith("/"))
                            s = s.Substring(1);
                    return s.Replace("/", "\\");
            }
    }

    public interface AuthenticationPost
    {
            InfoRet AuthenticationVerified(MAC mac);
    }
	public interface ProfileInterface
	{
            String GetLicenseComment();
            String GetLicense();
            String GetHumanAppName();
            String MandatoryAccessControl();
            String Version();
            ProfileInterface GetClone();
	}

	/// <summary>
	/// Contract every backend meets so that VFS can dispatch to it. Competentie decides whether a
	/// backend serves a path, and VFS asks the backends in registration order. FolderList receives
	/// entry names relative to the listed folder, because GetTree prefixes them with the folder
	/// path. FileAppend receives text already prefixed with "\n" by VFS when the file exists.
	/// </summary>
	public interface FileInterface
	{
		InfoRetLong FileDate(MAC mac, string path);
		InfoRetBool FileExist(MAC mac, string path);
		GeneralProposeInputStream FileGetStream(MAC mac, string path);
		InfoRet FileSet(MAC mac, string path, string s);
		InfoRet FileAppend(MAC mac, string path, string s);
		GeneralProposeOutputStream FileSetStream(MAC mac, string path);
		InfoRetLong FileSize(MAC mac, string path);
		InfoRet FolderMake(MAC mac, string path);
		InfoRetBool FolderExist(MAC mac, string path);
		ArrayString FolderList(MAC mac, InfoTransfert IT, string path, bool folders, bool files);
		InfoRet FileRename(MAC mac, string path, String s);
		InfoRet FileKill(MAC mac, string path);
		InfoRet HaveAccess(MAC mac, string path, char action);
		
			bool Competentie(string path);
			Time FolderCreation(string path);
		InfoRetString Informations(MAC mac, string path);
	}
	/// <summary>
	/// VFS.FileGet depends on toString returning the whole remaining content as text.
	/// </summary>
	public interface GeneralProposeInputStream : InfoRetInterface
	{
		int read();
		int read(byte[] v, int off, int len);
		int read(byte[] v);
		string readLine();
		void close();
		void tryRegenerateStream();
		void setNote(string note);
		long jump(long i);
		string getNote();
		string toString();
		GString toGString();
	}

	public interface GeneralProposeOutputStream : InfoRetInterface
	{
		void write(int b);
		void write(byte[] v, int off, int len);
		void write(string s);
		void close();
		void flush();
	}

	public interface GeneralProposeStream : InfoRetInterface
	{
		GeneralProposeInputStream getInputStream();
		GeneralProposeOutputStream getOutputStream();
		void flush();
		void close();
		string toString();
		int read();
		int read(byte[] v, int off, int len);
		String readLine();
		bool isInputAviable();
		bool isOutputAviable();
	}

	/// <summary>
	/// VFS checks results only through noFault, and builds error results that wrap an inner result
	/// together with a class and method name.
	/// </summary>
	public interface InfoRetInterface
	{
		void ReturnInit(string ClassName, string method, string err, InfoRetInterface otherError);
		void ReturnInit(string ClassName, string method, InfoRetInterface otherError);
		void ReturnInit(string ClassName, string method, MAC otherError, string path);
		void ReturnInit(string ClassName, string method, string err, bool bug);
		bool noFault();
		bool noError();
		bool noBug();
		string getFault();
	}

	/// <summary>
	/// The VFS methods call SetStart, SetOperationName, SetPercent(int, int), SetEnd and
	/// SetTransfertError on this interface.
	/// </summary>
	public interface InfoTransfert
	{
		void SetPercent(byte n);
		void SetPercent(int n, int d);
		void SetPercent(Iterator i);
		void SetPercent(IteratorSimple i);
		void SetStart();
		void SetEnd();
		void SetOperationName(string fdesc);
		byte GetPercent();
		string GetOperationName();
		void SetTransfertError(string fdesc);
		void AddInfoTransfert(InfoTransfert child);
	}

	public interface IteratorInterface
	{
		InfoRetString Get(int i);
		InfoRet Set(int i, string s);
		InfoRet Kill(int i);
		InfoRetInt Size();
	}

	public interface IteratorSimpleInterface
	{
		string Get(int i);
		bool Set(int i, string s);
		bool Kill(int i);
		int Size();
	}

}
namespace encryption
{
    public enum RSAType
    {
        RSA = 0, RSA2 = 1
    }
}
namespace Rijndael256
{
    /// <summary>
    /// Each member's numeric value equals the key length in bits that its name gives.
    /// </summary>
    public enum KeySize
    {
        Aes128 = 128, Aes192 = 192, Aes256 = 256
    }
}
