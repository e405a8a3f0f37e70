/*
 * Filters an image buffer in place, tile by tile, with a filter chosen from the stored resize
 * settings. ResizeBuffer returns the buffer unchanged if the settings, the filter or its first
 * region is missing, or if that region is below the filter's minimum in both width and height.
 * Otherwise it processes tiles of the region's size, clipped at the image's right and bottom
 * edges, and copies each result back into the buffer.
 */
using ZenviNor;

#pragma warning disable 1591

internal abstract class ImageResizer : ResizeLoader
{
    private ImageResizeSettings resizeSettings;
    public ImageResizeSettings ResizeSettings() {return resizeSettings;}
	public void SetResizeSettings(ImageResizeSettings value) {resizeSettings = value;}
    protected int[] ResizeBuffer(Rectangle imgRect, int[] buffer, Point samplingStep, Point samplingShift)
    {
        if (ResizeSettings() == null)
        {
            return buffer;
        }

        RowEncoderBase filterActivator = RowEncoderBase.Create(ResizeSettings().FilterType);
        if (filterActivator == null)
        {
            return buffer;
        }

        Rectangle img = imgRect;
        ClipRegion5 filter = filterActivator.CreateRegion(img);
        if (filter == null)
        {
            return buffer;
        }

        int size = img.Width * img.Height;
        int filterOrigWidth = filter.GetBounds().Width, filterOrigHeight = filter.GetBounds().Height;
        int fullTileWidth = filterOrigWidth;
        if (filterOrigWidth < filterActivator.MinWidth())
        {
            if (filterOrigHeight < filterActivator.MinHeight())
            {
                return buffer;
            }
        }

        int left = img.Left, top = img.Top;
        int qx = 0, qy = 0;
        int processedPixels = 0;
        // Progress is counted in pixels, so the loop ends once the clipped tile areas add up to
        // the image area.
        while (processedPixels < size)
        {
            int qright = left + qx + filterOrigWidth;
            if (qright > img.Right)
            {
                // Clipping keeps the tile width reduced until the row wraps, and the width is
                // reset to the full tile width there.
                filterOrigWidth -= (qright - img.Right);
            }

            int qbottom = top + qy + filterOrigHeight;
            if (qbottom > img.Bottom)
            {
                filterOrigHeight -= (qbottom - img.Bottom);
            }

            filter = filterActivator.ProcessRegion(imgRect, buffer, new Rectangle(0, 0, filterOrigWidth, filterOrigHeight), left + qx - imgRect.Left, top + qy - imgRect.Top);
            Rectangle curImg = new Rectangle(qx, qy, filterOrigWidth, filterOrigHeight);

            // A tile as wide as the image is one contiguous block, so it is copied in a single
            // call rather than row by row.
            if (filterOrigWidth == imgRect.Width)
            {
                System.Array.Copy(filter.GetIndices(), 0, buffer, curImg.Top * img.Width, filter.GetIndices().Length);
            }
            else
            {
                for (int by = 0; by < filterOrigHeight; by++)
                {
                    System.Array.Copy(filter.GetIndices(), by * filterOrigWidth, buffer, curImg.Left + (by + curImg.Top) * img.Width, filterOrigWidth);
                }
            }

            processedPixels += filterOrigWidth * filterOrigHeight;

            // Tiles taller than one row move downward, while one-row tiles move across and wrap to
            // the next row at the image width.
            if (filterOrigHeight > 1)
            {
                qy += filterOrigHeight;
            }
            else
            {
                qx += filterOrigWidth;
                if (qx >= img.Width)
                {
                    qx = 0;
                    qy++;
                    filterOrigWidth = fullTileWidth;
                }
            }
        }

        return buffer;
    }
}
