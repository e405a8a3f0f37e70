/*
 * Holds four settings: an optional size, width and height lists, and a style holder. Each one is
 * registered in Bindings as a descriptor that pairs its getter, its setter, its value type and a
 * one-element name array, so code working through the base class can get and set them by name.
 */
using System.Collections.Generic;

/// <summary>
/// Этот класс по сериализации
/// </summary>
internal sealed class ConfigState : SettingsBase
{
    #region PRIVATE_FIELD

    private int? optionalSize;
    private List<double> widths, heights;
    private OptionalIntHolder styleInfo;
    #endregion

    #region METHODS

    /// <summary>
    /// Конструктор класса
    /// </summary>
    public ConfigState()
    {
        // Each setter casts the boxed value directly to the declared type. A value of any other
        // type throws InvalidCastException, while null is accepted for all four because they are
        // nullable or reference types.
        Bindings.Add(new BindingDescriptor(() => GetOptionalSize(), (o) => SetOptionalSize((int?)o), typeof(int?), new[] { StringTable.DecodeString(2109637514) }));
        Bindings.Add(new BindingDescriptor(() => GetWidths(), (o) => SetWidths((List<double>)o), typeof(List<double>), new[] { StringTable.DecodeString(2109651230) }));
        Bindings.Add(new BindingDescriptor(() => GetHeights(), (o) => SetHeights((List<double>)o), typeof(List<double>), new[] { StringTable.DecodeString(2109639931) }));
        Bindings.Add(new BindingDescriptor(() => GetStyleInfo(), (o) => SetStyleInfo((OptionalIntHolder)o), typeof(OptionalIntHolder), new[] { StringTable.DecodeString(2109639884) }));
    }

    #region Getters/Setters

    public int? GetOptionalSize()
    {
        return optionalSize;
    }

    public void SetOptionalSize(int? v)
    {
        optionalSize = v;
    }

    public List<double> GetWidths()
    {
        return widths;
    }

    public void SetWidths(List<double> v)
    {
        widths = v;
    }

    public List<double> GetHeights()
    {
        return heights;
    }

    public void SetHeights(List<double> value)
    {
        heights = value;
    }

    public OptionalIntHolder GetStyleInfo()
    {
        return styleInfo;
    }

    public void SetStyleInfo(OptionalIntHolder v)
    {
        styleInfo = v;
    }
    #endregion
    #endregion
}
