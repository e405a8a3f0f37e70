/*
 * Reads an ImageMetadataSignature as a bool, int, long, float, double, decimal, DateTime or
 * string, choosing the conversion path from its Exif data type. The boolean, numeric and date
 * readers share one pattern: start from a default (false, zero or DateTime.MinValue) and set a
 * success flag only on the branch that converted. A caught exception is reported with the
 * ERRORTYPECASTING key, and WRONGTYPECASTING is reported whenever the flag is still false, so a
 * failure returns the default instead of throwing. Byte and SByte branches decode GetRawData from
 * offset 0 after IsIndexInRange checks. FormatText builds on ToInteger and ToLong, and
 * NormalizeValue prepares filter values.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using GalnoRas.Signature.Domain;

/// <summary>
/// Defines extension methods to access the underlying metadata types 
/// </summary>
internal static class ImageMetadataConverter
{
    /// <summary>
    /// Only a non-null Value is examined; a null Value skips the switch and returns false with a
    /// single WRONGTYPECASTING report. Rational, SByte and any data type without a case end the
    /// same way.
    /// </summary>
    static internal bool ToBoolean(this ImageMetadataSignature value)
    {
        bool isTypeCastingExecuted = false;
        bool retVal = false;

        if (value.Value != null)
        {
            try
            {
                switch (value.GetDataType())
                {
                    case ExifDataType.Byte:
                        isTypeCastingExecuted = true;
                        // True when the first raw byte is non-zero; null or empty raw data gives
                        // false and still counts as converted. For example, {0, 7} gives false and
                        // {7} gives true.
                        retVal = value.GetRawData() != null && value.GetRawData().Length > 0 && value.GetRawData()[0] > 0;
                        break;
                    case ExifDataType.Ascii:
                        isTypeCastingExecuted = true;
                        // Case-insensitive match on the text: "True" and "TRUE" give true, while
                        // any other text such as "yes" gives false and still counts as converted,
                        // so no report follows.
                        retVal = value.Value.ToString().ToLower() == "true";
                        break;
                    case ExifDataType.Short:
                    case ExifDataType.Long:
                    case ExifDataType.Undefined:
                        isTypeCastingExecuted = true;
                        // Compares the text form with "0" instead of parsing it, so "5" gives
                        // true, "0" gives false and "00" gives true.
                        retVal = value.Value.ToString() != "0";
                        break;
                    case ExifDataType.Rational:
                    case ExifDataType.SByte:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Each branch sets the flag before computing its result, so an exception inside a
                // branch produces only this report; an exception from GetDataType also leads to
                // the WRONGTYPECASTING report below.
                ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Boolean", ex.Message });
            }
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Boolean" });
        }

        return retVal;
    }

    /// <summary>
    /// Value is not checked for null here, so a null Value in the Ascii, Short, Long or Undefined
    /// branch throws inside the try and ends with both reports. GetDataType runs before the try, so
    /// an exception from it is not caught by this method.
    /// </summary>
    static internal int ToInteger(this ImageMetadataSignature value)
    {
        ExifDataType type = value.GetDataType();
        bool isTypeCastingExecuted = false;
        int retVal = 0;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                    // The wider read is tried first. When IsIndexInRange(4) holds, four raw bytes
                    // are read as an Int32 in the machine's byte order, so {1,0,0,0} gives 1 on
                    // little-endian; otherwise only the first byte is used, so {200} gives 200.
                    if (value.IsIndexInRange(4))
                    {
                        retVal = BitConverter.ToInt32(value.GetRawData(), 0);
                        isTypeCastingExecuted = true;
                    }
                    else if (value.IsIndexInRange(1))
                    {
                        retVal = value.GetRawData()[0];
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Ascii:
                case ExifDataType.Short:
                    // Uses int.TryParse with the current culture and the default integer style, so
                    // "42" gives 42, while "4.5" or a number beyond the Int32 range fails and is
                    // reported.
                    isTypeCastingExecuted = int.TryParse(value.Value.ToString(), out retVal);
                    break;
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    long longVal = 0;
                    isTypeCastingExecuted = long.TryParse(value.Value.ToString(), out longVal);
                    if (isTypeCastingExecuted)
                    {
                        // In the default unchecked context the cast keeps only the low 32 bits, so
                        // 4294967297 becomes 1. Under checked arithmetic the cast throws and the
                        // catch reports it.
                        retVal = (int)longVal;                            
                    }

                    break;
                case ExifDataType.Rational:                       
                    // The explicit cast throws InvalidCastException when Value holds another type,
                    // and the catch reports it; when the cast yields null the flag stays false.
                    // Only GetMajor is returned, cast to int.
                    var tmpVersion = (Version2)value.Value;
                    isTypeCastingExecuted = tmpVersion != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = (int)tmpVersion.GetMajor();
                    }

                    break;
                case ExifDataType.SByte:                       
                    // SByte data is read only as a four-byte Int32, with no single-byte fallback
                    // as in the Byte case, so shorter data is reported.
                    isTypeCastingExecuted = value.IsIndexInRange(4);
                    if (isTypeCastingExecuted)
                    {
                        retVal = BitConverter.ToInt32(value.GetRawData(), 0);
                    }                        

                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    isTypeCastingExecuted = tmpRational != null;
                    if (isTypeCastingExecuted)
                    {
                        // Only the Numerator is returned; no division happens here.
                        retVal = tmpRational.Numerator;
                    }

                    break;
                case ExifDataType.SShort:
                case ExifDataType.SLong:
                    // SShort and SLong are listed explicitly as unconvertible and end with the
                    // WRONGTYPECASTING report, as does any data type with no case.
                    retVal = 0;
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Integer", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Integer" });
        }

        return retVal;
    }

    /// <summary>
    /// Mirrors ToInteger at 64 bits. Byte reads eight raw bytes as an Int64 when IsIndexInRange(8)
    /// holds and otherwise the first byte; Ascii, Short, Long and Undefined all go through
    /// long.TryParse straight into the result, so "3000000000" converts here although int.TryParse
    /// in ToInteger rejects it.
    /// </summary>
    static internal long ToLong(this ImageMetadataSignature value)
    {
        ExifDataType type = value.GetDataType();
        bool isTypeCastingExecuted = false;
        long retVal = 0;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                    isTypeCastingExecuted = value.IsIndexInRange(8);
                    if (isTypeCastingExecuted)
                    {
                        retVal = BitConverter.ToInt64(value.GetRawData(), 0);
                    }                                               
                    else
                    {
                        isTypeCastingExecuted = value.IsIndexInRange(1);
                        if (isTypeCastingExecuted)
                        {
                            retVal = value.GetRawData()[0];
                        }
                    }

                    break;
                case ExifDataType.Ascii:
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    isTypeCastingExecuted = long.TryParse(value.Value.ToString(), out retVal);
                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    isTypeCastingExecuted = tmpVersion != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpVersion.GetMajor();
                    }

                    break;
                case ExifDataType.SByte:
                    isTypeCastingExecuted = value.IsIndexInRange(4);
                    if (isTypeCastingExecuted)
                    {
                        // SByte still reads only four bytes as an Int32 and widens that to long,
                        // so its check is IsIndexInRange(4), not 8.
                        retVal = BitConverter.ToInt32(value.GetRawData(), 0);
                    }
                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    isTypeCastingExecuted = tmpRational != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpRational.Numerator;
                    }

                    break;
                case ExifDataType.SShort:
                case ExifDataType.SLong:
                    retVal = 0;
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Integer", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Integer" });
        }

        return retVal;
    }

    /// <summary>
    /// A null provider makes the Ascii branch fail without parsing; the other branches ignore the
    /// provider.
    /// </summary>
    static internal float ToSingle(this ImageMetadataSignature value, IFormatProvider provider)
    {
        ExifDataType type = value.GetDataType();
        bool isTypeCastingExecuted = false;
        float retVal = 0.0f;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                    if (value.IsIndexInRange(4))
                    {
                        // With the four-byte check passing, the bytes are reinterpreted as an IEEE
                        // single in machine byte order, not converted as an integer. For example,
                        // {0,0,128,63} gives 1.0 on little-endian.
                        retVal = BitConverter.ToSingle(value.GetRawData(), 0);
                        isTypeCastingExecuted = true;
                    }                        
                    else if (value.IsIndexInRange(1))
                    {
                        retVal = value.GetRawData()[0];
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Ascii:
                    string strFloatValue = value.Value.ToString();
                    // Float | AllowThousands accepts a sign, a decimal point, an exponent,
                    // surrounding white space and group separators. With an invariant provider,
                    // "1,234.5" gives 1234.5 and "1e3" gives 1000.
                    if (provider != null && float.TryParse(strFloatValue, NumberStyles.Float | NumberStyles.AllowThousands, provider, out retVal))
                    {
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    int intVal;
                    // Integer types, including Long, are parsed as Int32 here, so text beyond the
                    // Int32 range fails and is reported.
                    isTypeCastingExecuted = int.TryParse(value.Value.ToString(), out intVal);
                    if (isTypeCastingExecuted)
                    {
                        retVal = intVal;
                    }
                   
                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    isTypeCastingExecuted = tmpVersion != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpVersion.FloatValue();
                    }

                    break;
                case ExifDataType.SByte:
                    isTypeCastingExecuted = value.IsIndexInRange(4);
                    if (isTypeCastingExecuted)
                    {
                        retVal = BitConverter.ToSingle(value.GetRawData(), 0);
                    }

                    break;
                // As in the integer readers, a failed cast to Ratio2 throws and is reported, and a
                // null result leaves the flag false.
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    isTypeCastingExecuted = tmpRational != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpRational.FloatValue();
                    }

                    break;
                case ExifDataType.SShort:                        
                case ExifDataType.SLong:
                    retVal = 0;
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Double", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Double" });
        }

        return retVal;
    }

    /// <summary>
    /// Follows the layout of ToSingle at double width. Byte reads eight bytes as an IEEE double
    /// when IsIndexInRange(8) holds and otherwise takes the first byte as a number; integer text is
    /// parsed as Int64, so "3000000000" converts here.
    /// </summary>
    static internal double ToDouble(this ImageMetadataSignature value, IFormatProvider provider)
    {
        ExifDataType type = value.GetDataType();
        bool isTypeCastingExecuted = false;
        double retVal = 0.0;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                    isTypeCastingExecuted = value.IsIndexInRange(8);
                    if (isTypeCastingExecuted)
                    {
                        retVal = BitConverter.ToDouble(value.GetRawData(), 0);
                    }                        
                    else
                    {
                        isTypeCastingExecuted = value.IsIndexInRange(1);
                        if (isTypeCastingExecuted)
                        {
                            retVal = value.GetRawData()[0];
                        }
                    }

                    break;
                case ExifDataType.Ascii:
                    string strFloatValue = value.Value.ToString();
                    if (provider != null && double.TryParse(strFloatValue, NumberStyles.Float | NumberStyles.AllowThousands, provider, out retVal))
                    {
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    long longVal;
                    isTypeCastingExecuted = long.TryParse(value.Value.ToString(), out longVal);
                    if (isTypeCastingExecuted)
                    {
                        retVal = longVal;
                    }

                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    isTypeCastingExecuted = tmpVersion != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpVersion.DoubleValue();
                    }

                    break;
                case ExifDataType.SByte:
                    // SByte needs the full eight bytes; it has no single-byte fallback.
                    isTypeCastingExecuted = value.IsIndexInRange(8);
                    if (isTypeCastingExecuted)
                    {
                        retVal = BitConverter.ToDouble(value.GetRawData(), 0);
                    }

                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    isTypeCastingExecuted = tmpRational != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpRational.DoubleValue();
                    }

                    break;
                case ExifDataType.SShort:                        
                case ExifDataType.SLong:
                    retVal = 0;
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Double", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Double" });
        }

        return retVal;
    }

    /// <summary>
    /// Same branch layout with 16-byte values: Byte data passing IsIndexInRange(16) goes to
    /// DecimalConverter.BytesToDecimal, shorter data falls back to the first byte, and SByte has no
    /// fallback.
    /// </summary>
    static internal decimal ToDecimal(this ImageMetadataSignature value, IFormatProvider provider)
    {
        ExifDataType type = value.GetDataType();
        bool isTypeCastingExecuted = false;
        decimal retVal = 0m;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                    isTypeCastingExecuted = value.IsIndexInRange(16);
                    if (isTypeCastingExecuted)
                    {
                        retVal = DecimalConverter.BytesToDecimal(value.GetRawData());
                    }                       
                    else
                    {
                        isTypeCastingExecuted = value.IsIndexInRange(1);
                        if (isTypeCastingExecuted)
                        {
                            retVal = value.GetRawData()[0];
                        }
                    }

                    break;
                case ExifDataType.Ascii:
                    string strDecimalValue = value.Value.ToString();
                    // decimal.TryParse keeps decimal digits exactly, so "0.1" gives exactly 0.1m,
                    // unlike the binary float and double readers.
                    if (provider != null && decimal.TryParse(strDecimalValue, NumberStyles.Float | NumberStyles.AllowThousands, provider, out retVal))
                    {
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    long longVal;
                    isTypeCastingExecuted = long.TryParse(value.Value.ToString(), out longVal);
                    if (isTypeCastingExecuted)
                    {
                        retVal = longVal;
                    }

                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    isTypeCastingExecuted = tmpVersion != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpVersion.DecimalValue();
                    }

                    break;
                case ExifDataType.SByte:
                    isTypeCastingExecuted = value.IsIndexInRange(16);
                    if (isTypeCastingExecuted)
                    {
                        retVal = DecimalConverter.BytesToDecimal(value.GetRawData());
                    }

                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    isTypeCastingExecuted = tmpRational != null;
                    if (isTypeCastingExecuted)
                    {
                        retVal = tmpRational.DecimalValue();
                    }

                    break;
                case ExifDataType.SShort:                        
                case ExifDataType.SLong:
                    retVal = 0;
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "Decimal", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "Decimal" });
        }
        
        return retVal;
    }

    /// <summary>
    /// Only raw Byte or SByte data and Ascii text can produce a date. Every numeric and rational
    /// type falls through with the flag false, and the result stays DateTime.MinValue whenever
    /// conversion fails.
    /// </summary>
    static internal DateTime ToDateTime(this ImageMetadataSignature value, IFormatProvider provider)
    {
        ExifDataType type = value.GetDataType();
        DateTime retVal = DateTime.MinValue;

        bool isTypeCastingExecuted = false;

        try
        {
            switch (type)
            {
                case ExifDataType.Byte:
                case ExifDataType.SByte:
                    isTypeCastingExecuted = value.IsIndexInRange(8);
                    if (isTypeCastingExecuted)
                    {
                        // Create date/time from INT64 value.
                        long intVal = BitConverter.ToInt64(value.GetRawData(), 0);
                        // The Int64 is used as a tick count, so 0 gives DateTime.MinValue. A
                        // negative or too-large count throws ArgumentOutOfRangeException after the
                        // flag is set, so only the ERRORTYPECASTING report is made and MinValue is
                        // returned.
                        retVal = new DateTime(intVal);
                    }
                    
                    break;
                case ExifDataType.Ascii:
                    var strVal = value.Value.ToString();
                    // A null provider skips parsing. A failed TryParse sets retVal to
                    // DateTime.MinValue, which matches the initial default.
                    if (provider != null && DateTime.TryParse(strVal, provider, DateTimeStyles.None, out retVal))
                    {
                        isTypeCastingExecuted = true;
                    }

                    break;
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Rational:
                case ExifDataType.Undefined:
                case ExifDataType.SRational:                    
                case ExifDataType.SShort:
                case ExifDataType.SLong:
                    isTypeCastingExecuted = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING", new object[] { value.Value, "DateTime", ex.Message });
        }

        if (!isTypeCastingExecuted)
        {
            ErrorReporter2.Report(value.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING", new object[] { value.Value, "DateTime" });
        }

        return retVal;
    }

    /// <summary>
    /// Prefers GetEncodedText and falls back on the data type only when that text is null or empty.
    /// Nothing is reported here, and SShort, SLong or a null Rational or SRational value returns
    /// the null or empty text unchanged.
    /// </summary>
    static internal string ToText(this ImageMetadataSignature value)
    {
        string val = value.GetEncodedText();
        if (string.IsNullOrEmpty(val))
        {
            switch (value.GetDataType())
            {
                case ExifDataType.Byte:
                case ExifDataType.SByte:                        
                    if (value.GetRawData() != null)
                    {
                        // Encoding.ASCII maps each byte to one character and replaces bytes above
                        // 127 with '?', so {72,105} gives "Hi"; zero bytes stay in the string as
                        // '\0' characters.
                        val = Encoding.ASCII.GetString(value.GetRawData(), 0, value.GetRawData().Length);
                    }

                    break;
                case ExifDataType.Ascii:
                case ExifDataType.Short:
                case ExifDataType.Long:
                case ExifDataType.Undefined:
                    // A null Value throws NullReferenceException here, and this method does not
                    // catch it.
                    val = value.Value.ToString();
                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    if (tmpVersion != null)
                    {
                        val = tmpVersion.ToString();
                    }                        
                    
                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    if (tmpRational != null)
                    {
                        val = tmpRational.ToString();
                    }

                    break;
                case ExifDataType.SShort:                    
                case ExifDataType.SLong:
                    break;
            }
        }

        return val;
    }

    /// <summary>
    /// Uses the same fallback order as ToText, but Short and Long values are converted numerically
    /// and then formatted with format and provider, so the reports from ToInteger and ToLong can
    /// occur here.
    /// </summary>
    static internal string FormatText(this ImageMetadataSignature value, string format, IFormatProvider provider)
    {
        string val = value.GetEncodedText();
        if (string.IsNullOrEmpty(val))
        {
            switch (value.GetDataType())
            {
                case ExifDataType.Byte:
                    if (value.GetRawData() != null)
                    {
                        val = Encoding.ASCII.GetString(value.GetRawData(), 0, value.GetRawData().Length);
                    }

                    break;
                case ExifDataType.Ascii:                    
                    val = value.Value.ToString();
                    break;
                case ExifDataType.Short:
                    // For example, Short text "42" with format "D4" gives "0042"; a failed parse
                    // formats the default 0.
                    val = value.ToInteger().ToString(format, provider);
                    break;
                case ExifDataType.Long:                    
                    val = value.ToLong().ToString(format, provider);
                    break;
                case ExifDataType.Rational:
                    var tmpVersion = (Version2)value.Value;
                    if (tmpVersion != null)
                    {
                        val = tmpVersion.ToString();
                    }

                    break;
                case ExifDataType.SByte:                    
                    if (value.GetRawData() != null)
                    {
                        val = Encoding.ASCII.GetString(value.GetRawData(), 0, value.GetRawData().Length);
                    }                        
                    
                    break;
                case ExifDataType.Undefined:
                    val = value.Value.ToString();
                    break;
                case ExifDataType.SRational:
                    var tmpRational = (Ratio2)value.Value;
                    if (tmpRational != null)
                    {
                        val = tmpRational.ToString();
                    }

                    break;
                case ExifDataType.SShort:                        
                case ExifDataType.SLong:
                    break;
            }
        }

        return val;
    }

    /// <summary>
    /// Each TryEncode call runs only while every earlier call returned false, because once
    /// boolValue is true the conditional keeps it without evaluating the next call. The order of
    /// the lines therefore decides which encoder is tried first.
    /// </summary>
    internal static object NormalizeValue(this ImageMetadataSignature value, object filterValue)
    {
        bool boolValue = value.TryEncodeBool(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeByte(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeShort(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeUShort(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeInt(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeUInt(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeLong(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeULong(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeFloat(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeDouble(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeDecimal(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeDateTime(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeString(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeNonNull(filterValue);
        boolValue = boolValue ? boolValue : value.TryEncodeString(filterValue);

        // Apart from a DateTime, filterValue is returned as given. A DateTime becomes its Ticks
        // count boxed as a long, so DateTime.MinValue gives 0, the same tick form that ToDateTime
        // reads from raw bytes.
        object retVal = filterValue;

        // Try to parse DateTime filter value:
        if (filterValue is DateTime)
        {
            retVal = ((DateTime) filterValue).Ticks;
        }

        return retVal;
    }
}
