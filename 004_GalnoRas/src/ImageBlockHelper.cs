using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Projects.Images.Models;

/// <summary>
/// Represents util class to work with images.
/// </summary>
internal static class ImageBlockHelper
{
    #region Constants and Fields

    /// <summary>
    /// A fixed culture keeps the localized messages independent of the thread culture.
    /// </summary>
    private static readonly System.Globalization.CultureInfo _curCulture = new System.Globalization.CultureInfo("en-US");
    private static readonly ICultureFormatter Localizer = new MessageSource();

    #endregion

    #region Methods

    /// <summary>
    /// Converts Bitmap to Byte array.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <returns>Returns <see cref="Byte" /> array.</returns>
    internal static byte[] ReadPixelBytes(Bitmap bitmap)
    {
        var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        var bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite,
            bitmap.PixelFormat);
        var bitmapPointer = bitmapData.Scan0;
        // Stride includes row padding and is negative for bottom-up bitmaps, hence Math.Abs. For
        // example, 10 pixels at 24 bpp need 30 bytes, padded to a stride of 32, so 5 rows give 160
        // bytes.
        var bytes = Math.Abs(bitmapData.Stride)*bitmap.Height;

        var bitmapBytes = new byte[bytes];
        Marshal.Copy(bitmapPointer, bitmapBytes, 0, bytes);

        bitmap.UnlockBits(bitmapData);

