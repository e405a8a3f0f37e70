using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Creates CAD attribute objects according to the group code of a <see cref="CadEntityAttribute"/>.
/// </summary>
[Label]
internal sealed class CadAttributeFactory
{
    /// <summary>
    /// Creates an attribute object with the specified value and name.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="value">The value.</param>
    /// <param name="name">The name.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, CadEntityValue value, string name)
    {
        CadObjectBase result = CreateEntity((int)attribute, value);
        result.SetName(name);
        return result;
    }

    /// <summary>
    /// Creates an attribute object with the specified value and name.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="value">The value.</param>
    /// <param name="name">The name.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, object value, string name)
    {
        CadObjectBase result = CreateEntity((int)attribute, value);
        result.SetName(name);
        return result;
    }

    /// <summary>
    /// Creates an attribute object with the specified data kind and name.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="kind">The data kind.</param>
    /// <param name="name">The name.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, AttributeDataKind kind, string name)
    {
        CadObjectBase result = CreateEntity((int)attribute);
        result.SetValue(kind);
        result.SetName(name);
        return result;
    }

    /// <summary>
    /// Creates an attribute object with the specified data kind.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="kind">The data kind.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, AttributeDataKind kind)
    {
        CadObjectBase result = CreateEntity(attribute);
        result.SetValue(kind);
        return result;
    }

    /// <summary>
    /// Creates an attribute object and adds it to the document under the specified name.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="document">The document.</param>
    /// <param name="name">The name.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, CadDocumentBase document, string name)
    {
        CadObjectBase result = CreateEntity(attribute);
        document.AddEntity(name, result);
        return result;
    }

    /// <summary>
    /// Creates an attribute object according to the group code of the attribute.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute)
    {
        CadDxfCode code = MapCodeToKind((int)attribute);
        return CreateEntity(attribute, code);
    }

    /// <summary>
    /// Creates an attribute object for the specified group code.
    /// </summary>
    /// <param name="code">The group code.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(int code)
    {
        return CreateEntity((CadEntityAttribute)code);
    }

    /// <summary>
    /// Creates an attribute object for the specified group code and sets its value.
    /// </summary>
    /// <param name="code">The group code.</param>
    /// <param name="value">The value.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(int code, CadEntityValue value)
    {
        CadObjectBase result = CreateEntity((CadEntityAttribute)code);
        result.SetValue((CadEntityAttribute)code, value);
        return result;
    }

    /// <summary>
    /// Creates an attribute object for the specified group code and sets its value.
    /// </summary>
    /// <param name="code">The group code.</param>
    /// <param name="value">The value.</param>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(int code, object value)
    {
        CadObjectBase result = CreateEntity((CadEntityAttribute)code);
        result.SetValue((CadEntityAttribute)code, value);
        return result;
    }

    /// <summary>
    /// Creates an attribute object of the specified kind.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="kind">The kind of the value.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">The kind is not supported.</exception>
    /// <returns>The created attribute object.</returns>
    public static CadObjectBase CreateEntity(CadEntityAttribute attribute, CadDxfCode kind)
    {
        switch (kind)
        {
                case CadDxfCode.Boolean:
                    return new CadBoolEntry(attribute);
                case CadDxfCode.Short:
                    return new CadShortEntry(attribute);
                case CadDxfCode.Int32:
                    return new CadInt32EntityProperty(attribute);
                case CadDxfCode.Int64:
                    return new CadInt64EntityProperty(attribute);
                case CadDxfCode.Double:
                    return new CadDoubleProperty(attribute);
                case CadDxfCode.String:
                    return new CadStringEntry(attribute);
                case CadDxfCode.Binary:
                    return new CadBinaryEntry(attribute);
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522673574), StringTable.GetString(1522673579));
        }
    }

    public static CadEntityKind MapCodeToGroup(int code)
    {
        if ((0 <= code && code <= 9) || (1000 <= code && code <= 1009))
        {
            return CadEntityKind.Text;
        }
        if (10 <= code && code <= 39)
        {
            return CadEntityKind.LineTypeElementRelatedValue;
        }
        if (40 <= code && code <= 59 || 110 <= code && code <= 139 || 210 <= code && code <= 239 || 460 <= code && code <= 469 || 1010 <= code && code <= 1059)
        {
            return CadEntityKind.DoubleValue;
        }
        if (60 <= code && code <= 79 || 170 <= code && code <= 179 || 270 <= code && code <= 289 || 370 <= code && code <= 389 || 400 <= code && code <= 409 || 1060 <= code && code <= 1070)
        {
            return CadEntityKind.ShortValue;
        }
        if (90 <= code && code <= 99 || 420 <= code && code <= 429 || 440 <= code && code <= 449 || code == 1071)
        {
            return CadEntityKind.LongValue;
        }
        if (code == 100 || code == 102)
        {
            return CadEntityKind.StringValue;
        }
        if (code == 105 || 320 <= code && code <= 329 || 390 <= code && code <= 399 || 480 <= code && code <= 481)
        {
            return CadEntityKind.BinaryChunkValue;
        }
        if (140 <= code && code <= 149)
        {
            return CadEntityKind.ScaleValue;
        }
        if (160 <= code && code <= 169)
        {
            return CadEntityKind.Int64Value;
        }
        if (290 <= code && code <= 299)
        {
            return CadEntityKind.Boolean;
        }
        if (300 <= code && code <= 309)
        {
            return CadEntityKind.UnknownString;
        }
        if (310 <= code && code <= 319)
        {
            return CadEntityKind.UnknownBinaryData;
        }
        if (330 <= code && code <= 369)
        {
            return CadEntityKind.ArbitraryReference;
        }
        if (410 <= code && code <= 419 || 430 <= code && code <= 439 || 470 <= code && code <= 479)
        {
            return CadEntityKind.LayoutName;
        }
        if (450 <= code && code <= 459)
        {
            return CadEntityKind.Long;
        }
        if (code == 999)
        {
            return CadEntityKind.CommentString;
        }
        return CadEntityKind.Unknown;
    }

    public static CadDxfCode MapGroupToKind(CadEntityKind kind)
    {
        switch (kind)
        {
                case CadEntityKind.Text:
                case CadEntityKind.StringValue:
                case CadEntityKind.BinaryChunkValue:
                case CadEntityKind.UnknownString:
                case CadEntityKind.LayoutName:
                case CadEntityKind.CommentString:
                case CadEntityKind.ArbitraryReference:
                    return CadDxfCode.String;
                case CadEntityKind.UnknownBinaryData:
                    return CadDxfCode.Binary;
                case CadEntityKind.Boolean:
                    return CadDxfCode.Boolean;
                case CadEntityKind.LineTypeElementRelatedValue:
                case CadEntityKind.DoubleValue:
                case CadEntityKind.ScaleValue:
                    return CadDxfCode.Double;
                case CadEntityKind.ShortValue:
                    return CadDxfCode.Short;
                case CadEntityKind.LongValue:
                case CadEntityKind.Long:
                    return CadDxfCode.Int32;
                case CadEntityKind.Int64Value:
                    return CadDxfCode.Int64;
                case CadEntityKind.Unknown:
                    return CadDxfCode.Unknown;
                default:
                    return CadDxfCode.Unknown;
        }
    }

    /// <summary>
    /// Gets the kind of the value stored under the specified group code.
    /// </summary>
    /// <param name="code">The group code.</param>
    /// <returns>The kind of the value.</returns>
    public static CadDxfCode MapCodeToKind(int code)
    {
        return MapGroupToKind(MapCodeToGroup(code));
    }
}
