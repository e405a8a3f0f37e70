using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using System;

/// <summary>
/// Represents a factory that is used to generate CAD parameters with a certain datatype.
/// </summary>
internal sealed class CadParameterFactory
{
    /// <summary>
    /// Creates the specified CAD parameter autodetecting its value type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <param name="codeValue">The value for the property <code>Value</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(CadEntityAttribute name, CadCodeValue codeValue)
    {
        return CreateParameter((int)name, codeValue);
    }

    /// <summary>
    /// Creates the specified CAD parameter autodetecting its value type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <param name="value">The value for the property <code>Value</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(CadEntityAttribute name, object value)
    {
        return CreateParameter((int)name, value);
    }
    /// <summary>
    /// Creates the specified CAD parameter with an undefined CAD data type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(CadEntityAttribute name)
    {
        // The value kind comes from the group code range, for example code 40 gives Double.
        CadIntegralParameterType parameterType = ToIntegralParameterType((int)name);
        return CreateParameter(name, parameterType);
    }

    /// <summary>
    /// Creates the specified CAD parameter with an undefined CAD data type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(int name)
    {
        return CreateParameter((CadEntityAttribute)name);
    }

    /// <summary>
    /// Creates the specified CAD parameter autodetecting its value type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <param name="codeValue">The value for the property <code>Value</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(int name, CadCodeValue codeValue)
    {
        CadParameter parameter = CreateParameter((CadEntityAttribute)name);
        // The parameter is initialized with the same code that chose its type; an unmapped code
        // throws in the type switch before Init runs.
        parameter.Init((CadEntityAttribute)name, codeValue);
        return parameter;
    }

    /// <summary>
    /// Creates the specified CAD parameter autodetecting its value type.
    /// </summary>
    /// <param name="name">The value for the property <code>Name</code>.</param>
    /// <param name="value">The value for the property <code>Value</code>.</param>
    /// <returns><see cref="CadParameter"/> object.</returns>
    public static CadParameter CreateParameter(int name, object value)
    {
        CadParameter parameter = CreateParameter((CadEntityAttribute)name);
        parameter.Init((CadEntityAttribute)name, value);
        return parameter;
    }

    /// <summary>
    /// Creates a new CAD parameter with a specified datatype.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="parameterType">Type of the parameter.</param>
    public static CadParameter CreateParameter(CadEntityAttribute name, CadIntegralParameterType parameterType)
    {
        switch (parameterType)
        {
            case CadIntegralParameterType.Boolean:
                return new CadBoolParameter(name);
            case CadIntegralParameterType.Binary:
                return new CadBinaryParameter(name);
            case CadIntegralParameterType.Double:
                return new CadDoubleParameter(name);
            case CadIntegralParameterType.Integer:
                return new CadIntParameter(name);
            case CadIntegralParameterType.Long:
                return new CadLongParameter(name);
            case CadIntegralParameterType.Short:
                return new CadShortParameter(name);
            case CadIntegralParameterType.String:
                return new CadStringParameter(name);
            default:
                // Unknown, and any other kind without a case, lands here, so codes outside the
                // mapped ranges cannot create a parameter.
                throw new ArgumentOutOfRangeException(nameof(parameterType), @"Unsupported cad parameter");
        }
    }
    /// <summary>
    /// Gets the type of the CAD group code.
    /// </summary>
    /// <param name="groupCode">The group code.</param>
    public static CadGroupCodeTypes GetGroupCodeType(int groupCode)
    {
        // The ranges are disjoint, so the order of the checks does not change the result. Codes 0
        // to 9 and 1000 to 1009 are both treated as strings.
        if (0 <= groupCode && groupCode <= 9)
            return CadGroupCodeTypes.StringEx;
        if (1000 <= groupCode && groupCode <= 1009)
            return CadGroupCodeTypes.StringEx;

        // Codes 10 to 39 are point coordinates, each stored as one double.
        if (10 <= groupCode && groupCode <= 39)
            return CadGroupCodeTypes.DoublePrecision3DPoint;

        if ((40 <= groupCode && groupCode <= 59) ||
            (110 <= groupCode && groupCode <= 139) ||
            (210 <= groupCode && groupCode <= 239) ||
            (460 <= groupCode && groupCode <= 469) ||
            (1010 <= groupCode && groupCode <= 1059))
            return CadGroupCodeTypes.DoublePrecisionFloat;

        // Code 1070 falls in the Int16 range, while 1071 is mapped separately to Int32.
        if ((60 <= groupCode && groupCode <= 79) ||
            (170 <= groupCode && groupCode <= 179) ||
            (270 <= groupCode && groupCode <= 289) ||
            (370 <= groupCode && groupCode <= 389) ||
            (400 <= groupCode && groupCode <= 409) ||
            (1060 <= groupCode && groupCode <= 1070))
            return CadGroupCodeTypes.Int16;

        if ((90 <= groupCode && groupCode <= 99) ||
            (420 <= groupCode && groupCode <= 429) ||
            (440 <= groupCode && groupCode <= 449) ||
            (groupCode == 1071))
            return CadGroupCodeTypes.Int32;

        // Only 100 and 102 are mapped here; 101 and 103 to 104 fall through to Unknown.
        if (groupCode == 100 || groupCode == 102)
            return CadGroupCodeTypes.String255;

        // Handles are kept as hex strings; for example 330 to 369 map to a separate ID kind, and
        // both become string parameters.
        if (groupCode == 105 ||
            (320 <= groupCode && groupCode <= 329) ||
            (390 <= groupCode && groupCode <= 399) ||
            (480 <= groupCode && groupCode <= 481))
            return CadGroupCodeTypes.StringHexHandle;

        if (140 <= groupCode && groupCode <= 149)
            return CadGroupCodeTypes.DoublePrecisionScalarFloat;

        if (160 <= groupCode && groupCode <= 169)
            return CadGroupCodeTypes.Int64;

        if (290 <= groupCode && groupCode <= 299)
            return CadGroupCodeTypes.BooleanFlag;

        if (300 <= groupCode && groupCode <= 309)
            return CadGroupCodeTypes.ArbitraryText;

        if (310 <= groupCode && groupCode <= 319)
            return CadGroupCodeTypes.StringHexBinaryChunk;

        if (330 <= groupCode && groupCode <= 369)
            return CadGroupCodeTypes.StringHexIds;

        if ((410 <= groupCode && groupCode <= 419) ||
            (430 <= groupCode && groupCode <= 439) ||
            (470 <= groupCode && groupCode <= 479))
            return CadGroupCodeTypes.String;

        if (450 <= groupCode && groupCode <= 459)
            return CadGroupCodeTypes.Long;

        if (groupCode == 999)
            return CadGroupCodeTypes.Comment;

        // Unlisted codes such as 80 to 89, 150 to 159 or negative values return Unknown.
        return CadGroupCodeTypes.Unknown;
    }

