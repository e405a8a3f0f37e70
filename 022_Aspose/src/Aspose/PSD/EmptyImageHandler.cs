/*
 * Adds nothing to IntegerSequenceBase except a public parameterless constructor.
 */
namespace Aspose.PSD
{
    internal sealed class EmptyImageHandler : IntegerSequenceBase
    {
        public EmptyImageHandler()
        {
        }
    }
}
