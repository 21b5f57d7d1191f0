/*
 * Result objects for the whole library. An InfoRet holds either no fault or one fault with a
 * class, method, message and bug flag. It may link the result that caused it, forming a chain that
 * getFault prints one link per line. Typed subclasses add a public retVar for the value; on a
 * fault it keeps its default.
 */
using System;

namespace Pelmevel.Base
{
    /// <summary>
    /// A result without a fault, or a fault: a bug when the code itself failed, an error when
    /// the environment refused. A fault may carry the fault of the result that caused it.
    /// </summary>
    public class InfoRet : InfoRetInterface
    {
        private bool fault;
        private bool bug;
        private string faultClass;
        private string faultMethod;
        private string faultMessage;
        /// <summary>
        /// Cause of this fault, printed after it by getFault; it is set only by the overloads that
        /// take another result.
        /// </summary>
        private InfoRetInterface other;

        public InfoRet()
        {
        }

        public InfoRet(string ClassName, string method, string err, bool bug)
        {
            ReturnInit(ClassName, method, err, bug);
        }

        public InfoRet(string ClassName, string method, InfoRetInterface otherError)
        {
            ReturnInit(ClassName, method, otherError);
        }

        public InfoRet(string ClassName, string method, string err, InfoRetInterface otherError)
        {
            ReturnInit(ClassName, method, err, otherError);
        }

        public InfoRet(string ClassName, string method, MAC otherError, string path)
        {
            ReturnInit(ClassName, method, otherError, path);
        }

        /// <summary>
        /// Used by subclass copy constructors; the cause object is shared with ext, not copied.
        /// </summary>
        protected InfoRet(InfoRet ext)
        {
            fault = ext.fault;
            bug = ext.bug;
            faultClass = ext.faultClass;
            faultMethod = ext.faultMethod;
            faultMessage = ext.faultMessage;
            other = ext.other;
        }

        /// <summary>
        /// The new fault is a bug exactly when the cause is a bug, so a bug deep in a chain marks
        /// every result built on it.
        /// </summary>
        public void ReturnInit(string ClassName, string method, string err, InfoRetInterface otherError)
        {
            ReturnInit(ClassName, method, err, !otherError.noBug());
            // Set after the call above, because that call resets other to null.
            other = otherError;
        }

        /// <summary>
        /// This link shows only the class and method, such as "BUG:Middle.Get&gt;" in the tests.
        /// </summary>
        public void ReturnInit(string ClassName, string method, InfoRetInterface otherError)
        {
            ReturnInit(ClassName, method, "", otherError);
        }

        public void ReturnInit(string ClassName, string method, MAC otherError, string path)
        {
            // A MAC refusal is always an error, never a bug.
            ReturnInit(ClassName, method, "Access refused by the MAC [" + otherError.toString() + "] to [" + path + "]", false);
        }

        /// <summary>
        /// Overwrites any earlier fault and drops its cause, so after a second call only the last
        /// fault is kept.
        /// </summary>
        public void ReturnInit(string ClassName, string method, string err, bool bug)
        {
            fault = true;
            this.bug = bug;
            faultClass = ClassName;
            faultMethod = method;
            faultMessage = err;
            other = null;
        }

        public bool noFault()
        {
            return !fault;
        }

        /// <summary>
        /// True when there is no fault and also for a bug; false only for an error.
        /// </summary>
        public bool noError()
        {
            return !fault || bug;
        }

        public bool noBug()
        {
            return !fault || !bug;
        }

        public string getFault()
        {
            if (!fault)
                return "";
            // For the test chain this gives "BUG:Outer.Load>no data", then "BUG:Middle.Get>", then
            // "BUG:Inner.Read>disk gone", on separate lines.
            string s = (bug ? "BUG:" : "ERROR:") + faultClass + "." + faultMethod + ">" + faultMessage;
            if (other != null)
                s += "\n" + other.getFault();
            return s;
        }
    }

    /// <summary>
    /// On a fault retVar stays false, so a caller that reads it without checking noFault sees
    /// false.
    /// </summary>
    public class InfoRetBool : InfoRet
    {
        public bool retVar;

        public InfoRetBool(bool retVar)
        {
            this.retVar = retVar;
        }

        public InfoRetBool(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
        }

        public InfoRetBool(string ClassName, string method, InfoRetInterface otherError) : base(ClassName, method, otherError)
        {
        }
    }

    public class InfoRetString : InfoRet
    {
        public string retVar;

        public InfoRetString(string retVar)
        {
            this.retVar = retVar;
        }

        public InfoRetString(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
        }

        public InfoRetString(string ClassName, string method, MAC otherError, string path) : base(ClassName, method, otherError, path)
        {
        }
    }

    public class InfoRetLong : InfoRet
    {
        public long retVar;

        public InfoRetLong(long retVar)
        {
            this.retVar = retVar;
        }

        public InfoRetLong(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
        }

        public InfoRetLong(string ClassName, string method, InfoRetInterface otherError) : base(ClassName, method, otherError)
        {
        }
    }

    public class InfoRetInt : InfoRet
    {
        public int retVar;

        public InfoRetInt(int retVar)
        {
            this.retVar = retVar;
        }
    }

    public class Time : InfoRet
    {
        public DateTime retVar;

        public Time(DateTime retVar)
        {
            this.retVar = retVar;
        }

        public Time(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
        }
    }
}
