/*
 * Pairs a hash with a pwd string; the copy constructor copies both references into a new node.
 */
namespace PrineVio.Torsalia
{
    public class InfoEncryptedNode
    {
        public string hash;
        public string pwd;

        public InfoEncryptedNode(string hash, string pwd)
        {
            this.hash = hash;
            this.pwd = pwd;
        }

        public InfoEncryptedNode(InfoEncryptedNode ext)
        {
            hash = ext.hash;
            pwd = ext.pwd;
        }
    }
}
