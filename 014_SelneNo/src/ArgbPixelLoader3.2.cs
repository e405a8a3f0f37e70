/*
 * Moves 32-bit pixels between caller arrays and the image's pixel storage for a rectangle.
 * LoadPixels copies a caller's pixels into storage, while LoadPartial copies stored pixels into a
 * region buffer and hands that buffer to a partial pixel loader. Each uses one block copy when the
 * region covers whole rows and a row-by-row copy otherwise. When anju() is null, each falls back
 * to the base class's block and row methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class ArgbPixelLoader3 : RasterLoaderBase<int>
{
    public ArgbPixelLoader3(bool loadMergedImage, csi image) : base(loadMergedImage, image)
    {
    }

    private csi GetImage()
    {
        return (csi)(object)this.atew;
    }

    public override void LoadPixels(Rectangle desirableRegion, int[] argb32Pixels)
    {
        if (argb32Pixels == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522712387));
        }

        // The region is replaced by Image.GetFittingRectangle's result for ddcx() by ddcy(), and
        // every later size and offset uses that fitted region.
        desirableRegion = Image.GetFittingRectangle(desirableRegion, this.atew.ddcx(), this.atew.ddcy());
        // The array must hold width*height pixels of the fitted region; extra elements are allowed
        // and are never read.
        if (argb32Pixels.Length < (desirableRegion.Width * desirableRegion.Height))
        {
            throw new ImageException(string.Format(StringTable.GetString(1522684692), (desirableRegion.Width * desirableRegion.Height), argb32Pixels.Length));
        }

        int desiriableRegionLeft = desirableRegion.Left;
        int desirableRegionRight = desirableRegion.Right;
        int top = desirableRegion.Top;
        int width = desirableRegion.Width;
        int height = desirableRegion.Height;

        // A region that starts at column 0 and ends at ddcx() covers whole rows, which lie next to
        // each other in storage, so one copy is enough.
        if (desiriableRegionLeft == 0 && desirableRegionRight == this.atew.ddcx())
        {
            long desiredPixelCount = (long)width * (long)height;
            // Despite its name this is the destination index in storage. Width equals ddcx() here,
            // so top*width is the start of row top. Example: top 3, width 100 and height 2 write
            // 200 pixels starting at index 300.
            long argb32PixelsSourceIndex = (long)top * (long)width;
            if (this.GetImage().anju() != null)
            {
                // When bxlp() gives a backing array, Array.Copy writes into it directly; otherwise
                // ArrayCopier fills the list.
                if (this.GetImage().anju().bxlp() != null)
                {
                    Array.Copy(argb32Pixels, 0L, this.GetImage().anju().bxlp(), argb32PixelsSourceIndex, desiredPixelCount);
                }
                else
                {
                    ArrayCopier.CopyList<int>(argb32Pixels, 0L, (IList<int>)this.GetImage().anju(), argb32PixelsSourceIndex, desiredPixelCount);
                }
            }
            else
            {
                desiredPixelCount = (long)width * height;
                int desiredPixelCountInt = (int)desiredPixelCount * this.atex;
                this.WriteBlock(argb32Pixels, desiredPixelCountInt, top, width);
            }
        }
        else
        {
            if (this.GetImage().anju() != null)
            {
                // Each row begins ddcx() pixels after the previous one. Example: left 10, top 3,
                // ddcx() 100 and width 20 write rows at storage indices 310, 410 and so on, read
                // from array offsets 0, 20, 40.
                long argb32PixelsSourceIndex = (long)top * (long)this.atew.ddcx() + desiriableRegionLeft;
                for (int srcIndex = 0; srcIndex < height; srcIndex++)
                {
                    ArrayCopier.CopyList<int>(argb32Pixels, (long)srcIndex * (long)width, (IList<int>)this.GetImage().anju(), argb32PixelsSourceIndex, (long)width);
                    argb32PixelsSourceIndex += this.atew.ddcx();
                }
            }
            else
            {
                this.WriteRows(argb32Pixels, desiriableRegionLeft, top, width, height);
            }
        }
    }

    /// <summary>
    /// Fills argb32PixelsForRegion from storage using the region as given, and returns at once if
    /// ReadBlock or ReadRows sets a LoadError. It then delivers the buffer with the region's
    /// top-left corner and the corner just past its bottom-right: left 5, top 2, width 10 and
    /// height 4 give (5,2) and (15,6).
    /// </summary>
    protected override RasterLoaderBase<int>.LoadError LoadPartial(IPartialArgb32PixelLoader partialArgb32PixelLoader, Rectangle region, IEnumerable argb32PixelsForRegion)
    {
        int height;
        int width;
        int desiriableRegionLeft;
        int desirableRegionGeit;
        RasterLoaderBase<int>.LoadError loadError = null;

        desiriableRegionLeft = region.Left;
        desirableRegionGeit = region.Top;
        height = region.Height;
        width = region.Width;

        // Whole rows are detected by width equal to ddcx(), which is enough because left is also
        // required to be 0.
        if (desiriableRegionLeft == 0 && width == this.atew.ddcx())
        {
            if (this.GetImage().anju() != null)
            {
                long desiredPixelCount = (long)width * (long)height;
                long argb32PixelsSourceIndex = (long)desirableRegionGeit * (long)width;
                ArrayCopier.CopyList<int>((IList<int>)this.GetImage().anju(), argb32PixelsSourceIndex, argb32PixelsForRegion as int[], 0L, desiredPixelCount);
            }
            else
            {
                int desiredPixelCountInt = width * height * this.atex;
                this.ReadBlock(argb32PixelsForRegion as int[], desiredPixelCountInt, desirableRegionGeit, width, ref loadError);
            }
        }
        else
        {
            if (this.GetImage().anju() != null)
            {
                long argb32PixelsSourceIndex = (long)desirableRegionGeit * (long)this.atew.ddcx() + desiriableRegionLeft;
                for (int argb32PixelsTargetIndex = 0; argb32PixelsTargetIndex < height; argb32PixelsTargetIndex++)
                {
                    ArrayCopier.CopyList<int>((IList<int>)this.GetImage().anju(), argb32PixelsSourceIndex, argb32PixelsForRegion as int[], (long)argb32PixelsTargetIndex * (long)width, (long)width);
                    argb32PixelsSourceIndex += this.atew.ddcx();
                }
            }
            else
            {
                int[] rawArray = argb32PixelsForRegion as int[];
                this.ReadRows(rawArray, desiriableRegionLeft, desirableRegionGeit, width, height, ref loadError);
            }
        }
        if (loadError != null)
        {
            return loadError;
        }

        // A loader that also implements IPartialArgb64PixelLoader gets an int[] buffer through
        // Argb64PixelLoaderAdapter and a long[] buffer through its own Process64.
        IPartialArgb64PixelLoader argb64PixelLoader = partialArgb32PixelLoader as IPartialArgb64PixelLoader;
        if (argb64PixelLoader != null)
        {
            if (argb32PixelsForRegion is int[])
            {
                Argb64PixelLoaderAdapter argbPixelLoaderWrapper64 = new Argb64PixelLoaderAdapter(partialArgb32PixelLoader);
                argbPixelLoaderWrapper64.Process(region, (int[])argb32PixelsForRegion, new Point(desiriableRegionLeft, desirableRegionGeit),
                    new Point(desiriableRegionLeft + width, desirableRegionGeit + height));
            }
            else
            {
                argb64PixelLoader.Process64(region, (long[])argb32PixelsForRegion, new Point(desiriableRegionLeft, desirableRegionGeit),
                    new Point(desiriableRegionLeft + width, desirableRegionGeit + height));
            }
        }
        else
        {
            // The palette is applied only on this path, and only when dqrc is set.
            if (this.atew.dqrc != null)
            {
                RasterLoaderBase<int>.ApplyPalette(argb32PixelsForRegion as int[], this.atew.dqrc);
            }

            // Process takes int[], so a long[] buffer goes to the adapter's Process64 instead.
            if (argb32PixelsForRegion is long[])
            {
                Argb64PixelLoaderAdapter argbPixelLoaderWrapper64 = new Argb64PixelLoaderAdapter(partialArgb32PixelLoader);
                argbPixelLoaderWrapper64.Process64(region, (long[])argb32PixelsForRegion, new Point(desiriableRegionLeft, desirableRegionGeit),
                    new Point(desiriableRegionLeft + width, desirableRegionGeit + height));
            }
            else
            {
                partialArgb32PixelLoader.Process(region, (int[])argb32PixelsForRegion, new Point(desiriableRegionLeft, desirableRegionGeit),
                    new Point(desiriableRegionLeft + width, desirableRegionGeit + height));
            }
        }
        // loadError is null here, because a set error was returned earlier.
        return loadError;
    }
}
