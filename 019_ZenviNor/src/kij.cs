/*
 * Holds small binary-format and document-model types that do not call each other.
 * BinaryRecordReader5 reads a header and a run of rectangles into a store, and turns matches from
 * that store back into a group of rectangle paths through one shared static transform. The writers
 * and readers put fixed sequences of 32-bit values into or out of streams. TriangleMesh keeps
 * triangles as consecutive triples of vertex indices and is loaded by a reader picked from a file
 * header. The two operators act on the current context of a document reader, and PairPushOperator
 * takes its operands from the reader's item stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
internal struct IntPair3: System.IComparable<IntPair3>
{
   public int Start;
   public int End;
   public IntPair3(int
   start, int end)
   {
      Start = start
      ;
      End = end;
   }

   /// <summary>
   /// Returns 0 whenever ContainsRange holds, so a search can find an enclosing range from a single
   /// point. For example, (2,8) against (5,5) gives 0, while (2,8) against (3,6) compares starts
   /// and gives -1.
   /// </summary>
   public int CompareTo(IntPair3
   other)
   {
      if (ContainsRange(other))
      {
         return
         0;
      }
      return
      Start.
      CompareTo(other.Start);
   }
   public bool ContainsRange(IntPair3
   other)
   {
      // A zero-width range counts as a point and matches when it lies inside this range, bounds
      // included. Two ranges that are both wider than a point match only when both ends are equal.
      if (other.
      Start ==
      other.End)
      {
         return
         other.Start >= Start && other.End <= End;
      }
      if
      (End == Start)
      {
         return
         Start >= other.Start && End <= other.End;
      }

      return Start == other.Start && End == other.End;
   }
}
internal static
class BinaryRecordReader5
{
   /// <summary>
   /// A single static instance is shared by every caller, so ToResultList locks it around FindAll.
   /// </summary>
   private static readonly AffineMatrix8 transform =
   new AffineMatrix8();
   public static StoreHandle
   ReadRecords(BinaryReader reader)
   {
      // The header is four uint32 values followed by a rectangle. Only the third value, the number
      // of ellipse rectangles that follow, drives the loop.
      var first = reader.ReadUInt32();var second = reader.ReadUInt32();var count = reader.
      ReadUInt32();var fourth = reader.ReadUInt32();
      var bounds = ReadRect(reader);
      var builder = new PathBuilder5();
      for (int i = 0
      ; i < count; i++)
      {
         builder.AddEllipse(
         ReadRect(reader));
      }
      return
      new StoreHandle(builder);
   }

   private static FloatRect ReadRect(BinaryReader
   reader)
   {
      // Each rectangle takes 16 bytes: four int32 values in left, top, right, bottom order.
      var left = reader.ReadInt32();var top = reader.ReadInt32();var right = reader.
      ReadInt32();var bottom = reader.ReadInt32();
      return FloatRect.FromLTRB(left, top, right
      , bottom);
   }

   public static ShapeGroup ToResultList(StoreHandle
   store)
   {
      var group = new ShapeGroup();
      FloatRect[] rects;
      lock (transform)
      {
      rects = store.FindAll
      (transform);
      }
      for (int i = 0
      ; i < rects.Length; i++)
      {
         // Each rectangle the store returns becomes one rectangle path child, in the order of the
         // array.
         group.
         AddChild(PathGeometry3.
         FromRectangle(rects[i]));
      }
      return
      group
      ;
   }
}
internal sealed class TiffRasterSource: RasterLayerBase2
{
   private readonly TiffDecoderBase tiffDecoder;
   private readonly IRegionFiller regionFiller;
   private readonly TiffStripReader2 stripReader;
   private readonly int rowsPerStrip;
   private readonly ZenviNor
   .Rectangle area;
   private readonly int bytesPerRow;
   private readonly int[][] colorLookup;
   private readonly EntityAppearance appearance;
   private readonly IClippable clippable;
   private int currentStrip;
   private bool stripLoaded;
   private int rowOffset
   ;
   private IBinaryEntry entry;
   private IByteTransformer transformer;
   private byte[] rowBuffer
   ;
   private bool allCodesSixteen;
   public TiffRasterSource(TiffDecoderBase
   decoder, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader stream, IRegionFiller filler,
   ZenviNor.Rectangle bounds, CacheNode cache) : base(decoder.GetDirectory(), cache)
   {
      area = bounds;
      regionFiller = filler;
      tiffDecoder = decoder;
      rowsPerStrip = decoder.GetRowsPerStrip()
      ;
      var bitsPerPixel = GetLayerSettings().begm;
      // Rounds the row's bit count up to whole bytes. A width of 10 at 1 bit gives (10+7)/8 = 2,
      // and a width of 3 at 12 bits gives 43/8 = 5.
      bytesPerRow = (tiffDecoder.GetImageWidth() * bitsPerPixel + 7) / 8;
      stripReader = new
      TiffStripReader2(stream, decoder.GetDirectory(), decoder.GetImageHeight(), rowsPerStrip);
      colorLookup = TiffRasterBase.BuildColorLookup(GetLayerSettings());
      appearance = decoder.
      GetDecoderInfo();
      SetAllCodesSixteen(AreAllCodesSixteen(regionFiller
      , tiffDecoder));
      // The raster layer is created only when there is no appearance or the appearance is visible.
      // Otherwise clippable stays null, which is why the release code checks it.
      if (appearance == null || appearance.IsVisible())
      {
         clippable =
         CreateRasterLayer(GetLayerSettings(), bounds, appearance);
      }
   }
   private bool GetAllCodesSixteen()
   {
      return
      allCodesSixteen;
   }
   private void SetAllCodesSixteen(
   bool value)
   {
      allCodesSixteen = value;
   }

   public override ulong
   MeasureArea()
   {
      // Reports 8 when the filler and decoder codes were all found to be sixteen, and 4 otherwise.
      return GetAllCodesSixteen() ? (ulong)8 : 4;
   }
   protected override
   void ReleaseManagedResources()
   {
      if (clippable != null)
      {
         clippable.Dispose();
      }
      // Evicts this source from its cache before the base class releases its own resources.
      GetData().Evict(this
      );
      base.ReleaseManagedResources();
   }
}
internal sealed class HrdSerializer: SizedRecordWriter3
{
   protected override
   bool WriteRecord(
   RecordBase3
   record, BinaryWriter writer)
   {
      // The record must be a SectionHeader5; any other record type makes the cast throw. The three
      // writes below set the record's layout: offset, count, then payload.
      var
      header = (SectionHeader5)record;
      writer.Write(header.GetOffset17());
      writer.Write(header.GetCount()
      );
      writer.Write(header.GetPayload());
      return true;
   }
}
internal sealed class KeyedUintItem: ValueBase3
{
   private uint itemValue;
   internal uint GetItemValue()
   {
      return itemValue;
   }
   internal void SetItemValue(uint
   value)
   {
      itemValue = value;
   }
   protected bool IsEqualTo
   (KeyedUintItem other)
   {
      if (!IsSameAs(other))
      {
         return
         false;
      }
      // Equal only when the base IsSameAs check passes and the stored uint values match.
      return itemValue == other.itemValue;
   }

   public override bool Equals(object
   obj)
   {
      if (obj ==
      null)
      {
         return false;
      }
      if (this == obj)
      {
         return
         true;
      }
      // Requires the exact same runtime type, so an instance of a different type never compares
      // equal even if its fields match.
      if (obj.GetType() != GetType())
      {
         return false;
      }
      return
      IsEqualTo((KeyedUintItem)obj);
   }
   public override int GetHashCode()
   {
      // Multiplication binds tighter than XOR, so the base hash is first multiplied by 397 and
      // then XORed with the value.
      return
      base.GetHashCode() * 397 ^ (int)
      itemValue;
   }
}
internal sealed class NullStreamSerializer: ValueSerializer3
{
   /// <summary>
   /// Writes nothing and leaves the stream as it is.
   /// </summary>
   internal override
   void Write2(
   PacketHeader3
   header, Stream stream)
   {
   }
}
internal sealed class ResourceStreamReader: FrameReader
{
   internal override
   bool TryReadFrame(ref FileCacheKey key,
   Stream stream)
   {
      // The key passed in is wrapped, and the ref parameter is then replaced by the filled
      // wrapper.
      var quad = new QuadKey2(key);
      // The BinaryReader is not disposed, so the caller's stream stays open. A stream shorter than
      // 16 bytes makes ReadInt32 throw EndOfStreamException instead of returning false.
      var reader = new
      BinaryReader(stream);
      quad.SetFirstIndex(reader.ReadInt32());
      quad.SetSecondIndex(reader.ReadInt32()
      );
      quad.SetThirdIndex(reader.ReadInt32());
      quad.SetFourthIndex(reader.ReadInt32());
      key
      = quad;
      return true;
   }
}
internal sealed class ValueUintWriter: BinaryPayloadWriter
{
   internal override
   bool WriteBody(FileCacheKey
   key, BinaryWriter writer)
   {
      // The shared header comes first, then one 32-bit value taken from the record's reference.
      BinaryPayloadWriter.WriteHeader(key, writer);
      var record = (ReferenceRecord3
      )key;
      // The cast to uint makes exactly four bytes follow the header.
      writer.Write(
      (uint)record.GetReference());
      return true;
   }
}
internal sealed class TypedUintWriter:
BinaryPayloadWriter
{
   internal override bool WriteBody(
   FileCacheKey key, BinaryWriter writer)
   {
      // Uses the same layout as ValueUintWriter, with the value taken from the metafile handle
      // instead.
      BinaryPayloadWriter.WriteHeader(key, writer);
      var holder = (MetafileHandleHolder)key;
      writer.Write(
      (uint)holder.GetHandle());
      return true;
   }
}
internal sealed class ChainedItem: ChangeNotifier3
{
   private int sortKey;
   private EntityRecord3 child;
   internal EntityRecord3 GetChild()
   {
      return child;
   }
   internal void SetChild(
   EntityRecord3 value)
   {
      child = value;
   }
   internal int GetSortKey()
   {
      return
      sortKey;
   }
   internal void SetSortKey(
   int value)
   {
      sortKey = value;
   }
   protected bool IsEqualTo(ChainedItem
   other)
   {
      if (sortKey != other.sortKey)
      {
         return false;
      }
      // object.Equals lets two null children compare equal without a null check.
      return object.
      Equals(child, other.child);
   }
   public override bool Equals(object obj)
   {
      if (obj == null)
      {
         return
         false;
      }
      if (this == obj)
      {
         return true;
      }
      if (obj.GetType() !=
      GetType())
      {
         return false;
      }
      return IsEqualTo((ChainedItem)
      obj);
   }
   public override int GetHashCode()
   {
      // A null child adds 0. Otherwise the sort key times 397 is XORed with the child's hash.
      return sortKey * 397 ^ (child != null ?
      child.GetHashCode() : 0);
   }
   internal override int
   GetKind()
   {
      // A missing child gives 4; a child whose kind is 3 gives 7.
      if (GetChild() == null)
      {
         return 4;
      }

      return 4 +
      GetChild().GetKind();
   }
}
internal readonly struct
YmiTriple
{
   private readonly Vector3D2
   first;
   private readonly Vector3D2 second;
   private readonly Vector3D2 third;
   internal YmiTriple(Vector3D2
   first, Vector3D2 second, Vector3D2 third)
   {
      this.first = first;
      this.second = second;
      this.third = third;
   }
   /// <summary>
   /// Supplies the pattern foreach needs, yielding first, second and third in that order.
   /// </summary>
   public System.
   Collections.Generic.IEnumerator<Vector3D2> GetEnumerator()
   {
      yield return GetFirst();
      yield return GetSecond();
      yield return GetThird();
   }
   internal Vector3D2 GetFirst()
   {
      return first;
   }
   internal
   Vector3D2 GetSecond()
   {
      return second;
   }
   internal Vector3D2 GetThird()
   {
      return third;
   }
}
internal
sealed class SpecialTypeHandle: TypedWrapper
{
   private readonly bool isPrimary;
   private readonly bool isSecondary;
   private readonly
   string dynamicName;
   private SpecialTypeHandle(CodedValue value) : base(value)
   {
      // Sets at most one of the two flags. Only a value that matches neither one gets a dynamic
      // name; for the other two, the name stays null.
      if
      (value == StyleCatalog.Primitives2.
      fjst)
      {
         isPrimary = true
         ;
         return
         ;
      }
      if (value ==
      StyleCatalog.Primitives2.fjsu)
      {
         isSecondary = true;
         return
         ;
      }
      dynamicName = GetTypeName();
   }
   internal
   static SpecialTypeHandle Create(CodedValue value)
   {
      return new SpecialTypeHandle(value);
   }
   public bool IsPrimary()
   {
      return isPrimary;
   }
   public string GetDynamicName()
   {
      return dynamicName;
   }
   public bool IsSecondary()
   {
      return isSecondary;
   }
}
internal sealed class TriangleMesh: EntityIndex
{
   /// <summary>
   /// Gains one FaceData each time AddEntity runs, so GetFace(i) reads the entry that the i-th
   /// AddEntity call added.
   /// </summary>
   private System.Collections.Generic.List<TriangleMesh.FaceData> faces = new System.Collections.Generic.List<TriangleMesh.
   FaceData>();
   private IntStack indices = new IntStack();
   public IntStack GetIndices()
   {
      return indices;
   }

   public void SetIndex(int position, int value)
   {
      indices[position] = value;
   }
   public
   int GetIndex(int position)
   {
      return indices[position];
   }
   public void GetTriangle(int triangle, int[] result)
   {
      // Triangle t occupies index positions 3t to 3t+2, so triangle 2 reads positions 6, 7 and 8.
      int offset = triangle * 3;
      result[0] = indices[offset];
      result[1] = indices[offset + 1];
      result[2] = indices[offset + 2];
   }
   public void AddTriangle(int[] vertices)
   {
      indices.bwwd(vertices[0]);
      indices.bwwd(vertices[1]);
      indices.bwwd(vertices[2]);
   }
   private sealed class FaceData
   {
      internal FaceKind kind;
      public FaceData()
      {
         kind = FaceKind.eamf;
      }
   }
   public override int AddEntity(DataAccessor
   accessor)
   {
      var face = new TriangleMesh.FaceData();
      faces.Add(face);
      return base.
      AddEntity(accessor);
   }
   public void SetTriangle(int triangle, int[] vertices)
   {
      // For a triangle at or past the current count, bwwm is called with (triangle+1)*3, so
      // triangle 4 gives 15.
      if (triangle >= GetTriangleCount())
      {
         indices.bwwm
         ((triangle + 1) * 3);
      }
      int offset = triangle * 3;
      var items = indices.bwvz;
      // The three values are written into the bwvz array only when offset+2 falls inside it;
      // otherwise nothing is stored and no exception is raised.
      if (offset + 2
      < items.Length)
      {
         items[offset] = vertices[0];
         items[offset + 1] = vertices[1];
         items[offset + 2] = vertices[2];
      }
   }
   public int GetTriangleCount()
   {
      // Integer division drops any leftover index that does not complete a triangle.
      return indices.bwwa() / 3;
   }
   public void ReserveTriangle(int count)
   {
      indices.bwwm(count * 3);
   }
   internal override void
   RemapIndices(int[] map, IntStack stack)
   {
      base.
      RemapIndices(map, stack);
      int position = 0;
      // Replaces each stored index with its entry in map. For example, with map {2,0,1}, triangle
      // (0,1,2) becomes (2,0,1). Only whole triangles are remapped.
      for (int triangle = 0; triangle < GetTriangleCount(); triangle++)
      {
         for (int corner = 0
         ; corner < 3; corner++)
         {
            indices[position] = map[indices[position]];
            position++;
         }
      }
   }
   private static DeltaRecordBase CreateDeltaReader(BuildTarget target)
   {
      switch (target)
      {
         case BuildTarget.eanp:
            return new IndexedDeltaReader();
         case BuildTarget.eanq:
            return new CodecSelector();
         // Any other target gives null, and LoadMesh then returns null.
         default:
            return null;
      }
   }
   private static BaseIdHandler CreateIdHandler(BuildTarget target)
   {
      switch (target)
      {
         case BuildTarget.eanp:
            return new RecordCursor();
         case BuildTarget.eanq:
            return new PageIdReader();
         default:
            return null;
      }
   }
   internal static EntityIndex Load(ByteReader reader, bool strict)
   {
      var header = FileHeader9.Read(reader);
      if (header == null)
      {
         return null;
      }
      // The header's Platform value chooses between a full triangle mesh and a plain entity index.
      // An unrecognized value, like a missing header, gives null.
      switch (header.Platform)
      {
         case AccessMode.adfi:
            return LoadMesh(reader, header, strict
            );
         case AccessMode.adfo:
            return LoadIndex(reader, header, strict);
         default:
            return null;
      }
   }
   private
   static EntityIndex LoadIndex(ByteReader reader, FileHeader9 header, bool strict)
   {
      // The header's Version value is used as the reader's base offset before the handler
      // attaches.
      reader.SetBaseOffset(header.Version);
      var handler = CreateIdHandler(header.cgay);
      if (handler == null)
      {
         return null;
      }
      var index = new EntityIndex();
      // The index is returned only when the handler reports success; a failed attach gives null
      // rather than a partly filled index.
      if (!handler.Attach(header, reader, index, strict))
      {
         return null;
      }
      return index;
   }
   private static TriangleMesh LoadMesh(ByteReader reader, FileHeader9 header
   , bool strict)
   {
      reader.SetBaseOffset(header.Version);
      var deltaReader = CreateDeltaReader(header.cgay);
      if (deltaReader == null)
      {
         return null;
      }
      var mesh = new TriangleMesh();
      if (!deltaReader.Attach(header, reader, mesh, strict))
      {
         return
         null;
      }
      return mesh;
   }
   public FaceKind GetFace(int index)
   {
      return faces[index].kind;
   }
}
internal sealed class PairPushOperator: NamedReference
{
   internal override void Accept
   (DocumentReader3 reader)
   {
      if (reader == null)
      {
         return;
      }
      // The check for at least two items runs before anything is popped.
      if (reader.
      GetItemCount() < 2)
      {
         throw new System.Exception(ResourceStrings2.GetString(-923438146));
      }
      // The top item is y, so operands pushed as 3 then 4 give the vector (3, 4).
      var
      yItem = reader.PopItem();
      var xItem = reader.PopItem();
      double x;
      // Operands may be a NumericValue2 or a DoubleValue, read through its Magnitude; any other
      // item throws. Both items have already been popped by then.
      if (xItem is NumericValue2)
      {
         x = ((NumericValue2)xItem
         ).GetValue();
      }
      else if (xItem is DoubleValue)
      {
         x = ((DoubleValue)xItem).Magnitude();
      }
      else
      {
         throw new System.Exception(ResourceStrings2.
         GetString(-923438146));
      }
      double y;
      if (yItem is NumericValue2)
      {
         y = ((NumericValue2)yItem).GetValue();
      }
      else if (
      yItem is DoubleValue)
      {
         y = ((DoubleValue)yItem).Magnitude();
      }
      else
      {
         throw new System.Exception(ResourceStrings2.GetString(-923438146));
      }
      reader.GetCurrentContext().cqqm(new
      Vector3D2(x, y));
   }
}
internal sealed class FlushOperator: NamedReference
{
   internal override void Accept
   (DocumentReader3 reader)
   {
      if (reader == null)
      {
         return;
      }
      // Does nothing for a null reader; otherwise calls cqqq on the reader's current context.
      reader.GetCurrentContext().cqqq();
   }
}
