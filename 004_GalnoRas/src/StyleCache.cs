/*
 * Stores seven kinds of objects in separate integer-keyed tables, with one getter and one setter
 * per kind. It also forwards GetContext to the record processor given at construction. The tables
 * start empty and are filled only through the setters, and the getters read each table's indexer
 * directly with no fallback.
 */
using System;

internal sealed class StyleCache
{
    [Index]
    private readonly RecordProcessor processor;

    /// <summary>
    /// Each table has its own index space, so index 3 in brushes and index 3 in fonts are unrelated
    /// entries.
    /// </summary>
    private readonly IntKeyDictionary<Brush2> brushes = new IntKeyDictionary<Brush2>();

    private readonly IntKeyDictionary<ValueHolder8> valueHolders = new IntKeyDictionary<ValueHolder8>();

    private readonly IntKeyDictionary<PathBuilder> pathBuilders = new IntKeyDictionary<PathBuilder>();

    private readonly IntKeyDictionary<Region2> regions = new IntKeyDictionary<Region2>();

    private readonly IntKeyDictionary<FontSpec> fonts = new IntKeyDictionary<FontSpec>();

    private readonly IntKeyDictionary<AnnotationRecord> annotations = new IntKeyDictionary<AnnotationRecord>();

    private readonly IntKeyDictionary<DataModelBase> dataModels = new IntKeyDictionary<DataModelBase>();

    public StyleCache(RecordProcessor processor)
    {
        this.processor = processor;
    }

    public Brush2 GetNol(int index)
    {
        return this.brushes[index];
    }

    public ValueHolder8 GetPaw(int index)
    {
        return this.valueHolders[index];
    }

    public PathBuilder GetAxc(int index)
    {
        return this.pathBuilders[index];
    }

    public Region2 GetCok(int index)
    {
        return this.regions[index];
    }

    public FontSpec GetQja(int index)
    {
        return this.fonts[index];
    }

    public AnnotationRecord GetNcq(int index)
    {
        return this.annotations[index];
    }

    public DataModelBase GetIrg(int index)
    {
        return this.dataModels[index];
    }

    /// <summary>
    /// The setters apply no range, null or type checks here and pass index and value straight to
    /// the table's indexer.
    /// </summary>
    public void SetNol(int index, Brush2 value)
    {
        this.brushes[index] = value;
    }

    public void SetPaw(int index, ValueHolder8 value)
    {
        this.valueHolders[index] = value;
    }

    public void SetAxc(int index, PathBuilder value)
    {
        this.pathBuilders[index] = value;
    }

    public void SetCok(int index, Region2 value)
    {
        this.regions[index] = value;
    }

    public void SetQja(int index, FontSpec value)
    {
        this.fonts[index] = value;
    }

    public void SetNcq(int index, AnnotationRecord value)
    {
        this.annotations[index] = value;
    }

    public void SetIrg(int index, DataModelBase value)
    {
        this.dataModels[index] = value;
    }

    /// <summary>
    /// The result comes from the processor's GetAdapter, not from any table in this cache.
    /// </summary>
    public RecordHeader GetContext()
    {
        return this.processor.GetAdapter();
    }
}