    /// <summary>
    /// Gets the type of the CAD parameter integral type by group code type.
    /// </summary>
    /// <param name="groupCodeType">Type of the group code.</param>
    public static CadIntegralParameterType ToIntegralParameterType(CadGroupCodeTypes groupCodeType)
    {
        switch (groupCodeType)
        {
            case CadGroupCodeTypes.StringEx:
            case CadGroupCodeTypes.String255:
            case CadGroupCodeTypes.StringHexHandle:
            case CadGroupCodeTypes.ArbitraryText:
            case CadGroupCodeTypes.String:
            case CadGroupCodeTypes.Comment:
            case CadGroupCodeTypes.StringHexIds:
                return CadIntegralParameterType.String;

            case CadGroupCodeTypes.StringHexBinaryChunk:
                return CadIntegralParameterType.Binary;

            case CadGroupCodeTypes.BooleanFlag:
                return CadIntegralParameterType.Boolean;

            case CadGroupCodeTypes.DoublePrecision3DPoint:
            case CadGroupCodeTypes.DoublePrecisionFloat:
            case CadGroupCodeTypes.DoublePrecisionScalarFloat:
                return CadIntegralParameterType.Double;

            case CadGroupCodeTypes.Int16:
                return CadIntegralParameterType.Short;

            case CadGroupCodeTypes.Int32:
            // The Long group code kind maps to a 32-bit integer parameter, not to the 64-bit one.
            case CadGroupCodeTypes.Long:
                return CadIntegralParameterType.Integer;

            // Only codes 160 to 169 produce a 64-bit parameter.
            case CadGroupCodeTypes.Int64:
                return CadIntegralParameterType.Long;

            case CadGroupCodeTypes.Unknown:
                return CadIntegralParameterType.Unknown;
            default:
                return CadIntegralParameterType.Unknown;
        }
    }

    /// <summary>
    /// Gets the type of the CAD parameter integral by group code.
    /// </summary>
    /// <param name="groupCode">The group code.</param>
    /// <returns>Type of CAD parameter integral</returns>
    public static CadIntegralParameterType ToIntegralParameterType(int groupCode)
    {
        return ToIntegralParameterType(GetGroupCodeType(groupCode));
    }
}
