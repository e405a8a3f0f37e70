/*
 * Writes image pixel data as compressed fragments. Subclasses supply the raw fragments for a
 * rectangle, and each one is compressed. The output is then written in order: a header value, an
 * offset table and the fragment bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

#pragma warning disable 1591
internal abstract class FragmentedImageWriter : DicomWriterBase
{
    //-----constructors------
    protected FragmentedImageWriter(Stream stream, RasterImage image, DicomOptions options)
        : base(stream, image, options)
    { }

    /// <summary>
    /// Builds the uncompressed fragments of the image data
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <returns>list of fragments</returns>
    protected abstract List<byte[]> BuildFragments(Rectangle rectangle);

    //----------------Methods: public WritePixels-------------------
    public override void WritePixels(Rectangle rectangle)
    {
        var imagesRleData = GetRleDataList(rectangle);
        // The header gets the total size, 64 bytes of table plus all compressed fragments;
        // fragments of 100 and 200 bytes give 364.
        var headerOffset = GetOffset(imagesRleData);
        WriteHeader(headerOffset);
        WriteOffsetTable(imagesRleData);
        WriteData(imagesRleData);
    }

    /// <summary>
    /// Builds the fragments and compresses each of them
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <returns>list of compressed image data</returns>
    private List<byte[]> GetRleDataList(Rectangle rectangle)
    {
        List<byte[]> imagesRleData = BuildFragments(rectangle);
        for (int i = 0; i < imagesRleData.Count; i++)
        {
            // Each raw fragment is replaced in place by its compressed form.
            imagesRleData[i] = PixelCompressor.CompressPixels(imagesRleData[i], rectangle);
        }
        return imagesRleData;
    }

    private int GetOffset(List<byte[]> imagesRleData)
    {
        int offset = 64;//offset for header
        foreach (var rleData in imagesRleData)
        {
            offset += rleData.Length;
        }
        return offset;
    }

    private void WriteOffsetTable(List<byte[]> imagesRleData)
    {
        WriteInt32(imagesRleData.Count);
        // The count plus fifteen slots make sixteen Int32 values, so offsets start at 64 and grow
        // by each fragment's length. For example, 100 and 200 bytes give 64 and 164, then thirteen
        // zeros. Fragments past the fifteenth get no entry but are still written by WriteData.
        int ns = 64;
        //offsets table
        for (int i = 0; i < 15; i++)
        {
            if (i < imagesRleData.Count)
            {
                WriteInt32(ns);
                ns += imagesRleData[i].Length;
            }
            else
            {
                WriteInt32(0);
            }
        }
    }

    private void WriteData(List<byte[]> imagesRleData)
    {
        foreach (var data in imagesRleData)
        {
            GetStream().Write(data, 0, data.Length);
        }
    }
}
#pragma warning restore 1591
