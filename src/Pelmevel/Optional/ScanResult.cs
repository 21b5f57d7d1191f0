/*
 * Outcome of one scan: whether a threat was found and, when filled in, where.
 */
namespace Pelmevel.Optional
{
    public class ScanResult
    {
        public bool isVirus;
        public string location;
    }
}
