/*
 * Requires a settable property named IptcPackage whose type is IptcRecordSet.
 */
namespace GalnoRas.Metadata.Standards.Iptc
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IIptc
    {
        IptcRecordSet IptcPackage { get; set; }
    }
}
