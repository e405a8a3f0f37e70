using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfIntersectClipRect"/> record corresponds to the <see cref="NativeMethods.IntersectClipRect"/> method, 
    /// and represents a logical <see cref="EmfClippingRecordType"/> record.
    /// </summary>
    public sealed class EmfIntersectClipRect : EmfClippingRecordType
    {
        /// <summary>
        /// Intersected with the current clip, so this record can only shrink the clipping region,
        /// never replace or enlarge it.
        /// </summary>
        private Rectangle clip;
        
        /// <summary>
        /// <para>The Rectangle object that defines the clipping rectangle in logical coordinates.</para>
        /// </summary>
        public Rectangle Clip
        {
            get
            {
                return clip;
            }

            set
            {
                clip = value;
            }
        }
    }
}
