/*
 * Holds image-decoding and byte-stream helpers. RegionBuffer places incoming pixel rows of a
 * source region inside a larger target region and hands full-width bands to an inner
 * IRegionMapper, adding zero-filled bands above and below. IndexedPixelUnpacker turns three-byte
 * pixels into packed color indices, and DecoderFactory picks a tag writer from a TiffDirectory's
 * classified image kind. RecordSerializer3 packs layout items as fixed 26-byte records, and
 * StreamHelper2 copies streams, exposes MemoryStream buffers, writes text and chooses a stream
 * type by length. The remaining types are small holders and static tables; RegionBuffer's
 * rowsWritten counter is the one piece of state whose call order matters.
 */
using System;
using dr = System.Drawing;
/// <summary>
/// Wraps another IRegionMapper and forwards every region it receives to that inner mapper as full
/// target-width bands. It can take a whole region in one call (MapRegion) or a series of row
/// batches (WriteRows), and rowsWritten is shared between the two paths.
/// </summary>
internal sealed class RegionBuffer : IRegionMapper {
  /// <summary>
  /// The source region sits at sourceLocation inside the target, while the target region is
  /// anchored at Extent.Empty(); the inner mapper receives all output.
  /// </summary>
  public RegionBuffer(GridPoint sourceSize, GridPoint targetSize, Extent sourceLocation, IRegionMapper inner) {
    this.sourceRegion = new ImageRegion(sourceLocation, sourceSize);
    this.targetRegion = new ImageRegion(Extent.Empty(), targetSize);
    this.inner = inner;
  }

  public bool IsBypass()
    => this.bypass;

  public void SetBypass(bool i)
    => this.bypass = i;

  /// <summary>
  /// Takes a whole region at once when it matches the source region on iwa() and bypass is off; any
  /// other input is sent down the row-batch path in WriteRows instead.
  /// </summary>
  public void MapRegion(ImageRegion rect, int[] pixels, Extent offset, Extent invOffset) {
    ImageRegion src = this.sourceRegion;
    // When bypass is set, even a matching region goes through WriteRows, so the padding bands are
    // produced there rather than in one composite array.
    if (this.IsBypass() || rect.iwa() != src.iwa()) {
      this.WriteRows(rect, pixels, offset, invOffset);
      return;
    }
    Extent offs = src.GetLocation();
    ImageRegion dst = this.targetRegion;
    // A new array is allocated on each call and starts zeroed, so every element outside the copied
    // rows and columns reaches the inner mapper as 0.
    int[] cPixels = new int[dst.c() * dst.t()];
    for (int r = 0; r < rect.t(); ++r) {
      // Each source row r lands at row offs.v()+r of the target, shifted right by offs.GetX(); for
      // example with dst.c() of 10, offs at (2, 3) and r of 0, the row starts at index 3*10+2 =
      // 32.
      int pixelsOffset = (offs.v() + r) * dst.c() + offs.GetX();
      // Rows are read from pixels with a stride of src.c() and src.c() elements are copied per
      // row, so pixels must hold at least rect.t() * src.c() elements.
      Array.Copy(pixels, r * src.c(), cPixels, pixelsOffset, src.c());
    }
    // The counter is advanced here too, so a later WriteRows call sees a nonzero count and skips
    // the top padding band, and its band tops start below these rows.
    this.rowsWritten += src.t();
    // The whole target region goes to the inner mapper in one call, from its location to its
    // bottom-right corner.
    this.inner.MapRegion(dst, cPixels, dst.GetLocation(), dst.GetBottomRight());
  }

  /// <summary>
  /// Forwards one batch of rows as a full-width band, placed below the rows already forwarded. On
  /// the first batch it first sends a zero band covering everything above the source region, and
  /// after the batch that brings rowsWritten to the source region's t() it sends a zero band for
  /// everything below.
  /// </summary>
  public void WriteRows(ImageRegion rect, int[] pixels, Extent offset, Extent invOffset) {
    int width = this.targetRegion.c();
    ImageRegion cleared = this.sourceRegion;
    // Only the first batch emits the top band; after any earlier batch or a MapRegion call the
    // count is above zero and the band is not sent again.
    if (this.rowsWritten == 0) {
      int beforeHeight = cleared.GetTop();
      if (beforeHeight > 0) {
        // A new zeroed array of GetTop() rows at the target width, so the band above the source
        // area reaches the inner mapper with all elements 0.
        int[] cPixels = new int[beforeHeight * width];
        ImageRegion beforeRect = new ImageRegion(0, 0, width, beforeHeight);
        this.inner.MapRegion(beforeRect, cPixels, beforeRect.GetLocation(), beforeRect.GetBottomRight());
      }
    }
    Extent off = cleared.GetLocation();
    int rowWidth = rect.c();
    int rows = rect.t();
    // The row buffer is kept between calls while its size stays the same, and each call overwrites
    // only the copied span of each row.
    int[] cPixels2 = this.GetRowBuffer(width, rows);
    for (int r = 0; r < rows; ++r) {
      // Each incoming row is placed at column off.GetX() of a full-width row; with width 10, an x
      // offset of 2 and r of 1, it starts at index 12.
      int compositeOffset = r * width + off.GetX();
      Array.Copy(pixels, r * rowWidth, cPixels2, compositeOffset, rowWidth);
    }
    // rowsWritten is advanced before the band's top is computed from it, so the top below subtracts
    // these rows to start at the count before them.
    this.rowsWritten += rows;
    // With off.v() of 5 and batches of 4 rows, the first band gets top 5+4-4 = 5 and the second
    // gets top 5+8-4 = 9, so the bands follow each other with no gap.
    ImageRegion compositeRect = new ImageRegion(0, off.v() + this.rowsWritten - rows, width, rows);
    this.inner.MapRegion(compositeRect, cPixels2, compositeRect.GetLocation(), compositeRect.GetBottomRight());
    // Only an exact match with the source region's t() triggers the bottom band, so a count that
    // passes that value without hitting it never sends that band.
    if (this.rowsWritten == cleared.t()) {
      // The bottom band's height is the difference between the target and source m() values; when
      // that is zero or negative nothing more is sent.
      int afterHeight = this.targetRegion.m() - cleared.m();
      if (afterHeight > 0) {
        int[] cPixels3 = new int[afterHeight * width];
        // The bottom band starts at the source region's m() and spans the full target width,
        // filled with zeros.
        ImageRegion afterRect = new ImageRegion(0, cleared.m(), width, afterHeight);
        this.inner.MapRegion(afterRect, cPixels3, afterRect.GetLocation(), afterRect.GetBottomRight());
      }
    }
  }

