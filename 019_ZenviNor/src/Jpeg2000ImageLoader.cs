/*
 * Loads JPEG 2000 frames stored inside a container stream. ReadHeader builds one ResourceHolder2
 * per frame that holds the offset of the frame's data. ReadImage later copies a frame's bytes into
 * a cached stream, decodes them with the registered JPEG 2000 codec and keeps the resulting
 * RasterCanvas as the holder's tag. RenderRegion depends on that tag and renders the selection
 * tile by tile through RenderCache. Rasterizing is not supported.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class Jpeg2000ImageLoader : ImageCodecBase
{
    public override void ReadHeader(Stream stream)
    {
        stream.Position = 0L;
        SeekForward((long)(Context.GetDataOffset() + 4), stream);
        // A frame count of 0 still gets one item.
        Items = new ResourceHolder2[Context.GetFrameCount() == 0 ? 1 : Context.GetFrameCount()];
        // Operands are evaluated left to right, so Position is taken before ReadInt32 advances the
        // stream. A length L read at position P gives a base of P + 4 + L. That base is the offset
        // of a single frame, and table entries are relative to it.
        long num = stream.Position + 4 + ReadInt32(stream);
        long num2;
        ResourceHolder2 item;
        if (Items.Length == 1)
        {
            num2 = num;
            item = new ResourceHolder2();
            item.SetOffset(num2);
            Items[0] = item;
            return;
        }
        int num3 = 0;
        // Each 32-bit table entry is an offset relative to the base. Reading stops at the base or
        // at the end of the stream, and more entries than items throws instead of overrunning the
        // array.
        while (stream.Position < num && stream.Position < stream.Length)
        {
            long num4 = ReadInt32(stream) + num;
            ResourceHolder2 holder = new ResourceHolder2();
            holder.SetOffset(num4);
            if (num3 >= Items.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923560635));
            }
            Items[num3] = holder;
            num3++;
        }
    }

    protected override void RenderRegion(Rectangle selection, int index, IRegionFiller filler)
    {
        RasterCanvas image;
        // A frame that was never read with ReadImage, or whose tag is not a JPEG 2000 canvas,
        // throws DataMissmatchError.
        RasterCanvas canvas = Items[index].GetTag() as RasterCanvas;
        if (canvas != null)
        {
            image = canvas;
        }
        else
        {
            throw new DataMissmatchError(ResourceStrings2.GetString(-923560666));
        }
        if (image.GetFormat() != ImageFormat5.Jpeg2000)
        {
            throw new DataMissmatchError(ResourceStrings2.GetString(-923560666));
        }
        RenderCache cache = RenderCache.GetInstance();
        cache.Register(image, cache.GetHashCode() ^ image.GetHashCode());
        // The block size comes from the value the filler converts 1 into. The tiles from
        // SplitIntoTiles are rendered one at a time.
        int num = (int)((ILongConverter)filler).Convert(1L);
        Rectangle blockSize = GetData().CalculateBlockSize(num, selection, this);
        try
        {
            foreach (Rectangle item in RectangleSplitter.SplitIntoTiles(selection, blockSize))
            {
                cache.Render(image, item, filler);
            }
        }
        finally
        {
            // Blocks are released even if a tile fails to render.
            GetData().ReleaseBlocks(this);
        }
    }

    protected override void RasterizeRegion(Rectangle selection, int index, IRenderOptions2 rasterizationOptions)
    {
        throw new NotSupportedException();
    }

    public override void ReadImage(Stream stream, int index, EntityAppearance appearance)
    {
        stream.Position = 0L;
        // Skips 4 bytes past the frame offset and then a further 32-bit value, and copies the rest
        // of the stream except its last 8 bytes.
        SeekForward(Items[index].GetOffset() + 4, stream);
        ReadInt32(stream);
        long length = stream.Length - stream.Position - 8;
        StreamContainer container = StreamCache.CreateStream(length);
        RasterCanvas canvas;
        try
        {
            CopyBytes(stream, container, length);
            IShapeReader reader = CodecRegistry3.GetCodec(ImageFormat5.Jpeg2000).CreateReader();
            if (reader is IDataHolder holder)
            {
                holder.SetData(GetData());
            }
            canvas = (RasterCanvas)reader.ReadShape(container, new EntityAppearance());
        }
        catch
        {
            // On any failure the cached stream is disposed before the exception is rethrown. On
            // success the canvas owns it.
            container.Dispose();
            throw;
        }
        canvas.DataStreamContainer = container;
        canvas.SetMemoryStrategy(GetData(), false);
        // A canvas from an earlier read of the same frame is disposed before it is replaced.
        if (Items[index].GetTag() is IDisposable disposable)
        {
            disposable.Dispose();
        }
        Items[index].SetTag(canvas);
    }
}
