/*
 * Re-packs an interleaved image of 3 + extraSampleCount bytes per pixel into tile blocks, visited
 * in row-major tile order. Each block holds the first byte of every tile cell, then the tile's
 * averaged second and third bytes, then one plane per extra sample. Layout fields come from the
 * TiffTileLayout base. GetBlockSize gives each block's length and GetPosition the total output
 * length.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class TiledRasterConverter : TiffTileLayout, IByteCodec
{
    public byte[] Encode(byte[] data)
    {
        int bytesPerPixel = 3 + extraSampleCount;
        // Only a lower bound is checked; bytes beyond the expected length are ignored.
        int expectedLength = imageWidth * imageHeight * bytesPerPixel;
        int blockPixelCount = tileWidth * tileHeight;
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923762896));
        }

        if (data.Length < expectedLength)
        {
            throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923762821), data.Length, expectedLength));
        }

        int outputIndex = 0;
        // Zero-filled, so cells outside the image and their extra-plane slots stay zero.
        byte[] result = new byte[GetBlockSize() * tilesAcross * tilesDown];
        for (int tileRow = 0; tileRow < tilesDown; tileRow++)
        {
            for (int tileColumn = 0; tileColumn < tilesAcross; tileColumn++)
            {
                short blueChromaSum = 0;
                short redChromaSum = 0;
                short sampleCount = 0;
                // The averages cover only cells inside the image, so a partial edge tile divides
                // by fewer samples.
                for (int y = 0; y < tileHeight; y++)
                {
                    for (int x = 0; x < tileWidth; x++)
                    {
                        int pixelX = tileWidth * tileColumn + x;
                        int pixelY = tileHeight * tileRow + y;
                        if (pixelY < imageHeight && pixelX < imageWidth)
                        {
                            sampleCount++;
                            int sourceIndex = bytesPerPixel * (pixelX + imageWidth * pixelY);
                            blueChromaSum += data[sourceIndex + 1];
                            redChromaSum += data[sourceIndex + 2];
                        }
                    }
                }

                byte blueChroma = (byte)(blueChromaSum / sampleCount);
                byte redChroma = (byte)(redChromaSum / sampleCount);
                for (int y = 0; y < tileHeight; y++)
                {
                    for (int x = 0; x < tileWidth; x++)
                    {
                        int pixelX = tileWidth * tileColumn + x;
                        int pixelY = tileHeight * tileRow + y;
                        // Cells past the image edge keep zero bytes but still take their slot.
                        if (pixelY >= imageHeight || pixelX >= imageWidth)
                        {
                            outputIndex++;
                            continue;
                        }

                        int sourceIndex = bytesPerPixel * (pixelX + imageWidth * pixelY);
                        result[outputIndex] = data[sourceIndex];
                        for (int extra = 0; extra < extraSampleCount; extra++)
                        {
                            // For a cell at block start b plus i, extra e lands at b + n + 2 + e*n
                            // + i, where n is blockPixelCount. In a 2x2 tile with one extra, cell
                            // 1's extra goes to b + 7.
                            result[outputIndex + (extra + 1) * blockPixelCount + 2] = data[sourceIndex + 3 + extra];
                        }

                        outputIndex++;
                    }
                }

                result[outputIndex++] = blueChroma;
                result[outputIndex++] = redChroma;
                // Skips the extra planes already written through the offset index above, reaching
                // the next block's start.
                outputIndex += extraSampleCount * blockPixelCount;
            }
        }

        return result;
    }

    public int GetBlockSize()
    {
        return tileWidth * tileHeight * (1 + extraSampleCount) + 2;
    }

    public long GetPosition()
    {
        // The long cast comes before the multiplication, so large tile counts don't overflow int.
        return (long)tilesAcross * tilesDown * GetBlockSize();
    }
}
