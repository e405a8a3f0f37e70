using System;


internal sealed class OptionsWriter : ElementNode
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsWriter"/> class.
    /// </summary>
    public OptionsWriter()
        : base(ResourceCache.Lookup(596776745), ResourceCache.Lookup(596776729))
    {
    }

    /// <summary>
    /// Sets an option value.
    /// </summary>
    /// <param name="name">The option name.</param>
    /// <param name="value">The option value.</param>
    public override void SetOption(string name, string value)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596776814), ResourceCache.Lookup(596776789));
        }

        if (name == ResourceCache.Lookup(596776632))
        {
            this.SetNumericOption(name, value);
        }
        else if (name == ResourceCache.Lookup(596776592))
        {
            if (int.TryParse(value, out int mode))
            {
                this.SetMode((OptionMode)(byte)mode);
            }
            else
            {
                this.SetMode(default(OptionMode));
            }
        }
        else
        {
            base.SetOption(name, value);
        }
    }

    /// <summary>
    /// Sets the label value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLabel(string value)
    {
        this.SetOption(ResourceCache.Lookup(596776694), new StringValue2(value));
    }

    /// <summary>
    /// Sets the title value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTitle(string value)
    {
        this.SetOption(ResourceCache.Lookup(596776662), new StringValue2(value));
    }

    /// <summary>
    /// Sets the code value.
    /// </summary>
    /// <param name="value">The code of at most three characters.</param>
    public void SetCode(string value)
    {
        if (!string.IsNullOrEmpty(value) && value.Length > 3)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596776648), ResourceCache.Lookup(596776511));
        }

        this.SetOption(ResourceCache.Lookup(596776453), new StringValue2(value));
    }

    /// <summary>
    /// Sets the path value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPath(string value)
    {
        this.SetOption(ResourceCache.Lookup(596776570), new StringValue2(value));
    }

    /// <summary>
    /// Sets the mode value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetMode(OptionMode value)
    {
        int mode = (byte)value;
        this.SetOption(ResourceCache.Lookup(596776592), new IntValue(mode));
    }

    /// <summary>
    /// Sets the note value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetNote(string value)
    {
        this.SetOption(ResourceCache.Lookup(596776535), new StringValue2(value));
    }

    /// <summary>
    /// Sets the brand value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBrand(string value)
    {
        this.SetOption(ResourceCache.Lookup(596776527), new StringValue2(value));
    }

    /// <summary>
    /// Sets the timestamp value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTimestamp(System.DateTime value)
    {
        this.SetOption(ResourceCache.Lookup(596777382), new FormattedDate(value));
    }

    /// <summary>
    /// Sets the tag values.
    /// </summary>
    /// <param name="value">The values.</param>
    public void SetTags(string[] value)
    {
        StringListValue values = new StringListValue(default(ImageMode), value);
        this.SetOption(ResourceCache.Lookup(596777370), values);
    }

    /// <summary>
    /// Sets the owner value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOwner(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777464), new StringValue2(value));
    }

    /// <summary>
    /// Sets the memo value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetMemo(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777425), new StringValue2(value));
    }

    /// <summary>
    /// Sets the origin value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOrigin(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777417), new StringValue2(value));
    }

    /// <summary>
    /// Sets the unit value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetUnit(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777260), new StringValue2(value));
    }

    /// <summary>
    /// Sets the group value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetGroup(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777217), new StringValue2(value));
    }

    /// <summary>
    /// Sets the extra value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetExtra(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777336), new StringValue2(value));
    }

    /// <summary>
    /// Sets the item values.
    /// </summary>
    /// <param name="value">The values.</param>
    public void SetItems(string[] value)
    {
        StringListValue values = new StringListValue(default(ImageMode), value);
        this.SetOption(ResourceCache.Lookup(596777298), values);
    }

    /// <summary>
    /// Sets the region value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetRegion(string value)
    {
        this.SetOption(ResourceCache.Lookup(596777149), new StringValue2(value));
    }

    /// <summary>
    /// Sets the level value.
    /// </summary>
    /// <param name="value">The level, from 1 to 8.</param>
    public void SetLevel(int value)
    {
        if (value < 1 || value > 8)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596777095), string.Format(ResourceCache.Lookup(596777098), 1, 8));
        }

        this.SetOption(ResourceCache.Lookup(596776632), new IntValue(value));
    }
}
