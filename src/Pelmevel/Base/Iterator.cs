/*
 * Two member-less classes, used as parameter types in SetPercent overloads.
 */
namespace Pelmevel.Base
{
    public class Iterator
    {
    }

    public class IteratorSimple
    {
    }
}
