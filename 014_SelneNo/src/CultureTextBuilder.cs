/*
 * Collects values in order into an object array that starts with four slots; floats are turned
 * into text with the culture given at construction.
 */
using System.Drawing;
using System.Globalization;

internal sealed class CultureTextBuilder : ArrayCursor<CultureTextBuilder, object[]>
{
    public CultureTextBuilder(System.Globalization.CultureInfo cultureInfo) : base(new object[4], cultureInfo)
    {
    }

    /// <summary>
    /// Makes room for one more slot first, then stores the value at the old position, advances, and
    /// returns this for chaining.
    /// </summary>
    public override CultureTextBuilder Bind(object value)
    {
        this.EnsureCapacity(1);
        var items = this.GetItems();
        var position = this.GetPosition();
        this.SetPosition(position + 1);
        items[position] = value;
        return this;
    }

    public CultureTextBuilder AppendFloat(float value)
    {
        return this.Bind(value.ToString(culture));
    }

    public CultureTextBuilder AppendPoint(System.Drawing.PointF point)
    {
        AppendFloat(point.X);
        return AppendFloat(point.Y);
    }
}
