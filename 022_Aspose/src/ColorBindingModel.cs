/*
 * Keeps a selected index and a list of colour components, and exposes both through two
 * BindingDescriptor entries. Each entry pairs object-typed get and set adapters with the value's
 * type and two names. The component list stores alpha, red, green and blue at indices 0 to 3 as
 * fractions of 255.
 */
using System;
using System.Collections.Generic;

internal sealed class ColorBindingModel : SettingsBase, IColorSetter
{
    private int selectedIndex;

    private List<double> colorValues;

    public ColorBindingModel()
    {
        Bindings.Add(new BindingDescriptor(GetSelectedIndexObject, SetSelectedIndexObject, typeof (int),
            new string[] { StringTable.DecodeString(2109501882), StringTable.DecodeString(2109500516) }));
        Bindings.Add(new BindingDescriptor(GetColorValuesObject, SetColorValuesObject, typeof (List<double>),
            new string[] { StringTable.DecodeString(2109654713), StringTable.DecodeString(2109497394) }));
    }

    /// <summary>
    /// Needs at least four list entries. Each is scaled by 255 and rounded half to even, so 0.5
    /// gives 127.5 and then 128.
    /// </summary>
    public global::Aspose.PSD.Color GetColor()
    {
        var a = GetColorValues()[0] * 255;
        var r = GetColorValues()[1] * 255;
        var g = GetColorValues()[2] * 255;
        var b = GetColorValues()[3] * 255;

        return global::Aspose.PSD.Color.FromArgb((int) Math.Round(a), (int) Math.Round(r), (int) Math.Round(g),
            (int) Math.Round(b));
    }

    /// <summary>
    /// Writes into the existing list rather than replacing it, so the list must already hold four
    /// entries. A channel value of 128, for example, is stored as 0.50196.
    /// </summary>
    public void SetColor( global::Aspose.PSD.Color value )
    {
        var da = Math.Round(value.A / 255.0, 5);
        var dr = Math.Round(value.R / 255.0, 5);
        var dg = Math.Round(value.G / 255.0, 5);
        var db = Math.Round(value.B / 255.0, 5);
        GetColorValues()[0] = da;
        GetColorValues()[1] = dr;
        GetColorValues()[2] = dg;
        GetColorValues()[3] = db;
    }

    public int GetSelectedIndex()
    {
        return selectedIndex;
    }

    /// <summary>
    /// This overload only sets the selected index.
    /// </summary>
    public void SetColor( int value )
    {
        selectedIndex = value;
    }

    public List<double> GetColorValues()
    {
        return colorValues;
    }

    public void SetColor( List<double> value )
    {
        colorValues = value;
    }

    private object GetSelectedIndexObject()
    {
        return GetSelectedIndex();
    }

    private void SetSelectedIndexObject( object value )
    {
        SetColor( (int)value );
    }

    private object GetColorValuesObject()
    {
        return GetColorValues();
    }

    private void SetColorValuesObject( object value )
    {
        SetColor( (List<double>)value );
    }
}
