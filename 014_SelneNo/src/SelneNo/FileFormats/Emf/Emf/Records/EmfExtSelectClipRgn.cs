using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;
#pragma warning disable CS1591

// ReSharper disable once CheckNamespace
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfExtSelectClipRgn"/> record corresponds to the <see cref="NativeMethods.ExtSelectClipRgn"/> method, 
    /// and represents a logical <see cref="EmfClippingRecordType"/> record.
    /// </summary>
    public sealed class EmfExtSelectClipRgn : EmfClippingRecordType
    {
        /// <summary>
        /// Byte count of the region data. Setting RgnData does not update it, so keep the two in
        /// step when editing the record.
        /// </summary>
        private int Size;
        /// <summary>
        /// Says how RgnData combines with the current clipping region, so the resulting clip
        /// depends on the state before this record.
        /// </summary>
        private EmfRegionMode regionMode;
        private EmfRegionData rgnData;

        /// <summary>
        /// The size of the data buffer, in bytes. 
        /// </summary>
        public int RgnDataSize
        {
            get
            {
                return Size;
            }

            set
            {
                Size = value;
            }
        }

        /// <summary>
        /// <para>A RegionMode that specifies how to use the specified data to create the clipping region.</para>
        /// </summary>
        public EmfRegionMode RegionMode
        {
            get
            {
                return regionMode;
            }

            set
            {
                regionMode = value;
            }
        }

        /// <summary>
        /// <para>A byte array that contains the region data. <see cref="RgnData"/> is optional.</para>
        /// </summary>
        public EmfRegionData RgnData
        {
            get
            {
                return rgnData;
            }

            // Null is allowed because the region data is optional. RgnDataSize is not changed when
            // this is assigned.
            set
            {
                rgnData = value;
            }
        }
    }
}
