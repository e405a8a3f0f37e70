/*
 * Rewrites WMF and EMF templates and pulls content out of them. The Rewrite methods parse a
 * template stream into a record list and replace bitmap records with a rendered picture or with
 * bitmaps taken from a style metafile. The WMF ones also put wrapped text into the text-out
 * records. Each then serializes the edited list into a new byte array. Records whose bitmap header
 * reports a 1-bit count act as text placeholders, not picture slots. The Extract methods return
 * the joined text and either the last bitmap as PNG or the input bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Represents a utility class for the WMF/EMF processing
/// </summary>
internal sealed class MetafileRewriter
{
    /// <summary>
    /// Replaces the picture and the text of a WMF template
    /// </summary>
    /// <param name="picture">The picture</param>
    /// <param name="str">The text</param>
    /// <param name="stream">The stream.</param>
    public static byte[] RewriteMetafile(Canvas2 picture, string str, Stream stream)
    {
        MemoryStream ms = new MemoryStream();
        List<string> strings = new List<string>();
        List<ElementInfo> metaRecords = new List<ElementInfo>();
        ImageHeader2 textStrings = null;
        RasterImage3 image = null;

        //place for View Bitmap
        if (picture != null)
        {
            // The picture is drawn into a fixed 256×256 32-bit canvas: the whole square is first
            // set up with white, then the full source picture is scaled into it.
            const int BmpSize = 256;
            image = new RasterImage3(BmpSize, BmpSize, PixelFormat3.Format32bppArgb);
            using (RenderBridge gr = RenderBridge.FromHandle(image))
            {
                gr.Resize(new PathAdapter(Color2.GetWhite()), (FloatRect)new IntRectangle(0, 0, BmpSize, BmpSize));
                gr.Blit(picture, new IntRectangle(0, 0, BmpSize, BmpSize), new IntRectangle(0, 0, picture.GetWidth(), picture.GetHeight()), UnitKind.Pixel);
            }
        }

        using (RecordStreamReader bw = new RecordStreamReader(stream))
        {
            // The handler must be a GlbNode, or the cast throws InvalidCastException; its records
            // are edited in place and written back by LoadStream.
            GlbNode recordsList = (GlbNode)bw.CreateHandler();

            // Lines are wrapped to the width of the data buffer's bounds; null or empty text
            // yields no lines.
            strings = GetStringsFromWmf(str, recordsList.GetDataBuffer().GetBounds().GetWidth());

            foreach (ShapeRecord5 record in recordsList.GetState())
            {
                ImageHeader2 wmfDibStretchBlt = record as ImageHeader2;
                // Bitmaps are only changed when a picture was supplied; otherwise image stays null
                // and every bitmap record is left as it is.
                if (wmfDibStretchBlt != null && image != null)
                {
                    // A 1-bit bitmap is the text placeholder: the last one found is remembered,
                    // skipped here and removed after the loop.
                    if (wmfDibStretchBlt.GetBounds().GetHeader().GetExtension() == SlotKind.BitCount1)
                    {
                        textStrings = wmfDibStretchBlt;
                        continue;
                    }

                    int len = wmfDibStretchBlt.GetBounds().GetMask().Length;
                    ImageBlock bitmapData = GetBitmapData(image);

                    // Flags grows by half the change in bitmap byte length, so it counts 16-bit
                    // words. Example: at 4 bytes per source pixel the 256×256 data is 196608
                    // bytes, so if the old bitmap held 1000 bytes, Flags rises by 97804.
                    wmfDibStretchBlt.SetFlags(wmfDibStretchBlt.GetFlags() + (uint)((bitmapData.GetMask().Length - len) / 2));
                    wmfDibStretchBlt.SetBounds(bitmapData);

                    // SRCCOPY copies the new bitmap straight to the destination.
                    wmfDibStretchBlt.SetHandleData(RasterOperation.SRCCOPY);
                    wmfDibStretchBlt.SetSizeY((short)image.GetWidth());
                    wmfDibStretchBlt.SetSizeX((short)image.GetHeight());
                }

                // Text-out records are gathered in file order, so line n goes to record n.
                ElementInfo wmfExtTextOut = record as ElementInfo;
                if (wmfExtTextOut != null)
                {
                    metaRecords.Add(wmfExtTextOut);
                }
            }

            if (strings.Count == 0)
            {
                for (int i = 0; i < metaRecords.Count; i++)
                {
                    recordsList.GetState().Remove(metaRecords[i]);
                }
            }
            else
            {
                // This needs at least as many text-out records as lines. With a single line it
                // needs at least two, because metaRecords[1] is then removed. Fewer records throw
                // ArgumentOutOfRangeException.
                for (int i = 0; i < strings.Count; i++)
                {
                    SetTextOutString(metaRecords[i], strings[i]);
                }
                if (strings.Count == 1)
                {
                    recordsList.GetState().Remove(metaRecords[1]);
                }
            }
            // The placeholder is only set when a picture was given, so templates processed without
            // one keep their 1-bit records.
            if (textStrings != null)
            {
                recordsList.GetState().Remove(textStrings);
            }
            recordsList.LoadStream(ms);
        }

        return ms.ToArray();
    }

    /// <summary>
    /// Replaces the picture of an EMF template
    /// </summary>
    /// <param name="picture">The picture</param>
    /// <param name="str">The text</param>
    /// <param name="stream">The stream.</param>
    public static byte[] RewriteMetafileIcon(Canvas2 picture, string str, Stream stream)
    {
        MemoryStream ms = new MemoryStream();
        RasterOptions textStrings = null;
        RasterImage3 image = null;

        //place for View Bitmap
        if (picture != null)
        {
            // Same steps as the WMF version, but into a 32×32 canvas and over EMF records.
            const int IconSize = 32;
            image = new RasterImage3(IconSize, IconSize, PixelFormat3.Format32bppArgb);
            using (RenderBridge gr = RenderBridge.FromHandle(image))
            {
                gr.Resize(new PathAdapter(Color2.GetWhite()), (FloatRect)new IntRectangle(0, 0, IconSize, IconSize));
                gr.Blit(picture, new IntRectangle(0, 0, IconSize, IconSize), new IntRectangle(0, 0, picture.GetWidth(), picture.GetHeight()), UnitKind.Pixel);
            }
        }

        using (EmfRecordReader bw = new EmfRecordReader(stream))
        {
            EmfDocument recordsList = (EmfDocument)bw.CreateHandler();

            GetStringsFromWmf(str, recordsList.GetWidth());

            foreach (FileCacheKey record in recordsList.GetState())
            {
                RasterOptions bitmapRecord = record as RasterOptions;
                if (bitmapRecord != null && image != null)
                {
                    // 1-bit clip-region bitmaps are placeholders, removed after the loop.
                    if (bitmapRecord.GetClipRegion().GetHeader().GetExtension() == SlotKind.BitCount1)
                    {
                        textStrings = bitmapRecord;
                        continue;
                    }

                    int len = bitmapRecord.GetClipRegion().GetMask().Length;
                    ImageBlock bitmapData = GetBitmapData(image);

                    // Revision absorbs half the byte-length change, as Flags does in the WMF path;
                    // at 4 bytes per source pixel the 32×32 data is 3072 bytes.
                    bitmapRecord.SetRevision(bitmapRecord.GetRevision() + (bitmapData.GetMask().Length - len) / 2);
                    bitmapRecord.SetClipRegion(bitmapData);
                    bitmapRecord.SetFillMode(RasterOperation.SRCCOPY);
                }

                BrushStyle3 textRecord = record as BrushStyle3;
                if (textRecord != null)
                {
                    Encoding.Unicode.GetString(textRecord.GetTransform().GetBuffer());
                }
            }

            if (textStrings != null)
            {
                recordsList.GetState().Remove(textStrings);
            }
            recordsList.LoadStream(ms);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Takes the pictures of a WMF style and writes the text into a WMF template
    /// </summary>
    /// <param name="text">The text</param>
    /// <param name="stylePicture">The WMF style stream.</param>
    /// <param name="stream">The stream.</param>
    public static byte[] RewriteMetafileWithStyle(string text, Stream stylePicture, Stream stream)
    {
        // These hold the bitmaps taken from the style file: textPicture from its 1-bit records and
        // viewPicture from the others. Each keeps the last match and stays null when there is
        // none.
        ImageBlock textPicture = null;
        ImageBlock viewPicture = null;

        List<string> strings = new List<string>();
        List<ElementInfo> metaRecordsExtTextOut = new List<ElementInfo>();

        MemoryStream ms = new MemoryStream();

        using (RecordStreamReader styleReader = new RecordStreamReader(stylePicture))
        {
            foreach (ShapeRecord5 record in ((GlbNode)styleReader.CreateHandler()).GetState())
            {
                // Only records linked as WmfDibStretchBlt are examined, and the cast result is
                // dereferenced directly, so the link value must match the record type.
                if (record.GetLink() == WmfRecordType.WmfDibStretchBlt)
                {
                    ImageHeader2 wmfDibStretchBlt = record as ImageHeader2;
                    if (wmfDibStretchBlt.GetBounds().GetHeader().GetExtension() == SlotKind.BitCount1)
                    {
                        textPicture = wmfDibStretchBlt.GetBounds();
                    }
                    else
                    {
                        viewPicture = wmfDibStretchBlt.GetBounds();
                    }
                }
            }
        }

        using (RecordStreamReader bw = new RecordStreamReader(stream))
        {
            GlbNode recordsList = (GlbNode)bw.CreateHandler();
            strings = GetStringsFromWmf(text, recordsList.GetDataBuffer().GetBounds().GetWidth());

            //Replace raster image (place for view)
            foreach (ShapeRecord5 record in recordsList.GetState())
            {
                ImageHeader2 wmfDibStretchBlt = record as ImageHeader2;
                if (wmfDibStretchBlt != null)
                {
                    // A 1-bit slot takes the style's text bitmap. When the style has none, the
                    // record is skipped entirely, including the empty-text values below. Other
                    // slots are only replaced if a view bitmap was found.
                    if (wmfDibStretchBlt.GetBounds().GetHeader().GetExtension() == SlotKind.BitCount1)
                    {
                        if (textPicture == null)
                        {
                            continue;
                        }
                        wmfDibStretchBlt.SetBounds(textPicture);
                    }
                    else if (viewPicture != null)
                    {
                        wmfDibStretchBlt.SetBounds(viewPicture);
                    }

                    // With null or empty text, each bitmap record that reaches here gets the fixed
                    // values 82, 96 and 0 through these setters.
                    if (string.IsNullOrEmpty(text))
                    {
                        wmfDibStretchBlt.SetOffsetY(82);
                        wmfDibStretchBlt.SetDepth(96);
                        wmfDibStretchBlt.SetFourthCode(0);
                    }
                }
                ElementInfo wmfExtTextOut = record as ElementInfo;
                if (wmfExtTextOut != null)
                {
                    metaRecordsExtTextOut.Add(wmfExtTextOut);
                }
            }
            // The line-to-record rules match RewriteMetafile. No lines removes all text-out
            // records, one line removes the second record, and each line needs a matching record.
            if (strings.Count == 0)
            {
                for (int i = 0; i < metaRecordsExtTextOut.Count; i++)
                {
                    recordsList.GetState().Remove(metaRecordsExtTextOut[i]);
                }
            }
            else
            {
                for (int i = 0; i < strings.Count; i++)
                {
                    SetTextOutString(metaRecordsExtTextOut[i], strings[i]);
                }
                if (strings.Count == 1)
                {
                    recordsList.GetState().Remove(metaRecordsExtTextOut[1]);
                }
            }
            recordsList.LoadStream(ms);
        }

        return ms.ToArray();
    }

    /// <summary>
    /// Processes the text for WMF file
    /// </summary> 
    /// <param name="stream">The stream.</param>
    /// <param name="text">The text.</param>
    public static byte[] ExtractBitmapsAndText(MemoryStream stream, out string text)
    {
        text = string.Empty;
        var imagesCache = new List<RasterImage3>();
        var textStringsCache = new List<string>();
        using (RecordStreamReader bw = new RecordStreamReader(stream))
        {
            GlbNode recordsList = (GlbNode)bw.CreateHandler();
            foreach (ShapeRecord5 record in recordsList.GetState())
            {
                if (record.GetLink() == WmfRecordType.WmfDibStretchBlt)
                {
                    // Each stretch-blit bitmap is decoded into imagesCache; all of them are
                    // disposed before either return.
                    RasterImage3 cachepic = (record as ImageHeader2).GetBounds().LoadImage(null);
                    imagesCache.Add(cachepic);
                }
                if (record.GetLink() == WmfRecordType.WmfExtTextOut)
                {
                    ElementInfo textOut = record as ElementInfo;
                    // Bytes are decoded as code page 1252. One trailing NUL is trimmed, and empty
                    // strings are not kept.
                    string str = Encoding.GetEncoding(1252).GetString(textOut.GetData());
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (str[str.Length - 1] == 0) str = str.Substring(0, str.Length - 1);
                        textStringsCache.Add(str);
                    }
                }
            }
        }

        // Text is joined only when there are at most two strings; three or more leave text empty.
        if (textStringsCache.Count <= 2)
        {
            foreach (var item in textStringsCache)
            {
                text += item;
            }
        }

        // With one or two images the last is returned as PNG; with none or more than two, the
        // input stream's full contents come back.
        if ((imagesCache.Count <= 2) && (imagesCache.Count > 0))
        {
            using (MemoryStream ms = new MemoryStream())
            {
                imagesCache[imagesCache.Count - 1].Write6(ms, ImageFormatId.GetPng());
                foreach (var item in imagesCache)
                {
                    item.Dispose();
                }

                return ms.ToArray();
            }
        }

        foreach (var item in imagesCache)
        {
            item.Dispose();
        }
        return stream.ToArray();
    }

    /// <summary>
    /// Processes the text for EMF file.
    /// </summary> 
    /// <param name="stream">The stream.</param>
    /// <param name="text">The text.</param>
    public static byte[] ExtractEmfBitmapAndText(MemoryStream stream, out string text)
    {
        text = string.Empty;
        var imagesCache = new List<RasterImage3>();
        var textStringsCache = new List<string>();
        using (EmfRecordReader bw = new EmfRecordReader(stream))
        {
            EmfDocument recordsList = (EmfDocument)bw.CreateHandler();

            foreach (FileCacheKey record in recordsList.GetState())
            {
                if (record.GetBounds() == EmfRecordType.EmfAlphaBlend)
                {
                    RasterImage3 cachepic = (record as LayerStyle).GetShadow().LoadImage(null);
                    imagesCache.Add(cachepic);
                }
                if (record.GetBounds() == EmfRecordType.EmfExtTextOutW)
                {
                    BrushStyle3 textOut = record as BrushStyle3;
                    // Decoded as UTF-16 with no NUL trimming, and empty strings are kept.
                    string str = Encoding.Unicode.GetString(textOut.GetTransform().GetBuffer());
                    textStringsCache.Add(str);
                }
            }
        }

        if (textStringsCache.Count <= 2)
        {
            foreach (var item in textStringsCache)
            {
                text = text + item;
            }
        }
        // Only exactly one image yields a PNG, made transparent first; any other count returns the
        // input bytes.
        if (imagesCache.Count == 1)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                imagesCache[imagesCache.Count - 1].MakeTransparent();
                imagesCache[imagesCache.Count - 1].Write6(ms, ImageFormatId.GetPng());
                foreach (var item in imagesCache)
                {
                    item.Dispose();
                }
                return ms.ToArray();
            }
        }

        foreach (var item in imagesCache)
        {
            item.Dispose();
        }
        return stream.ToArray();
    }

    /// <summary>
    /// Splits text into at most two lines by measured width, with dpi used as the maximum width.
    /// Example, when the resource-string test fails: if "abcd" fits but "abcde" does not, i steps
    /// back to 3, "abcd" becomes line one and the remaining "ef" becomes line two. Any text past
    /// the second line is dropped.
    /// </summary>
    private static List<string> GetStringsFromWmf(string text, int dpi)
    {
        int maxWidth = dpi;
        List<string> result = new List<string>();
        string temp = string.Empty;

        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        // The scratch bitmap only provides a graphics context for measuring; both it and the
        // context are disposed at the end.
        RasterImage3 scratch = new RasterImage3(200, 200);
        RenderBridge g = RenderBridge.FromHandle(scratch);
        RenderState3 emptyFormat = new RenderState3(RenderState3.GetReadOnlyDefault());
        // Trailing spaces count toward the width, so a space can push a line over.
        emptyFormat.SetHandle(emptyFormat.GetHandle() | TextFlags.MeasureTrailingSpaces);

        for (int i = 0; i < text.Length; ++i)
        {
            temp += text[i];
            // Each character is appended and the prefix is measured in an 8-point font; while it
            // fits, the loop keeps extending it.
            if (g.Query(temp, new TextFont(ResourceStrings2.GetString(-922805765), 8f), new Offset2D(0f, 0f), emptyFormat).GetWidth() <= maxWidth)
            {
                continue;
            }

            // For the first line, if the prefix contains the resource string, the break moves
            // back. A space at i is dropped; otherwise i walks back to the nearest space, which
            // stays at the end of line one. In all other cases i backs up one, so the overflowing
            // character starts the next pass.
            if (temp.Contains(ResourceStrings2.GetString(-923334665)) && result.Count == 0)
            {
                if (text[i] == ' ')
                {
                    --i;
                }
                else
                {
                    while (text[i] != ' ')
                    {
                        --i;
                    }
                }
            }
            else
            {
                --i;
            }

            if (result.Count == 0)
            {
                result.Add(text.Substring(0, i + 1));
                temp = string.Empty;
            }
            else
            {
                // temp begins at position result[0].Length in text, so this keeps temp up to i,
                // drops the overflowing character and stops.
                result.Add(temp.Substring(0, i - result[0].Length + 1));
                break;
            }
        }
        // Leftover temp becomes the only line or the second one; once two lines exist, nothing is
        // added.
        if (result.Count == 0)
        {
            result.Add(temp);
        }
        else if (result.Count == 1)
        {
            result.Add(temp);
        }
        g.Dispose();
        scratch.Dispose();
        return result;
    }

    /// <summary>
    /// Packs the image into a 24-bit header block whose data size matches the converted bytes. The
    /// bytes go in the mask and the pixels stay empty, which is why callers size records from
    /// GetMask().Length.
    /// </summary>
    private static ImageBlock GetBitmapData(RasterImage3 bmp)
    {
        ImageBlock bmd = new ImageBlock();
        byte[] bytes = ConvertImageToBits(bmp);
        RasterHeader bmpih = new RasterHeader();
        bmpih.SetExtension(SlotKind.BitCount24);
        bmpih.SetRevision(40u);
        bmpih.SetFormat(1);
        bmpih.SetWidth(bmp.GetWidth());
        bmpih.SetHeight(bmp.GetHeight());
        bmpih.SetDataSize((uint)bytes.Length);

        bmd.SetHeader(bmpih);
        bmd.SetPixels(new byte[0]);
        bmd.SetMask(bytes);

        return bmd;
    }

    private static byte[] ConvertImageToBits(RasterImage3 bmp)
    {
        IndexRecord2 bitmap = null;
        try
        {
            bitmap = bmp.LockBits(new IntRectangle(0, 0, bmp.GetWidth(), bmp.GetHeight()), LockMode.ReadOnly, bmp.GetHandle());
            // The buffer is ThirdIndex() times the height, and the output keeps three of every
            // four bytes. Example: 128 per row for 32×32 gives 4096 and 3072 bytes.
            int destBufSize = bitmap.ThirdIndex() * bmp.GetHeight();
            byte[] resultBits = new byte[destBufSize];
            byte[] rawData = new byte[destBufSize / 4 * 3];
            Marshal.Copy(bitmap.Handle(), resultBits, 0, destBufSize);

            int k = 0;
            // k walks output rows from the top while j walks source rows from the bottom, so the
            // row order is reversed.
            int j = bmp.GetHeight() - 1;
            while (k < bmp.GetHeight())
            {
                for (int i = 0; i < bmp.GetWidth(); ++i)
                {
                    // Rows are indexed with GetHeight() as the row length, so this relies on
                    // square input, which both canvases are. Example at 32×32: output pixel (0,1)
                    // takes bytes 3972..3974 into bytes 3..5.
                    rawData[(k * bmp.GetHeight() + i) * 3] = resultBits[(j * bmp.GetHeight() + i) * 4];
                    rawData[(k * bmp.GetHeight() + i) * 3 + 1] = resultBits[(j * bmp.GetHeight() + i) * 4 + 1];
                    rawData[(k * bmp.GetHeight() + i) * 3 + 2] = resultBits[(j * bmp.GetHeight() + i) * 4 + 2];
                }
                ++k;
                --j;
            }

            return rawData;
        }
        finally
        {
            if (bitmap != null)
            {
                bmp.UnlockBits(bitmap);
            }
        }
    }

    private static void SetTextOutString(ElementInfo record, string str)
    {
        const int headerSize = 22;
        record.SetName(str);
        record.SetData(Encoding.GetEncoding(1252).GetBytes(str));
        // The character count equals the byte count, since code page 1252 uses one byte per
        // character.
        record.SetSlot((short)str.Length);
        // Flags is set to the text bytes plus 22, rounded up to even and halved. Example: "Hello"
        // gives 5+22+1=28, so 14; "Test" gives 26, so 13.
        record.SetFlags((uint)(record.GetData().Length % 2 > 0
            ? record.GetData().Length + headerSize + 1
            : record.GetData().Length + headerSize) / 2);
    }
}
