/*
 * Keeps the VFS passed to its constructor in a private field.
 */
namespace Pelmevel.Base
{
    public class VFSExtends
    {
        private VFS vfs;

        public VFSExtends(VFS vfs)
        {
            this.vfs = vfs;
        }
    }
}
