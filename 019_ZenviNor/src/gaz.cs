/*
 * Renders embedded raster image entities of a CAD drawing into textures, and holds several small
 * stream and value helpers. For an entity, ResolveUnderlayPath finds a file name through the image
 * definition handle. LoadBitmap maps that name through a dictionary to an image-data object, wraps
 * its bytes in a little-endian TIFF and decodes it. Convert then resamples the bitmap onto a
 * canvas sized to its transformed bounds and hands a JPEG stream to BitmapTexture. The other types
 * are a layer item with an index, a thumbnail format that parses a number and enters or leaves
 * document state, a codec reading one float, and a probe that checks an 8-byte signature and reads
 * a block with child segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Handles EMBEDDEDIMAGE entities, whose pixels are looked up among the drawing's own objects
/// rather than loaded from a path on disk.
/// </summary>
internal sealed class EmbeddedImageRenderer : CadRasterImageRenderer
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.EMBEDDEDIMAGE;
    }

    public override NodeBase5 Convert(CadEntityBase cadEntity, CadRenderer renderer, TransformEntry entry)
    {
        NodeBase5 result;
        string imagePath = ResolveUnderlayPath(cadEntity, renderer.GetEldeTix());
        if (imagePath == null) return null;
        // Composed once and reused for the corner bounds, the scale estimate and the final blit,
        // so all three agree on the same placement.
        Matrix4 imageMatrix = renderer.GetTransform() * GetEntityTransform(cadEntity) * Matrix4.Translation(1, -1, 1);
        RasterImage3 tmpRenderedImage = null;
        IndexRecord2 encGdi = null;
        try
        {
            tmpRenderedImage = LoadBitmap(imagePath, cadEntity, renderer);
            if (tmpRenderedImage == null)
            {
                return null;
            }

            tmpRenderedImage.GetHandle();
            // The whole bitmap is locked read-only; encGdi tracks the lock so it is released
            // exactly once, either before the blit or in the outer finally.
            encGdi = tmpRenderedImage.LockBits(new IntRectangle(0, 0, tmpRenderedImage.GetWidth(), tmpRenderedImage.GetHeight()), LockMode.ReadOnly, tmpRenderedImage.GetHandle());
            byte[] imgb = new byte[encGdi.ThirdIndex() * encGdi.SecondIndex()];
            IntPtr src = encGdi.Handle();
            byte[] dst = imgb;
            int start = 0;
            int length = imgb.Length;
            System.Runtime.InteropServices.Marshal.Copy(src, dst, start, length);

            // All four corners are transformed because a rotation can move any corner to any
            // extreme of the bounding box.
            Point3D bs = EntityRasterizer.MakeTransformedPoint(0, 0, imageMatrix);
            Point3D bd = EntityRasterizer.MakeTransformedPoint(0, tmpRenderedImage.GetHeight(), imageMatrix);
            Point3D bz = EntityRasterizer.MakeTransformedPoint(tmpRenderedImage.GetWidth(), 0, imageMatrix);
            Point3D be = EntityRasterizer.MakeTransformedPoint(tmpRenderedImage.GetWidth(), tmpRenderedImage.GetHeight(), imageMatrix);
            double bMinX = Math.Min(Math.Min(bs.X, bd.X), Math.Min(bz.X, be.X));
            // Y is negated so the bounds are measured on a downward pixel axis, matching the flip
            // applied later by eistr.
            double bMinY = Math.Min(Math.Min(-bs.Y, -bd.Y), Math.Min(-bz.Y, -be.Y));
            double bMaxX = Math.Max(Math.Max(bs.X, bd.X), Math.Max(bz.X, be.X));
            double bMaxY = Math.Max(Math.Max(-bs.Y, -bd.Y), Math.Max(-bz.Y, -be.Y));
            // Offsets that move the bounding box's minimum corner to the canvas origin.
            float ox = (float)(-bMinX);
            float oy = (float)(-bMinY);
            double bw = bMaxX - bMinX;
            double bh = bMaxY - bMinY;
            // vx is the length of the matrix's first column, the drawing length of one image pixel
            // along X; vy does the same for the second column and Y.
            double vx = Math.Sqrt((imageMatrix.GetElements()[0, 0] * imageMatrix.GetElements()[0, 0]) + (imageMatrix.GetElements()[1, 0] * imageMatrix.GetElements()[1, 0]) + (imageMatrix.GetElements()[2, 0] * imageMatrix.GetElements()[2, 0]));
            double vy = Math.Sqrt((imageMatrix.GetElements()[0, 1] * imageMatrix.GetElements()[0, 1]) + (imageMatrix.GetElements()[1, 1] * imageMatrix.GetElements()[1, 1]) + (imageMatrix.GetElements()[2, 1] * imageMatrix.GetElements()[2, 1]));
            double a2mr = Math.Min(vx, vy);
            // Bounds divided by the smaller scale give the canvas size; for a 100x50 image at
            // uniform scale 2 with no rotation the box is 200x100, giving a 100x50 canvas, while a
            // rotation enlarges the box and so the canvas.
            int cw = (int)(bw / a2mr);
            int ch = (int)(bh / a2mr);

            RasterImage3 img = null;
            try
            {
                img = new RasterImage3(cw, ch);
                img.SetResolution(tmpRenderedImage.GetDpiX(), tmpRenderedImage.GetDpiY());
                using (RenderBridge tGfx = RenderBridge.FromHandle(img))
                {
                    using (var bro = new PathAdapter(Color2.GetBackground()))
                    {
                        // Fills the new canvas with the background colour before anything is
                        // drawn.
                        tGfx.Resize(bro, 0, 0, img.GetWidth(), img.GetHeight());
                    }

                }

                List<Vector3D2> pdat = GetBoundaryEdges(cadEntity);

                // Flips Y and adds the offsets, carrying drawing coordinates into canvas pixels;
                // the extra -1 on Y pairs with the Translation(1, -1, 1) in imageMatrix.
                Matrix4 eistr = new Matrix4();
                eistr.GetElements()[1, 1] = -1;
                eistr.GetElements()[0, 3] = ox;
                eistr.GetElements()[1, 3] = oy - 1;

                Matrix4 combined = eistr * imageMatrix;
                // Keeps only the 2D affine part of the combined transform, setting the Z and W
                // diagonals to 1 so the matrix can be inverted.
                Matrix4 smat = new Matrix4();
                smat.GetElements()[0, 0] = combined.GetElements()[0, 0];
                smat.GetElements()[0, 1] = combined.GetElements()[0, 1];
                smat.GetElements()[0, 3] = combined.GetElements()[0, 3];
                smat.GetElements()[1, 0] = combined.GetElements()[1, 0];
                smat.GetElements()[1, 1] = combined.GetElements()[1, 1];
                smat.GetElements()[1, 3] = combined.GetElements()[1, 3];
                smat.GetElements()[2, 2] = 1;
                smat.GetElements()[3, 3] = 1;
                Matrix4 inverse = smat.Inverse();
                byte[] msk = null;
                if (pdat != null)
                {
                    // One bit per source pixel, rounded up to whole bytes: a 10x3 image needs 30
                    // bits, so 4 bytes.
                    msk = new byte[(int)Math.Ceiling(tmpRenderedImage.GetWidth() * tmpRenderedImage.GetHeight() / 8.0)];
                    for (int ty = 0; ty < tmpRenderedImage.GetHeight(); ty++)
                    {
                        // Each scanline is sampled at the pixel centre; the crossings are taken in
                        // pairs as entry and exit, and a trailing unpaired crossing is skipped by
                        // the seg < Count - 1 bound.
                        List<Vector3D2> ipts = HatchEntityConverter2.FindHorizontalCrossings(pdat, ty + 0.5, 0, tmpRenderedImage.GetWidth(), renderer.GetCancellationToken());
                        if (ipts.Count > 0)
                        {
                            for (int seg = 0; seg < ipts.Count - 1; seg += 2)
                            {
                                Vector3D2 istart = ipts[seg];
                                Vector3D2 iend = ipts[seg + 1];
                                // Both ends are rounded, with the end exclusive: crossings at x
                                // 2.3 and 5.7 give px 2 through 5.
                                for (int px = (int)(istart.GetX() + 0.5); px < (int)(iend.GetX() + 0.5); px++)
                                {
                                    if (EntityRasterizer.IsInsideMask(px, (int)(istart.GetY() + 0.5), tmpRenderedImage.GetWidth(), tmpRenderedImage.GetHeight(), null))
                                    {
                                        EntityRasterizer.SetBit(msk, px, ty, tmpRenderedImage.GetWidth(), true);
                                    }
                                }
                            }
                        }
                    }
                }

                // Unlocked before the blit and cleared so the outer finally does not unlock a
                // second time.
                tmpRenderedImage.UnlockBits(encGdi);
                encGdi = null;
                using (var gfx = RenderBridge.FromHandle(img))
                {
                    // The inverse's 2x2 linear part and its translation are passed in row order as
                    // the affine for the blit.
                    gfx.SetTarget(new AffineMatrix8((float)inverse.GetElements()[0, 0], (float)inverse.GetElements()[0, 1], (float)inverse.GetElements()[1, 0], (float)inverse.GetElements()[1, 1], (float)inverse.GetElements()[0, 3], (float)inverse.GetElements()[1, 3]));
                    gfx.Blit(tmpRenderedImage, new IntPoint(0, 0));
                }

                var ms = new MemoryStream();
                img.Write6(ms, ImageFormatId.GetJpeg());
                var encFrm = CreateRasterInfo(cadEntity, renderer.GetTransform(), renderer, cw, ch, tmpRenderedImage.GetWidth(),
                    tmpRenderedImage.GetHeight());
                // The quantized corner, the raster info and the JPEG stream together build the
                // texture that becomes the result.
                result = BitmapTexture.LoadFromStream(PointQuantizer2.Quantize(ComputeBoundsCorner(
                        cadEntity, renderer, (FloatPoint)tmpRenderedImage.GetSize(), encFrm, cw, ch, imageMatrix, renderer.GetTransform(), ox, oy),
                    renderer.GetRasterizationQuality()), encFrm, ms);
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
            }
        }
        catch (Exception)
        {
            // Any exception in the block, including one from LoadBitmap, is recorded as a failure
            // and yields null instead of propagating.
            renderer.AddFailure(
                "Rendering empty frame. Embedded raster image was not loaded.",
                RenderErrorCode.EmbeddedImageFailed);
            result = null;
        }
        finally
        {
            // Runs on every path, so a lock still held after an early failure is released before
            // the source bitmap is disposed.
            if (tmpRenderedImage != null)
            {
               if (encGdi != null)
                {
                    tmpRenderedImage.UnlockBits(encGdi);
                }

                tmpRenderedImage.Dispose();
            }

        }

        return result;
    }

    protected override RasterImage3 LoadBitmap(string imgPath, CadEntityBase cadEntity, CadRenderer renderer)
    {
        // Without a drawing there is nothing to search, so the result is null.
        if (renderer == null || renderer.GetEldeTix() == null) return null;
        CadDictionary imgDict = null;
        string fileId = string.Empty;
        foreach (CadBaseObject obj in renderer.GetEldeTix().Objects)
        {
            if (obj.TypeName == CadObjectTypeName.DICTIONARY)
            {
                imgDict = obj as CadDictionary;
                // Only dictionaries whose name and owner lists are both present and of equal
                // length are searched, so index i is valid in both lists.
                if (imgDict != null && imgDict.EntryNames != null && imgDict.EntrySoftOwners != null && imgDict.EntryNames.Count == imgDict.EntrySoftOwners.Count)
                {
                    for (int i = 0; i < imgDict.EntryNames.Count; i++)
                    {
                        // Names are compared ignoring case; the first match supplies the handle
                        // and ends the inner loop, and the outer loop stops once a handle is
                        // found.
                        if (imgDict.EntryNames[i].Equals(imgPath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            fileId = imgDict.EntrySoftOwners[i].Value;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(fileId)) break;
            }
        }

        if (string.IsNullOrEmpty(fileId))
        {
            return null;
        }

        CadRasterImageData imgData = null;
        // A second pass finds the image-data object whose handle equals the handle taken from the
        // dictionary, again ignoring case.
        foreach (CadBaseObject obj in renderer.GetEldeTix().Objects)
        {
            if (obj.TypeName == CadObjectTypeName.IMAGEDATA)
            {
                // imgData is reset when the handle does not match, so it stays null if no handle
                // matches.
                imgData = obj as CadRasterImageData;
                if (imgData != null && string.Equals(imgData.ObjectHandle, fileId, StringComparison.InvariantCultureIgnoreCase))
                {
                    break;
                }

                imgData = null;
            }
        }

        if (imgData == null)
        {
            return null;
        }

        byte[] fileData = BuildImageFile(imgData);
        if (fileData == null)
        {
            return null;
        }

        RasterImage3 img;
        try
        {
            using (MemoryStream ms = new MemoryStream(fileData))
            {
                // The decoded image is passed to a new RasterImage3 before the stream and the
                // loaded instance are disposed, so the result does not depend on either.
                using (RasterImage3 loaded = (RasterImage3)Canvas2.OpenStream(ms))
                {
                    img = new RasterImage3(loaded);
                }
            }
        }
        catch (Exception ex)
        {
            // A decode failure is recorded with the exception message, and null is returned like
            // the other lookup misses.
            renderer.AddFailure("Rendering empty frame. Error loading embedded raster image. " + ex.Message, RenderErrorCode.EmbeddedImageFailed);
            img = null;
        }

        return img;
    }

    protected override string ResolveUnderlayPath(CadEntityBase ent, EldeTix img)
    {
        // A direct cast, so an entity of another type throws instead of reaching the null check,
        // which only catches a null entity.
        CadRasterImage rImageEnt = (CadRasterImage)ent;
        if (rImageEnt == null) return null;
        // Bit 0 of DisplayFlags must be set; otherwise the image is not rendered.
        if ((rImageEnt.DisplayFlags & 1) != 1) return null;
        if (string.IsNullOrEmpty(rImageEnt.ImageDefReference))
        {
            return null;
        }

        if (img == null)
        {
            return null;
        }

        foreach (CadBaseObject obj in img.Objects)
        {
            if (obj.TypeName == CadObjectTypeName.IMAGEDEF)
            {
                CadRasterImageDef imgDef = obj as CadRasterImageDef;
                // The first image definition whose handle matches the entity's reference supplies
                // the name, compared ignoring case; that name is what LoadBitmap then looks up in
                // the dictionaries.
                if (imgDef != null && string.Equals(imgDef.ObjectHandle, rImageEnt.ImageDefReference, StringComparison.InvariantCultureIgnoreCase))
                {
                    return imgDef.FileName;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// the method extracts image file data from DXF image data object
    /// </summary>
    private byte[] BuildImageFile(CadRasterImageData imgData)
    {
        if (imgData == null)
        {
            return null;
        }

        byte[] tifData = BuildTiffFile(imgData);
        return tifData;
    }

    private byte[] BuildTiffFile(CadRasterImageData imgData)
    {
        if (imgData == null || imgData.ImageData == null)
        {
            return null;
        }

        BinaryWriter bw = new BinaryWriter(new MemoryStream(), new System.Text.UnicodeEncoding(false, false));
        try
        {
            // The TIFF byte-order mark and magic number 42 start the header.
            bw.Write((short)0x4949);
            bw.Write((short)42);
            // The directory offset points just past the 8-byte header and the pixel data, so the
            // directory directly follows the data; 1000 data bytes put it at 1008.
            bw.Write(8 + imgData.ImageData.Length);
            bw.Write(imgData.ImageData);
            // Thirteen directory entries follow, each written as tag, field type (3 short, 4 long,
            // 5 rational), count 1 and a four-byte value.
            bw.Write((short)13);
            bw.Write((short)0x100);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write((int)imgData.ImageSizeU);
            bw.Write((short)0x101);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write((int)imgData.ImageSizeV);
            bw.Write((short)0x102);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write((int)imgData.BitsPerSample);
            bw.Write((short)0x103);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write(imgData.Compression);
            bw.Write((short)0x106);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write(imgData.PhotometricInterpretation);
            bw.Write((short)0x111);
            bw.Write((short)4);
            bw.Write(1);
            // The strip starts at offset 8, right after the header, where the pixel data was
            // written.
            bw.Write(8);
            bw.Write((short)0x115);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write(1);
            bw.Write((short)0x116);
            bw.Write((short)3);
            bw.Write(1);
            // Rows per strip equals the image height, so all pixel data is one strip whose byte
            // count is the next entry.
            bw.Write((int)imgData.ImageSizeV);
            bw.Write((short)0x117);
            bw.Write((short)4);
            bw.Write(1);
            bw.Write(imgData.ImageData.Length);
            bw.Write((short)0x11a);
            bw.Write((short)5);
            bw.Write(1);
            // Header 8 plus data, plus 2 for the entry count, 156 for thirteen 12-byte entries and
            // 4 for the next-directory offset; with 1000 data bytes this is 1170, and the second
            // rational sits 8 bytes later at 1178.
            bw.Write(8 + imgData.ImageData.Length + 2 + 156 + 4);
            bw.Write((short)0x11b);
            bw.Write((short)5);
            bw.Write(1);
            bw.Write(8 + imgData.ImageData.Length + 2 + 156 + 4 + 8);
            bw.Write((short)0x11c);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write((int)imgData.PlanarConfiguration);
            int resMul = 1;
            int resUnits = imgData.ResolutionUnits;
            int resCode;
            // Source unit 4 becomes TIFF unit 3 with a factor of 10, unit 5 becomes 3, unit 1
            // becomes 2, and anything else becomes 1.
            switch (resUnits)
            {
                case 4:
                    resCode = 3;
                    resMul = 10;
                    break;
                case 5:
                    resCode = 3;
                    break;
                case 1:
                    resCode = 2;
                    break;
                default:
                    resCode = 1;
                    break;
            }

            bw.Write((short)0x128);
            bw.Write((short)3);
            bw.Write(1);
            bw.Write(resCode);
            // A zero next-directory offset ends the chain, and the two rationals follow at the
            // offsets given above.
            bw.Write(0);
            // The numerator is 16777216 / XResolution rounded and then multiplied by resMul, over
            // a denominator of 16777216; XResolution 0.5 with resMul 1 gives 33554432 / 16777216,
            // that is 2.
            bw.Write((int)System.Math.Round(16777216.0 / imgData.XResolution, 0) * resMul);
            bw.Write(16777216);
            bw.Write((int)System.Math.Round(16777216.0 / imgData.XResolution, 0) * resMul);
            bw.Write(16777216);

            byte[] ret = ((MemoryStream)bw.BaseStream).ToArray();
            return ret;
        }
        finally
        {
            bw.Dispose();
        }
    }
}

internal sealed class LayerHandle : LabeledItem
{
    private int index;



    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        index = value;
    }

}

internal sealed class ThumbnailFormat : NumericFormatBase
{
    /// <summary>
    /// Starts at -1, so Accept does nothing until a value is parsed or set.
    /// </summary>
    private int handle = -1;

    public override string GetName()
    {
        return "Thumbnail";
    }

    public int GetHandle()
    {
        return handle;
    }

    public void SetHandle(int value)
    {
        handle = value;
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one before parsing: "ab12c" gives
        // Substring(2, 2), that is 12; a non-numeric middle makes int.Parse throw.
        handle = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // 0 enters a state and 1 leaves it; any other value leaves the state untouched.
        if (handle == 0)
        {
            state.Enter();
        }

        if (handle == 1)
        {
            state.Leave();
        }
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + "Thumbnail".Replace("AcDb", handle.ToString());
    }
}

internal sealed class FloatValueCodec : HeaderCodec
{
    public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
    {
        NumericValueElement codeValue = new NumericValueElement(value);
        // Reads four bytes as a single-precision float into the element that replaces value; the
        // method returns true whenever the read succeeds.
        codeValue.SetValue(reader.ReadSingle());
        value = codeValue;
        return true;
    }

    public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 holder)
    {
        NumericValueElement codeValue = value as NumericValueElement;
        writer.Write(codeValue.GetValue());
    }
}

[StringValue]
internal sealed class VectorOriginationProbe : IStreamProbe
{
    public bool Probe(StreamContainer stream, int options)
    {
        bool flag = false;
        byte[] b2 = new byte[8];
        // A stream shorter than 8 bytes is rejected without comparing anything.
        if (stream.Read(b2) != 8)
        {
            return flag;
        }

        int num = BigEndianConverter.ReadInt32BigEndian(b2, 0);
        int num2 = BigEndianConverter.ReadInt32BigEndian(b2, 4);
        // Both big-endian integers must equal the fixed pair for the stream to match.
        flag = ((num == 943868237) ? (1987012459 == num2) : false);
        return flag;
    }

    public ChunkDescriptor Open(StreamContainer stream, int options)
    {
        // Skips the 8-byte signature and reads the length of the section that follows.
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // The section length is counted from this position, just past the length field.
        long position = stream.Position;
        byte[] array = PsdStreamHelper.ReadExactBytes(stream, 8L);
        int num2 = BigEndianConverter.ReadInt32BigEndian(array, 0);
        int num3 = BigEndianConverter.ReadInt32BigEndian(array, 4);
        // The second header integer must be 16, or the stream is rejected with an exception.
        if (num3 != 16)
        {
            throw new PsdImageException("Incorrect psd header");
        }

        ResourceBlock3 block = new ResourceBlock3();
        block.SetDataOffset(num2);
        ReadBlockContents(stream, block);
        // Any unread part of the section is skipped so the stream ends on the section's end: with
        // position 12, length 100 and the stream at 60, 52 bytes are read and discarded.
        if (position + num > stream.Position)
        {
            long num4 = position + num - stream.Position;
            while (num4 > 0)
            {
                // Skipping reads at most 81920 bytes at a time rather than allocating the whole
                // remainder at once.
                long chunk = Math.Min(num4, 81920L);
                PsdStreamHelper.ReadExactBytes(stream, chunk);
                num4 -= chunk;
            }
        }

        return block;
    }

    /// <summary>
    /// Reads, in stream order, a name, a length-prefixed definition, a big-endian child count and
    /// then that many child segments, which become the block's children.
    /// </summary>
    private static void ReadBlockContents(StreamContainer stream, ResourceBlock3 block)
    {
        string channelName = PsdStreamHelper.ReadSwappedUnicodeStream(stream);
        CadName channelDefinition = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
        block.Initialize(channelName, channelDefinition);
        int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        List<ContainerSegment> list = new List<ContainerSegment>();
        for (int i = 0; i < num; i++)
        {
            ContainerSegment key = ImageHandlerRegistry4.LoadImage(stream.Stream);
            list.Add(key);
        }

        block.SetChildren(list.ToArray());
    }
}
