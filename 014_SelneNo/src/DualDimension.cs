/*
 * Stores a width and height either as plain doubles or bound to two DoubleProperty objects keyed
 * by group codes. Getters prefer the binding when one is present. Setters write both the local
 * value and any binding. SaveBindings adds both bindings to a collection under one name and zeroes
 * the locals. LoadBindings removes the same two bindings under that name.
 */
using System;
using System.Drawing;
using System.Globalization;

[Tag]
internal sealed partial class DualDimension
{
    private double width;

    private double height;
    
    public DualDimension(double width, double height)
    {
        this.width = width;
        this.height = height;
        widthBinding = null;
        heightBinding = null;
    }

    /// <summary>
    /// This constructor leaves the local width and height at their default 0, which the getters
    /// ignore while bindings exist.
    /// </summary>
    public DualDimension(CadGroupCode widthCode, CadGroupCode heightCode)
    {
        widthBinding = new DoubleProperty(widthCode);
        heightBinding = new DoubleProperty(heightCode);
    }

    /// <summary>
    /// Defines format string used by <see cref="ToString"/>.
    /// </summary>
    internal static readonly string ToStringFormat = StringDecoder.DecodeString(312964361);

    public double GetWidth()
    {
        if (widthBinding == null)
        {
            return width;
        }

        return widthBinding.Value;
    }

    public void SetWidth(double value)
    {
        width = value;
        if (widthBinding != null)
        {
            widthBinding.Value = value;
        }
    }

    public double GetHeight()
    {
        if (heightBinding == null)
        {
            return height;
        }

        return heightBinding.Value;
    }

    public void SetHeight(double value)
    {
        height = value;
        if (heightBinding != null)
        {
            heightBinding.Value = value;
        }
    }

    internal DoubleProperty GetWidthBinding() => widthBinding;

    internal void SetWidthBinding(DoubleProperty value)
    {
        widthBinding = value;
        // Copies the binding's current value into the local field; passing a null binding throws
        // NullReferenceException here.
        width = (double)widthBinding.Value;
    }

    internal DoubleProperty GetHeightBinding() => heightBinding;

    internal void SetHeightBinding(DoubleProperty value)
    {
        heightBinding = value;
        height = (double)heightBinding.Value;
    }

    public Size ToSize()
    {
        // Truncation drops the fraction toward zero, so 3.9 x -2.7 becomes a Size of 3 x -2.
        return new Size((int)Math.Truncate(GetWidth()), (int)Math.Truncate(GetHeight()));
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.CurrentCulture, ToStringFormat, GetWidth(), GetHeight());
    }

    internal void SaveBindings(string propertyName, DxfObject collection)
    {
        collection.AddEntry(propertyName, widthBinding);
        collection.AddEntry(propertyName, heightBinding);
        width = 0;
        height = 0;
    }

    internal void LoadBindings(string propertyName, DxfObject collection)
    {
        collection.RemoveEntry(propertyName, widthBinding);
        collection.RemoveEntry(propertyName, heightBinding);
    }
}
