/*
 * Settings object holding seven values, each exposed through typed getters and setters and also
 * registered in mainArgs as a BindingDescriptor. Each descriptor pairs an untyped getter and
 * setter with the declared type and two name strings. Code that walks mainArgs can therefore read
 * and write every value as object without knowing the property. Every value starts null until set.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertyBindings2 : SettingsBase
{
    private Int32? m_intOne;
    private Int32? m_intTwo;
    private List<Double> m_values;
    private Double? m_optionalDouble;
    private Double? m_optionalDoubleTwo;
    private NumericSettings m_primaryObject;
    private ValueBindingModel m_secondaryObject;

    #region "Constructors"
    public PropertyBindings2()
    {
        // Descriptors are added in a fixed order, which becomes their order in mainArgs: the two
        // nullable ints first, then the list, the two nullable doubles, and the two objects last.
        this.mainArgs.Add(new BindingDescriptor(getIntOneObject, setIntOneObject, typeof(Int32?), new String[] { "PIXxxBitmap/TypeTool/Resolution", StringTable.DecodeString(2109500516) }));
        this.mainArgs.Add(new BindingDescriptor(getIntTwoObject, setIntTwoObject, typeof(Int32?), new String[] { "PIXxxBitmap/TypeTool/PointBase", StringTable.DecodeString(2109497394) }));
        // The third and sixth descriptors share the same first path string but carry different
        // types, List<Double> and NumericSettings.
        this.mainArgs.Add(new BindingDescriptor(getValuesObject, setValuesObject, typeof(List<Double>), new String[] { "PIXxxBitmap/TypeTool/Color", "Color" }));
        // The fourth and fifth descriptors give String.Empty as their second name.
        this.mainArgs.Add(new BindingDescriptor(getOptionalDoubleObject, setOptionalDoubleObject, typeof(Double?), new String[] { "PIXxxBitmap/TypeTool/FontSize", String.Empty }));
        this.mainArgs.Add(new BindingDescriptor(getOptionalDoubleTwoObject, setOptionalDoubleTwoObject, typeof(Double?), new String[] { "PIXxxBitmap/TypeTool/FontSizePoints", String.Empty }));
        this.mainArgs.Add(new BindingDescriptor(getPrimaryObject, setPrimaryObject, typeof(NumericSettings), new String[] { "PIXxxBitmap/TypeTool/Color", String.Empty }));
        this.mainArgs.Add(new BindingDescriptor(getSecondaryObject, setSecondaryObject, typeof(ValueBindingModel), new String[] { "PIXxxBitmap/TypeTool/Paragraph", StringTable.DecodeString(2109649402) }));
    }

    #endregion

    #region "Properties"
    public Int32? GetIntOne()
    {
        return this.m_intOne;
    }

    public void SetIntOne(Int32? value)
    {
        this.m_intOne = value;
    }

    public Int32? GetIntTwo()
    {
        return this.m_intTwo;
    }

    public void SetIntTwo(Int32? value)
    {
        this.m_intTwo = value;
    }

    public List<Double> GetValues()
    {
        return this.m_values;
    }

    public void SetValues(List<Double> value)
    {
        this.m_values = value;
    }

    public Double? GetOptionalDouble()
    {
        return this.m_optionalDouble;
    }

    public void SetOptionalDouble(Double? value)
    {
        this.m_optionalDouble = value;
    }

    public Double? GetOptionalDoubleTwo()
    {
        return this.m_optionalDoubleTwo;
    }

    public void SetOptionalDoubleTwo(Double? value)
    {
        this.m_optionalDoubleTwo = value;
    }

    public NumericSettings GetPrimaryObject()
    {
        return this.m_primaryObject;
    }

    public void SetPrimaryObject(NumericSettings value)
    {
        this.m_primaryObject = value;
    }

    public ValueBindingModel GetSecondaryObject()
    {
        return this.m_secondaryObject;
    }

    public void SetSecondaryObject(ValueBindingModel value)
    {
        this.m_secondaryObject = value;
    }

    /// <summary>
    /// Returning Int32? as object boxes the int, or gives null when no value is set.
    /// </summary>
    object getIntOneObject()
    {
        return this.GetIntOne();
    }

    /// <summary>
    /// The cast unboxes: null or a boxed int works, while a boxed value of another type, such as
    /// long, throws InvalidCastException.
    /// </summary>
    void setIntOneObject(object value)
    {
        this.SetIntOne((Int32?)value);
    }

    object getIntTwoObject()
    {
        return this.GetIntTwo();
    }

    void setIntTwoObject(object value)
    {
        this.SetIntTwo((Int32?)value);
    }

    object getValuesObject()
    {
        return this.GetValues();
    }

    void setValuesObject(object value)
    {
        // A plain reference cast: null is accepted, and an object of any other type throws
        // InvalidCastException.
        this.SetValues((List<Double>)value);
    }

    object getOptionalDoubleObject()
    {
        return this.GetOptionalDouble();
    }

    /// <summary>
    /// As with the int setters, only null or a boxed double passes the cast; a boxed float throws.
    /// </summary>
    void setOptionalDoubleObject(object value)
    {
        this.SetOptionalDouble((Double?)value);
    }

    object getOptionalDoubleTwoObject()
    {
        return this.GetOptionalDoubleTwo();
    }

    void setOptionalDoubleTwoObject(object value)
    {
        this.SetOptionalDoubleTwo((Double?)value);
    }

    object getPrimaryObject()
    {
        return this.GetPrimaryObject();
    }

    void setPrimaryObject(object value)
    {
        this.SetPrimaryObject((NumericSettings)value);
    }

    object getSecondaryObject()
    {
        return this.GetSecondaryObject();
    }

    void setSecondaryObject(object value)
    {
        this.SetSecondaryObject((ValueBindingModel)value);
    }
    #endregion

}