  /// <summary>
  /// Returns the cached array when its length equals rowWidth * rows and otherwise replaces it; for
  /// example, a 10 by 4 batch followed by a 10 by 3 batch allocates 40 and then 30 elements.
  /// </summary>
  private int[] GetRowBuffer(int rowWidth, int rows) {
    if (this.rowBuffer is null || this.rowBuffer.Length != rowWidth * rows) {
      this.rowBuffer = new int[rowWidth * rows];
    }
    return this.rowBuffer;
  }

  private readonly ImageRegion sourceRegion;
  private readonly ImageRegion targetRegion;
  private readonly IRegionMapper inner;
  private int[] rowBuffer;
  private int rowsWritten;
  private bool bypass;
}
internal sealed class Bounds {
  /// <summary>
  /// Stores the arguments in order as left, top, width and height; the getters return them
  /// unchanged.
  /// </summary>
  public Bounds(int i, int v, int c, int t) {
    this.left = i;
    this.top = v;
    this.width = c;
    this.height = t;
  }
  public int Left() => this.left;
  public int Top() => this.top;
  public int Width() => this.width;
  public int Height() => this.height;
  private readonly int left;
  private readonly int top;
  private readonly int width;
  private readonly int height;
}
/// <summary>
/// Provides a static method that creates the tag writer for a directory.
/// </summary>
internal static class DecoderFactory {
  /// <summary>
  /// Creates the tag writer that matches the image kind of the specified directory.
  /// </summary>
  /// <param name="directory">The directory.</param>
  /// <param name="source">The image source.</param>
  /// <param name="region">The image region.</param>
  public static Jj Create(TiffDirectory directory, ImageSource2 source, ImageRegion region) {
    // Only a null directory is rejected; source and region are passed on to the chosen writer as
    // given.
    if (directory is null)
      throw new ArgumentNullException(ResourceStrings.GetString(-1405874092));
    // StandardTagWriter is the fallback, kept whenever the directory's format is not 0 or the
    // classified kind matches none of the four cases below.
    Jj jj = new StandardTagWriter(source, directory, region);
    // Classification runs only for format 0, and the switch has no default branch, so any other xL
    // value keeps the standard writer.
    if (directory.GetFormat() == 0)
      switch (ImageKindClassifier.ClassifyImageKind(directory)) {
        case xL.Bilevel:
          jj = new TiffBaselineTags(source, directory, region);
          break;
        case xL.Grayscale:
          jj = new BitsPerSampleTagger(source, directory, region);
          break;
        case xL.Palette:
          jj = new PhotometricTagger(source, directory, region);
          break;
        case xL.FullColor:
          jj = new PixelFormatTagWriter(source, directory, region);
          break;
      }
    return jj;
  }
}
internal sealed class Segment<T> : ListBase<T> {
  public Segment(ListOwner<T> i, int v, long c, long t) : base(i, v, c, t) {
  }
  [global::System.Runtime.CompilerServices.SpecialName]
  public override T[] ToArray() {
    // Looks up the cache item at index v, passes it with that index to GliFK, and then returns
    // that item's d() result.
    CacheItem<T> item = this.d.dca.ffg[this.v];
    this.d.dca.ffg.GliFK(item, this.v);
    return item.d();
  }
  /// <summary>
  /// Builds a new segment on the same owner and index whose offset moves forward by i and whose
  /// count shrinks by i; no range check is made here, so Skip(5) on a count of 3 passes a count of
  /// -2 to the base.
  /// </summary>
  public override BufferView<T> Skip(long i)
    => new Segment<T>(this.d, this.v, this.Offset + i, this.Count - i);
  /// <summary>
  /// Keeps the current offset and uses i as the new count without comparing it to the existing
  /// count.
  /// </summary>
  public override BufferView<T> Take(long i)
    => new Segment<T>(this.d, this.v, this.Offset, i);
}
internal sealed class PhysChunkReader : PngChunk {
  public PhysChunkReader() : base() {
  }
  [global::System.Runtime.CompilerServices.SpecialName]
  public override NodeKind2 GetChunkType()
    => NodeKind2.pHYs;
  /// <summary>
  /// Reads the body in PNG pHYs order, two big-endian four-byte integers followed by the third
  /// value from KziFd, so the three reads must stay in this sequence.
  /// </summary>
  protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int v) {
    Header2 header = new Header2();
    header.SetMajor(reader.ReadInt32());
    header.SetMinor(reader.ReadInt32());
    header.SetFlag(((ByteSource)reader).KziFd());
    return header;
  }
}
internal sealed class Marker2 {
  public Marker2() {
  }
}
internal static class RecordSerializer3 {
  public static byte[] ToBytes(global::System.Collections.Generic.List<ILayoutItem> ancs) {
    if (ancs is null)
      throw new ArgumentNullException(ResourceStrings.GetString(-1405852303));
    // Each item takes exactly 26 bytes, so three items give a 78-byte array, and an empty list
    // gives an empty array.
    byte[] array = new byte[ancs.Count * 26];
    for (int i = 0; i < ancs.Count; i++)
      RecordSerializer3.WriteRecord(ancs[i], array, i * 26);
    return array;
  }
  public static global::System.Collections.Generic.List<ILayoutItem> FromBytes(byte[] array) {
    if (array is null)
      throw new ArgumentNullException(ResourceStrings.GetString(-1405852028));
    global::System.Collections.Generic.List<ILayoutItem> list = new global::System.Collections.Generic.List<ILayoutItem>();
    // Integer division drops any incomplete trailing record; a 60-byte array yields two records
    // and leaves the last 8 bytes unread.
    int num = array.Length / 26;
    for (int i = 0; i < num; i++)
      list.Add(RecordSerializer3.ReadRecord(array, i * 26));
    return list;
  }
  /// <summary>
  /// Buffer.BlockCopy throws ArgumentException when the array from fbiFd is shorter than 26 bytes,
  /// and copies only the first 26 bytes when it is longer.
  /// </summary>
  private static void WriteRecord(ILayoutItem anc, byte[] array, int offset)
    => Buffer.BlockCopy(anc.fbiFd(), 0, array, offset, 26);
  private static ILayoutItem ReadRecord(byte[] array, int offset) {
    // A new factory is made for every record, and each record is first copied into its own 26-byte
    // array before Create sees it.
    RecordFactory2 factory = new RecordFactory2();
    byte[] array2 = new byte[26];
    Buffer.BlockCopy(array, offset, array2, 0, 26);
    return factory.Create(array2);
  }
}
#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

