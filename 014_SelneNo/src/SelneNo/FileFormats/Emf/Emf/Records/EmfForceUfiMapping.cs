using SelneNo.FileFormats.Emf.Emf.Objects;
#pragma warning disable CS1591

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfForceUfiMapping"/> record corresponds to the <see cref="NativeMethods.ForceUFIMapping"/> method, 
    /// and represents a logical <see cref="EmfStateRecordType"/> record.
    /// </summary>
    public sealed class EmfForceUfiMapping : EmfStateRecordType
    {
        /// <summary>
        /// The record draws nothing. It only changes which font later text records resolve to.
        /// </summary>
        private EmfUniversalFontId ufi;

        /// <summary>
        /// <para>The universal font id to map to the font that is specified by the font association, as specified in [MS-EMF] section 2.1.13.</para>
        /// </summary>
        public EmfUniversalFontId Ufi
        {
            get
            {
                return ufi;
            }

            set
            {
                ufi = value;
            }
        }
    }
}
