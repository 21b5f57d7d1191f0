/*
 * Wraps a string; ToString returns it unchanged, including null.
 */
namespace Pelmevel.Base
{
    public class GString
    {
        private string text;

        public GString(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