#region type StreamHelper2
/// <summary>
/// Provides a set of static methods for <see cref="System.IO.Stream"/> instances.
/// </summary>
internal static class StreamHelper2 {
  /// <summary>
  /// Tries to get an inner buffer if the stream is a memory stream.
  /// </summary>
  /// <param name="stream">The stream.</param>
  /// <param name="buffer">The inner buffer of the stream.</param>
  public static bool TryGetBuffer(global::System.IO.Stream stream, out global::System.Byte[] buffer) {
    // The out value is set first so that buffer is null on every path that returns false.
    buffer = null;

    // Streams other than MemoryStream never expose a buffer here and always return false.
    System.IO.MemoryStream memoryStream = stream as System.IO.MemoryStream;
    if (memoryStream != null) {
      // GetBuffer throws UnauthorizedAccessException for a MemoryStream created without a publicly
      // visible buffer; the exception is swallowed and the method reports false with a null
      // buffer.
      try {
        // GetBuffer returns the whole underlying array, which can be longer than the stream's
        // Length, so callers must limit reads to Length.
        buffer = memoryStream.GetBuffer();
        return true;
      } catch {
      }
    }

    return false;
  }

  /// <summary>
  /// Copies the content of this stream into the specified destination steam.
  /// Does not reset a position of this or the destination stream.
  /// </summary>
  /// <param name="stream">The stream.</param>
  /// <param name="destStream">The destination stream.</param>
  public static void CopyStream(System.IO.Stream stream, System.IO.Stream destStream) {
    // Data moves in 32768-byte chunks through one buffer allocated per call.
    var buffer = new System.Byte[32768];
    int bytesCount;
    // Copying stops at the first Read that returns 0, taken as end of stream; both streams are
    // left at their final positions.
    while ((bytesCount = stream.Read(buffer, 0, buffer.Length)) > 0)
      destStream.Write(buffer, 0, bytesCount);
  }

  /// <summary>
  /// Creates a new instance of a <see cref="T:Stream"/> object.
  /// </summary>
  /// <param name="length">The length.</param>
  /// <param name="useSequence">Use a block stream or a memory stream.</param>
  public static System.IO.Stream CreateBuffer(global::System.Int64 length, global::System.Boolean useSequence) {
    // Lengths above 67108864 bytes (64 MiB) always get a LargeFileStream whatever useSequence
    // says; exactly 64 MiB does not reach this branch.
    if (67108864L < length)
      return new LargeFileStream();

    // For lengths at or below the threshold, useSequence selects BlockStream2 and otherwise a
    // plain MemoryStream; length is not passed to either stream.
    if (useSequence)
      return new BlockStream2();

    return new System.IO.MemoryStream();
  }

  public static void WriteText(System.Text.StringBuilder builder, System.IO.Stream stream) {
    // The stream length is increased by the number of characters before writing; SetLength does
    // not move the position, so writing starts wherever the stream currently is.
    stream.SetLength(stream.Length + builder.Length);
    // Text is copied in pieces of at most this many characters, so long builders never need one
    // array as large as their whole content.
    const int SIZE = 10922;
    System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(stream);
    int length = builder.Length;
    // The array is only as large as needed; an empty builder gives a zero-length array, the loop
    // does not run, and only the flush happens.
    char[] array = new char[Math.Min(length, SIZE)];
    int totalParsed = 0;
    while (totalParsed < length) {
      int count = Math.Min(array.Length, length - totalParsed);
      builder.CopyTo(totalParsed, array, 0, count);
      streamWriter.Write(array, 0, count);
      totalParsed += count;
    }
    // The writer is flushed rather than disposed, because disposing a StreamWriter also closes the
    // stream it wraps; without the flush, buffered characters would not reach the stream.
    streamWriter.Flush();
  }
}
#endregion

#pragma warning restore 1591
internal sealed class UniformKernel : PlanarPackCodec {
  /// <summary>
  /// A fixed 3 by 3 kernel; the base arguments are passed as constants.
  /// </summary>
  public UniformKernel() : base(3, 3, 57, 9) {
  }
  [global::System.Runtime.CompilerServices.SpecialName]
  public override int[,] Matrix()
    => new int[3, 3]{{1, 1, 1}, {1, 1, 1}, {1, 1, 1}};
}
internal abstract class StreamBlock : StreamSource {
  protected StreamBlock() {
  }

  protected StreamBlock(TiffDirectory options, int first, int second, int third, int fourth, MemoryBudget budget)
    : base(options, first, second, third, fourth, budget) {
  }

