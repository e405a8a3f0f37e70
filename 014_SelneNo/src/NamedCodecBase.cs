/*
 * Builds filter objects from a name and an optional value, and describes them in a parenthesised
 * text form. Both Create overloads lowercase the name and compare it against a chain of decoded
 * keywords. They return a new filter of the first matching kind, or null when nothing matches. The
 * one-argument overload tries four keywords and the two-argument overload tries twenty-five. The
 * un-lowercased name is what gets stored, so descriptions keep the caller's casing.
 */
using System;
using System.Text;

internal abstract class NamedCodecBase : FilterBase2
{
    private readonly String _name;
    /// <summary>
    /// This is null when the object is built through the name-only constructor, and
    /// BuildDescription then leaves out the value part.
    /// </summary>
    private readonly ValueBase _value;

    protected NamedCodecBase(String fieldName)
    {
        this._name = fieldName;
    }

    protected NamedCodecBase(String fieldName, ValueBase fieldValue) : this(fieldName)
    {
        this._value = fieldValue;
    }

    /// <summary>
    /// The first matching keyword wins, and each comparison is an exact ordinal match against the
    /// lowercased name.
    /// </summary>
    public static NamedCodecBase Create(String fieldName)
    {
        // ToLower follows the current culture; a null name throws here before any comparison is
        // made.
        String name = fieldName.ToLower();
        if (name == StringDecoder.DecodeString(312701450))
        {
            return new DepthFilter(fieldName);
        }
        if (name == StringDecoder.DecodeString(312674006))
        {
            return new ValueMatchFilter(fieldName);
        }
        if (name == StringDecoder.DecodeString(312674020))
        {
            return new ModeMatchFilter(fieldName);
        }
        if (name == StringDecoder.DecodeString(312696630))
        {
            return new FlagEvaluator(fieldName);
        }
        // An unrecognised name gives null rather than an exception, so callers must check the
        // result.
        return null;
    }

    /// <summary>
    /// Four kinds (depth, value-match, mode-match and flag) appear in both overloads, so they can
    /// be built with or without a value; the other kinds are reachable only through this overload.
    /// </summary>
    public static NamedCodecBase Create(String fieldName, ValueBase fieldValue)
    {
        String name = fieldName.ToLower();
        if (name == StringDecoder.DecodeString(312703186))
        {
            return new WidthMatchCondition(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312702936))
        {
            return new WidthFitCheck2(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312702011))
        {
            return new WidthFitCheck(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312702268))
        {
            return new WidthMatchRule(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312702923))
        {
            return new WidthFitFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312698067))
        {
            return new WidthThresholdRule(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673954))
        {
            return new SizeWidthFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673884))
        {
            return new SizeFitFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673895))
        {
            return new SizeFitFilter2(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673806))
        {
            return new SizeFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673818))
        {
            return new WidthFitCondition2(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673826))
        {
            return new WidthFitCondition(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674762))
        {
            return new ObjectMatcher(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673969))
        {
            return new AspectRatioCheck(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674776))
        {
            return new AspectRatioFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312701450))
        {
            return new DepthFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674037))
        {
            return new MinimumSizeRule(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673925))
        {
            return new ItemCountRule(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674006))
        {
            return new ValueMatchFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674020))
        {
            return new ModeMatchFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312673941))
        {
            return new ValueMatchFilter3(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674814))
        {
            return new ThresholdFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674699))
        {
            return new ThresholdFilter2(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312674708))
        {
            return new SourceMatchFilter(fieldName, fieldValue);
        }
        if (name == StringDecoder.DecodeString(312696630))
        {
            return new FlagEvaluator(fieldName, fieldValue);
        }
        return null;
    }

    /// <summary>
    /// Produces "(name)" for a name-only filter. When a value is set, the value's display string,
    /// passed through a decoded format pattern, is added inside the same parentheses.
    /// </summary>
    public override String BuildDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append('(');
        sb.Append(this._name);
        if (this._value != null)
        {
            sb.AppendFormat(StringDecoder.DecodeString(312674731), this._value.ToDisplayString());
        }
        sb.Append(')');
        return sb.ToString();
    }
}
