/*
 * Combines ArgbShiftHolder with ContextBase and adds only a public parameterless constructor.
 */
namespace Aspose.PSD
{
    internal sealed class ExportHandler : ArgbShiftHolder, ContextBase
    {
        public ExportHandler()
        {
        }
    }
}