  /// <summary>
  /// When there is no ICC profile, decoded is left exactly as it came in; otherwise ApplyLut
  /// processes the range starting at offset for length elements.
  /// </summary>
  protected override void ReadFromStream(int[] decoded, int offset, int length) {
    System.IO.MemoryStream profile = this.b.GetIccProfile();
    // GetIccProfile on b is called on every read, so a profile that appears later is picked up by
    // the following reads.
    if (profile is null) {
      return;
    }
    LutResources.ApplyLut(profile, decoded, offset, length);
  }
}
internal sealed class Stub {
  public Stub() {
  }
}
#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

#region type IndexedPixelUnpacker
internal sealed class IndexedPixelUnpacker : ConverterBase {
  /// <summary>
  /// Initializes a new instance of the <see cref="IndexedPixelUnpacker"/> class.
  /// </summary>
  public IndexedPixelUnpacker() {
  }

  /// <summary>
  /// Works out the starting bit shift for the first packed byte of each row from M, N, B and
  /// sourceStride, then delegates the whole unpacking to UnpackPixels.
  /// </summary>
  protected override void UnpackRows(byte[] concatenatedData, int sourceOffset, int sourceStride,
    int scanwidth, int rowCount, byte[] target, int destinationOffset, int destinationStride) {
    // The expression is (M - (sourceStride / N) % M - 1) * B with integer division, so it changes
    // in steps of B as sourceStride varies.
    int num = (this.M - sourceStride / this.N % this.M - 1) * this.B;
    this.UnpackPixels(concatenatedData, sourceOffset, sourceStride, scanwidth, rowCount, target, destinationOffset,
      destinationStride, num);
  }

  /// <summary>
  /// Validates inputs and precomputes the values that UnpackPixels needs for every pixel; it has to
  /// run before any rows are unpacked.
  /// </summary>
  protected override void Initialize() {
    base.Initialize();
    // K is required only when B is at most 8; wider B values are allowed through with a null K and
    // still reach the ColorIndexMapper constructor.
    if (this.B <= 8 && this.K is null) {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405630493));
    }

    this.indexMapper = new ColorIndexMapper(this.K);
    // The number of index levels is 2 to the power B; for B of 4 that is 16 levels, so maxIndex
    // becomes 15.
    int levels = (int)Math.Pow(2.0, this.B);
    this.maxIndex = levels - 1;
    // The shift used for every byte after the first one in a row; for B of 2 the indices sit at
    // shifts 6, 4, 2 and 0 inside each output byte.
    this.initialShift = 8 - this.B;
  }

  /// <summary>
  /// Converts each three-byte source pixel into a 32-bit color, maps it to an index, and packs
  /// B-bit indices into output bytes from the high bits downward. Each row ends with a byte write,
  /// so a row never carries bits into the next row.
  /// </summary>
  protected void UnpackPixels(byte[] concatenatedData, int sourceOffset, int sourceStride, int scanwidth, int rowCount,
    byte[] target, int destinationOffset, int destinationStride, int shft) {
    for (int i = 0; i < rowCount; i++) {
      // Source rows start u bytes apart, not sourceStride bytes apart; output rows are placed
      // destinationStride bytes apart.
      int num = sourceOffset + this.u * i;
      int num2 = shft;
      int baseIndex = duz.d;
      byte[] clampTable = duz.v;
      int num3 = num;
      int num4 = destinationOffset + i * destinationStride;
      for (int j = 0; j < scanwidth; j++) {
        byte b = concatenatedData[num3++];
        byte b2 = concatenatedData[num3++];
        byte b3 = concatenatedData[num3++];
        // Each channel is clampTable at baseIndex plus the first byte plus a table term from the
        // other bytes, so the table lookup keeps every channel within a byte.
        int num5 = clampTable[baseIndex + b + ConverterBase.t[b3]];
        int num6 = clampTable[baseIndex + b + IntMath.ShiftRight(ConverterBase.v[b2] + ConverterBase.c[b3], 16)];
        int num7 = clampTable[baseIndex + b + ConverterBase.duy[b2]];
        // Alpha is set to 0xFF, and the three looked-up values fill bits 16 to 23, 8 to 15 and 0
        // to 7.
        int num8 = -16777216 | num5 << 16 | num6 << 8 | num7;
        int num9 = this.indexMapper.w0iFd(num8);
        // Any index above maxIndex, which is 2^B - 1, is replaced by U so that it still fits
        // within B bits.
        if (num9 > this.maxIndex) {
          num9 = this.U;
        }

        // The index is moved to the current shift and cast to a byte; with B of 2 and a shift of
        // 4, index 3 becomes 0x30.
        byte b4 = (byte)(num9 << num2);
        this.pendingByte |= b4;
        num2 -= this.B;
        // A byte is written when the next shift would go below zero or the row's last pixel is
        // done; a partly filled final byte keeps its unused low bits at 0.
        if (num2 < 0 || j + 1 == scanwidth) {
          num2 = this.initialShift;
          target[num4++] = this.pendingByte;
          this.pendingByte = 0;
        }
      }
    }
  }

  /// <summary>
  /// Collects bits across the pixels of one byte; it is reset to 0 after each write, so each row
  /// starts with an empty byte.
  /// </summary>
  private byte pendingByte;
  private ColorIndexMapper indexMapper;
  private int maxIndex;
  private int initialShift;
}
#endregion

#pragma warning restore 1591

#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

#region type CodeLengthTable
[MarkerAttribute("This class not in use. Remove this attribute when this class in use.")]
internal static class CodeLengthTable {
  /// <summary>
  /// A public, writable array of 64 entries laid out as eight rows of eight; any writes through
  /// Lengths are seen by every reader.
  /// </summary>
  public static byte[] Lengths = new byte[] {
    8, 6, 5, 8, 12, 20, 26, 31,
    6, 6, 7, 10, 13, 29, 30, 28,
    7, 7, 8, 12, 20, 29, 35, 28,
    7, 9, 11, 15, 26, 44, 40, 31,
    9, 11, 19, 28, 34, 55, 52, 39,
    12, 18, 28, 32, 41, 52, 57, 46,
    25, 32, 39, 44, 52, 61, 60, 51,
    36, 46, 48, 49, 56, 50, 52, 50
  };
}
#endregion

