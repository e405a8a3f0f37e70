/*
 * Wraps an Array as a Copyable, passing 9 to the Copyable base. Clone and CopyFrom hand over the
 * same array reference rather than copying its elements, and both also carry over the stroke.
 */
using System;

/// <summary>
/// ArrayValue
/// </summary>
internal sealed class ArrayValue : Copyable
{
    private Array _list;

    public ArrayValue() : base(9)
    {
    }

    public Array Values()
    {
        return this._list;
    }

    public void Values(Array value)
    {
        this._list = value;
    }

    public override Copyable Clone()
    {
        ArrayValue path = new ArrayValue();
        path.Values(this._list);
        path.setStroke(this.Stroke());
        return path;
    }

    /// <summary>
    /// Accepts an item whose ID is 7, read as an ArrayHolder, or 9, read as an ArrayValue. Any
    /// other ID throws ArgumentOutOfRangeException after the stroke has already been copied.
    /// </summary>
    public override Copyable CopyFrom(Copyable item)
    {
        this.setStroke(item.Stroke());

        int id = item.ID();
        if (id == 7)
        {
            this.Values((Array)((ArrayHolder)item).List());
        }
        else if (id == 9)
        {
            this.Values(((ArrayValue)item).Values());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override object Value()
    {
        return this.Values();
    }

    public override void SetValue(object value)
    {
        this.Values((Array)value);
    }
}
