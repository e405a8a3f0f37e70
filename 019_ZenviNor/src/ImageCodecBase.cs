/*
 * A base for image codecs that read a header and frames from a stream and fill or render
 * rectangular regions. Create picks the concrete codec from the header's format category, and
 * TransferRegion routes each region request by CanWriteRegions. Per-frame resource holders in
 * Items are released one frame at a time or all disposed together with the codec.
 */
using System;
using System.IO;
using ZenviNor;

    internal abstract class ImageCodecBase : DisposableObject, IDataHolder
    {
        protected readonly ImageDecodeState Context;
        protected ResourceHolder2[] Items;
        private CacheNode _data;

        public abstract void ReadImage(Stream stream, int index, EntityAppearance appearance);

        public abstract void ReadHeader(Stream stream);

        protected abstract void FillRegion(Rectangle rectangle, int frame, IRegionFiller filler);

        protected abstract void RenderRegion(Rectangle rectangle, int frame, IRenderOptions2 options);

        protected ImageCodecBase(ImageDecodeState context)
        {
            Context = context;
        }

        /// <summary>
        /// Defaults to false, which sends TransferRegion to FillRegion; a subclass that returns
        /// true gets RenderRegion instead.
        /// </summary>
        public virtual bool CanWriteRegions()
        {
            return false;
        }

        public CacheNode GetData()
        {
            return _data;
        }

        public void SetData(CacheNode value)
        {
            _data = value;
        }

        /// <summary>
        /// Only the Jpeg, Jpeg2000, Tiled and Raw categories map to a codec. Any other value throws
        /// NotSupportedException with the header's secondary text formatted into the message.
        /// </summary>
        public static ImageCodecBase Create(ImageDecodeState state)
        {
            LabelEntry header = state.GetHeader();
            switch (header.GetDataValue())
            {
                case FormatCategory.Jpeg:
                    return new JpegLoader(state);
                case FormatCategory.Jpeg2000:
                    return new Jpeg2000ImageLoader(state);
                case FormatCategory.Tiled:
                    return new TiledRasterReader(state);
                case FormatCategory.Raw:
                    return new TiledRasterImage(state);
            }

            string format = ResourceStrings2.GetString(-923560483);
            throw new NotSupportedException(string.Format(format, header.GetSecondaryText()));
        }

        /// <summary>
        /// Only the argument for the chosen path is checked: options must be non-null when
        /// CanWriteRegions is true, and filler otherwise. The other argument may be null.
        /// </summary>
        public void TransferRegion(Rectangle rectangle, int frame, IRegionFiller filler, IRenderOptions2 options)
        {
            if (CanWriteRegions())
            {
                if (options == null)
                {
                    throw new ArgumentNullException(ResourceStrings2.GetString(-923560573));
                }

                RenderRegion(rectangle, frame, options);
                return;
            }

            if (filler == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923560568));
            }

            FillRegion(rectangle, frame, filler);
        }

        /// <summary>
        /// A null slot is skipped, but Items must be non-null and index within its bounds, or the
        /// array access throws.
        /// </summary>
        public void ReleaseFrame(int index)
        {
            ResourceHolder2 item = Items[index];
            if (item != null)
            {
                item.ReleaseItems();
            }
        }

        protected override void ReleaseManagedResources()
        {
            if (Items != null)
            {
                foreach (ResourceHolder2 item in Items)
                {
                    if (item != null)
                    {
                        item.Dispose();
                    }
                }
            }

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// BitConverter decodes the four bytes in the platform's byte order.
        /// </summary>
        protected int ReadInt32(Stream stream)
        {
            Byte[] buffer = new Byte[4];
            stream.Read(buffer, 0, buffer.Length);

            return BitConverter.ToInt32(buffer, 0);
        }

        protected void SeekForward(long offset, Stream stream)
        {
            SeekTo(stream.Position + offset, stream);
        }

        /// <summary>
        /// A position equal to the stream length is allowed and places the stream at its end. A
        /// position past it throws OverflowException and leaves the position unchanged.
        /// </summary>
        protected void SeekTo(long position, Stream stream)
        {
            if (position > stream.Length)
            {
                throw new OverflowException(ResourceStrings2.GetString(-923560547));
            }

            stream.Position = position;
        }

        /// <summary>
        /// Copies at most len bytes in blocks of 1024 and stops early at the end of the source; the
        /// last block shrinks to what remains. For example, 2500 bytes from position 0 of a
        /// 10000-byte stream copy as 1024, 1024 and 452.
        /// </summary>
        protected void CopyBytes(Stream source, StreamContainer target, long len)
        {
            Int64 blockSize = 1024L;
            Int64 maxPos = source.Position + len;
            maxPos = (maxPos < source.Length) ? maxPos : source.Length;
            Byte[] buffer = new Byte[blockSize];
            while (source.Position < maxPos)
            {
                blockSize = (source.Position + blockSize < maxPos) ? blockSize : maxPos - source.Position;
                if (blockSize != buffer.Length)
                {
                    buffer = new Byte[blockSize];
                }

                source.Read(buffer, 0, buffer.Length);
                target.Write(buffer, 0, buffer.Length);
            }
        }

        protected void SeekForward(long offset, StreamContainer container)
        {
            Int64 position = container.Position + offset;
            if (position > container.Length)
            {
                throw new OverflowException(ResourceStrings2.GetString(-923560547));
            }

            container.Position = position;
        }

        /// <summary>
        /// Shifts GetHeight right by three and multiplies by GetWidth. For example, 24 gives 3, and
        /// with width 100 the result is 300.
        /// </summary>
        protected int GetStride()
        {
            int bytesPerElement = Context.GetHeight() >> 3;
            int result = bytesPerElement * Context.GetWidth();

            return result;
        }
    }
