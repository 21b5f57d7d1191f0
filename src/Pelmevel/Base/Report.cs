/*
 * Keeps one static log of bug and error lines shared by every instance and by the static helpers,
 * with writes serialized by locking that log. Overloads that take an InfoRetInterface put its
 * fault text in front of the message. Log, SLog and Notify do nothing, so Debug records nothing.
 * toString joins the stored lines with newlines.
 */
using System.Diagnostics;
using System.Timers;

namespace Pelmevel.Base
{
    /// <summary>
    /// Classe di stampa errori
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Shared by all Report instances and the static methods, and used as the lock object for
        /// every write.
        /// </summary>
        private static ArrayString logs = new ArrayString();

        public void Bug(string clas, string method, string e, InfoRetInterface other)
        {
            Bug(clas, method, other.getFault()+"\n"+e);
        }
        public static void SBug(string clas, string method, string e, InfoRetInterface other)
        {
            SBug(clas, method, other.getFault() + "\n" + e);
        }

        /// <summary>
        /// Entries look like "BUG:Class.method&gt;message". Once more than 10 entries are held,
        /// Kill(0) is called before the add, which keeps the log short. Messages longer than 1000
        /// characters are cut to 998.
        /// </summary>
        public static void SBug(string clas, string method, string e)
        {
            lock (logs)
            {
                if (logs.Size() > 10)
                    logs.Kill(0);
                
                if (e.Length > 1000)
                    e = e.Substring(0, 998);

                logs.Add("BUG:" + clas + "." + method + ">" + e);
            }

        }
        
        public void Bug(string clas, string method, string e)
        {
            SBug(clas, method, e);
        }

        public void Error(string clas, string method, string e, InfoRetInterface other)
        {
            Error(clas, method, other.getFault()+"\n"+e);
        }

        public static void SError(string clas, string method, string e, InfoRetInterface other)
        {
            SError(clas, method, other.getFault() + "\n" + e);
        }
        
        /// <summary>
        /// The word "dependences" follows the fault text in the message.
        /// </summary>
        public void Error(string clas, string method, InfoRetInterface other)
        {
            Error(clas, method, other.getFault() + "\ndependences");
        }

        public static void SError(string clas, string method, InfoRetInterface other)
        {
            SError(clas, method, other.getFault() + "\ndependences");
        }

        /// <summary>
        /// Same trimming and cap as SError, with the "ERROR:" prefix.
        /// </summary>
        public void Error(string clas, string method, string e)
        {
            lock (logs)
            {
                if (logs.Size() > 10)
                    logs.Kill(0);
                
                if (e.Length > 1000)
                    e = e.Substring(0, 998);

                logs.Add("ERROR:" + clas + "." + method + ">" + e);
            }
        }

        public static void SError(string clas, string method, string e)
        {
            lock (logs)
            {
                if (logs.Size() > 10)
                    logs.Kill(0);
                
                if (e.Length > 1000)
                    e = e.Substring(0, 998);

                logs.Add("ERROR:" + clas + "." + method + ">" + e);
            }
        }

       

        /// <summary>
        /// Passes to Log, whose body is empty.
        /// </summary>
        public void Debug(string name, string desc)
        {
            Log(name, desc);
        }

        public static void SLog(string name, string desc)
        {

        }

        public void Log(string name, string desc)
        {
        }

        public void Notify(string title, string msg, string icon)
        {
        }

        /// <summary>
        /// Returns all stored entries joined by "\n", oldest first.
        /// </summary>
        public string toString()
        {
            return logs.toString("\n");
        }
    }
}