        return bitmapBytes;
    }

    /// <summary>
    /// Applies all changed bytes to the Bitmap.
    /// </summary>
    /// <param name="бitmap">The bitmap.</param>
    /// <param name="bytes">The bytes.</param>
    /// <exception cref="CorruptedOrDamagedFileException">
    /// Length of the data to copy is more than the length of the bitmap
    /// bitmap.
    /// </exception>
    internal static void WritePixelBytes(Bitmap бitmap, byte[] bytes)
    {
        var rect = new Rectangle(0, 0, бitmap.Width, бitmap.Height);
        var bitmapData = бitmap.LockBits(rect, ImageLockMode.ReadWrite,
            бitmap.PixelFormat);
        var pointer = bitmapData.Scan0;
        var byteLenght = Math.Abs(bitmapData.Stride)*бitmap.Height;
        // The array must be exactly as long as ReadPixelBytes would return for this size and pixel
        // format.
        if (bytes.Length != byteLenght)
        {
            Logger2.LogWarning("Cannot save changed bytes to the image.");
            throw new CorruptedOrDamagedFileException(Localizer.LocalizeWithCulture("CANNOT.SAVE.CHANGED.BYTES.TO.THE.IMAGE", _curCulture));
        }

        Marshal.Copy(bytes, 0, pointer, byteLenght);

        бitmap.UnlockBits(bitmapData);
    }

    /// <summary>
    /// Copies the specified length of bytes from first array to another.
    /// </summary>
    /// <param name="finalBuffer">The final buffer, after copying all changed block to the bytes.</param>
    /// <param name="originalImageBytes">The original image bytes.</param>
    /// <param name="cacheBytes">The cache bytes.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    internal static void CopyChangedRange(byte[] finalBuffer, byte[] originalImageBytes, byte[] cacheBytes, int offset,
        int length)
    {
        // Copy changed pixels to original bytes
        for (var i = offset; i < offset + length; i++)
        {
            // A byte is restored only where original and cache differ and finalBuffer still holds
            // the cached value. Bytes that finalBuffer has already changed to something else are
            // kept. The range [offset, offset + length) must lie inside all three arrays.
            if (originalImageBytes[i] != cacheBytes[i] && finalBuffer[i] == cacheBytes[i])
                finalBuffer[i] = originalImageBytes[i];
        }
    }

    /// <summary>
    /// Computes all changed blocks with theirs offsets.
    /// </summary>
    /// <param name="image1Bytes">The image1 bytes.</param>
    /// <param name="image2Bytes">The image2 bytes.</param>
    /// <returns>Returns count changed blocks with theirs offsets.</returns>
    /// <exception cref="CorruptedOrDamagedFileException">
    /// Image and changed image size are different
    /// image1Bytes,
    /// image2Bytes.
    /// </exception>
    internal static List<BlockWithOffset> FindChangedBlocks(byte[] image1Bytes, byte[] image2Bytes)
    {
        if (image1Bytes.Length != image2Bytes.Length)
        {
            var sizeDifferenceString = "Image size and changed image size are not equal.";
            Logger2.LogWarning(sizeDifferenceString);
            throw new CorruptedOrDamagedFileException(Localizer.LocalizeWithCulture("IMAGE.SIZE.AND.CHANGED.IMAGE.SIZE.ARE.NOT.EQUAL", _curCulture));
        }

        // The arrays are compared in 4-byte units. Their length is assumed to be a multiple of 4,
        // otherwise the last comparison indexes past the end.
        const int blockSizePixels = 4;

        var result = new List<BlockWithOffset>();

        // Both values are null while no run of differing units is open. blockEnd is the start of
        // the last differing unit, not its end.
        int? blockStart = null;
        int? blockEnd = null;

        for (var idx = 0; idx < image1Bytes.Length; idx += blockSizePixels)
        {
            // An open run closes at the first equal unit. For example, if units 0, 4 and 8 differ
            // and unit 12 is equal, the run [0, 8] covering bytes 0 to 11 is split.
            if (AreImagesPiecesEqual(image1Bytes, image2Bytes, idx, idx, blockSizePixels))
            {
                if (blockStart != null)
                {
                    // Blocks are built from image1Bytes, so they carry the first image's content.
                    result.AddRange(DivideBitmapIntoBlocks(image1Bytes, blockStart.Value, blockEnd.Value,
                        blockSizePixels));

                    blockStart = null;
                    blockEnd = null;
                }
            }
            else
            {
                if (blockStart == null)
                    blockStart = idx;

                blockEnd = idx;
            }
        }

        // This emits a run that reaches the end of the arrays. Identical arrays give an empty
        // list.
        if (blockStart != null)
            result.AddRange(DivideBitmapIntoBlocks(image1Bytes, blockStart.Value, blockEnd.Value, blockSizePixels));

        return result;
    }

    /// <summary>
    /// Extracts repeating blocks from whole block.
    /// </summary>
    /// <param name="beginIndex">The begining index of whole block.</param>
    /// <param name="endIndex">The ending index of whole block.</param>
    /// <param name="blockSizePixels">The identifier size of whole block.</param>
    /// <param name="bitmapBytes">The bitmap bytes.</param>
    /// <param name="blockProperties">The block properties.</param>
    /// <param name="resultantBlocks">The resultant blocks.</param>
    /// <returns>Returns extracted repeating blocks from whole block.</returns>
    private static int ExtractRepeatingBlocks(int beginIndex, int endIndex, int blockSizePixels, byte[] bitmapBytes, BlockProperties blockProperties, List<BlockWithOffset> resultantBlocks)
    {
        var repeatCount = 0;
        // The loop starts at the second unit because each unit is compared with the one before it.
        // The bound is inclusive because endIndex is the start of the last unit.
        for (var idx = beginIndex + blockSizePixels; idx <= endIndex; idx += blockSizePixels)
        {
            if (AreImagesPiecesEqual(bitmapBytes, bitmapBytes, idx - blockSizePixels, idx, blockSizePixels))
            {
                if (blockProperties.RepeatBegin == null)
                {
                    blockProperties.RepeatBegin = idx - blockSizePixels;
                    // Two equal neighbours start the count at 2, since both units belong to the
                    // run.
                    repeatCount = 2;
                }
                else
                {
                    repeatCount++;
                }
            }
            else
            {
                // Only runs of at least 4 units are emitted as repeating blocks. For example, with
                // Offset 0, equal units at 8, 12, 16 and 20, and a differing unit at 24, this
                // emits a plain block at 0 of length 8, then a repeating block at 8 (size 4, count
                // 4), and Offset becomes 24.
                if (repeatCount >= 4 && blockProperties.RepeatBegin != null)
                {
                    if (blockProperties.Offset < blockProperties.RepeatBegin)
                    {
                        resultantBlocks.Add(new BlockWithOffset(bitmapBytes, blockProperties.Offset.Value,
                            blockProperties.RepeatBegin.Value - blockProperties.Offset.Value));
                    }

                    resultantBlocks.Add(new RepeatingBlockWithOffset(bitmapBytes,
                        blockProperties.RepeatBegin.Value, blockSizePixels, repeatCount));
                    blockProperties.Offset = idx;
                }

                blockProperties.RepeatBegin = null;
                repeatCount = 0;
            }
        }

        // This returns the length of a run still open at endIndex, or 0 if there is none.
        return repeatCount;
    }

    /// <summary>
    /// Divides a whole block into internal blocks.
    /// </summary>
    /// <param name="bitmapBytes">The bitmap bytes.</param>
    /// <param name="beginIndex">The begin index.</param>
    /// <param name="endIndex">The end index.</param>
    /// <param name="blockSizePixels">The block size pixels.</param>
    /// <returns>Returns list of internal blocks.</returns>
    private static List<BlockWithOffset> DivideBitmapIntoBlocks(byte[] bitmapBytes,
        int beginIndex, int endIndex, int blockSizePixels)
    {
        var blockProperties = new BlockProperties();
        var resultantBlocks = new List<BlockWithOffset>();

        // A run of a single unit becomes one 4-byte block.
        if (beginIndex == endIndex)
        {
            resultantBlocks.Add(new BlockWithOffset(bitmapBytes, beginIndex, blockSizePixels));
        }
        else
        {
            var repeatCount = ExtractRepeatingBlocks(beginIndex, endIndex, blockSizePixels, bitmapBytes,
                blockProperties, resultantBlocks);

            blockProperties.Offset = beginIndex;
            blockProperties.RepeatBegin = null;
            if (repeatCount >= 4 && blockProperties.RepeatBegin != null)
            {
                if (blockProperties.Offset < blockProperties.RepeatBegin)
                {
                    resultantBlocks.Add(new BlockWithOffset(bitmapBytes, blockProperties.Offset.Value,
                        blockProperties.RepeatBegin.Value - blockProperties.Offset.Value));
                }

                resultantBlocks.Add(new RepeatingBlockWithOffset(bitmapBytes,
                    blockProperties.RepeatBegin.Value, blockSizePixels,
                    repeatCount));
            }
            else
            {
                // The length includes the last unit. For example, begin 0 and end 8 give 12 bytes.
                resultantBlocks.Add(new BlockWithOffset(bitmapBytes, blockProperties.Offset.Value,
                    endIndex - blockProperties.Offset.Value + blockSizePixels));
            }
        }

        return resultantBlocks;
    }

    /// <summary>
    /// The two offsets may differ, so the same helper serves both cross-image and same-array
    /// comparisons. Indices are not bounds-checked.
    /// </summary>
    private static bool AreImagesPiecesEqual(byte[] image1Bytes, byte[] image2Bytes, int index1Bytes,
        int index2Bytes, int length)
    {
        for (var idx = 0; idx < length; idx++)
        {
            if (image1Bytes[index1Bytes + idx] != image2Bytes[index2Bytes + idx])
                return false;
        }

        return true;
    }

    #endregion
}
