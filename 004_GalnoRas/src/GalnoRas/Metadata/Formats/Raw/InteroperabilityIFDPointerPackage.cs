/*
 * Exposes two interoperability values kept in the inherited value store under fixed string keys: a
 * string index and a byte-array version. Each public getter reads its key through GetValue and
 * converts the result, while the internal setter writes the raw object back, so both must use the
 * same key text.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Provides split properties by Exif standard.
    /// </summary>
    [ComVisible(false)]
    public sealed class InteroperabilityIFDPointerPackage : CustomPackage
    {
        #region Properties

        /// <summary>
        /// Gets Interoperability identification
        /// </summary>
        public string TagInteropIndex
        {
            get { return GetValue("TagInteropIndex").ToString(); }
        }

        internal void SetTagInteropIndex(string value)
        {
            SetValue("TagInteropIndex", (object)value);
        }

        /// <summary>
        /// Gets Interoperability rule version
        /// </summary>
        public byte[] TagInteropVersion
        {
            get { return GetValue("TagInteropVersion").ToArray<byte>(); }
        }

        internal void SetTagInteropVersion(byte[] value)
        {
            SetValue("TagInteropVersion", (object)value);
        }
        #endregion
    }
}
