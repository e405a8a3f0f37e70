/*
 * Rejects the int-array Process overload with NotSupportedException. The nested CopyState carries
 * the parameters for point-sampling a 64-bit source block into a target buffer, one row at a time.
 */
using System;

internal sealed class PartialPixelLoader10 : ResizeLoaderBase, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        throw new NotSupportedException();
    }

    private sealed class CopyState
    {
        public SelneNo.Rectangle Bounds;
        public long[] sourcePixels;
        public int targetWidth;
        public double scaleX;
        public int offsetX;
        public int sourceOffsetX;
        public double scaleY;
        public int offsetY;
        public int sourceOffsetY;
        public SizedBuffer<long> target;
        public int sourceStride;
        public Action<int> progress;

        internal void CopyRow(int row)
        {
            int num = row * this.targetWidth;
            int index = 0;
            while (index < this.targetWidth)
            {
                // Each target pixel maps to the source through its centre. With scaleX 2, both
                // offsets 0 and index 3, 2 × 3.5 = 7, which truncates to column 7; subtracting
                // Bounds.Left then gives a column within sourcePixels.
                int num2 = ((int) (this.scaleX * ((index + this.offsetX) + this.sourceOffsetX + 0.5))) - this.Bounds.Left;
                int num3 = ((int) (this.scaleY * ((row + this.offsetY) + this.sourceOffsetY + 0.5))) - this.Bounds.Top;
                this.target.GetData()[index + num] = this.sourcePixels[num2 + (num3 * this.sourceStride)];
                index++;
            }
        }
    }
}
