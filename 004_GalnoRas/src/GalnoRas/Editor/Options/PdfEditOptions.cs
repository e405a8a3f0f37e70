/*
 * Configures PDF editing by setting the inherited pagination flag from the constructor argument.
 */
namespace GalnoRas.Editor.Options
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PdfEditOptions : FixedLayoutEditOptionsBase
    {
        public PdfEditOptions(bool enablePagination) => EnablePagination = enablePagination;
    }
}
