/*
 * Holds rendering settings: size, offsets, an enabled flag, two filter colors defaulting to white
 * and black, an interpolation mode defaulting to value 1, component settings, metadata and string
 * tags. Clone makes a shallow memberwise copy, while CopyTo copies each setting through its
 * property, so reference-typed settings stay shared. CloneAs builds a new instance of a derived
 * type and fills it through CopyTo. FitSize resolves a requested size against a reference size.
 */
using System;
using System.Collections.Generic;

[ArrayLayout((ClassKind)1)]
internal class RenderOptions : System.ICloneable
{
    [Length]
    float height;
    [Length]
    float width;
    float offsetX;
    float offsetY;
    bool isEnabled;
    ComponentSettings options;
    MetadataSet metadata;
    Color2 primaryFilter = Color2.White();
    Color2 secondaryFilter = Color2.Black();
    InterpolationMode interpolation = (InterpolationMode)1;
    Dictionary<string, string> tags;

    public RenderOptions()
    {
    }

    [Length]
    public float OffsetX { get { return this.offsetX; } set { this.offsetX = value; } }

    [Length]
    public float OffsetY { get { return this.offsetY; } set { this.offsetY = value; } }

    [Length]
    public bool IsEnabled { get { return this.isEnabled; } set { this.isEnabled = value; } }

    public float GetHeight() => this.height;

    public void SetHeight(float value) => this.height = value;

    public FloatPoint GetSize() => new FloatPoint(this.GetWidth(), this.GetHeight());

    public void SetSize(FloatPoint size)
    {
        this.SetHeight(size.v());
        this.SetWidth(size.mkw());
    }

    public float GetWidth() => this.width;

    public void SetWidth(float value) => this.width = value;

    [Length]
    public Color2 PrimaryFilter { get { return this.primaryFilter; } set { this.primaryFilter = value; } }

    [Length]
    public Color2 SecondaryFilter { get { return this.secondaryFilter; } set { this.secondaryFilter = value; } }

    [Length]
    public ComponentSettings Options { get { return this.options; } set { this.options = value; } }

    [Length]
    public MetadataSet Metadata { get { return this.metadata; } set { this.metadata = value; } }

    [Length]
    public InterpolationMode Interpolation { get { return this.interpolation; } set { this.interpolation = value; } }

    [Length]
    public Dictionary<string, string> Tags { get { return this.tags; } set { this.tags = value; } }

    /// <summary>
    /// Shallow copy: options, metadata and the tags dictionary are the same objects in the clone.
    /// </summary>
    public object Clone() => this.MemberwiseClone();

    public virtual void CopyTo(RenderOptions target)
    {
        target.SetSize(this.GetSize());
        target.Options = this.Options;
        target.Metadata = this.Metadata;
        target.PrimaryFilter = this.PrimaryFilter;
        target.OffsetX = this.OffsetX;
        target.OffsetY = this.OffsetY;
        target.IsEnabled = this.IsEnabled;
        target.SecondaryFilter = this.SecondaryFilter;
        target.Interpolation = this.Interpolation;
        // The dictionary reference is shared, so edits through either object show in both.
        target.Tags = this.Tags;
    }

    internal static FloatPoint FitSize(FloatPoint size, FloatPoint reference)
    {
        // The reference must be positive in both dimensions, or this throws.
        if ((reference.mkw() <= 0) || (reference.v() <= 0))
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596787575), ResourceCache.Lookup(596787578));
        FloatPoint result = size;
        float sizeWidth = size.mkw(), sizeHeight = size.v();
        // A negative value in either dimension makes the reference size the result.
        if (sizeWidth >= 0 && sizeHeight >= 0)
        {
            // When size.mkv() holds, the reference is used; when both dimensions are nonzero, the
            // size is returned unchanged.
            if (size.mkv())
                result = reference;
            else if ((sizeWidth == 0) || (sizeHeight == 0))
            {
                // With one dimension zero, the other keeps the reference aspect ratio: sizeWidth
                // 200 and sizeHeight 0 with reference 100 by 50 give 200 by 200 / 100 * 50 = 100.
                if (sizeWidth > sizeHeight)
                    result = new FloatPoint(sizeWidth, sizeWidth / reference.mkw() * reference.v());
                else
                    result = new FloatPoint(sizeHeight / reference.v() * reference.mkw(), sizeHeight);
            }
        }
        else
            result = reference;

        return result;
    }

    internal static T CloneAs<T>(RenderOptions source) where T : RenderOptions, System.ICloneable
    {
        // T needs a public parameterless constructor; a null source returns T with its defaults.
        T result = System.Activator.CreateInstance<T>();
        if (source != null)
        {
            source.CopyTo(result);
        }

        return result;
    }
}