#pragma warning restore 1591

#pragma warning disable 1591 // Ignore "Missing XML Comment" warning
internal static class StringTable {
  /// <summary>
  /// A string representations of the resources.
  /// </summary>
  private static string[] strings;

  /// <summary>
  /// The static constructor runs once, before first use of the class, and fills the array by
  /// calling ResourceStrings.GetString for each entry in turn.
  /// </summary>
  static StringTable() {
    // Entries are stored in the order listed here, so inserting or removing one shifts the
    // position of every entry after it.
    global::StringTable.strings = new string[] {
        ResourceStrings.GetString(-1405744654),
        ResourceStrings.GetString(-1405731337),
        ResourceStrings.GetString(-1405731333),
        ResourceStrings.GetString(-1405731572),
        ResourceStrings.GetString(-1405731553),
        ResourceStrings.GetString(-1405731540),
        ResourceStrings.GetString(-1405731535),
        ResourceStrings.GetString(-1405731517),
        ResourceStrings.GetString(-1405731501),
        ResourceStrings.GetString(-1405731488),
        ResourceStrings.GetString(-1405731472),
        ResourceStrings.GetString(-1405731199),
        ResourceStrings.GetString(-1405731184),
        ResourceStrings.GetString(-1405731161),
        ResourceStrings.GetString(-1405731157),
        ResourceStrings.GetString(-1405731140),
        ResourceStrings.GetString(-1405731135),
        ResourceStrings.GetString(-1405731115),
        ResourceStrings.GetString(-1405731112),
        ResourceStrings.GetString(-1405731090),
        ResourceStrings.GetString(-1405731084),
        ResourceStrings.GetString(-1405731080),
        ResourceStrings.GetString(-1405731313),
        ResourceStrings.GetString(-1405731310),
        ResourceStrings.GetString(-1405731304),
        ResourceStrings.GetString(-1405731284),
        ResourceStrings.GetString(-1405731280),
        ResourceStrings.GetString(-1405731257),
        ResourceStrings.GetString(-1405731253),
        ResourceStrings.GetString(-1405731237),
        ResourceStrings.GetString(-1405731218),
        ResourceStrings.GetString(-1405731214),
        ResourceStrings.GetString(-1405730940),
        ResourceStrings.GetString(-1405730921),
        ResourceStrings.GetString(-1405730916),
        ResourceStrings.GetString(-1405730908),
        ResourceStrings.GetString(-1405730900),
        ResourceStrings.GetString(-1405730892),
        ResourceStrings.GetString(-1405730884),
        ResourceStrings.GetString(-1405730876),
        ResourceStrings.GetString(-1405730868),
        ResourceStrings.GetString(-1405730860),
        ResourceStrings.GetString(-1405730852),
        ResourceStrings.GetString(-1405730844),
        ResourceStrings.GetString(-1405730836),
        ResourceStrings.GetString(-1405730828),
        ResourceStrings.GetString(-1405730820),
        ResourceStrings.GetString(-1405731068),
        ResourceStrings.GetString(-1405731060),
        ResourceStrings.GetString(-1405731052),
        ResourceStrings.GetString(-1405731044),
        ResourceStrings.GetString(-1405731036),
        ResourceStrings.GetString(-1405731028),
        ResourceStrings.GetString(-1405731020),
        ResourceStrings.GetString(-1405731012),
        ResourceStrings.GetString(-1405731004),
        ResourceStrings.GetString(-1405730996),
        ResourceStrings.GetString(-1405730988),
        ResourceStrings.GetString(-1405730980),
        ResourceStrings.GetString(-1405730972),
        ResourceStrings.GetString(-1405730964),
        ResourceStrings.GetString(-1405730950),
        ResourceStrings.GetString(-1405732726),
        ResourceStrings.GetString(-1405732711),
        ResourceStrings.GetString(-1405732681),
        ResourceStrings.GetString(-1405732668),
        ResourceStrings.GetString(-1405732652),
        ResourceStrings.GetString(-1405732644),
        ResourceStrings.GetString(-1405732636),
        ResourceStrings.GetString(-1405732628),
        ResourceStrings.GetString(-1405732620),
        ResourceStrings.GetString(-1405732612),
        ResourceStrings.GetString(-1405737288),
        ResourceStrings.GetString(-1405732860),
        ResourceStrings.GetString(-1405732852),
        ResourceStrings.GetString(-1405732844),
        ResourceStrings.GetString(-1405732836),
        ResourceStrings.GetString(-1405732828),
        ResourceStrings.GetString(-1405732820),
        ResourceStrings.GetString(-1405732812),
        ResourceStrings.GetString(-1405732804),
        ResourceStrings.GetString(-1405732796),
        ResourceStrings.GetString(-1405732788),
        ResourceStrings.GetString(-1405732780),
        ResourceStrings.GetString(-1405732772),
        ResourceStrings.GetString(-1405732764),
        ResourceStrings.GetString(-1405732756),
        ResourceStrings.GetString(-1405732748),
        ResourceStrings.GetString(-1405732740),
        ResourceStrings.GetString(-1405732476),
        ResourceStrings.GetString(-1405732468),
        ResourceStrings.GetString(-1405732460),
        ResourceStrings.GetString(-1405732452),
        ResourceStrings.GetString(-1405732436),
        ResourceStrings.GetString(-1405732430),
        ResourceStrings.GetString(-1405732413),
        ResourceStrings.GetString(-1405732400),
        ResourceStrings.GetString(-1405732383),
        ResourceStrings.GetString(-1405732364),
        ResourceStrings.GetString(-1405732601),
        ResourceStrings.GetString(-1405732586),
        ResourceStrings.GetString(-1405732580),
        ResourceStrings.GetString(-1405732575),
        ResourceStrings.GetString(-1405732557),
        ResourceStrings.GetString(-1405732542),
        ResourceStrings.GetString(-1405732528),
        ResourceStrings.GetString(-1405732497),
        ResourceStrings.GetString(-1405732485),
        ResourceStrings.GetString(-1405732201),
        ResourceStrings.GetString(-1405732192),
        ResourceStrings.GetString(-1405732183),
        ResourceStrings.GetString(-1405732162),
        ResourceStrings.GetString(-1405732157),
        ResourceStrings.GetString(-1405732140),
        ResourceStrings.GetString(-1405732124),
        ResourceStrings.GetString(-1405732111),
        ResourceStrings.GetString(-1405732351),
        ResourceStrings.GetString(-1405732334),
        ResourceStrings.GetString(-1405732305),
        ResourceStrings.GetString(-1405732294),
        ResourceStrings.GetString(-1405732266),
        ResourceStrings.GetString(-1405732253),
        ResourceStrings.GetString(-1405732238),
        ResourceStrings.GetString(-1405731968),
        ResourceStrings.GetString(-1405731937),
        ResourceStrings.GetString(-1405731933),
        ResourceStrings.GetString(-1405731913),
        ResourceStrings.GetString(-1405731900),
        ResourceStrings.GetString(-1405731896),
        ResourceStrings.GetString(-1405731875),
        ResourceStrings.GetString(-1405731871),
        ResourceStrings.GetString(-1405731855),
        ResourceStrings.GetString(-1405732096),
        ResourceStrings.GetString(-1405732073),
        ResourceStrings.GetString(-1405732071),
        ResourceStrings.GetString(-1405732044),
        ResourceStrings.GetString(-1405732039),
        ResourceStrings.GetString(-1405732019),
        ResourceStrings.GetString(-1405732002),
        ResourceStrings.GetString(-1405731993),
        ResourceStrings.GetString(-1405731979),
        ResourceStrings.GetString(-1405733754),
        ResourceStrings.GetString(-1405733749),
        ResourceStrings.GetString(-1405733744),
        ResourceStrings.GetString(-1405733713),
        ResourceStrings.GetString(-1405733708),
        ResourceStrings.GetString(-1405733689),
        ResourceStrings.GetString(-1405733688),
        ResourceStrings.GetString(-1405733667),
        ResourceStrings.GetString(-1405733662),
        ResourceStrings.GetString(-1405733974),
        ResourceStrings.GetString(-1405744461),
        ResourceStrings.GetString(-1405744448),
        ResourceStrings.GetString(-1405744439),
        ResourceStrings.GetString(-1405744423),
        ResourceStrings.GetString(-1405734146),
        ResourceStrings.GetString(-1405744401),
        ResourceStrings.GetString(-1405744385),
        ResourceStrings.GetString(-1405734175),
        ResourceStrings.GetString(-1405744637),
        ResourceStrings.GetString(-1405744620),
        ResourceStrings.GetString(-1405744604),
        ResourceStrings.GetString(-1405744599),
        ResourceStrings.GetString(-1405734400),
        ResourceStrings.GetString(-1405733960),
        ResourceStrings.GetString(-1405744579),
        ResourceStrings.GetString(-1405744566),
        ResourceStrings.GetString(-1405744546),
        ResourceStrings.GetString(-1405744540),
        ResourceStrings.GetString(-1405733930),
        ResourceStrings.GetString(-1405743270),
        ResourceStrings.GetString(-1405744521),
        ResourceStrings.GetString(-1405744520),
        ResourceStrings.GetString(-1405744234),
        ResourceStrings.GetString(-1405744218),
        ResourceStrings.GetString(-1405744213),
        ResourceStrings.GetString(-1405744193),
        ResourceStrings.GetString(-1405744192),
        ResourceStrings.GetString(-1405744173),
        ResourceStrings.GetString(-1405744156),
        ResourceStrings.GetString(-1405744142),
        ResourceStrings.GetString(-1405744382),
        ResourceStrings.GetString(-1405744361),
        ResourceStrings.GetString(-1405744360),
        ResourceStrings.GetString(-1405744330),
        ResourceStrings.GetString(-1405744314),
        ResourceStrings.GetString(-1405744309),
        ResourceStrings.GetString(-1405744292),
        ResourceStrings.GetString(-1405744287),
        ResourceStrings.GetString(-1405744257),
        ResourceStrings.GetString(-1405746033),
        ResourceStrings.GetString(-1405746032),
        ResourceStrings.GetString(-1405746011),
        ResourceStrings.GetString(-1405745994),
        ResourceStrings.GetString(-1405745989),
        ResourceStrings.GetString(-1405745975),
        ResourceStrings.GetString(-1405745959),
        ResourceStrings.GetString(-1405745942),
        ResourceStrings.GetString(-1405745921),
        ResourceStrings.GetString(-1405746161),
        ResourceStrings.GetString(-1405746160),
        ResourceStrings.GetString(-1405746139),
        ResourceStrings.GetString(-1405746125),
        ResourceStrings.GetString(-1405746109),
        ResourceStrings.GetString(-1405746092),
        ResourceStrings.GetString(-1405746088),
        ResourceStrings.GetString(-1405746067),
        ResourceStrings.GetString(-1405746052),
        ResourceStrings.GetString(-1405745791),
        ResourceStrings.GetString(-1405745761),
        ResourceStrings.GetString(-1405745745),
        ResourceStrings.GetString(-1405745744),
        ResourceStrings.GetString(-1405745723),
        ResourceStrings.GetString(-1405745709),
        ResourceStrings.GetString(-1405745693),
        ResourceStrings.GetString(-1405745676),
        ResourceStrings.GetString(-1405745671),
        ResourceStrings.GetString(-1405745910),
        ResourceStrings.GetString(-1405745896),
        ResourceStrings.GetString(-1405745880),
        ResourceStrings.GetString(-1405745859),
        ResourceStrings.GetString(-1405745842),
        ResourceStrings.GetString(-1405745837),
        ResourceStrings.GetString(-1405745820),
        ResourceStrings.GetString(-1405745806),
        ResourceStrings.GetString(-1405745534),
        ResourceStrings.GetString(-1405745513),
        ResourceStrings.GetString(-1405745512),
        ResourceStrings.GetString(-1405745496),
        ResourceStrings.GetString(-1405733645),
        ResourceStrings.GetString(-1405733887),
        ResourceStrings.GetString(-1405733863),
        ResourceStrings.GetString(-1405733838),
        ResourceStrings.GetString(-1405733809),
        ResourceStrings.GetString(-1405733800),
        ResourceStrings.GetString(-1405733783),
        ResourceStrings.GetString(-1405733503),
        ResourceStrings.GetString(-1405745475),
        ResourceStrings.GetString(-1405733453),
        ResourceStrings.GetString(-1405733428),
        ResourceStrings.GetString(-1405733413),
        ResourceStrings.GetString(-1405733399),
        ResourceStrings.GetString(-1405733625),
        ResourceStrings.GetString(-1405733613),
        ResourceStrings.GetString(-1405733586),
        ResourceStrings.GetString(-1405733571),
        ResourceStrings.GetString(-1405733557),
        ResourceStrings.GetString(-1405733529),
        ResourceStrings.GetString(-1405733517),
        ResourceStrings.GetString(-1405733234),
        ResourceStrings.GetString(-1405733222),
        ResourceStrings.GetString(-1405733200),
        ResourceStrings.GetString(-1405733171),
        ResourceStrings.GetString(-1405733159),
        ResourceStrings.GetString(-1405733143),
        ResourceStrings.GetString(-1405733127),
        ResourceStrings.GetString(-1405733356),
        ResourceStrings.GetString(-1405733340),
        ResourceStrings.GetString(-1405733324),
        ResourceStrings.GetString(-1405733308),
        ResourceStrings.GetString(-1405733292),
        ResourceStrings.GetString(-1405733276),
        ResourceStrings.GetString(-1405733260),
        ResourceStrings.GetString(-1405732988),
        ResourceStrings.GetString(-1405732972),
        ResourceStrings.GetString(-1405732956),
        ResourceStrings.GetString(-1405732940),
        ResourceStrings.GetString(-1405732931),
        ResourceStrings.GetString(-1405732925),
        ResourceStrings.GetString(-1405732919),
        ResourceStrings.GetString(-1405732895),
        ResourceStrings.GetString(-1405733114),
        ResourceStrings.GetString(-1405733104),
        ResourceStrings.GetString(-1405733075),
        ResourceStrings.GetString(-1405733062),
        ResourceStrings.GetString(-1405733041),
        ResourceStrings.GetString(-1405733040),
        ResourceStrings.GetString(-1405733019),
        ResourceStrings.GetString(-1405733002),
        ResourceStrings.GetString(-1405732997),
        ResourceStrings.GetString(-1405734772),
        ResourceStrings.GetString(-1405734767),
        ResourceStrings.GetString(-1405734750),
        ResourceStrings.GetString(-1405734729),
        ResourceStrings.GetString(-1405734728),
        ResourceStrings.GetString(-1405734707),
        ResourceStrings.GetString(-1405734690),
        ResourceStrings.GetString(-1405734685),
        ResourceStrings.GetString(-1405734668),
        ResourceStrings.GetString(-1405734663),
        ResourceStrings.GetString(-1405734902),
        ResourceStrings.GetString(-1405734881),
        ResourceStrings.GetString(-1405734880),
        ResourceStrings.GetString(-1405734859),
        ResourceStrings.GetString(-1405734842),
        ResourceStrings.GetString(-1405734837),
        ResourceStrings.GetString(-1405734820),
        ResourceStrings.GetString(-1405734815),
        ResourceStrings.GetString(-1405734798),
        ResourceStrings.GetString(-1405734521),
        ResourceStrings.GetString(-1405734520),
        ResourceStrings.GetString(-1405734492),
        ResourceStrings.GetString(-1405734476),
        ResourceStrings.GetString(-1405734471),
        ResourceStrings.GetString(-1405734442),
        ResourceStrings.GetString(-1405734432),
        ResourceStrings.GetString(-1405734401),
        ResourceStrings.GetString(-1405734643),
        ResourceStrings.GetString(-1405734629),
        ResourceStrings.GetString(-1405734615),
        ResourceStrings.GetString(-1405734587),
        ResourceStrings.GetString(-1405734574),
        ResourceStrings.GetString(-1405734557),
        ResourceStrings.GetString(-1405734532),
        ResourceStrings.GetString(-1405734262),
        ResourceStrings.GetString(-1405734245),
        ResourceStrings.GetString(-1405734220),
        ResourceStrings.GetString(-1405734206),
        ResourceStrings.GetString(-1405734190),
        ResourceStrings.GetString(-1405734372),
        ResourceStrings.GetString(-1405734348),
        ResourceStrings.GetString(-1405734332),
        ResourceStrings.GetString(-1405734317),
        ResourceStrings.GetString(-1405734303),
        ResourceStrings.GetString(-1405734276),
        ResourceStrings.GetString(-1405734001),
        ResourceStrings.GetString(-1405733985),
        ResourceStrings.GetString(-1405733918),
        ResourceStrings.GetString(-1405733903),
        ResourceStrings.GetString(-1405734132),
        ResourceStrings.GetString(-1405734118),
        ResourceStrings.GetString(-1405734090),
        ResourceStrings.GetString(-1405734078),
        ResourceStrings.GetString(-1405734063),
        ResourceStrings.GetString(-1405734036),
        ResourceStrings.GetString(-1405734022),
        ResourceStrings.GetString(-1405743992),
        ResourceStrings.GetString(-1405743964),
        ResourceStrings.GetString(-1405743949),
        ResourceStrings.GetString(-1405743922),
        ResourceStrings.GetString(-1405743908),
        ResourceStrings.GetString(-1405743896),
        ResourceStrings.GetString(-1405744124),
        ResourceStrings.GetString(-1405744109),
        ResourceStrings.GetString(-1405744082),
        ResourceStrings.GetString(-1405744069),
        ResourceStrings.GetString(-1405744044),
        ResourceStrings.GetString(-1405744032),
        ResourceStrings.GetString(-1405744002),
        ResourceStrings.GetString(-1405743732),
        ResourceStrings.GetString(-1405743705),
        ResourceStrings.GetString(-1405743691),
        ResourceStrings.GetString(-1405743666),
        ResourceStrings.GetString(-1405743649),
        ResourceStrings.GetString(-1405743647),
        ResourceStrings.GetString(-1405743619),
        ResourceStrings.GetString(-1405743861),
        ResourceStrings.GetString(-1405743847),
        ResourceStrings.GetString(-1405743824),
        ResourceStrings.GetString(-1405743795),
        ResourceStrings.GetString(-1405743781),
        ResourceStrings.GetString(-1405743767),
        ResourceStrings.GetString(-1405743488),
        ResourceStrings.GetString(-1405743459),
        ResourceStrings.GetString(-1405743444),
        ResourceStrings.GetString(-1405743430),
        ResourceStrings.GetString(-1405743416),
        ResourceStrings.GetString(-1405743386),
        ResourceStrings.GetString(-1405743375),
        ResourceStrings.GetString(-1405743601),
        ResourceStrings.GetString(-1405743592),
        ResourceStrings.GetString(-1405743574),
        ResourceStrings.GetString(-1405743560),
        ResourceStrings.GetString(-1405743530),
        ResourceStrings.GetString(-1405743516),
        ResourceStrings.GetString(-1405743489),
        ResourceStrings.GetString(-1405743224),
        ResourceStrings.GetString(-1405743194),
        ResourceStrings.GetString(-1405743177),
        ResourceStrings.GetString(-1405745458),
        ResourceStrings.GetString(-1405745456),
        ResourceStrings.GetString(-1405745438),
        ResourceStrings.GetString(-1405745420),
        ResourceStrings.GetString(-1405745658),
        ResourceStrings.GetString(-1405745654),
        ResourceStrings.GetString(-1405745647),
        ResourceStrings.GetString(-1405745628),
        ResourceStrings.GetString(-1405745624),
        ResourceStrings.GetString(-1405745603),
        ResourceStrings.GetString(-1405745585),
        ResourceStrings.GetString(-1405745581)
    };
  }

