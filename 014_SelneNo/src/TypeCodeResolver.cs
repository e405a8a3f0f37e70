/*
 * Maps CLR types to TypeCodeKind categories and converts values between types for a given culture.
 * GetDbType looks types up in TypeCodeMap and reduces enums and nullable enums to their underlying
 * integer kind; IsIntegerValue builds on it. ConvertTo is the lenient entry point: it tries
 * TryConvertCore, which walks an ordered chain of special cases, the IConvertible path,
 * TypeDescriptor converters and DBNull handling, and on failure falls back to CastValue and its
 * per-type-pair converters. ConvertValue runs the same chain but turns each failure result into an
 * exception. The remaining methods parse integers, decimals, hex digits, GUIDs and versions from
 * strings or character ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

internal static partial class TypeCodeResolver
{
    /// <summary>
    /// Overload that throws away whether the type was an enum.
    /// </summary>
    public static TypeCodeKind GetDbType(Type type)
    {
        bool isEnum;
        return GetDbType(type, out isEnum);
    }

    /// <summary>
    /// Resolution order is an exact match in TypeCodeMap, then an enum, then a nullable enum, and
    /// otherwise Object. For an enum whose underlying type is int the result is Int32 with isEnum
    /// true. For that enum's nullable form the type is rebuilt as int?, and the result is
    /// Int32Nullable.
    /// </summary>
    public static TypeCodeKind GetDbType(Type type, out bool isEnum)
    {
        TypeCodeKind kind;
        bool found = TypeCodeMap.TryGetValue(type, out kind);
        TypeCodeKind result;
        if (found)
        {
            isEnum = false;
            result = kind;
        }
        else
        {
            bool typeIsEnum = ReflectionHelpers2.IsEnumType(type);
            if (typeIsEnum)
            {
                isEnum = true;
                // For C# enums the underlying type is an integral type that is a key of the map,
                // so this recursion ends after one step; the single-argument overload drops the
                // inner isEnum.
                result = GetDbType(Enum.GetUnderlyingType(type));
            }
            else
            {
                bool isNullable = TypeHelper.IsNullableType(type);
                if (isNullable)
                {
                    Type underlyingType = Nullable.GetUnderlyingType(type);
                    bool underlyingIsEnum = ReflectionHelpers2.IsEnumType(underlyingType);
                    if (underlyingIsEnum)
                    {
                        // Rebuilding Nullable<underlying> keeps the nullable distinction, so the
                        // lookup returns a Nullable kind and not the plain one.
                        Type nullableType = typeof(Nullable<>).MakeGenericType(new Type[]
                        {
                        Enum.GetUnderlyingType(underlyingType)
                        });
                        isEnum = true;
                        return GetDbType(nullableType);
                    }
                }
                // A type that none of the checks above matched reports Object with isEnum false.
                isEnum = false;
                result = TypeCodeKind.Object;
            }
        }
        return result;
    }

    /// <summary>
    /// Indexes TypeCodeTable by the numeric TypeCode: an int reports TypeCode.Int32, which is 9,
    /// and gets the int entry. A null value throws NullReferenceException.
    /// </summary>
    public static TypeBinding GetTypeEntry(IConvertible value)
    {
        return TypeCodeTable[(int)value.GetTypeCode()];
    }

    /// <summary>
    /// True when the type is IConvertible or implements it. Primitives, string, DateTime, enums and
    /// DBNull qualify; Guid, TimeSpan and byte[] do not.
    /// </summary>
    public static bool IsConvertible(Type type)
    {
        return typeof(IConvertible).IsAssignableFrom(type);
    }

    /// <summary>
    /// TimeSpan.Parse uses the current culture and throws FormatException or OverflowException on
    /// bad text; when called through TryConvert, that becomes a false result.
    /// </summary>
    public static TimeSpan ParseTimeSpan(string text)
    {
        return TimeSpan.Parse(text);
    }

    /// <summary>
    /// Strict entry point: it runs the same chain as ConvertTo but has no CastValue fallback. A
    /// null value throws ArgumentNullException from TryConvertCore, and exceptions raised by the
    /// conversions themselves propagate unchanged.
    /// </summary>
    public static object ConvertValue(object value, CultureInfo culture, Type targetType)
    {
        object result;
        switch (TryConvertCore(value, culture, targetType, out result))
        {
            case ConversionResult.Ok:
                return result;
            // DBNull was sent to a type that rejects null.
            case ConversionResult.AssignFromNullValue:
                throw new Exception(StringHelper.Format(StringTable.GetString(1523572769), CultureInfo.InvariantCulture,
                    value.GetType(),
                    targetType));
            // The target is an interface, an open generic or an abstract type.
            case ConversionResult.NotSupported:
                throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523572991), CultureInfo.InvariantCulture,
                    targetType), StringTable.GetString(1523572920));
            case ConversionResult.FailedConvert:
                throw new InvalidOperationException(StringHelper.Format(StringTable.GetString(1523572909), CultureInfo.InvariantCulture,
                    value.GetType(),
                    targetType));
            // Covers any ConversionResult value not listed above.
            default:
                throw new InvalidOperationException(StringTable.GetString(1523572874));
        }
    }

    /// <summary>
    /// Wrapper used by ConvertTo. Any exception, including the ArgumentNullException for a null
    /// value and parse failures, becomes false with converted set to null, as does any result other
    /// than Ok.
    /// </summary>
    private static bool TryConvert(object value, CultureInfo culture, Type targetType, out object converted)
    {
        bool result;
        try
        {
            result = (TryConvertCore(value, culture, targetType, out converted) == ConversionResult.Ok);
        }
        catch
        {
            converted = null;
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Tries, in order: identity when the runtime type already equals the target, the IConvertible
    /// path, the byte-array and Guid pairs, string parsing into a fixed set of types, the source
    /// type's TypeConverter, the target type's TypeConverter, DBNull, and finally a classification
    /// of the failure. Only the Version case and the last two stages return a result other than Ok;
    /// other failures surface as exceptions from the library calls.
    /// </summary>
    private static ConversionResult TryConvertCore(object value, CultureInfo culture, Type targetType, out object converted)
    {
        bool isNull = value == null;
        if (isNull)
        {
            throw new ArgumentNullException(StringTable.GetString(1523573590));
        }
        // Nullable<T> targets are reduced to T, so converting a boxed 5 to int? takes the identity
        // path and returns the same boxed int.
        bool isNullable = TypeHelper.IsNullableType(targetType);
        if (isNullable)
        {
            targetType = Nullable.GetUnderlyingType(targetType);
        }
        Type sourceType = value.GetType();
        bool isSameType = targetType == sourceType;
        ConversionResult result;
        if (isSameType)
        {
            converted = value;
            result = ConversionResult.Ok;
        }
        else
        {
            // Tests the runtime type of value, so boxed enums and strings count.
            // Convert.ChangeType then applies culture to number and date formats: "1,5" converted
            // to double under a culture that uses a comma as decimal separator gives 1.5.
            bool bothConvertible = IsConvertible(value.GetType()) && IsConvertible(targetType);
            if (bothConvertible)
            {
                bool targetIsEnum = ReflectionHelpers2.IsEnumType(targetType);
                if (targetIsEnum)
                {
                    // Enum targets are handled before ChangeType. Strings are parsed by member
                    // name, ignoring case, and integer values map through Enum.ToObject even when
                    // no member has that number.
                    bool isString = value is string;
                    if (isString)
                    {
                        converted = Enum.Parse(targetType, value.ToString(), true);
                        return ConversionResult.Ok;
                    }
                    // Other IConvertible values, such as a double, fall through to
                    // Convert.ChangeType with the enum type as target.
                    bool isInteger = IsIntegerValue(value);
                    if (isInteger)
                    {
                        converted = Enum.ToObject(targetType, value);
                        return ConversionResult.Ok;
                    }
                }
                converted = Convert.ChangeType(value, targetType, culture);
                result = ConversionResult.Ok;
            }
            else
            {
                // Reached only when the source or the target is not IConvertible, as with Guid,
                // byte[], Uri, TimeSpan and Version. new Guid(byte[]) requires exactly 16 bytes.
                byte[] bytes = value as byte[];
                bool isGuidBytes = bytes != null && targetType == typeof(Guid);
                if (isGuidBytes)
                {
                    converted = new Guid(bytes);
                    result = ConversionResult.Ok;
                }
                else
                {
                    // A Guid converts directly only to byte[]; for other targets it goes on to the
                    // TypeConverter stages.
                    bool isGuid = value is Guid;
                    if (isGuid)
                    {
                        Guid guid = (Guid)value;
                        bool toBytes = targetType == typeof(byte[]);
                        if (toBytes)
                        {
                            converted = guid.ToByteArray();
                            return ConversionResult.Ok;
                        }
                    }
                    // Strings bound for targets without IConvertible are parsed here. Each branch
                    // throws on bad input except the Version branch, which reports FailedConvert.
                    string text = value as string;
                    bool isText = text != null;
                    if (isText)
                    {
                        bool toGuid = targetType == typeof(Guid);
                        if (toGuid)
                        {
                            converted = new Guid(text);
                            return ConversionResult.Ok;
                        }
                        bool toUri = targetType == typeof(Uri);
                        if (toUri)
                        {
                            // RelativeOrAbsolute lets strings such as "images/a.png" become
                            // relative Uri instances instead of throwing.
                            converted = new Uri(text, UriKind.RelativeOrAbsolute);
                            return ConversionResult.Ok;
                        }
                        bool toTimeSpan = targetType == typeof(TimeSpan);
                        if (toTimeSpan)
                        {
                            converted = ParseTimeSpan(text);
                            return ConversionResult.Ok;
                        }
                        bool toByteArray = targetType == typeof(byte[]);
                        if (toByteArray)
                        {
                            // The text must be Base64; Convert.FromBase64String throws
                            // FormatException otherwise.
                            converted = Convert.FromBase64String(text);
                            return ConversionResult.Ok;
                        }
                        bool toVersion = targetType == typeof(Version);
                        if (toVersion)
                        {
                            Version version;
                            bool parsed = TryParseVersion(text, out version);
                            if (parsed)
                            {
                                converted = version;
                                return ConversionResult.Ok;
                            }
                            converted = null;
                            return ConversionResult.FailedConvert;
                        }
                        else
                        {
                            // True for Type and for types derived from it. The true argument makes
                            // Type.GetType throw on an unknown name instead of returning null.
                            bool toType = typeof(Type).IsAssignableFrom(targetType);
                            if (toType)
                            {
                                converted = Type.GetType(text, true);
                                return ConversionResult.Ok;
                            }
                        }
                    }
                    // The source-side converter is asked first. TypeDescriptor.GetConverter
                    // returns a plain TypeConverter when none is registered, and that converter
                    // still reports CanConvertTo true for a string target.
                    TypeConverter converter = TypeDescriptor.GetConverter(sourceType);
                    bool canConvertTo = converter != null && converter.CanConvertTo(targetType);
                    if (canConvertTo)
                    {
                        converted = converter.ConvertTo(null, culture, value, targetType);
                        result = ConversionResult.Ok;
                    }
                    else
                    {
                        // The target-side converter is asked second, for example for a string
                        // going to a type outside the special cases above whose TypeConverter
                        // accepts strings.
                        TypeConverter targetConverter = TypeDescriptor.GetConverter(targetType);
                        bool canConvertFrom = targetConverter != null && targetConverter.CanConvertFrom(sourceType);
                        if (canConvertFrom)
                        {
                            converted = targetConverter.ConvertFrom(null, culture, value);
                            result = ConversionResult.Ok;
                        }
                        else
                        {
                            // DBNull itself implements IConvertible, so this branch is reached
                            // only for targets that do not, such as Guid or byte[].
                            bool isDbNull = value == DBNull.Value;
                            if (isDbNull)
                            {
                                bool allowsNull = TypeHelper.AllowsNull(targetType);
                                if (allowsNull)
                                {
                                    // CastValue returns null here, so converted ends up null.
                                    converted = CastValue(null, sourceType, targetType);
                                    result = ConversionResult.Ok;
                                }
                                else
                                {
                                    converted = null;
                                    result = ConversionResult.AssignFromNullValue;
                                }
                            }
                            else
                            {
                                // Types that cannot be instantiated get NotSupported, which
                                // ConvertValue reports with its own exception; every other dead
                                // end is FailedConvert.
                                bool notSupported = ReflectionHelpers2.IsInterfaceType(targetType) || ReflectionHelpers2.IsOpenGenericDefinition(targetType) || ReflectionHelpers2.IsAbstractType(targetType);
                                if (notSupported)
                                {
                                    converted = null;
                                    result = ConversionResult.NotSupported;
                                }
                                else
                                {
                                    converted = null;
                                    result = ConversionResult.FailedConvert;
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Lenient conversion. An object target returns value unchanged, and null returns null when the
    /// target allows it. Otherwise a failed TryConvert falls back to CastValue, which can still
    /// succeed by plain assignment or a cached converter. A null value sent to a type that rejects
    /// null ends with CastValue's ArgumentException, because TryConvert turns the
    /// ArgumentNullException into false.
    /// </summary>
    public static object ConvertTo(object value, CultureInfo culture, Type targetType)
    {
        bool isObjectTarget = targetType == typeof(object);
        object result;
        if (isObjectTarget)
        {
            result = value;
        }
        else
        {
            bool isNullResult = value == null && TypeHelper.AllowsNull(targetType);
            if (isNullResult)
            {
                result = null;
            }
            else
            {
                object converted;
                bool isConverted = TryConvert(value, culture, targetType, out converted);
                if (isConverted)
                {
                    result = converted;
                }
                else
                {
                    result = CastValue(value, TypeHelper.GetObjectType(value), targetType);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Last resort. It returns value unchanged when its runtime type is assignable to the target;
    /// otherwise it applies the converter for the (runtime type, target) pair. A null value passes
    /// only if the target allows null. Every other case throws ArgumentException naming sourceType,
    /// or naming a fixed StringTable text when sourceType is null.
    /// </summary>
    private static object CastValue(object value, Type sourceType, Type targetType)
    {
        bool hasValue = value != null;
        if (hasValue)
        {
            Type valueType = value.GetType();
            bool isAssignable = targetType.IsAssignableFrom(valueType);
            if (isAssignable)
            {
                return value;
            }
            // Gets the delegate for this pair from ConverterCache, which produces it through
            // CreateConverter; a null delegate falls through to the exception below.
            EntryConverterFunc<object, object> converter = ConverterCache.Get(new ValuePair2<Type, Type>(valueType, targetType));
            bool hasConverter = converter != null;
            if (hasConverter)
            {
                return converter(value);
            }
        }
        else
        {
            bool allowsNull = TypeHelper.AllowsNull(targetType);
            if (allowsNull)
            {
                return null;
            }
        }
        throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523573595), CultureInfo.InvariantCulture,
            (sourceType != null ? sourceType.ToString() : null) ?? StringTable.GetString(1523573546),
            targetType));
    }

    /// <summary>
    /// new Version needs two to four dot-separated non-negative numbers, such as "1.2.3"; anything
    /// else throws, and the catch turns that into false with version null.
    /// </summary>
    public static bool TryParseVersion(string text, [NotNullWhen(true)] out Version version)
    {
        bool result;
        try
        {
            version = new Version(text);
            result = true;
        }
        catch
        {
            version = null;
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Classifies by runtime type through GetDbType, so boxed enums report their underlying integer
    /// kind and count as integers, while char, bool and floating-point types do not. A null value
    /// throws NullReferenceException.
    /// </summary>
    public static bool IsIntegerValue(object value)
    {
        TypeCodeKind kind = GetDbType(value.GetType());
        bool result;
        switch (kind)
        {
            case TypeCodeKind.SByte:
            case TypeCodeKind.Int16:
            case TypeCodeKind.UInt16:
            case TypeCodeKind.Int32:
            case TypeCodeKind.Byte:
            case TypeCodeKind.UInt32:
            case TypeCodeKind.Int64:
            case TypeCodeKind.UInt64:
                result = true;
                return result;
            default:
                result = false;
                return result;
        }
    }

    /// <summary>
    /// Parses chars[start..start+length) as an optional '-' (code 45) followed by decimal digits;
    /// there is no '+', whitespace or separator. Digits build up as a negative number so that
    /// int.MinValue, whose magnitude exceeds int.MaxValue, can be represented, and the sign flips
    /// at the end for positive input. Error takes precedence over Overflow: a bad character reports
    /// Error even when the string is also too long.
    /// </summary>
    public static ParseResult ParseInt32(char[] chars, int start, int length, out int value)
    {
        value = 0;
        bool isEmpty = length == 0;
        ParseResult result;
        if (isEmpty)
        {
            result = ParseResult.Error;
        }
        else
        {
            bool isNegative = chars[start] == 45;
            if (isNegative)
            {
                bool signOnly = length == 1;
                if (signOnly)
                {
                    return ParseResult.Error;
                }
                start++;
                length--;
            }
            int end = start + length;
            // Early overflow test: more than 10 digits, or 10 digits starting above '2', cannot
            // fit. The count includes leading zeros, so "00000000001" reports Overflow.
            bool tooLong = length > 10 || (length == 10 && chars[start] - 48 > 2);
            if (tooLong)
            {
                // Scans the rest for non-digits so that a malformed long string reports Error and
                // not Overflow.
                for (int i = start; i < end; i++)
                {
                    int digit = (int)(chars[i] - 48);
                    bool notDigit = digit < 0 || digit > 9;
                    if (notDigit)
                    {
                        return ParseResult.Error;
                    }
                }
                return ParseResult.Overflow;
            }
            for (int j = start; j < end; j++)
            {
                int digit = (int)(chars[j] - 48);
                bool notDigit = digit < 0 || digit > 9;
                if (notDigit)
                {
                    return ParseResult.Error;
                }
                // Overflow shows up as wrapping. For "2999999999" the value after nine digits is
                // -299999999, and 10 * value - 9 wraps to 1294967297, which is greater than the
                // previous value.
                int next = 10 * value - digit;
                bool overflowed = next > value;
                if (overflowed)
                {
                    // Keeps checking the remaining characters so that Error still wins over
                    // Overflow.
                    j++;
                    while (j < end)
                    {
                        digit = (int)(chars[j] - 48);
                        bool restNotDigit = digit < 0 || digit > 9;
                        if (restNotDigit)
                        {
                            return ParseResult.Error;
                        }
                        j++;
                    }
                    return ParseResult.Overflow;
                }
                value = next;
            }
            bool isPositive = !isNegative;
            if (isPositive)
            {
                // "2147483648" builds up to int.MinValue, which has no positive counterpart, so it
                // is Overflow; "-2147483648" skips this check and returns Ok.
                bool isMinValue = value == -2147483648;
                if (isMinValue)
                {
                    return ParseResult.Overflow;
                }
                value = -value;
            }
            result = ParseResult.Ok;
        }
        return result;
    }

    /// <summary>
    /// Same algorithm as ParseInt32, on long: optional '-', digits built up as a negative number,
    /// and Error before Overflow.
    /// </summary>
    public static ParseResult ParseInt64(char[] chars, int start, int length, out long value)
    {
        value = 0L;
        bool isEmpty = length == 0;
        ParseResult result;
        if (isEmpty)
        {
            result = ParseResult.Error;
        }
        else
        {
            bool isNegative = chars[start] == 45;
            if (isNegative)
            {
                bool signOnly = length == 1;
                if (signOnly)
                {
                    return ParseResult.Error;
                }
                start++;
                length--;
            }
            int end = start + length;
            // Unlike ParseInt32, there is no leading-digit test at 19 digits. A 19-digit value
            // above long.MaxValue is caught by the wrap check: "9999999999999999999" turns
            // positive on its last digit.
            bool tooLong = length > 19;
            if (tooLong)
            {
                for (int i = start; i < end; i++)
                {
                    int digit = (int)(chars[i] - 48);
                    bool notDigit = digit < 0 || digit > 9;
                    if (notDigit)
                    {
                        return ParseResult.Error;
                    }
                }
                return ParseResult.Overflow;
            }
            for (int j = start; j < end; j++)
            {
                int digit = (int)(chars[j] - 48);
                bool notDigit = digit < 0 || digit > 9;
                if (notDigit)
                {
                    return ParseResult.Error;
                }
                long next = 10L * value - (long)digit;
                bool overflowed = next > value;
                if (overflowed)
                {
                    j++;
                    while (j < end)
                    {
                        digit = (int)(chars[j] - 48);
                        bool restNotDigit = digit < 0 || digit > 9;
                        if (restNotDigit)
                        {
                            return ParseResult.Error;
                        }
                        j++;
                    }
                    return ParseResult.Overflow;
                }
                value = next;
            }
            bool isPositive = !isNegative;
            if (isPositive)
            {
                // "9223372036854775808" reaches long.MinValue and overflows as a positive number;
                // with a leading '-' it returns Ok.
                bool isMinValue = value == -9223372036854775808L;
                if (isMinValue)
                {
                    return ParseResult.Overflow;
                }
                value = -value;
            }
            result = ParseResult.Ok;
        }
        return result;
    }

    /// <summary>
    /// Parses an optional '-', digits with at most one '.', and an optional 'e' or 'E' exponent
    /// with an optional sign. Up to 29 significant digits are kept: the first 19 in highDigits and
    /// the rest in lowDigits. Later digits are dropped but counted so the exponent stays right, and
    /// the first dropped digit drives rounding. The result is the kept digits scaled by ten to the
    /// power of the net exponent.
    /// </summary>
    public static ParseResult ParseDecimal(char[] chars, int start, int length, out decimal value)
    {
        value = 0m;
        if (length == 0)
        {
            return ParseResult.Error;
        }
        bool isNegative = chars[start] == '-';
        if (isNegative)
        {
            if (length == 1)
            {
                return ParseResult.Error;
            }
            start++;
            length--;
        }
        int index = start;
        int end = start + length;
        int fractionStart = end;
        int fractionEnd = end;
        int exponent = 0;
        ulong highDigits = 0UL;
        ulong lowDigits = 0UL;
        int digitCount = 0;
        int droppedDigitCount = 0;
        char? firstDroppedDigit = null;
        bool? lastDigitOverflows = null;
        for (; index < end; index++)
        {
            char current = chars[index];
            if (current != '.' && current != 'E' && current != 'e')
            {
                if (current < '0' || current > '9')
                {
                    return ParseResult.Error;
                }
                // A leading zero must be followed by '.', 'e', 'E' or the end of input, so "0" and
                // "0.5" are accepted but "05" is Error. When a '.' or an exponent follows, the
                // zero is skipped and that character is handled in this same iteration.
                if (index == start && current == '0')
                {
                    index++;
                    if (index != end)
                    {
                        current = chars[index];
                        if (current != '.' && current != 'e' && current != 'E')
                        {
                            return ParseResult.Error;
                        }
                    }
                }
            }
            // '.' may not be first, last or repeated; fractionStart marks the first fraction
            // digit.
            if (current == '.')
            {
                if (index == start)
                {
                    return ParseResult.Error;
                }
                if (index + 1 == end)
                {
                    return ParseResult.Error;
                }
                if (fractionStart != end)
                {
                    return ParseResult.Error;
                }
                fractionStart = index + 1;
                continue;
            }
            // The exponent consumes the rest of the input in this iteration, so it must come last.
            // An 'e' at the start, right after '.', or with nothing after it is Error.
            if (current == 'E' || current == 'e')
            {
                if (index == start)
                {
                    return ParseResult.Error;
                }
                if (index == fractionStart)
                {
                    return ParseResult.Error;
                }
                index++;
                if (index == end)
                {
                    return ParseResult.Error;
                }
                // An open fraction ends at the 'e', so fractionEnd - fractionStart counts only
                // fraction digits.
                if (fractionStart < end)
                {
                    fractionEnd = index - 1;
                }
                current = chars[index];
                bool negativeExponent = false;
                if (current == '+')
                {
                    index++;
                }
                else if (current == '-')
                {
                    negativeExponent = true;
                    index++;
                }
                while (index < end)
                {
                    current = chars[index];
                    if (current < '0' || current > '9')
                    {
                        return ParseResult.Error;
                    }
                    // A digit is applied only when it makes the exponent larger, so a product that
                    // wraps negative is dropped instead of flipping the sign.
                    int next = 10 * exponent + (current - '0');
                    if (exponent < next)
                    {
                        exponent = next;
                    }
                    index++;
                }
                if (negativeExponent)
                {
                    exponent = -exponent;
                }
                continue;
            }
            // Digits beyond the 29th, and a 29th that would push the mantissa past the bound
            // checked below, fall through to the dropped-digit count.
            if (digitCount < 29)
            {
                bool digitOverflows = false;
                if (digitCount == 28)
                {
                    if (!lastDigitOverflows.HasValue)
                    {
                        // Compares the 28 kept digits, split as 19 high and 9 low, plus the new
                        // digit against the bound given by these two constants and the digit 5.
                        // The answer is cached because, when it reports overflow, digitCount stays
                        // 28 and each later digit repeats this test.
                        lastDigitOverflows = highDigits > 7922816251426433759UL || highDigits == 7922816251426433759UL && (lowDigits > 354395033UL || lowDigits == 354395033UL && current > '5');
                    }
                    digitOverflows = lastDigitOverflows.Value;
                }
                if (!digitOverflows)
                {
                    // A ulong holds any 19-digit number, so digits from the 20th on go into
                    // lowDigits, which receives at most 10.
                    if (digitCount < 19)
                    {
                        highDigits = highDigits * 10UL + (ulong)(current - '0');
                    }
                    else
                    {
                        lowDigits = lowDigits * 10UL + (ulong)(current - '0');
                    }
                    digitCount++;
                    continue;
                }
            }
            // Each dropped digit, integer or fraction, adds one to the exponent; only the first
            // one is remembered, for rounding.
            if (!firstDroppedDigit.HasValue)
            {
                firstDroppedDigit = current;
            }
            droppedDigitCount++;
        }
        // Net exponent = written exponent + dropped digits - fraction digits. For "1.25e1" the
        // kept digits are 125 and the fraction has 2 digits, so the exponent is 1 - 2 = -1 and the
        // result is 12.5.
        exponent += droppedDigitCount;
        exponent -= fractionEnd - fractionStart;
        if (digitCount <= 19)
        {
            value = highDigits;
        }
        else
        {
            // new decimal(1, 0, 0, false, s) is ten to the power -s, so dividing by it multiplies
            // by ten to the power s; with 21 digits this gives highDigits * 100 + lowDigits.
            value = highDigits / new decimal(1, 0, 0, false, (byte)(digitCount - 19)) + lowDigits;
        }
        // With a positive exponent, the total digit count may not exceed 29. At exactly 29, the
        // last factor of ten is applied separately after a comparison with the bound constant, so
        // a value that the final multiply would take out of range is reported as Overflow.
        // Rounding by the dropped digit is not applied on this path.
        if (exponent > 0)
        {
            digitCount += exponent;
            if (digitCount > 29)
            {
                return ParseResult.Overflow;
            }
            if (digitCount == 29)
            {
                if (exponent > 1)
                {
                    value /= new decimal(1, 0, 0, false, (byte)(exponent - 1));
                    if (value > new decimal(-1717986919, -1717986919, 429496729, false, 0))
                    {
                        return ParseResult.Overflow;
                    }
                }
                else if (value == new decimal(-1717986919, -1717986919, 429496729, false, 0) && firstDroppedDigit.HasValue && firstDroppedDigit.Value > '5')
                {
                    return ParseResult.Overflow;
                }
                value *= 10m;
            }
            else
            {
                value /= new decimal(1, 0, 0, false, (byte)exponent);
            }
        }
        else
        {
            // With a non-positive exponent, the mantissa is rounded half up by adding one when the
            // first dropped digit is 5 or more, then shifted right by -exponent places.
            if (firstDroppedDigit.HasValue && firstDroppedDigit.Value >= '5' && exponent >= -28)
            {
                value += 1m;
            }
            if (exponent < 0)
            {
                // The value is too small to represent: with one kept digit and exponent -29, 1 -
                // 29 + 28 = 0, so the result is 0 and Ok, not an error.
                if (digitCount + exponent + 28 <= 0)
                {
                    value = 0m;
                    return ParseResult.Ok;
                }
                // The scale argument of the decimal constructor is limited to 0..28, so larger
                // shifts first divide by the constant below and then apply the remaining -exponent
                // - 28 places.
                if (exponent >= -28)
                {
                    value *= new decimal(1, 0, 0, false, (byte)(-exponent));
                }
                else
                {
                    value /= new decimal(268435456, 1042612833, 542101086, false, 0);
                    value *= new decimal(1, 0, 0, false, (byte)(-exponent - 28));
                }
            }
        }
        // Negation comes last, so the magnitude rules above apply to negative input as well.
        if (isNegative)
        {
            value = -value;
        }
        return ParseResult.Ok;
    }

    /// <summary>
    /// Null text throws. Otherwise the text must match the StringTable pattern before new Guid
    /// parses it, and new Guid can still throw FormatException for matched text it does not accept.
    /// The Regex is built anew on every call.
    /// </summary>
    public static bool TryParseGuid(string text, out Guid guid)
    {
        bool isNull = text == null;
        if (isNull)
        {
            throw new ArgumentNullException(StringTable.GetString(1523573529));
        }
        Regex regex = new Regex(StringTable.GetString(1523573506));
        bool isMatch = regex.Match(text).Success;
        bool result;
        if (isMatch)
        {
            guid = new Guid(text);
            result = true;
        }
        else
        {
            guid = Guid.Empty;
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Reads chars[start..end) as hexadecimal, most significant digit first: each digit is shifted
    /// left by 4 times its distance from the end, so "1F" gives (1 &lt;&lt; 4) + 15 = 31. '7' and
    /// 'W' sit 10 below 'A' and 'a', which maps the letters to 10..15. Any other character resets
    /// value to 0 and returns false; an empty range returns true with 0.
    /// </summary>
    public static bool TryParseHex(char[] chars, int start, int end, out int value)
    {
        value = 0;
        for (int i = start; i < end; i++)
        {
            char current = chars[i];
            int digit;
            bool isDecimalDigit = current <= '9' && current >= '0';
            if (isDecimalDigit)
            {
                digit = (int)(current - '0');
            }
            else
            {
                bool isUpperHex = current <= 'F' && current >= 'A';
                if (isUpperHex)
                {
                    digit = (int)(current - '7');
                }
                else
                {
                    bool isLowerHex = current <= 'f' && current >= 'a';
                    if (!isLowerHex)
                    {
                        value = 0;
                        return false;
                    }
                    digit = (int)(current - 'W');
                }
            }
            value = value + (digit << (end - 1 - i) * 4);
        }
        return true;
    }

    /// <summary>
    /// Keys are exact types, in both plain and Nullable forms. Enums are not listed; GetDbType
    /// resolves them through their underlying type.
    /// </summary>
    private static readonly Dictionary<Type, TypeCodeKind> TypeCodeMap = new Dictionary<Type, TypeCodeKind>
    {
        {
            typeof(char),
            TypeCodeKind.Char
        },
        {
            typeof(char?),
            TypeCodeKind.CharNullable
        },
        {
            typeof(bool),
            TypeCodeKind.Boolean
        },
        {
            typeof(bool?),
            TypeCodeKind.BooleanNullable
        },
        {
            typeof(sbyte),
            TypeCodeKind.SByte
        },
        {
            typeof(sbyte?),
            TypeCodeKind.SByteNullable
        },
        {
            typeof(short),
            TypeCodeKind.Int16
        },
        {
            typeof(short?),
            TypeCodeKind.Int16Nullable
        },
        {
            typeof(ushort),
            TypeCodeKind.UInt16
        },
        {
            typeof(ushort?),
            TypeCodeKind.UInt16Nullable
        },
        {
            typeof(int),
            TypeCodeKind.Int32
        },
        {
            typeof(int?),
            TypeCodeKind.Int32Nullable
        },
        {
            typeof(byte),
            TypeCodeKind.Byte
        },
        {
            typeof(byte?),
            TypeCodeKind.ByteNullable
        },
        {
            typeof(uint),
            TypeCodeKind.UInt32
        },
        {
            typeof(uint?),
            TypeCodeKind.UInt32Nullable
        },
        {
            typeof(long),
            TypeCodeKind.Int64
        },
        {
            typeof(long?),
            TypeCodeKind.Int64Nullable
        },
        {
            typeof(ulong),
            TypeCodeKind.UInt64
        },
        {
            typeof(ulong?),
            TypeCodeKind.UInt64Nullable
        },
        {
            typeof(float),
            TypeCodeKind.Single
        },
        {
            typeof(float?),
            TypeCodeKind.SingleNullable
        },
        {
            typeof(double),
            TypeCodeKind.Double
        },
        {
            typeof(double?),
            TypeCodeKind.DoubleNullable
        },
        {
            typeof(DateTime),
            TypeCodeKind.DateTime
        },
        {
            typeof(DateTime?),
            TypeCodeKind.DateTimeNullable
        },
        {
            typeof(decimal),
            TypeCodeKind.Decimal
        },
        {
            typeof(decimal?),
            TypeCodeKind.DecimalNullable
        },
        {
            typeof(Guid),
            TypeCodeKind.Guid
        },
        {
            typeof(Guid?),
            TypeCodeKind.GuidNullable
        },
        {
            typeof(TimeSpan),
            TypeCodeKind.TimeSpan
        },
        {
            typeof(TimeSpan?),
            TypeCodeKind.TimeSpanNullable
        },
        {
            typeof(Uri),
            TypeCodeKind.Uri
        },
        {
            typeof(string),
            TypeCodeKind.String
        },
        {
            typeof(byte[]),
            TypeCodeKind.Bytes
        },
        {
            typeof(DBNull),
            TypeCodeKind.DBNull
        }
    };

    /// <summary>
    /// Indexed by TypeCode's numeric value: Empty at 0 through DateTime at 16, an unused slot 17
    /// holding an Empty entry, and String at 18. The entries must stay in this order for
    /// GetTypeEntry to return the right binding.
    /// </summary>
    private static readonly TypeBinding[] TypeCodeTable = new TypeBinding[]
    {
        new TypeBinding(typeof(object), TypeCodeKind.Empty),
        new TypeBinding(typeof(object), TypeCodeKind.Object),
        new TypeBinding(typeof(object), TypeCodeKind.DBNull),
        new TypeBinding(typeof(bool), TypeCodeKind.Boolean),
        new TypeBinding(typeof(char), TypeCodeKind.Char),
        new TypeBinding(typeof(sbyte), TypeCodeKind.SByte),
        new TypeBinding(typeof(byte), TypeCodeKind.Byte),
        new TypeBinding(typeof(short), TypeCodeKind.Int16),
        new TypeBinding(typeof(ushort), TypeCodeKind.UInt16),
        new TypeBinding(typeof(int), TypeCodeKind.Int32),
        new TypeBinding(typeof(uint), TypeCodeKind.UInt32),
        new TypeBinding(typeof(long), TypeCodeKind.Int64),
        new TypeBinding(typeof(ulong), TypeCodeKind.UInt64),
        new TypeBinding(typeof(float), TypeCodeKind.Single),
        new TypeBinding(typeof(double), TypeCodeKind.Double),
        new TypeBinding(typeof(decimal), TypeCodeKind.Decimal),
        new TypeBinding(typeof(DateTime), TypeCodeKind.DateTime),
        new TypeBinding(typeof(object), TypeCodeKind.Empty),
        new TypeBinding(typeof(string), TypeCodeKind.String)
    };

    /// <summary>
    /// Converters used by CastValue, keyed by (runtime source type, target type) and produced by
    /// CreateConverter.
    /// </summary>
    private static readonly CopyOnWriteCache<ValuePair2<Type, Type>, EntryConverterFunc<object, object>> ConverterCache = new CopyOnWriteCache<ValuePair2<Type, Type>, EntryConverterFunc<object, object>>(new EntryConverterFunc<ValuePair2<Type, Type>, EntryConverterFunc<object, object>>(CreateConverter));
}
