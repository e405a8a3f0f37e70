/*
 * Abstract base for image targets that hold a pixel storage of element type T together with width,
 * height, stride and a memory budget. Subclasses decide how the storage is allocated and how a
 * writer over it is created. Render builds that writer, wraps the caller's mapper in a copier
 * chosen by the mapper's type, runs RenderDispatcher, and then disposes the wrapper.
 * ReleaseResources disposes the storage before the base class cleanup.
 */
using System;

internal abstract class BufferWriterBase<T> : ElementBase, Gx, ICursor, Finalizer, Context2, ICodecBase, IImageStep
{
    IStorage<T> storage;
    int width;
    int height;
    MemoryBudget budget;
    int stride;
    public abstract void AssignRows(ImageRegion region, int[] rows);
    public abstract ICursor CreateView(ImageSource2 source);
    protected abstract ISetResult<T> CreateWriter(bool flag, IStorage<T> buffer);
    protected abstract IStorage<T> CreateBuffer(int width, int height, MemoryBudget budget, ColorPalette3 palette);
    protected BufferWriterBase() { }
    internal BufferWriterBase(int width, int height, ColorPalette3 palette, MemoryBudget budget, int stride)
    {
        this.width = width;
        this.height = height;
        this.stride = stride;
        // CreateBuffer is an abstract call made from inside this constructor, so it runs before
        // any derived constructor body has set that subclass's own fields. The budget field is
        // assigned only after this line, so the buffer gets the budget through the parameter.
        this.storage = CreateBuffer(width, height, budget, palette);
        this.budget = budget;
    }
    internal BufferWriterBase(int width, int height, MemoryBudget budget, int stride, int[] data)
    {
        this.width = width;
        this.height = height;
        this.stride = stride;
        // Wraps the given int array as the storage. The as cast yields null when T does not match
        // what MappedIntArray implements.
        this.storage = (object)new MappedIntArray(width, height, budget, data) as IStorage<T>;
        this.budget = budget;
    }
    public int GetStride() { return stride; }
    public override ColorPalette3 GetMetadata() { return storage.c; }
    public override void SetMetadata(ColorPalette3 palette) { storage.c = palette; }
    /// <summary>
    /// True only when both storage checks pass and storage.d equals 4.
    /// </summary>
    public override bool GetBounds() { return storage.g() && storage.e() && storage.d == 4; }
    /// <summary>
    /// Throws for any storage.d other than 4. Otherwise it returns a context set to Bgra32 with
    /// storage.n() * 4 as its value.
    /// </summary>
    public override CallContext Value { get { if (storage.d != 4) throw new NotImplementedException(); var data = new CallContext(); data.d(PixelFormat2.GetBgra32()); data.v(storage.n() * 4); return data; } }
    internal IStorage<T> GetBuffer() { return storage; }
    public override void Arrange(ImageRegion region, CallContext context, IProcessor processor) { ((ElementBase)this).Value.d(region, processor, context); }
    public override void Render(ImageRegion region, IRegionMapper mapper)
    {
        var writer = CreateWriter(false, storage);
        // A mapper that is a BitCursor is handed to BlockCopier; any other mapper is wrapped in
        // BlockBase2.
        var collector = mapper as BitCursor;
        IRegionMapper target;
        if (collector == null)
            target = new BlockBase2(((ElementBase)this).Value, region, mapper);
        else
            target = new BlockCopier(((ElementBase)this).Value, region, collector);
        // The finally block disposes the wrapper even when dispatch throws, but only if the chosen
        // wrapper implements IDisposable.
        try { RenderDispatcher.d(region, new RenderJob(writer.d(), target), ((ElementBase)this).Value); } finally { if (target is IDisposable) ((IDisposable)target).Dispose(); }
    }
    protected override void ReleaseResources()
    {
        // The storage is released before the base cleanup runs.
        storage.Dispose();
        base.ReleaseResources();
    }
}
