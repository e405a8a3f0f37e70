/*
 * A grab-bag of internal helpers with no shared state between them. They load decoded image
 * samples into one byte raster and build clamping lookup tables. Symmetric read and write handlers
 * cover several WMF records, and a CSS list-style shorthand is split into its three longhands.
 * Other helpers grow an array, convert regions into EMF and WMF region records, hold a block of
 * decoding state, compute one entropy term, serialize an EMF+ region path and set CAD defaults.
 * Most types are small and independent, so a change to one rarely touches another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Extensions;

/// <summary>
/// Decodes an image through a decoder and a codec, then exposes the merged pixel raster and its
/// size as plain get/set pairs filled in by Load.
/// </summary>
internal sealed class PaletteImageLoader
        : ImageDataSettingsBase
        , IDisposableRaster
    {
        private RasterBuffer2<byte> pixelData;
        private int width;
        private int height;
        private int bitsPerPixel;
        private Size imageSize;
        /// <summary>
        /// Passed to both the decoder and the codec inside Load, so it must be set with SetOptions
        /// before Load is called.
        /// </summary>
        private MemoryTracker options;
        public PaletteImageLoader()
      { }
        public RasterBuffer2<byte> GetPixelData()
        { return pixelData; }
        private void SetPixelData(RasterBuffer2<byte> value)
        {
            pixelData = value;
        }
        public int GetWidth()
        { return width; }
        private void SetWidth(int value)
        {
            width = value;
        }
        public int GetHeight()
        { return height; }
        private void SetHeight(int value)
        {
            height = value;
        }
        public int GetBitsPerPixel()
        { return bitsPerPixel; }
        private void SetBitsPerPixel(int value)
        {
            bitsPerPixel = value;
        }
        public Size GetImageSize()
        { return imageSize; }
        private void SetImageSize(Size value)
        {
            imageSize = value;
        }
        public MemoryTracker GetOptions()
        { return options; }
        public void SetOptions(MemoryTracker value)
        {
            options = value;
        }
        /// <summary>
        /// Rewinds the reader's container, decodes the per-component rasters inside bounds, and
        /// merges them into one raster. It then records size and depth from the frame info and
        /// stretches sub-8-bit samples to the full byte range. Every getter reflects the last
        /// successful Load.
        /// </summary>
        public void Load(JpegStreamReader reader, Rectangle bounds)
        {
            ImageContext context;
            JpegLsDecoder decoder;
            StreamContainer stream = reader.Container;
            // Decoding starts from the container's beginning whatever position earlier reads left
            // it at.
            stream.Position = 0L;
            JpegLsDecoder newDecoder = new JpegLsDecoder();
            newDecoder.SetImageBounds(bounds);
            newDecoder.SetOptions(GetOptions());
            decoder = newDecoder;
            RasterBuffer2<byte>[] components = decoder.DecodeComponents(stream);
            context = decoder.GetFrameInfo();
            DefaultCodec newCodec = new DefaultCodec();
            newCodec.SetOptions(GetOptions());
            DefaultCodec codec = newCodec;
            bool disposeComponents;
            // The codec reports through disposeComponents whether the component rasters are still
            // needed. When it sets the flag, this method owns them and must release them.
            SetPixelData(codec.MergeComponents(components,context,decoder.GetImageBounds(),out disposeComponents));
            if (disposeComponents)
            {
                // Disposal happens only after the merge, because the merge reads from these
                // rasters.
                for (int index=0;index < (int)components.Length;index++)
                {
                    components[index].Dispose();
                }
            }
            SetWidth(context.GetWidth());
            SetHeight(context.GetHeight());
            // Depth is rounded up to a storage size, so 1 to 8 bits per sample becomes 8 and
            // anything larger becomes 16.
            SetBitsPerPixel(context.GetBitsPerSample() <= 8 ? 8 : 16);
            SetImageSize(context.GetBounds().Size);
            // Runs last, because it rewrites the samples in the raster that was just merged.
            ScaleToByteRange(context.GetBitsPerSample());
        }
        /// <summary>
        /// Only depths below 8 are changed; 8-bit and wider rasters are left as decoded.
        /// </summary>
        private void ScaleToByteRange(int bitsPerSample)
        {
            if (bitsPerSample < 8)
            {
                int index;
                IList<byte> samples;
                // For 4 bits the top sample value is (1 << 4) - 1 = 15, which is the divisor for
                // the stretch.
                int maxValue = (1 << bitsPerSample) - 1;
                int maxByte = 255;
                samples = GetPixelData().GetItems();
                int count = samples.Count;
                for (index = 0; index < count; index++)
                {
                    // Integer arithmetic truncates. With 4 bits, 15 maps to 15*255/15 = 255 and 7
                    // maps to 1785/15 = 119.
                    samples[index] = (byte)((samples[index] * maxByte) / maxValue);
                }
            }
        }
    }
/// <summary>
/// Builds lookup tables in which an index maps to itself inside a central run, to zero before it
/// and to the largest value after it.
/// </summary>
internal static class CodeTableFactory
    {
        /// <summary>
        /// Lays out 1408 bytes. Indexes 0 to 255 stay zero, 256 to 511 hold the identity values 0
        /// to 255, 512 to 895 hold 255, and the rest stay zero. Count holds the start of the
        /// identity run.
        /// </summary>
        public static RasterData2 CreateByteCodeTable()
        {
            int offset,index;
            byte[] table;
            int value;
            RasterData2 result;
            result=default(RasterData2);
            table = new byte[1408];
            offset = 256;
            result.Count = offset;
            for (index = 0; index <= 255; index++)
            {
                table[offset + index] = (byte)index;
            }
            // After this step offset is 384, so the first write below lands at 384 + 128 = 512,
            // just past the identity run's last index, 511.
            offset += 128;
            for (value = 128; value < 512; value++)
            {
                table[offset + value] = (byte)255;
            }
            // Zeroes 384 entries starting at 384 + 512 = 896, which leaves 896 to 1279 as zeros.
            Array.Clear(table, offset + 512, 384);
            result.Bytes = table;
            result.Shorts = null;
            return result;
        }
        /// <summary>
        /// The same layout with 16-bit entries. Indexes 4096 to 8191 hold 0 to 4095, 8192 to 14335
        /// hold 4095, and everything else is zero. Count again marks where the identity run starts.
        /// </summary>
        public static RasterData2 CreateShortCodeTable()
        {
            int offset,index;
            short[] table;
            int value;
            RasterData2 result;
            result=default(RasterData2);
            result.Count = 4096;
            table = new short[22528];
            offset = 4096;
            for (index = 0; index <= 4095; index++)
            {
                table[offset + index] = (short)index;
            }
            // offset becomes 6144, so writes start at 6144 + 2048 = 8192, right after the identity
            // run.
            offset += 2048;
            for (value = 2048; value < 8192; value++)
            {
                table[offset + value] = 4095;
            }
            // Zeroes 6144 entries starting at 6144 + 8192 = 14336.
            Array.Clear(table, offset + 8192, 6144);
            result.Bytes = null;
            result.Shorts = table;
            return result;
        }
    }
/// <summary>
/// Reads and writes one point for an offset-window-origin record, using the Y-then-X order on both
/// sides.
/// </summary>
internal sealed class OffsetWindowOrgRecordHandler
        : WmfRecordHandler
    {
        public OffsetWindowOrgRecordHandler()
         {}
        /// <summary>
        /// Throws when the object is not the matching record type; otherwise fills its point from
        /// the stream.
        /// </summary>
        public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject,BinaryStreamReader reader,SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg offsetRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg;
            if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg))
            {
                throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
            }
            offsetRecord.Point = reader.ReadPointYX();
        }
        /// <summary>
        /// Writes the point back with the same Y-then-X order that ProcessRecord reads, so a record
        /// written here and read again gives the same point.
        /// </summary>
        public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject,WmfWriter writer)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg offsetRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg;
            if (offsetRecord == null)
            {
                throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
            }
            writer.WritePointYX(offsetRecord.Point);
        }
    }
/// <summary>
/// Reads and writes the style, width and colour of a pen-creation record.
/// </summary>
internal sealed class CreatePenIndirectRecordHandler
        : WmfSelectObjectRecordHandler
    {
        public CreatePenIndirectRecordHandler()
         {}
        public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect penRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect;
            if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect))
            {
                throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
            }
            // The base reading runs first, and the pen fields are read from wherever it leaves the
            // stream. In order they are a 16-bit style, a point used as the width, and a colour
            // reference.
            base.ProcessRecord(wmfObject,reader,record);
            penRecord.LogPen.PenStyle = (SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle)reader.ReadUInt16();
            penRecord.LogPen.Width = reader.ReadPoint();
            penRecord.LogPen.Argb32ColorRef = reader.ReadColorRef();
        }
        public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject,WmfWriter writer)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect penRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect;
            if (penRecord == null)
            {
                throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
            }
            // Writes the same three fields in the order ProcessRecord reads them.
            writer.WriteUInt16((int)penRecord.LogPen.PenStyle);
            writer.WritePoint(penRecord.LogPen.Width);
            writer.WriteColorRef(penRecord.LogPen.Argb32ColorRef);
        }
 }
/// <summary>
/// Handles an object-deletion record, which carries one 16-bit object index.
/// </summary>
internal sealed class DeleteObjectRecordHandler
        : WmfRecordHandler
    {
        public DeleteObjectRecordHandler()
        { }
        public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject deleteRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject;
            if (deleteRecord == null)
            {
                throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
            }
            deleteRecord.ObjectIndex = reader.ReadUInt16();
            // After the index is stored, the reader is told to release the handle with that index.
            reader.ReleaseHandle(deleteRecord.ObjectIndex);
        }
        public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject deleteRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject;
            if (deleteRecord == null)
            {
                throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
            }
            writer.WriteUInt16(deleteRecord.ObjectIndex);
        }
    }
/// <summary>
/// Expands the list-style shorthand into its type, position and image longhands. Only the operands
/// that each longhand accepts are passed on to it.
/// </summary>
internal sealed class ListStyleRule
        : ParameterWriterBase
    {
        public ListStyleRule()
         {}
        public override string GetName()
        { return StringTable.GetString(1522935847); }
        public override CssProperty2 GetBreakKind()
        { return CssProperty2.ListStyle; }
        public override bool IsInherited()
        { return false; }
        /// <summary>
        /// Looks up the value dictionaries of the three longhands from the resolver, sorts the
        /// shorthand's operands into three lists, and writes each list under its own longhand name.
        /// Operands whose depth matches no case are dropped.
        /// </summary>
        public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
        {
            List<INodeTree> imageNodes;
            short depth;
            List<INodeTree> typeNodes, positionNodes;
            string label;
            NamedDictionary<ValueCodeBase> typeValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.ListStyleType)).GetValues();
            NamedDictionary<ValueCodeBase> positionValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.ListStylePosition)).GetValues();
            NamedDictionary<ValueCodeBase> imageValues = ((LinearGradientParser)resolver.GetPropertyByKey(CssProperty2.ListStyleImage)).GetValues();
            typeNodes = new List<INodeTree>();
            positionNodes = new List<INodeTree>();
            imageNodes = new List<INodeTree>();
            // Each operand can land in several lists, so each case ends with continue and not
            // break.
            foreach (INodeTree item in OperandBase.DetachChain(node))
            {
                depth = item.GetDepth();
                switch (depth)
                {
                    // Operands with this depth code go to all three longhands.
                    case 12:
                        typeNodes.Add(item);
                        positionNodes.Add(item);
                        imageNodes.Add(item);
                        continue;
                    // Keywords are matched case-insensitively against each longhand's known
                    // values. A keyword known to more than one longhand goes to each of them.
                    case 35:
                        label = item.GetLabel().ToLowerInvariant();
                        if (typeValues.Get(label) != null) { typeNodes.Add(item); }
                        if (positionValues.Get(label) != null) { positionNodes.Add(item); }
                        if (imageValues.Get(label) != null) { imageNodes.Add(item); }
                        continue;
                    // These depth codes go only to the image longhand.
                    case 24:
                    case 36:
                    case 41:
                        imageNodes.Add(item); continue;
                }
            }
            // With no image operand, a string operand taken from the string table is supplied, so
            // the image longhand is still written.
            if (imageNodes.Count == 0) { imageNodes.Add(OperandBase.CreateString(null, StringTable.GetString(1522926715))); }
            // All three longhands are written in a fixed order: type, then position, then image.
            WriteValues(writer, StringTable.GetString(1522936033), typeNodes, important);
            WriteValues(writer, StringTable.GetString(1522935823), positionNodes, important);
            WriteValues(writer, StringTable.GetString(1522935830), imageNodes, important);
        }
    }
/// <summary>
/// Keeps an array that grows to the requested capacity on demand and carries existing elements into
/// the larger copy. T must be an array type at run time.
/// </summary>
internal sealed class GrowableArray<T>
        where T : class,
            IList
    {
        private T items;
        private long capacity;
        /// <summary>
        /// Only stores the capacity; no array is created until GetArray is first called.
        /// </summary>
        public GrowableArray(int initialCapacity = 0)
        {
            SetCapacity(initialCapacity);
        }
        /// <summary>
        /// Returns the held array while it has at least GetCapacity() elements; otherwise it grows
        /// first. Lowering the capacity never shrinks the array. For example, after capacity 0 and
        /// then SetCapacity(10), the empty array is swapped for a 10-element one.
        /// </summary>
        public T GetArray()
        {
            if (items != null && items.Count >= GetCapacity())
            {
                return items;
            }
            T result;
            items = result = EnsureCapacity(GetCapacity());
            return result;
        }
        public long GetCapacity()
        { return capacity; }
        public void SetCapacity(long value)
        {
            capacity = value;
        }
        /// <summary>
        /// Creates a new array of exactly size elements and copies the old elements to its start.
        /// On the first call there is nothing to copy.
        /// </summary>
        private T EnsureCapacity(long size)
        {
            if (items != null && items.Count >= size)
            {
                return items;
            }
            System.Type arrayType = typeof(T);
            // Only array types can be created below; any other list type fails here with
            // NotSupportedException.
            if (!arrayType.IsArray)
            {
                throw new System.NotSupportedException(string.Format(StringTable.GetString(1522774098), arrayType));
            }
            Array grown = Array.CreateInstance(
                    arrayType.GetElementType(), size);
            (items as Array)?.CopyTo(grown, 0);
            T result;
            // grown already has type T, so this only casts the array back to T without converting
            // its elements.
            items = result = (T)Convert.ChangeType(grown, typeof(T));
            return result;
        }
 }
internal sealed class TextBoxRectangleResolver
        : OdNodeReader
    {
        public TextBoxRectangleResolver()
         {}
        /// <summary>
        /// Ignores the node's contents and gives the text box its parent's rectangle. It returns
        /// without change when the target is not a text box or the node is null.
        /// </summary>
        protected override void ReadNode(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, XmlNode node)
        {
            SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextBox textBox = target as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextBox;
            if (textBox == null)
            {
                return;
            }
            if (node == null)
            {
                return;
            }
            SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdStyledObject parent = textBox.Parent as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdStyledObject;
            // A parent that is not a styled object leaves the text box with an empty rectangle.
            textBox.Rectangle = parent != null ? parent.Rectangle : RectangleF.Empty;
        }
    }
/// <summary>
/// Converts a region into EMF and WMF region records by taking its scan rectangles under an
/// identity matrix.
/// </summary>
internal static class RegionConverter
    {
        /// <summary>
        /// GetBounds returns this for an empty region, spanning from -float.MaxValue with a width
        /// and height of float.MaxValue.
        /// </summary>
        static RectangleF unboundedRect = new RectangleF(-3.4028235E+38f, -3.4028235E+38f, 3.4028235E+38f, 3.4028235E+38f);
        public static RectangleF GetUnboundedRect()
        { return unboundedRect; }
        /// <summary>
        /// Each scan rectangle becomes one integer rectangle, and the header's bounds are the union
        /// of all scans. The cast to int truncates, so a scan at X 1.7 with width 2.9 becomes X 1,
        /// width 2.
        /// </summary>
        public static SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionData ToEmfRegionData(SelneNo.Region region)
        {
            System.Drawing.RectangleF[] scans;
            int index;
            SelneNo.Rectangle[] rectangles;
            System.Drawing.RectangleF bounds;
            int count;
            using (System.Drawing.Region gdiRegion = region.ToGdiRegion())
            {
                // The temporary GDI region is disposed as soon as its scans are read.
                scans = gdiRegion.GetRegionScans(MatrixHelper.GetIdentity());
            }
            // An empty region produces zero rectangles and empty bounds.
            if (scans == null || scans.Length == 0)
            {
                count = 0;
                bounds = System.Drawing.RectangleF.Empty;
                rectangles = new SelneNo.Rectangle[0];
            }
            else
            {
                count = scans.Length;
                // With a single scan the bounds are that scan, so no union is needed.
                if (scans.Length == 1)
                {
                    bounds = scans[0];
                    rectangles = new SelneNo.Rectangle[] { new SelneNo.Rectangle((int)scans[0].X, (int)scans[0].Y, (int)scans[0].Width, (int)scans[0].Height) };
                }
                else
                {
                    bounds = scans[0];
                    rectangles = new SelneNo.Rectangle[count];
                    rectangles[0] = new SelneNo.Rectangle((int)scans[0].X, (int)scans[0].Y, (int)scans[0].Width, (int)scans[0].Height);
                    for (index = 1; index < scans.Length; index++)
                    {
                        // The bounds grow to cover each scan in turn. Scans at Y 0 to 2 and Y 2 to
                        // 5 give bounds from Y 0 with height 5.
                        bounds = System.Drawing.RectangleF.Union(bounds, scans[index]);
                        rectangles[index] = new SelneNo.Rectangle((int)scans[index].X, (int)scans[index].Y, (int)scans[index].Width, (int)scans[index].Height);
                    }
                }
            }
            return new SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionData
            {
                Data = rectangles,
                RegionDataHeader = new SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionDataHeader
                {
                    CountRects = count,
                    Bounds = new SelneNo.Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height)
                }
            };
        }
        /// <summary>
        /// Builds a WMF region with rounded bounds and one scan object per scan rectangle. An empty
        /// region gets bounds but no scan objects.
        /// </summary>
        public static SelneNo.FileFormats.Wmf.Objects.WmfRegion ToWmfRegion(SelneNo.Region region)
        {
            System.Drawing.RectangleF[] scans;
            using (System.Drawing.Region gdiRegion = region.ToGdiRegion())
            using (var matrix = new Matrix())
            {
                scans = gdiRegion.GetRegionScans(matrix);
            }
            // GetBounds converts the region again on its own. For an empty region it returns the
            // unbounded rectangle and not an empty one.
            RectangleF bounds = GetBounds(region);
            SelneNo.FileFormats.Wmf.Objects.WmfRegion wmfRegion = new SelneNo.FileFormats.Wmf.Objects.WmfRegion();
            wmfRegion.BoundingRectangle = Rectangle.Round(bounds);
            wmfRegion.ObjectType = 6;
            // With no scans, AScans is left unset and the region is returned with only its bounds
            // and object type.
            if (scans.Length == 0)
            {
                return wmfRegion;
            }
            wmfRegion.AScans = new SelneNo.FileFormats.Wmf.Objects.WmfScanObject[scans.Length];
            for (int index =0;index < scans.Length;index++)
            {
                wmfRegion.AScans[index] = new SelneNo.FileFormats.Wmf.Objects.WmfScanObject();
                // Each scan holds a single scan line, its left and right edges rounded to the
                // nearest integer, plus the rounded top and bottom edges.
                wmfRegion.AScans[index].ScanLines = new SelneNo.Point[1];
                // The scan line's two coordinates are its left and right edges. Math.Round rounds
                // halves to even, so edges of 2.5 and 3.5 both become 4? No: 2.5 becomes 2 and 3.5
                // becomes 4.
                Point point = new Point((int) Math.Round(scans[index].Left),(int) Math.Round(scans[index].Right));
                wmfRegion.AScans[index].ScanLines[0] = point;
                wmfRegion.AScans[index].Top = (int) Math.Round(scans[index].Top);
                wmfRegion.AScans[index].Bottom = (int) Math.Round(scans[index].Bottom);
            }
            return wmfRegion;
        }
        /// <summary>
        /// Returns the union of the region's scan rectangles, or the unbounded rectangle when the
        /// region has no scans.
        /// </summary>
        public static RectangleF GetBounds(SelneNo.Region region)
        {
            System.Drawing.RectangleF[] scans;
            using (System.Drawing.Region gdiRegion = region.ToGdiRegion())
            using (var matrix = new Matrix())
            {
                scans = gdiRegion.GetRegionScans(matrix);
            }
            if (scans == null || scans.Length == 0)
            {
                return unboundedRect;
            }
            if (scans.Length == 1)
            {
                return new RectangleF(scans[0].X, scans[0].Y, scans[0].Width, scans[0].Height);
            }
            System.Drawing.RectangleF union = scans[0];
            for (int index = 1; index < scans.Length; index++)
            {
                union = System.Drawing.RectangleF.Union(union, scans[index]);
            }
            return new RectangleF(union.X, union.Y, union.Width, union.Height);
        }
    }
/// <summary>
/// A mutable block of decoding state made of offsets, steps, a bit position, a mode, a mask and a
/// length. It also holds fixed buffers: one 16-entry row, 16 rows of 16, 8 rows of 16 and a 16-byte
/// lookup, all created once by the constructor.
/// </summary>
internal sealed class BlockState
     {
        /// <summary>
        /// Caches for the flattened arrays. Once created, later flatten calls overwrite and return
        /// the same array.
        /// </summary>
        short[] flatRows8, flatRows16;
        private long xOffset;
        private long yOffset;
        private long xStep;
        private long yStep;
        private long bitPosition;
        private int mode;
        private byte[] lookup;
        private int length, mask;
        private short[][] rows8;
        private short[][] rows16;
        private short[] tempRow;
        public BlockState()
        {
            Initialize(true);
        }
        public long GetXOffset()
        {
            return xOffset;
        }
        public void SetXOffset(long value)
        {
            xOffset = value;
        }
        public long GetYOffset()
        {
            return yOffset;
        }
        public void SetYOffset(long value)
        {
            yOffset = value;
        }
        public long GetXStep()
        {
            return xStep;
        }
        public void SetXStep(long value)
        {
            xStep = value;
        }
        public long GetYStep()
        {
            return yStep;
        }
        public void SetYStep(long value)
        {
            yStep = value;
        }
        public long GetBitPosition()
        {
            return bitPosition;
        }
        public void SetBitPosition(long value)
        {
            bitPosition = value;
        }
        public int GetMode()
        {
            return mode;
        }
        public void SetMode(int value)
        {
            mode = value;
        }
        public byte[] GetLookup()
        {
            return lookup;
        }
        public void SetLookup(byte[] value)
        {
            lookup = value;
        }
        public int GetLength()
        {
            return length;
        }
        public void SetLength(int value)
        {
            length = value;
        }
        public int GetMask()
        {
            return mask;
        }
        public void SetMask(int value)
        {
            mask = value;
        }
        public short[][] GetRows8()
        {
            return rows8;
        }
        private void SetRows8(short[][] value)
        {
            rows8 = value;
        }
        public short[][] GetRows16()
        {
            return rows16;
        }
        private void SetRows16(short[][] value)
        {
            rows16 = value;
        }
        public short[] GetTempRow()
        {
            return tempRow;
        }
        private void SetTempRow(short[] value)
        {
            tempRow = value;
        }
        /// <summary>
        /// Adds the offsets, steps and bit position of other to this block and ORs its mask in.
        /// Mode, length and buffers are left alone.
        /// </summary>
        public void Accumulate(BlockState other)
        {
            SetXOffset(GetXOffset() + other.GetXOffset());
            SetYOffset(GetYOffset() + other.GetYOffset());
            SetYStep(GetYStep() + other.GetYStep());
            SetXStep(GetXStep() + other.GetXStep());
            SetMask(GetMask() | other.GetMask());
            SetBitPosition(GetBitPosition() + other.GetBitPosition());
        }
        /// <summary>
        /// Copies the same six scalar fields that Accumulate combines. Mode, length and buffers are
        /// not copied.
        /// </summary>
        public void CopyFrom(BlockState other)
        {
            SetXOffset(other.GetXOffset());
            SetYOffset(other.GetYOffset());
            SetYStep(other.GetYStep());
            SetXStep(other.GetXStep());
            SetMask(other.GetMask());
            SetBitPosition(other.GetBitPosition());
        }
        /// <summary>
        /// Copies the 8 rows into one row-major array of 8 * 16 = 128 entries. The array size comes
        /// from the first row's length, so every row must be that long.
        /// </summary>
        public short[] FlattenRows8()
        {
            int row, column, position;
            // The cached array is reused, so a result from an earlier call is overwritten by this
            // one.
            short[] flat =
                flatRows8 ??
                new short[GetRows8().Length * GetRows8()[0].Length];
            position = 0;
            for (row = 0; row < GetRows8().Length; row++)
            {
                short[] source = GetRows8()[row];
                column = 0;
                while (column < source.Length)
                {
                    flat[position] = source[column];
                    column++;
                    position++;
                }
            }
            return flatRows8 = flat;
        }
        /// <summary>
        /// Row-major copy of the 16 rows into 256 entries, sharing the cache rule of FlattenRows8.
        /// </summary>
        public short[] FlattenRows16()
        {
            int row, column, position;
            short[] flat =
                flatRows16 ??
                new short[GetRows16().Length * GetRows16()[0].Length];
            position = 0;
            for (row = 0; row < GetRows16().Length; row++)
            {
                short[] source = GetRows16()[row];
                column = 0;
                while (column < source.Length)
                {
                    flat[position] = source[column];
                    column++;
                    position++;
                }
            }
            return flatRows16 = flat;
        }
        /// <summary>
        /// The reverse of FlattenRows8: values are read row-major, so at least 128 entries are
        /// needed for the 8 rows of 16.
        /// </summary>
        public void FillRows8(short[] values)
        {
            int position = 0;
            for (int row = 0; row < GetRows8().Length; row++)
            {
                short[] target = GetRows8()[row];
                int column = 0;
                while (column < target.Length)
                {
                    target[column] = values[position];
                    column++;
                    position++;
                }
            }
        }
        /// <summary>
        /// The reverse of FlattenRows16, which needs at least 256 values.
        /// </summary>
        public void FillRows16(short[] values)
        {
            int position = 0;
            for (int row = 0; row < GetRows16().Length; row++)
            {
                short[] target = GetRows16()[row];
                int column = 0;
                while (column < target.Length)
                {
                    target[column] = values[position];
                    column++;
                    position++;
                }
            }
        }
        /// <summary>
        /// The new position is the sum of both steps times count, plus 256 times the sum of both
        /// offsets. Steps 3 and 2, count 4 and offsets 1 and 1 give 5 * 4 + 256 * 2 = 532.
        /// </summary>
        public void AdvanceBitPosition(int count)
        {
            SetBitPosition((GetYStep() + GetXStep()) * (long) count + 256L * (GetXOffset() + GetYOffset()));
        }
        /// <summary>
        /// Copies the scalars, mode and length into target, and copies the buffer contents only
        /// when copyBuffers is true. The target's buffers are filled in place and must be at least
        /// as large as this block's.
        /// </summary>
        public void CopyTo(BlockState target, bool copyBuffers)
        {
            target.CopyFrom(this);
            target.SetMode(GetMode());
            target.SetLength(GetLength());
            if (!copyBuffers)
            {
                return ;
            }
            Array.Copy(GetTempRow(), target.GetTempRow(),
                    GetTempRow().Length);
            Array.Copy(GetLookup(), target.GetLookup(), GetLookup().Length);
            ArrayHelper2.CopyJagged(GetRows16(), target.GetRows16());
            ArrayHelper2.CopyJagged(GetRows8(), target.GetRows8());
        }
        /// <summary>
        /// Puts the scalars back to their start values but keeps the existing buffers. When
        /// clearBuffers is true it also zeroes every buffer entry, then returns this block for
        /// chaining.
        /// </summary>
        public BlockState Reset(bool clearBuffers)
        {
            Initialize(false);
            if (!clearBuffers)
            {
                return this;
            }
            int row, column;
            // The fixed bounds of 16 and 8 match the sizes that AllocateBuffers creates.
            for (row = 0; row < 16; row++)
            {
                GetTempRow()[row] = 0;
                GetLookup()[row] = 0;
                column = 0;
                for (; column < 16; column++)
                {
                    GetRows16()[row][column] = 0;
                }
            }
            for (int row8 = 0; row8 < 8; row8++)
            {
                column = 0;
                for (; column < 16; column++)
                {
                    GetRows8()[row8][column] = 0;
                }
            }
            return this;
        }
        /// <summary>
        /// The bit position starts at a fixed large constant and not at zero. Buffers are created
        /// only when allocate is true, which happens from the constructor.
        /// </summary>
        private void Initialize(bool allocate)
        {
            SetXOffset(0L);
            SetYOffset(0L);
            SetYStep(0L);
            SetXStep(0L);
            SetMask(0);
            SetBitPosition(0x7fffffffffffffL);
            SetMode(0);
            SetLength(0);
            if (allocate)
            {
                AllocateBuffers();
            }
        }
        /// <summary>
        /// These sizes are what Reset, FlattenRows and FillRows assume.
        /// </summary>
        private void AllocateBuffers()
        {
            SetTempRow(new short[16]);
            SetRows16(new short[16][]);
            for (int row = 0; row < GetRows16().Length; row++)
            {
                GetRows16()[row] = new short[16];
            }
            SetRows8(new short[8][]);
            for (int row8 = 0; row8 < GetRows8().Length; row8++)
            {
                GetRows8()[row8] = new short[16];
            }
            SetLookup(new byte[16]);
        }
    }
internal sealed class RestoreDcRecordHandler
        : WmfObjectHandler
    {
        public RestoreDcRecordHandler()
         {}
        /// <summary>
        /// Throws when the object is not a restore record; otherwise restores the style's saved
        /// state named by the record's saved-DC value.
        /// </summary>
        public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool render, IBorderSettings settings)
        {
            SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc restoreRecord=wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc;
            if (restoreRecord == null)
            {
                throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
            }
            settings.GetStyle().RestoreState(restoreRecord.NSavedDc);
        }
    }
/// <summary>
/// One term of an entropy sum, -p * log2(p), where p is count divided by total. Equality and
/// hashing use the count and the total.
/// </summary>
internal sealed class EntropyTerm
        : ValueTypeProvider
        , IEquatable<EntropyTerm>
    {
        private readonly int numerator,denominator,hashCode;
        private readonly double logTwo = Math.Log(2.0);
        /// <summary>
        /// The hash is total shifted left 12 bits plus count, so count 3 with total 10 gives 10 *
        /// 4096 + 3 = 40963.
        /// </summary>
        public EntropyTerm(int count, int total)
        {
            numerator = count;
            denominator = total;
            // The hash packs the total above bit 12 and the count below it.
            hashCode = (denominator << 12) + numerator;
        }
        /// <summary>
        /// Count 1 with total 4 gives p = 0.25, and -0.25 * log2(0.25) = -0.25 * -2 = 0.5.
        /// </summary>
        public override System.ValueType GetValueType()
        {
            double probability = (double) numerator / (double) denominator;
            // A count larger than the total is rejected. So is a positive count with a zero total,
            // where p is positive infinity.
            if (probability > 1)
            {
                throw new SelneNo.CoreExceptions.DataMissmatchError(
                        string.Format(StringTable.GetString(1522709499), numerator, denominator));
            }
            // p of 0 returns 0. Zero over zero is NaN, which fails both comparisons and also
            // returns 0.
            return probability > 0 ? -probability * (Math.Log(probability) / logTwo) : 0;
        }
        public override int GetHashCode()
        {
            return hashCode;
        }
        public override bool Equals(object other)
        {
            return Equals(other as EntropyTerm);
        }
        /// <summary>
        /// Needs the exact same run-time type and the same count and total. A null argument is not
        /// equal.
        /// </summary>
        public bool Equals(EntropyTerm other)
        {
            if (!(other is EntropyTerm))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }
            return numerator == other.numerator && denominator == other.denominator;
        }
    } // class EntropyTerm
internal static class RegionNodePathSerializer
    {
        /// <summary>
        /// The 32-bit point count comes first, and the path reader needs it to know how many points
        /// to read.
        /// </summary>
        public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath ReadRegionNodePath(BinaryReader reader)
        {
            SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath nodePath=new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath();
            int pointCount = reader.ReadInt32();
            nodePath.RegionNodePath = EmfPlusPathSerializer.ReadPath(reader, true, pointCount);
            return nodePath;
        }
        /// <summary>
        /// Writes the point count and then the path, in the order ReadRegionNodePath expects.
        /// </summary>
        public static void WriteRegionNodePath(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath nodePath, BinaryWriter writer)
        {
            writer.Write(nodePath.RegionNodePath.PathPoints.Length);
            EmfPlusPathSerializer.WritePath(nodePath.RegionNodePath, writer, true);
        }
    }
[LabelAttribute]
internal sealed partial class CadEntityDefaults
     {
        /// <summary>
        /// Each attribute starts as a separate entry built from the same attribute value.
        /// </summary>
        public CadEntityDefaults()
        {
            primaryAttribute = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
            secondaryAttribute = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        }
        public CadStringEntry GetPrimaryAttribute()
        {
            return primaryAttribute;
        }
        public void SetPrimaryAttribute(CadStringEntry value)
        {
            primaryAttribute = value;
        }
        public CadStringEntry GetSecondaryAttribute()
        {
            return secondaryAttribute;
        }
        public void SetSecondaryAttribute(CadStringEntry value)
        {
            secondaryAttribute = value;
        }
    }
