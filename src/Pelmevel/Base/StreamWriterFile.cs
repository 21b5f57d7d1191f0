/*
 * Writes bytes or UTF-8 text to a file opened when the object is built. Every failure, whether
 * from opening or from a later call, is caught and stored as this object's fault, so callers check
 * noFault instead of catching.
 */
using System;
using System.IO;
using System.Text;

namespace Pelmevel.Base
{
    /// <summary>
    /// An output stream that writes a file of the local disk, made anew or replaced.
    /// </summary>
    public class StreamWriterFile : InfoRet, GeneralProposeOutputStream
    {
        const string ClassName = "StreamWriterFile";
        private FileStream stream;

        public StreamWriterFile(string path)
        {
            try
            {
                stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            }
            catch (Exception e)
            {
                ReturnInit(ClassName, "StreamWriterFile", "Unable to write the file [" + path + "] with error [" + e.Message + "]", false);
            }
        }

        public void write(int b)
        {
            write(new byte[] { (byte)b }, 0, 1);
        }

        public void write(byte[] v, int off, int len)
        {
            try
            {
                // If opening failed, stream is null, and the resulting exception is stored like
                // any other write failure.
                stream.Write(v, off, len);
            }
            catch (Exception e)
            {
                // Replaces any earlier fault, so only the last failure is kept.
                ReturnInit(ClassName, "write", e.Message, false);
            }
        }

        public void write(string s)
        {
            byte[] v = Encoding.UTF8.GetBytes(s);
            write(v, 0, v.Length);
        }

        public void close()
        {
            // stream is null when opening failed, and close then does nothing.
            if (stream != null)
                stream.Close();
        }

        public void flush()
        {
            try
            {
                stream.Flush();
            }
            catch (Exception e)
            {
                ReturnInit(ClassName, "flush", e.Message, false);
            }
        }
    }
}
