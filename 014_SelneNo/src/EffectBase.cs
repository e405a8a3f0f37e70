/*
 * Base for effects that keep a name, a fallback name, an owner and cached numeric state, with
 * Apply and CreatePath left to derived classes. GetName returns the stored name only when
 * ChannelFormatResolver recognises it and otherwise the default name; ToFloatList uses the same
 * test and returns null for an unrecognised name. Subclasses can read weights, count, index, cache
 * and the dirty flag, but only this class sets them.
 */
using System.Collections.Generic;

internal abstract partial class EffectBase : ValueHolder2<EffectBase>
{
    private string _name;
    private string _defaultName;
    private ObjectArrayList _items;
    protected float[] xCoordinates;
    protected float[] yCoordinates;
    private LoadContext2 _owner;
    private float[] _weights;
    private int _count;
    private int _index;
    private float[] _cache;
    private bool _dirty;

    public abstract void Apply(GraphicsState state);

    protected abstract BrushBase CreatePath(GraphicsState state, Aspose.Rendering.GarmenixPath path);

    /// <summary>
    /// This constructor hands the instance to SetValue and then runs Initialize; the parameterless
    /// one does neither, leaving every field at its default.
    /// </summary>
    protected EffectBase(PropertyDictionary properties)
        : base(null)
    {
        SetValue(this);
        Initialize(properties);
    }

    protected EffectBase()
        : base(null)
    {
    }

    public LoadContext2 GetOwner()
    {
        return _owner;
    }

    public void SetOwner(LoadContext2 value)
    {
        _owner = value;
    }

    protected string GetName()
    {
        if (!ChannelFormatResolver.IsKnownFormat(_name))
            return _defaultName;
        return _name;
    }

    protected float[] GetWeights()
    {
        return _weights;
    }

    private void SetWeights(float[] value)
    {
        _weights = value;
    }

    protected int GetCount()
    {
        return _count;
    }

    private void SetCount(int value)
    {
        _count = value;
    }

    protected int GetIndex()
    {
        return _index;
    }

    private void SetIndex(int value)
    {
        _index = value;
    }

    protected float[] GetCache()
    {
        return _cache;
    }

    private void SetCache(float[] value)
    {
        _cache = value;
    }

    protected bool GetDirty()
    {
        return _dirty;
    }

    private void SetDirty(bool value)
    {
        _dirty = value;
    }

    protected List<float> ToFloatList(IList<float> values)
    {
        // A value that is already a List<float> comes back as the same instance, so changes to the
        // result also change the caller's list.
        if (ChannelFormatResolver.IsKnownFormat(_name))
            return values as List<float> ?? new List<float>(values);
        return null;
    }
}
