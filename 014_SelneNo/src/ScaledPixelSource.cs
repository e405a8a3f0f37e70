/*
 * A ResampleFilter whose constructor passes every argument to its base. Its nested ScaledCopier
 * fills one destination row at a time from a source buffer through raw pointers. It picks the
 * nearest source pixel using the scales, offsets, strides and source clip held in a CopyParameters
 * instance.
 */
using SelneNo;

internal sealed class ScaledPixelSource : ResampleFilter
{
    public ScaledPixelSource(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader loader, MemoryTracker tracker)
        : base(width, height, newWidth, newHeight, loader, tracker) { }

    private sealed class ScaledCopier
    {
        public unsafe int* Destination;
        public unsafe int* Source;
        public CopyParameters Parameters;

        public ScaledCopier() { }

        internal unsafe void CopyRow(int row)
        {
            // Destination rows are DestStride pixels apart. Each column is mapped independently of
            // the others.
            int rowOffset = row * this.Parameters.DestStride;
            for (int column = 0; column < this.Parameters.RowLength; column++)
            {
                // The 0.5 samples at the pixel centre, and the cast truncates. For example, ScaleX
                // 2, column 3 and zero offsets give (int)(2*3.5) = 7, minus the clip's left edge.
                int sourceX = (int)((double)this.Parameters.ScaleX * ((double)column + this.Parameters.BaseOffsetX + this.Parameters.ExtraOffsetX + 0.5)) - this.Parameters.SourceClip.Left;
                int sourceY = (int)((double)this.Parameters.ScaleY * ((double)row + this.Parameters.BaseOffsetY + this.Parameters.ExtraOffsetY + 0.5)) - this.Parameters.SourceClip.Top;
                this.Destination[column + rowOffset] = this.Source[sourceX + sourceY * this.Parameters.SourceStride];
            }
        }
    }

    private sealed class CopyParameters
    {
        public Rectangle SourceClip;
        public int DestStride;
        public double ScaleX;
        public int BaseOffsetX;
        public int ExtraOffsetX;
        public double ScaleY;
        public int BaseOffsetY;
        public int ExtraOffsetY;
        public int SourceStride;
        public int RowLength;

        public CopyParameters() { }
    }
}
