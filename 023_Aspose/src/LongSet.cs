/// <summary>
/// Specializes the generic buffer writer for long elements, passing 64 to the base along with size,
/// palette and budget. CreateBuffer supplies LongBuffer storage and CreateWriter wraps it in a
/// ReadOnlySet, while the other methods cast GetBuffer to LongBuffer and rely on that type.
/// </summary>
internal sealed class LongSet : BufferWriterBase<long>, ISetMember, ICursor, Finalizer, Context2, ICodecBase, IImageStep, IWriter3, IRecordWriter
{
   [ConstructorMarker]
   private LongSet()
   {
   }

   internal LongSet(int width, int height, ColorPalette3 palette, MemoryBudget budget)
      : base(width, height, palette, budget, 64)
   {
   }

   public void ApplyToLongs(ImageRegion region, long[] values)
   {
      new ReadOnlySet(false, (LongBuffer)GetBuffer()).b2iFb(region, values);
   }

   /// <summary>
   /// When NoOpPredicates.Reject returns true, the source is stored on this object and it serves as
   /// its own cursor; otherwise a new CursorImpl reads the buffer.
   /// </summary>
   public override ICursor CreateView(ImageSource2 source)
   {
      if (NoOpPredicates.Reject(source)) {
         ((ElementBase)this).Value = source;
         return this;
      }

      return new CursorImpl((LongBuffer)GetBuffer(), source);
   }

   public void WriteRecord(ImageRegion region, BitCursor cursor)
   {
      Render(region, cursor);
   }

   protected override ISetResult<long> CreateWriter(bool enabled, IStorage<long> storage)
   {
      return new ReadOnlySet(enabled, (LongBuffer)storage);
   }

   protected override IStorage<long> CreateBuffer(int width, int height, MemoryBudget budget, ColorPalette3 palette)
   {
      // The palette is attached and Allocate runs before the buffer is handed back.
      LongBuffer buffer = new LongBuffer(width, height, budget) {
         c = palette
      };
      buffer.Allocate();
      return buffer;
   }
}
