/*
 * Inverts the colors of the pixels inside a clip region. The record's index selects a pen handle,
 * which is saved on the bridge and combined by intersection. The primary bitmap is then locked as
 * 32-bit ARGB and walked row by row, and each pixel the bridge's pen intersects is replaced with
 * its NOT-inverted color at full alpha. Finally the bitmap is unlocked.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class PixelTransformer : RasterOperationRenderer
{
    internal override void RenderCore(
        ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        int byteIndex;
        byte[] rowBytes;
        int stride;
        IndexRecord2 bitmapData;
        int row, y, x;
        IndexedElement element = (IndexedElement)(object)record;

        // An index past the end of the handle table makes the record draw nothing.
        if (element.GetIndex() >= context.GetHandleTable().Length)
        {
            return;
        }
        StoreHandle clip = context.GetPenHandle(element.GetIndex());
        // A null handle at that index also leaves the bitmap untouched, and nothing is locked.
        if (clip != null)
        {
            bridge.Save(clip, Brushes.Intersect);
            IntPtr scan;
            IntRectangle bounds = new IntRectangle(
                0, 0,
                context.GetPrimaryFont().GetWidth(),
                context.GetPrimaryFont().GetHeight());

            bitmapData = context.GetPrimaryFont().LockBits(bounds, LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
            scan = bitmapData.Handle();
            for (row = 0, y = 0; row < bitmapData.SecondIndex(); row++, y++)
            {
                // The absolute stride sizes the row buffer, while the signed stride moves the scan
                // pointer to the next row.
                stride =
                    Math.Abs(bitmapData.ThirdIndex());
                rowBytes = new byte[stride];
                Marshal.Copy(scan, rowBytes, 0, stride);
                // Each pixel takes four bytes in B, G, R, A order, so x counts pixels while
                // byteIndex steps by 4. A stride of 400 covers x from 0 to 99.
                for (byteIndex = 0, x = 0; byteIndex < stride; byteIndex += 4, x++)
                {
                    if (bridge.GetPen().Intersects((float)x, (float)y))
                    {
                        Color2 inverted =
                            RasterOperations.Not(
                                new ColorWithFlags(
                                    Color2.FromArgb(
                                        rowBytes[byteIndex + 3],
                                        rowBytes[byteIndex + 2],
                                        rowBytes[byteIndex + 1],
                                        rowBytes[byteIndex])))
                            .ToColor();

                        // Channels go back in the same B, G, R order, and alpha is forced to 255,
                        // so every inverted pixel ends up opaque.
                        rowBytes[byteIndex] = inverted.GetB();
                        rowBytes[byteIndex + 1] = inverted.GetG();
                        rowBytes[byteIndex + 2] = inverted.GetR();
                        rowBytes[byteIndex + 3] = 255;
                    }
                }

                // The edited row must be copied back to the locked memory before the pointer
                // advances, or the inversion is lost.
                Marshal.Copy(rowBytes, 0, scan, stride);
                scan = new IntPtr(scan.ToInt64() + bitmapData.ThirdIndex());
            }

            context.GetPrimaryFont().UnlockBits(bitmapData);
        }
    }
}
