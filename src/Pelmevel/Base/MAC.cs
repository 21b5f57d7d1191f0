/*
 * Access-control profile whose checks all return true and whose constructor ignores the profile
 * name. Every CanExecute call from FileTask.Execute is therefore allowed, and toString returns an
 * empty string.
 */
namespace Pelmevel.Base
{
    /// <summary>
    /// ** MANDATORY ACCESS CONTROL **
    /// Gestisce l'accesso obbligatorio in base al profilo
    /// </summary>
    public class MAC
    {
        public MAC(string fProfileName)
        {
        }

        public bool RootSet(bool fRoot)
        {
            return true;
        }

        public bool isRoot()
        {
            return true;
        }

        public bool isLogin()
        {
            return true;
        }

        public bool CanExecute(string path)
        {
            return true;
        }

        public bool CanFileRead(string path)
        {
            return true;
        }

        public bool CanFileWrite(string path)
        {
            return true;
        }
        public bool CanFileList(string path)
        {
            return true;
        }

        public bool CanRemoteFileRead(string path)
        {
            return true;
        }
        public bool CanRemoteFileWrite(string path)
        {
            return true;
        }
        public bool CanRemoteFileList(string path)
        {
            return true;
        }

        public string toString()
        {
            return "";
        }
    }
}
