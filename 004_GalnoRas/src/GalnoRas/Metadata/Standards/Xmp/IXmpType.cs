/*
 * Requires one parameterless method, GetXmpRepresentation, that returns a string.
 */
namespace GalnoRas.Metadata.Standards.Xmp
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IXmpType
    {
        string GetXmpRepresentation();
    }
}
