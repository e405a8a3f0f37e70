using System;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// Property descriptor for xmp properties.
/// </summary>
internal sealed class XmpPropertyDescriptor : PropertyDescriptor
{
    #region Fields

    /// <summary>
    /// The type of the array elements.
    /// </summary>
    private Type valueType;

    /// <summary>
    /// The type of the array (unordered, ordered or alt-text).
    /// </summary>
    private XmpArrayType arrayType;

    /// <summary>
    /// The type of the property value.
    /// </summary>
    private Type containerType;

    #endregion

    #region Constructors

    /// <summary>
    /// Not public, so descriptors come only from the three factory methods below. containerType is
    /// the XMP value type a converted property holds.
    /// </summary>
    XmpPropertyDescriptor(string name, Type containerType, MetadataPropertyType type, PropertyAccessLevels valueAccessLevel, ValueInterpreter interpreter, params PropertyTag[] tags)
        : base(name, type, valueAccessLevel, interpreter, tags)
    {
        SetContainerType(containerType);
    }


    #endregion

    #region Public Properties

    internal Type GetValueType()
    {
        return valueType;
    }

    private void SetValueType(Type value)
    {
        valueType = value;
    }

    internal XmpArrayType GetArrayType()
    {
        return arrayType;
    }

    private void SetArrayType(XmpArrayType value)
    {
        arrayType = value;
    }

    private Type GetContainerType()
    {
        return containerType;
    }

    private void SetContainerType(Type value)
    {
        containerType = value;
    }

    #endregion

    #region Public Static methods

    /// <summary>
    /// Gets property descriptor for simple xmp property.
    /// </summary>
    /// <param name="name">Name of the property, e.g. xmp:CreateDate</param>
    /// <param name="valueType">Type of the value, typically one of the types that inherit form XmpValueBase.</param>
    /// <param name="valueAccessLevel">Access level of property value, this value also defines the access level of the underlying metadata tag.</param>
    /// <param name="tags">Related metadata tags.</param>
    internal static XmpPropertyDescriptor CreateScalar(string name, Type valueType, PropertyAccessLevels valueAccessLevel, params PropertyTag[] tags)
    {
        // For a scalar, the container type is the value type itself. An unsupported type throws
        // here, when the descriptor is created. No interpreter is attached.
        var pd = new XmpPropertyDescriptor(name, valueType, GetMetadataPropertyType(valueType), valueAccessLevel, null, tags);
        return pd;
    }

    /// <summary>
    /// Gets property decriptor for xmp property based on XmpArray type.
    /// </summary>
    /// <param name="name">Name name of the property, e.g. xmp:CreatorTool</param>
    /// <param name="valueType">Type of the xmp array elements.</param>
    /// <param name="arrayType">Type of the xmp array.</param>
    /// <param name="valueAccessLevel">Access level of property value, this value also defines the access level of the underlying metadata tag.</param>
    /// <param name="tags">Related metadata tags</param>
    internal static XmpPropertyDescriptor CreateArray(string name, Type valueType, XmpArrayType arrayType, PropertyAccessLevels valueAccessLevel, params PropertyTag[] tags)
    {
        // Array properties convert through XmpArrayInterpreter. The element type and array kind
        // are kept for the DateTime fallback in FromXmpArray.
        var pd = new XmpPropertyDescriptor(name, typeof(XmpArray), MetadataPropertyType.PropertyValueArray, valueAccessLevel, new XmpArrayInterpreter(), tags);
        pd.SetArrayType(arrayType);
        pd.SetValueType(valueType);

        return pd;
    }

    /// <summary>
    /// Gets property descriptor for xmp property based on XmpLangAlt type.
    /// </summary>
    /// <param name="name">Name name of the property, e.g. dc:description</param>
    /// <param name="valueAccessLevel">Access level of property value, this value also defines the access level of the underlying metadata tag.</param>
    /// <param name="tags">Related metadata tags</param>
    internal static XmpPropertyDescriptor CreateLangAlt(string name, PropertyAccessLevels valueAccessLevel, params PropertyTag[] tags)
    {
        // A language alternative is an Alternative array of XmpText. It has no interpreter,
        // because FromXmpLangAlt does the conversion.
        var pd = new XmpPropertyDescriptor(name, typeof(XmpLangAlt), MetadataPropertyType.PropertyValueArray, valueAccessLevel, null, tags);
        pd.SetArrayType(XmpArrayType.Alternative);
        pd.SetValueType(typeof(XmpText));
        return pd;
    }

    #endregion

    #region XmpPropertyDescriptor implementation

    internal MetadataProperty ToMetadataProperty(PropertyValue value)
    {
        // Null input, or a value that is itself null, yields no property rather than an empty one.
        if (value == null || value.IsNull())
        {
            return null;
        }

        XmpValueBase xmpValue;
        // Conversion is chosen by container type. A null result from any branch means the value
        // could not be converted, and no property is produced.
        if (GetContainerType() == typeof(XmpArray))
        {
            xmpValue = FromXmpArray(value);
        }
        else if (GetContainerType() == typeof(XmpLangAlt))
        {
            xmpValue = FromXmpLangAlt(value);
        }
        else
        {
            xmpValue = FromXmpTypes(value);
        }

        return xmpValue == null ? null : new MetadataProperty(Name, xmpValue);
    }


