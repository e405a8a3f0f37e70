/*
 * Exposes a get-only DublinCorePackage, unlike IExif, IIptc and IXmp, whose properties can also be
 * set.
 */
namespace GalnoRas.Metadata.Standards.DublinCore
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IDublinCore
    {
        DublinCorePackage DublinCorePackage { get; }
    }
}
