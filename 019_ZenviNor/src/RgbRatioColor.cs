/*
 * Stores a colour as three red, green and blue ratios from 0 to 1. The ratios are exposed as three
 * DoubleValue entries and written back through SetEntries, which checks each one; GetColor and
 * GetBody turn them into an opaque 0–255 ARGB colour and a solid fill.
 */
using System;

internal class RgbRatioColor : IDocumentPart
{
    public ArgbColor3 GetColor()
    {
        // Each channel is scaled by 255 and rounded half to even; alpha is always 255. Example:
        // 0.5 gives 127.5, which rounds to 128, and 1.0 gives 255.
        return new ArgbColor3(
            255,
            (int)Math.Round(255.0 * this.GetRed(), 0, MidpointRounding.ToEven),
            (int)Math.Round(255.0 * this.GetGreen(), 0, MidpointRounding.ToEven),
            (int)Math.Round(255.0 * this.GetBlue(), 0, MidpointRounding.ToEven));
    }

    public Brush3 GetBody()
    {
        return new SolidFill(this.GetColor());
    }

    public string GetName()
    {
        return ResourceStrings2.GetString(-923445522);
    }

    public TypedValue[] GetItems()
    {
        // No child items; only the three entries carry data.
        return Array.Empty<TypedValue>();
    }

    public int GetEntryCount()
    {
        return 3;
    }

    public virtual TypedValue[] GetEntries()
    {
        return new TypedValue[]
        {
            new DoubleValue(this.GetRed()),
            new DoubleValue(this.GetGreen()),
            new DoubleValue(this.GetBlue())
        };
    }

    protected double GetRed()
    {
        return this.red;
    }

    protected void SetRed(double value)
    {
        this.red = value;
    }

    protected double GetGreen()
    {
        return this.green;
    }

    protected void SetGreen(double value)
    {
        this.green = value;
    }

    protected double GetBlue()
    {
        return this.blue;
    }

    protected void SetBlue(double value)
    {
        this.blue = value;
    }

    /// <summary>
    /// Needs exactly three values, in red, green, blue order, each convertible to double and within
    /// 0 to 1 inclusive.
    /// </summary>
    public virtual void SetEntries(params TypedValue[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923445506));
        }
        if (values.Length != this.GetEntryCount())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445565));
        }
        double value;
        if (!TypedValue.TryGetDouble(values[0], out value))
        {
            throw new Exception(ResourceStrings2.GetString(-923445560));
        }
        if (value < 0.0 || value > 1.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445571));
        }
        // Each channel is stored as soon as it passes, so a failure on green or blue leaves the
        // earlier channels already changed.
        this.SetRed(value);
        if (!TypedValue.TryGetDouble(values[1], out value))
        {
            throw new Exception(ResourceStrings2.GetString(-923445660));
        }
        if (value < 0.0 || value > 1.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445673));
        }
        this.SetGreen(value);
        if (!TypedValue.TryGetDouble(values[2], out value))
        {
            throw new Exception(ResourceStrings2.GetString(-923445700));
        }
        if (value < 0.0 || value > 1.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923445280));
        }
        this.SetBlue(value);
    }

    private double red;

    private double green;

    private double blue;
}
