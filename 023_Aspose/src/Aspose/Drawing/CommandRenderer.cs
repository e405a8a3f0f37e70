/*
 * Renders a requested area of an image stored as strips that are decoded one at a time and stacked
 * top to bottom. For each offset in the renderer's e array, Render builds decode settings,
 * optionally loads tables from the tables bytes, and decodes the data at that offset from source.
 * It then writes the part of the strip that overlaps the area to the sink through OffsetWriter.
 * The running vertical offset is the sum of earlier strip heights, so strips must be handled in
 * array order.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;

namespace Aspose.Drawing
{
    internal sealed class CommandRenderer : DecodeHandler, BufferProvider
    {
        private readonly BitFormat format;
        private readonly ByteSink sink;
        private readonly ByteSource2 source;
        private readonly byte[] tables;
        private readonly Photometric photometric;
        private readonly ElementRenderer renderer;
        private readonly BufferFactory3 bufferFactory;

        public CommandRenderer(ElementRenderer renderer, ByteSource2 source, byte[] tables, BitFormat format, ByteSink sink, BufferFactory3 bufferFactory)
        {
            this.renderer = renderer;
            this.source = source;
            this.tables = tables;
            this.format = format;
            this.sink = sink;
            this.bufferFactory = bufferFactory;
            // The photometric value is read once here and reused to set the decode mode of every
            // strip.
            this.photometric = ((FilterParameters) renderer).b.men();
        }

        #region BufferProvider Members

        public BufferFactory3 GetOptions()
        {
            return bufferFactory;
        }

        public void SetOptions(BufferFactory3 factory)
        {
        }

        #endregion

        #region DecodeHandler Members

        public void Render(IntRect area)
        {
            int offsetY = 0;
            IRegionOwner owner = renderer.jzp();
            // The holder is created once with the strip count and the owner, then passed to
            // PositionAdvancer.CopyWrapper with cursor 0 before each strip.
            jU holder = jU.d(((FilterParameters) renderer).e.Length, owner);
            for (int index = 0; index < ((FilterParameters) renderer).e.Length; ++index)
            {
                long position = (long) ((FilterParameters) renderer).e[index];
                BuildSettings settings = new BuildSettings();
                settings.SetMode(wT.d(photometric));
                // With null tables the settings keep their defaults. Otherwise each BB call gets
                // its own MemoryStream over the same bytes, so each read starts at the beginning
                // and neither read moves the other's position.
                if (tables != null)
                {
                    using (IVisitor input = new IVisitor(new MemoryStream(tables), true))
                    {
                        using (IVisitor input2 = new IVisitor(new MemoryStream(tables), true))
                        {
                            HuffmanTable3[] huffmanTables = BB.d(input);
                            ItemInfo2[] items = BB.iaz(input2);
                            settings.SetTargets(huffmanTables);
                            settings.SetItems(items);
                        }
                    }
                }

                PositionAdvancer.CopyWrapper(holder, (Cursor) 0);
                using (ByteBuffer buffer = source.mqy(position))
                {
                    lock (buffer.XziFOpA56jOExLI92y0cACAWmu0T5M4())
                    {
                        object state = null;
                        if (renderer.jzp() != null)
                        {
                            state = renderer.jzp().B;
                        }

                        settings.B = state;
                        if (owner != null)
                        {
                            settings.t = owner.EqiFd();
                        }

                        cV decoded = dV.d(buffer, settings, false, GetOptions());
                        try
                        {
                            // This combination is rejected with NotSupportedException before
                            // anything is written to the sink; the finally block still runs.
                            if (decoded.lck().jvv() == kB.H1 &&
                                ((FilterParameters) renderer).b.meo() == GL.v)
                            {
                                throw new NotSupportedException(ResourceCache.Lookup(596688212));
                            }

                            // The strip covers rows offsetY up to offsetY plus its decoded height
                            // in image space. For example, after two strips of height 16 the third
                            // strip starts at y 32.
                            IntRect strip = new IntRect(0, offsetY, decoded.d(), decoded.v());
                            OffsetWriter writer = new OffsetWriter(new PackedPoint(0, offsetY), sink);
                            if (strip.IntersectsWith(area))
                            {
                                IntRect visible = IntRect.Intersect(strip, area);
                                // Converts the overlap back to strip-local rows by subtracting
                                // offsetY from its top. For example, an area top of 40 with
                                // offsetY 32 gives a local top of 8, and OffsetWriter adds the 32
                                // back.
                                IntRect local =
                                    new IntRect(visible.GetLeft(), visible.GetLocation().GetY() - offsetY, visible.GetWidth(), visible.GetHeight());
                                decoded.lck().WEiFd(local, format, writer);
                            }
                        }
                        finally
                        {
                            // Runs even when decoding or writing throws, and disposes the objects
                            // attached to the decoded result when they are present.
                            if (decoded.lcn() != null && decoded.lcn().nti() != null)
                            {
                                decoded.lcn().nti().Dispose();
                            }

                            if (decoded.lcm() != null && decoded.lcm().ktp() != null)
                            {
                                decoded.lcm().ktp().Dispose();
                            }
                        }

                        // The offset grows for every strip, including strips outside the area, so
                        // later strips keep their correct positions.
                        offsetY += decoded.v();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Sink wrapper that adds a fixed offset to the rectangle and both points before forwarding
        /// them to the target sink. This lets the strip decoder write in its own local coordinates.
        /// </summary>
        private sealed class OffsetWriter : ByteSink
        {
            private readonly PackedPoint offset;
            private readonly ByteSink target;

            public OffsetWriter(PackedPoint offset, ByteSink target)
            {
                this.offset = offset;
                this.target = target;
            }

            public void Write(IntRect rect, byte[] data, PackedPoint start, PackedPoint end)
            {
                // Plain writes are forwarded with null options, so both entry points share one
                // offset path.
                WriteWithOptions(rect, data, start, end, null);
            }

            public void WriteWithOptions(IntRect rect, byte[] data, PackedPoint start, PackedPoint end, DecodeOptions3 options)
            {
                rect.Offset(offset);
                start.AddPoint(offset);
                end.AddPoint(offset);
                this.target.WriteWithOptions(rect, data, start, end, options);
            }
        }
    }
}
