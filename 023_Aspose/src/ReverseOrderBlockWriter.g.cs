using System;
using System.Collections;

internal sealed class ReverseOrderBlockWriter : ITileSource
{
    public ReverseOrderBlockWriter(int width, int height)
        : base(new GridPoint(width, height))
    { }

    public override void WriteBlock(ImageRegion region, int[] pixels, Extent firstExtent, Extent secondExtent)
    {
        int y = lls().GetY();
        int width = lls().GetX();

        int intsWide = region.c();
        int intsTall = region.t();
        int intsX = region.B();
        int intsY = region.n();

        System.Collections.Generic.IList<int> locals = this.d();
        if (locals != null)
        {
            // local array version.
            int offsetY;
            int imageY;
            for (offsetY = 0; offsetY < intsWide; offsetY++)
            {
                int offsety = ((((y - intsY - 1) - offsetY)) * width);
                for (imageY = 0; imageY < intsTall; imageY++)
                {
                    int x = width - (imageY + intsX) - 1;
                    locals[x + offsety] = pixels[offsetY + imageY * intsWide];
                }
            }
            return;
        }

        int pos = 0;
        int r;
        for (r = 0; r < intsTall; r++)
        {
            int offsetx = width - (r + intsX) - 1;
            int imageX;
            for (imageX = 0; imageX < intsWide; imageX++)
            {
                int offsety = (y - (imageX + intsY) - 1) * width;

                long position = ((offsetx + offsety) << 2);
                llr().KziFd(position, SeekMode.Begin);
                llr().KziFd(BitConverter.GetBytes(pixels[pos++]), 0, 4);
            }
        }
    }
}
