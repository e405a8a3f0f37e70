/*
 * Holds the shared scale and lookup state for image processing: horizontal and vertical scales, a
 * sample count, an active flag, a current codec and a palette. Each of these is exposed through an
 * overloaded get/set method pair that subclasses may override. The ScaleTo methods turn a value
 * into a scaled length by dividing the relevant scale by the sample count. Per-element data lives
 * in two tables: scaleTable, keyed by the element's hash code, pairs a weight with a codec, while
 * conversionTable, keyed through the abstract ResolveKeyId, stores factors between a root and
 * another element.
 */
using System;
using System.Collections.Generic;

internal abstract class ImageProcessingBase : ICodeMap
{
    private bool isActive;
    private Quad currentCodec;
    private uint sampleCount;
    private double scaleX;
    private double scaleY;
    private AffineTransform palette;
    internal System.Collections.Generic.Dictionary<int, WeightedSource> scaleTable;
    internal ShapeIndex conversionTable;

    internal ImageProcessingBase()
    {
        scaleTable = new System.Collections.Generic.Dictionary<int, WeightedSource>();
        conversionTable = new ShapeIndex();
    }

    internal abstract int ResolveKeyId(GlyphBase element);

    public abstract double ResolveLength(string value, double defaultValue);

    public virtual double ScaleX()
    {
        return scaleX;
    }
    public virtual void ScaleX(double value)
    {
        scaleX = value;
    }

    public virtual double ScaleY()
    {
        return scaleY;
    }
    public virtual void ScaleY(double value)
    {
        scaleY = value;
    }

    /// <summary>
    /// The absolute scales default to the plain scales, so setting either name changes the same
    /// field unless a subclass overrides one side.
    /// </summary>
    public virtual double ScaleYAbsolute()
    {
        return ScaleY();
    }
    public virtual void ScaleYAbsolute(double value)
    {
        ScaleY(value);
    }

    public virtual double ScaleXAbsolute()
    {
        return ScaleX();
    }
    public virtual void ScaleXAbsolute(double value)
    {
        ScaleX(value);
    }

    public virtual double DefaultScale()
    {
        return 0;
    }

    public virtual double FallbackScale()
    {
        return DefaultScale();
    }

    /// <summary>
    /// Computes scale divided by sample count, times value; with scaleX 2, sample count 4 and value
    /// 10 this gives 5. A sample count of 0 makes the double division yield infinity or NaN instead
    /// of throwing.
    /// </summary>
    public virtual double ScaleToWidth(double value)
    {
        return ScaleX() / SampleCount() * value;
    }

    public virtual double ScaleToHeight(double value)
    {
        return ScaleY() / SampleCount() * value;
    }

    public virtual double ScaleToAbsoluteHeight(double value)
    {
        return ScaleYAbsolute() / SampleCount() * value;
    }

    public virtual double ScaleToAbsoluteWidth(double value)
    {
        return ScaleXAbsolute() / SampleCount() * value;
    }

    public virtual double ScaleToDefault(double value)
    {
        return FallbackScale() / SampleCount() * value;
    }

    public bool IsActive()
    {
        return isActive;
    }
    internal void SetActive(bool value)
    {
        isActive = value;
    }

    public virtual Quad CurrentCodec()
    {
        return currentCodec;
    }
    internal virtual void CurrentCodec(Quad value)
    {
        currentCodec = value;
    }

    public virtual AffineTransform Palette()
    {
        return palette;
    }
    internal virtual void Palette(AffineTransform value)
    {
        palette = value;
    }

    public virtual uint SampleCount()
    {
        return sampleCount;
    }
    public virtual void SampleCount(uint value)
    {
        sampleCount = value;
    }

    /// <summary>
    /// Overwrites any earlier entry with the same hash code, so two elements with equal hashes
    /// share one slot.
    /// </summary>
    internal virtual void RegisterScale(GlyphBase element, double viewportWidth, Quad transform)
    {
        WeightedSource styles = new WeightedSource();
        styles.Weight = viewportWidth;
        styles.Source = transform;
        scaleTable[element.GetHashCode()] = styles;
    }

    public virtual double GetRegisteredScale(GlyphBase element)
    {
        if (scaleTable.TryGetValue(element.GetHashCode(), out WeightedSource value))
        {
            return value.Weight;
        }
        return 0;
    }

    /// <summary>
    /// Falls back to the current codec both when the element has no entry and when its entry holds
    /// a null codec.
    /// </summary>
    public virtual Quad GetCodecFor(GlyphBase element)
    {
        Quad value = null;
        int nodeHash = element.GetHashCode();
        if (scaleTable.ContainsKey(nodeHash))
        {
            value = scaleTable[nodeHash].Source;
        }

        if (value == null)
        {
            value = CurrentCodec();
        }

        return value;
    }

    internal virtual void Prepare()
    {
    }

    /// <summary>
    /// Returns 0 when the root's lookup yields null or has no entry for the element's key, so a
    /// missing factor looks the same as a stored factor of 0.
    /// </summary>
    public virtual double GetConversionFactor(GlyphBase root, GlyphBase element)
    {
        System.Collections.Generic.Dictionary<int, WeightedIndex> distances = conversionTable[ResolveKeyId(root)];
        if (distances != null)
        {
            int nodeHash = ResolveKeyId(element);
            if (distances.ContainsKey(nodeHash))
            {
                return distances[nodeHash].Weight;
            }
        }
        return 0;
    }

    internal virtual void SetConversionFactor(GlyphBase root, GlyphBase element, double value)
    {
        WeightedIndex distance = new WeightedIndex();
        distance.Index = ResolveKeyId(element);
        distance.Weight = value;
        conversionTable.Add(ResolveKeyId(root), distance);
    }
}
