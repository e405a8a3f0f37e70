namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents XMP structure.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class XmpComplexTypeValue : XmpValueBase
    {
        /// <summary>
        /// Returns XMP representation.
        /// </summary>
        /// <returns>The XMP representation of this value.</returns>
        public override string GetXmpRepresentation()
        {
            // A null result from ToClass yields an empty string, so callers that concatenate need
            // no null check.
            var value = ToClass<XmpComplexType>();
            return value != null ? value.GetXmpRepresentation() : string.Empty;
        }
    }
}
