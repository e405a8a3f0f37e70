/*
 * Requires a settable XmpPackage property of type XmpPacketWrapper.
 */
namespace GalnoRas.Metadata.Standards.Xmp
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IXmp
    {
        XmpPacketWrapper XmpPackage { get; set; }
    }
}
