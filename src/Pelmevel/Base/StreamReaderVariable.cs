/*
 * Reads a byte array held in memory through one position. Reads, readLine, jump and close move the
 * position forward, and tryRegenerateStream sets it back to the start. The error constructor
 * leaves an empty array, so a faulted reader is at end of data at once.
 */
using System;
using System.Text;

namespace Pelmevel.Base
{
    /// <summary>
    /// An input stream over a value held in memory.
    /// </summary>
    public class StreamReaderVariable : InfoRet, GeneralProposeInputStream
    {
        private byte[] value;
        private int position;
        private string note = "";

        public StreamReaderVariable(string s) : this(Encoding.UTF8.GetBytes(s))
        {
        }

        public StreamReaderVariable(byte[] v)
        {
            value = v;
        }

        public StreamReaderVariable(string ClassName, string method, string err, bool bug) : base(ClassName, method, err, bug)
        {
            value = new byte[0];
        }

        public int read()
        {
            if (position >= value.Length)
                return -1;
            return value[position++];
        }

        public int read(byte[] v, int off, int len)
        {
            // With 5 bytes left and len 65536, n is 5; with none left, or with len 0, it returns
            // -1, never 0.
            int n = Math.Min(len, value.Length - position);
            if (n <= 0)
                return -1;
            Array.Copy(value, position, v, off, n);
            position += n;
            return n;
        }

        public int read(byte[] v)
        {
            return read(v, 0, v.Length);
        }

        /// <summary>
        /// Splits on \n and drops trailing \r, so "a\r\nb" gives "a", then "b", then null.
        /// </summary>
        public string readLine()
        {
            if (position >= value.Length)
                return null;
            int end = Array.IndexOf(value, (byte)'\n', position);
            if (end == -1)
                end = value.Length;
            string line = Encoding.UTF8.GetString(value, position, end - position).TrimEnd('\r');
            // Min keeps the position at the end when the last line had no \n.
            position = Math.Min(end + 1, value.Length);
            return line;
        }

        public void close()
        {
            position = value.Length;
        }

        public void tryRegenerateStream()
        {
            position = 0;
        }

        public void setNote(string note)
        {
            this.note = note;
        }

        /// <summary>
        /// Skips at most the bytes left and returns the count skipped; a negative i skips nothing.
        /// </summary>
        public long jump(long i)
        {
            long n = Math.Max(0, Math.Min(i, value.Length - position));
            position += (int)n;
            return n;
        }

        public string getNote()
        {
            return note;
        }

        public string toString()
        {
            return Encoding.UTF8.GetString(value);
        }

        public GString toGString()
        {
            return new GString(toString());
        }
    }
}
