/*
 * Empty common base type that Process accepts and each converter casts down to its own input
 * class.
 */
namespace DorroNix.Entity
{
    public class ITaskInput
    {
    }
}