  /// <summary>
  /// The default instance getter.
  /// </summary>
  public static string[] GetStrings()
    => global::StringTable.strings;
}

#pragma warning restore 1591

#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

#region type FontLoader
/// <summary>
/// Represents a collection of custom <see cref="T:FontFamily"/> objects.
/// </summary>
internal sealed class FontLoader : IDisposable {
  /// <summary>
  /// Initializes a new instance of the <see cref="T:FontLoader"/> class.
  /// </summary>
  public FontLoader() {
    // One collection is created per loader and kept until Dispose; every font added through this
    // loader goes into it.
    this.fontCollection = new dr.Text.PrivateFontCollection();
  }

  /// <summary>
  /// Gets the families.
  /// Custom fonts families collection.
  /// </summary>
  /// <value>The families.</value>
  public System.Drawing.FontFamily[] GetFamilies()
    => this.fontCollection.Families;

  /// <summary>
  /// Adds the font file.
  /// Adds the specified file to this <see cref="T:FontLoader"/> object.
  /// </summary>
  /// <param name="filename">The font file name to add.</param>
  public void AddFontFile(String filename) {
    // The file is added to the collection first, and the static PathHelper2.IsModeZero is then
    // read and its value discarded.
    this.fontCollection.AddFontFile(filename);
    _ = PathHelper2.IsModeZero;
  }

