/*
 * Stateless, memberless class that carries only the LabelAttribute3 attribute.
 */
namespace Aspose.PSD
{
    [LabelAttribute3]
    internal sealed class EmptyHolder3
    {
        public EmptyHolder3()
        {
        }
    }
}
