/*
 * Stores a float array on a styled element and creates a WhipPointDrawable over a new instance of
 * itself. The copy constructor assigns the source's array reference, so both instances share one
 * array.
 */
using System;

/// <summary>
/// Styled element carrying an array of float values.
/// </summary>
internal sealed class FloatDataState : StyledElement
{
    private float[] values;

    internal FloatDataState(FloatDataState source) : base(source)
    {
        this.SetValues(source.GetValues());
    }

    internal float[] GetValues()
    {
        return this.values;
    }

    internal void SetValues(float[] values)
    {
        this.values = values;
    }

    internal override BoundedDrawable2 CreateContext()
    {
        return new WhipPointDrawable(new FloatDataState(this));
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('l');
    }
}