  /// <summary>
  /// Adds the memory font.
  /// Adds a font from a block of memory.
  /// </summary>
  /// <param name="memory">Pointer to a font in memory.</param>
  /// <param name="length">The memory font's size, in bytes.</param>
  public void AddFontMemory(IntPtr memory, int length) {
    // The font is read from unmanaged memory given by pointer and byte length; nothing here frees
    // that memory, so it stays the caller's to manage.
    this.fontCollection.AddMemoryFont(memory, length);
  }


  #region Disposable

  /// <summary>
  /// Releases all resources.
  /// </summary>
  public void Dispose() {
    // Disposes the font collection, which ends the use of the families that GetFamilies returned
    // from it.
    this.fontCollection.Dispose();
  }
  #endregion

  /// <summary>
  /// The m_fontCollection field.
  /// </summary>
  private readonly dr.Text.PrivateFontCollection fontCollection;
}
#endregion
#pragma warning restore 1591

#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

#region type FileHeader2
internal sealed class FileHeader2 {
  /// <summary>
  /// Initializes a new instance of the <see cref="T:FileHeader2"/> class.
  /// </summary>
  internal FileHeader2(uint signature, ushort majorVersion, ushort minorVersion, ushort flags, ushort headerSize)
    : base() {
    // All five header values are set only in this constructor, and the getters return them
    // unchanged.
    this.signature = signature;
    this.majorVersion = majorVersion;
    this.minorVersion = minorVersion;
    this.flags = flags;
    this.headerSize = headerSize;
  }

  public uint Signature() => this.signature;

  public ushort MajorVersion() => this.majorVersion;

  public ushort MinorVersion() => this.minorVersion;

  public ushort Flags() => this.flags;

  public ushort HeaderSize() => this.headerSize;

  private uint signature;
  private ushort majorVersion;
  private ushort minorVersion;
  private ushort flags;
  private ushort headerSize;
}
#endregion

#pragma warning restore 1591
