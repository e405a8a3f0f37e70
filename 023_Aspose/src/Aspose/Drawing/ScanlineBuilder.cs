/*
 * Computes a ColorTable of up to maxColors entries for an image or a pixel array, using the pd
 * object chosen by the policy. Whole images are handled in two passes over tiles from
 * RectangleUtils.d. CountCollector hands every tile to pd, then ClipCollector writes each tile
 * back using the resulting table. ComputeCached first tries a table cached on an ImageDecoder,
 * then a single full-image pass, and falls back to tiles when that pass is skipped or runs out of
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class ScanlineBuilder
    {
        public ScanlineBuilder()
        {
        }

        /// <summary>
        /// The passes must run in this order, because ClipCollector is given the table
        /// CountCollector returns after the first pass. factory.ocb() is called after every tile.
        /// </summary>
        public static ColorTable ComputeFull(ColorSpace3 image, int maxColors, h0 policy, rQ mode)
        {
            BufferFactory3 factory = image.iry();
            List<IntRect> tiles = RectangleUtils.d(((ImageBase) image).fFiFd(), image.fFiFv());
            pd quantizer = pd.mwk(policy);
            CountCollector counter = new CountCollector(quantizer, maxColors);
            foreach (IntRect tile in tiles)
            {
                image.oEiFd(tile, counter);
                factory.ocb();
            }

            ClipCollector collector = new ClipCollector(quantizer, (ImageBase)image, counter.GetCount(), mode);
            foreach (IntRect tile in tiles)
            {
                image.oEiFd(tile, collector);
                factory.ocb();
            }

            image.isf(rN.d(null));
            return collector.GetResult();
        }

        internal static ColorTable ComputeSimple(int[] pixels, IntRect bounds, int maxColors)
        {
            // maxColors is first passed through yd.d, and policy h0.v and mode rQ.d are fixed.
            int colorCount = yd.d(maxColors);
            return ComputeWithPolicy(pixels, bounds, colorCount, h0.v, rQ.d);
        }

        internal static ColorTable ComputeExcluding(int[] pixels, IntRect bounds, int maxColors, bool ignoreExisting, ColorTable existing)
        {
            int colorCount = yd.d(maxColors);
            ColorTable computed = ComputeWithPolicy(pixels, bounds, colorCount, h0.v, rQ.d);
            // With no existing table, or when told to ignore it, the computed table is returned as
            // is.
            if (ignoreExisting || existing == null)
            {
                return computed;
            }

            int[] array1 = existing.R0iFd();
            // The existing colors are sorted so that BinarySearch can test membership; computed
            // colors already present are dropped.
            Array.Sort(array1);
            List<int> list = new List<int>();
            foreach (int key in computed.R0iFd())
            {
                if (Array.BinarySearch(array1, key) < 0)
                {
                    list.Add(key);
                }
            }

            // When every computed color already exists, the existing table is returned unchanged.
            if (list.Count == 0)
            {
                return existing;
            }

            // The merged table is capped at 256 entries by dropping new colors from the end. For
            // example, 250 existing and 10 new colors keep only the first 6 new ones.
            if (list.Count > 256 - array1.Length)
            {
                int count = 256 - array1.Length;
                list.RemoveRange(count, list.Count - count);
            }

            // Existing colors come first in sorted order, followed by the new colors in computed
            // order.
            int[] array2 = new int[array1.Length + list.Count];
            Array.Copy(array1, 0, array2, 0, array1.Length);
            int index1 = array1.Length;
            foreach (int color in list)
            {
                array2[index1++] = color;
            }

            return new ArrayColorTable(array2);
        }

        internal static ColorTable ComputeWithPolicy(int[] pixels, IntRect bounds, int maxColors, h0 policy, rQ mode)
        {
            ColorTable result = null;
            pd quantizer = pd.mwk(policy);
            try
            {
                result = quantizer.pdiFd(pixels, maxColors);
                if (result != null)
                {
                    int[] numArray = result.R0iFd();
                    // When pd.d accepts the table, the pixels are passed to quantizer.d, and the
                    // result becomes an ArrayColorTable of the colors read before that call.
                    if (pd.d(result))
                    {
                        quantizer.d(pixels, result, mode);
                        result = new ArrayColorTable(numArray);
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Running out of memory is rethrown as DocumentStateException, with the original
                // as the inner exception.
                throw new DocumentStateException(ResourceCache.Lookup(596801782), ex);
            }

            return result;
        }

        internal static ColorTable ComputeDefault(ColorSpace3 image, int maxColors)
        {
            return ComputeCached(image, maxColors, h0.v, rQ.d);
        }

        internal static ColorTable ComputeCached(ColorSpace3 image, int maxColors, h0 policy, rQ mode)
        {
            ColorTable result = null;
            try
            {
                IntRect fullBounds = new IntRect(0, 0, ((ImageBase) image).fFiFd(), image.fFiFv());
                result = GetCached(image);
                if (result != null)
                {
                    return result;
                }

                BufferFactory3 factory = image.iry();
                pd quantizer = pd.mwk(policy);
                // The single pass runs only when GridLimits.d() is 0 and factory.obw() is false.
                // It caches the table only when pd.d accepts it.
                if (GridLimits.d() == 0 && !factory.obw())
                {
                    try
                    {
                        int[] indices1 = image.v(fullBounds);
                        result = quantizer.pdiFd(indices1, maxColors);
                        if (result != null)
                        {
                            int[] numArray = result.R0iFd();
                            if (pd.d(result))
                            {
                                indices1 = quantizer.d(indices1, result, mode);
                                SetCached(image, new ArrayColorTable(numArray));
                            }
                        }

                        // Pixels are written back over the full image even when no table was
                        // produced.
                        image.wFiFd(new IntRect(PackedPoint.GetEmpty(), fullBounds.GetSize()), indices1);
                        return result;
                    }
                    catch (OutOfMemoryException)
                    {
                    }
                }

                // This point is reached when the single pass is skipped or ran out of memory. The
                // tile passes match ComputeFull but also cache an accepted table.
                List<IntRect> tiles = RectangleUtils.d(((ImageBase) image).fFiFd(), image.fFiFv());
                CountCollector counter = new CountCollector(quantizer, maxColors);
                foreach (IntRect tile in tiles)
                {
                    image.oEiFd(tile, counter);
                    factory.ocb();
                }

                ClipCollector collector = new ClipCollector(quantizer, (ImageBase)image, counter.GetCount(), mode);
                foreach (IntRect tile in tiles)
                {
                    image.oEiFd(tile, collector);
                    factory.ocb();
                }

                if (collector.GetResult() != null)
                {
                    int[] indices2 = collector.GetResult().R0iFd();
                    if (pd.d(collector.GetResult()))
                    {
                        SetCached(image, new ArrayColorTable(indices2));
                    }
                }

                return collector.GetResult();
            }
            catch (Exception ex)
            {
                // Any failure in either path is wrapped in DocumentStateException.
                throw new DocumentStateException(ResourceCache.Lookup(596801729), ex);
            }
        }

        internal static ColorTable GetCached(ColorSpace3 image)
        {
            // Only ImageDecoder instances carry a cache; any other image gives null here and is
            // ignored by SetCached.
            return !(image is ImageDecoder decoder) ? null : decoder.zFiFv();
        }

        internal static void SetCached(ColorSpace3 image, ColorTable table)
        {
            if (!(image is ImageDecoder decoder))
            {
                return;
            }

            decoder.zFiFd(table);
        }

        /// <summary>
        /// Second-pass visitor: for each tile it hands the fixed palette to quantizer.mwl, then
        /// writes quantizer.v's output into the image as an ImageDecoder at the tile's rectangle.
        /// </summary>
        private sealed class ClipCollector : CopyStepBase
        {
            private pd quantizer;
            private ColorTable palette;
            private ImageBase image;
            private rQ mode;

            public ClipCollector(pd quantizer, ImageBase image, ColorTable palette, rQ mode)
            {
                this.quantizer = quantizer;
                this.palette = palette;
                this.image = image;
                this.mode = mode;
            }

            public ColorTable GetResult()
            {
                return palette;
            }

            public void Visit(IntRect rect, int[] pixels, PackedPoint start, PackedPoint end)
            {
                quantizer.mwl(this.palette);
                pixels = quantizer.v(pixels, this.palette, this.mode);
                (this.image as ImageDecoder).wFiFd(rect, pixels);
            }
        }

        /// <summary>
        /// First-pass visitor that feeds each tile's pixels to quantizer.pdiFd. Both callers ask
        /// for GetCount only after every tile has been visited.
        /// </summary>
        private sealed class CountCollector : CopyStepBase
        {
            private pd quantizer;
            private int maxColors;

            public CountCollector(pd quantizer, int maxColors)
            {
                this.quantizer = quantizer;
                this.maxColors = maxColors;
            }

            public ColorTable GetCount()
            {
                return quantizer.pdiFd(maxColors);
            }

            public void Visit(IntRect rect, int[] pixels, PackedPoint start, PackedPoint end)
            {
                quantizer.pdiFd(pixels);
            }
        }
    }
}
