/*
 * A growable string list that is also an InfoRet, so a listing comes back either filled or as a
 * fault with an empty list.
 */
using System;
using System.Collections.Generic;

namespace Pelmevel.Base
{
    public class ArrayString : InfoRet
    {
        private List<string> list = new List<string>();

        public ArrayString()
        {
        }

        /// <summary>
        /// Copies the fault state through the base constructor, then the items of ext.
        /// </summary>
        public ArrayString(ArrayString ext) : base(ext)
        {
            list.AddRange(ext.list);
        }

        public ArrayString(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
        }

        public void Add(string s)
        {
            list.Add(s);
        }

        public void Add(ArrayString ext)
        {
            list.AddRange(ext.list);
        }

        public string Get(int i)
        {
            return list[i];
        }

        public int Size()
        {
            return list.Count;
        }

        public void Kill(int i)
        {
            list.RemoveAt(i);
        }

        public string toString()
        {
            return toString(", ");
        }

        /// <summary>
        /// An empty list gives ""; items "a" and "b" joined with ", " give "a, b".
        /// </summary>
        public string toString(string separator)
        {
            return String.Join(separator, list);
        }
    }
}