    internal override bool IsCompatibleValueType(PropertyValue propertyValue)
    {
        // Array descriptors accept any value here. The real check happens during conversion, which
        // returns null on a mismatch.
        if (Type == MetadataPropertyType.PropertyValueArray || base.IsCompatibleValueType(propertyValue))
        {
            return true;
        }

        // Integer and Long match each other, so a Long value on an XmpInteger descriptor is
        // accepted, as FromXmpTypes also allows.
        return ((Type == MetadataPropertyType.Integer) && (propertyValue.Type == MetadataPropertyType.Long)) ||
               ((Type == MetadataPropertyType.Long) && (propertyValue.Type == MetadataPropertyType.Integer));
    }

    static MetadataPropertyType GetMetadataPropertyType(Type valueType)
    {
        if (valueType == typeof(XmpBoolean))
            return MetadataPropertyType.Boolean;
        if (valueType == typeof(XmpDate))
            return MetadataPropertyType.DateTime;
        if (valueType == typeof(XmpInteger))
            return MetadataPropertyType.Integer;
        if (valueType == typeof(XmpReal))
            return MetadataPropertyType.Double;
        if (valueType == typeof(XmpText))
            return MetadataPropertyType.String;
        if (valueType == typeof(XmpGuid))
            return MetadataPropertyType.Guid;
        // Rational shares Double with XmpReal. FromXmpTypes then turns the double into a fraction.
        if (valueType == typeof(XmpRational))
            return MetadataPropertyType.Double;
        // Container and complex types report Metadata. FromXmpTypes has no branch for them, so
        // ToMetadataProperty returns null for such values.
        if (typeof(XmpMetadataContainer).IsAssignableFrom(valueType) ||
            typeof(XmpComplexTypeValue).IsAssignableFrom(valueType))
            return MetadataPropertyType.Metadata;

        throw new InvalidOperationException("Unknown Xmp Value Type encountered");
    }

    XmpValueBase FromXmpArray(PropertyValue value)
    {
        // The interpreter result wins. If it is null, only a single DateTime on a date-element
        // array is wrapped as a one-item array of the stored kind, and anything else yields null.
        if (Interpreter is XmpArrayInterpreter interpreter)
        {
            var xmpValue = interpreter.ToSourceValue(value);
            if (xmpValue != null)
            {
                return (XmpValueBase)xmpValue;
            }
        }

        // scalar value to array mapping
        return GetValueType() == typeof(XmpDate) && value.Type == MetadataPropertyType.DateTime
            ? XmpArray.From(new[] { value.ToStruct(DateTime.MinValue) }, GetArrayType())
            : null;
    }

    XmpValueBase FromXmpLangAlt(PropertyValue value)
    {
        if (value.Type == MetadataPropertyType.String)
        {
            return new XmpLangAlt(value.ToClass<string>());
        }

        if (value.Type == MetadataPropertyType.StringArray)
        {
            var strings = value.ToArray<string>();
            // A string array is accepted only with exactly one element. Empty or multi-element
            // arrays give null.
            if (strings.Length == 1)
            {
                return new XmpLangAlt(strings[0]);
            }
        }

        return null;
    }

    XmpValueBase FromXmpTypes(PropertyValue value)
    {
        // simply assign argument value if casting is possible for specific XmpValueBase type
        if (GetContainerType() == typeof(XmpText) && value.Type == MetadataPropertyType.String)
            return new XmpText(value.ToClass<string>());
        if (GetContainerType() == typeof(XmpBoolean) && value.Type == MetadataPropertyType.Boolean)
            return new XmpBoolean(value.ToStruct(false));
        if (GetContainerType() == typeof(XmpDate) && value.Type == MetadataPropertyType.DateTime)
            return new XmpDate(value.ToStruct(DateTime.MinValue));
        if (GetContainerType() == typeof(XmpInteger) && value.Type == MetadataPropertyType.Integer)
            return new XmpInteger(value.ToStruct(0));
        // A Long value is accepted for XmpInteger, matching the Integer/Long rule in IsCompatibleValueType.
        if (GetContainerType() == typeof(XmpInteger) && value.Type == MetadataPropertyType.Long)
            return new XmpInteger(value.ToStruct(0L));
        if (GetContainerType() == typeof(XmpGuid) && value.Type == MetadataPropertyType.Guid)
            return new XmpGuid(value.ToStruct(Guid.Empty));
        if (GetContainerType() == typeof(XmpReal) && value.Type == MetadataPropertyType.Double)
            return new XmpReal(value.ToStruct(0.0));
        if (GetContainerType() == typeof(XmpRational) && value.Type == MetadataPropertyType.Double)
        {
            // The double is first converted by RationalApproximation.ToFraction, and its parts
            // become the XmpRational arguments.
            RationalApproximation.Fraction rational = RationalApproximation.ToFraction(value.ToStruct(0.0));
            return new XmpRational(rational.bjeg(), rational.bjeh());
        }

        // conversion failed
        return null;
    }

    #endregion
}
