/*
 * Holds a value together with its kind and supplies the parsing, comparison and conversion helpers
 * shared by all value types. Subclasses pass the kind and the underlying object to the protected
 * constructor and write their text through WriteTo, which ToText wraps. Equality goes from Equals
 * into MatchesValue, which checks the kind before calling IsEqualTo, the method subclasses can
 * override. The static Parse methods turn raw strings into concrete subclasses or return null when
 * the text does not fit, and several of them hand back the shared static instances declared here.
 */
using System;
using System.Text;

/// <summary>
/// Abstract class that represents a CSS value.
/// </summary>
internal abstract class Value2
{
    /// <summary>
    /// The underlying object, read by the default IsEqualTo, by GetHashCode and by GetKey, so two
    /// values of the same kind with equal objects compare equal by default.
    /// </summary>
    private readonly object mValue;
    /// <summary>
    /// Set once in the constructor and compared first by MatchesValue, so values of different kinds
    /// are never equal even when their objects match.
    /// </summary>
    private readonly ValueKind4 mValueType;

    /// <summary>
    /// Writes the CSS text of the value to the specified builder.
    /// </summary>
    internal abstract void WriteTo(StringBuilder sb);

    /// <summary>
    /// Only subclasses call this, and each one fixes its kind and the object that equality and
    /// hashing depend on.
    /// </summary>
    protected Value2(ValueKind4 valueType, object value)
    {
        mValueType = valueType;
        mValue = value;
    }

    /// <summary>
    /// Shared instances built once during type initialization, in declaration order. ParseLevel
    /// returns seven of the text symbols, IsTruthy compares against ZeroNumber and AsScalar returns
    /// ZeroScalar, so callers get these same objects back rather than new ones.
    /// </summary>
    internal static LineBreakRun Placeholder = new LineBreakRun();
    internal static SlashSegment DefaultContext = new SlashSegment();
    internal static EncodableObject TextSymbol001 = new EncodableObject(StringTable.GetString(1247207928));
    internal static EncodableObject TextSymbol002 = new EncodableObject(StringTable.GetString(1247103498));
    internal static EncodableObject TextSymbol003 = new EncodableObject(StringTable.GetString(1246911370));
    internal static EncodableObject TextSymbol004 = new EncodableObject(StringTable.GetString(1247030482));
    internal static EncodableObject TextSymbol005 = new EncodableObject(StringTable.GetString(1247610654));
    internal static Value2 TextSymbol006 = new EncodableObject(StringTable.GetString(1247610632));
    internal static RealNumberToken ZeroNumber = new RealNumberToken(0d);
    /// <summary>
    /// Uses the Pixel unit, while OneScalar below uses Number. AsScalar returns this instance for
    /// any Number equal to zero.
    /// </summary>
    internal static CssLength ZeroScalar = new CssLength(0d, LengthUnit.Pixel);
    internal static PercentValue ZeroPercent = new PercentValue(0d);
    internal static CssLength OneScalar = new CssLength(1d, LengthUnit.Number);
    internal static EncodableObject TextSymbol007 = new EncodableObject(StringTable.GetString(1247079212));
    internal static EncodableObject TextSymbol008 = new EncodableObject(StringTable.GetString(1247079184));
    internal static EncodableObject TextSymbol009 = new EncodableObject(StringTable.GetString(1247159308));
    internal static EncodableObject TextSymbol010 = new EncodableObject(StringTable.GetString(1247610618));
    internal static EncodableObject TextSymbol011 = new EncodableObject(StringTable.GetString(1247610614));
    internal static EncodableObject TextSymbol012 = new EncodableObject(StringTable.GetString(1247229579));
    internal static EncodableObject TextSymbol013 = new EncodableObject(StringTable.GetString(1247229595));
    internal static EncodableObject TextSymbol014 = new EncodableObject(StringTable.GetString(1247208837));
    internal static EncodableObject TextSymbol015 = new EncodableObject(StringTable.GetString(1247571708));
    internal static EncodableObject TextSymbol016 = new EncodableObject(StringTable.GetString(1246983676));
    internal static EncodableObject TextSymbol017 = new EncodableObject(StringTable.GetString(1247610597));
    internal static EncodableObject TextSymbol018 = new EncodableObject(StringTable.GetString(1247610570));
    internal static EncodableObject TextSymbol019 = new EncodableObject(StringTable.GetString(1247610566));
    internal static EncodableObject TextSymbol020 = new EncodableObject(StringTable.GetString(1247208813));
    internal static EncodableObject TextSymbol021 = new EncodableObject(StringTable.GetString(1247610549));
    internal static EncodableObject TextSymbol022 = new EncodableObject(StringTable.GetString(1247208816));
    internal static EncodableObject TextSymbol023 = new EncodableObject(StringTable.GetString(1247610535));
    internal static EncodableObject TextSymbol024 = new EncodableObject(StringTable.GetString(1247610514));
    internal static EncodableObject TextSymbol025 = new EncodableObject(StringTable.GetString(1247194456));
    internal static EncodableObject TextSymbol026 = new EncodableObject(StringTable.GetString(1247103347));
    internal static EncodableObject TextSymbol027 = new EncodableObject(StringTable.GetString(1247104922));
    internal static EncodableObject TextSymbol028 = new EncodableObject(StringTable.GetString(1247259707));
    internal static EncodableObject TextSymbol029 = new EncodableObject(StringTable.GetString(1247608852));
    internal static EncodableObject TextSymbol030 = new EncodableObject(StringTable.GetString(1246911068));
    internal static EncodableObject TextSymbol031 = new EncodableObject(StringTable.GetString(1247105901));
    internal static EncodableObject TextSymbol032 = new EncodableObject(StringTable.GetString(1246913992));
    internal static EncodableObject TextSymbol033 = new EncodableObject(StringTable.GetString(1247571635));
    internal static EncodableObject TextSymbol034 = new EncodableObject(StringTable.GetString(1247571655));
    internal static EncodableObject TextSymbol035 = new EncodableObject(StringTable.GetString(1247610508));
    internal static EncodableObject TextSymbol036 = new EncodableObject(StringTable.GetString(1247210752));
    internal static EncodableObject TextSymbol037 = new EncodableObject(StringTable.GetString(1247610482));
    internal static EncodableObject TextSymbol038 = new EncodableObject(StringTable.GetString(1247610467));
    internal static EncodableObject TextSymbol039 = new EncodableObject(StringTable.GetString(1247610460));
    internal static EncodableObject TextSymbol040 = new EncodableObject(StringTable.GetString(1247610444));
    internal static EncodableObject TextSymbol041 = new EncodableObject(StringTable.GetString(1247160094));
    internal static EncodableObject TextSymbol042 = new EncodableObject(StringTable.GetString(1247207629));
    internal static EncodableObject TextSymbol043 = new EncodableObject(StringTable.GetString(1247610431));
    internal static EncodableObject TextSymbol044 = new EncodableObject(StringTable.GetString(1247104941));
    internal static EncodableObject TextSymbol045 = new EncodableObject(StringTable.GetString(1247259727));
    internal static EncodableObject TextSymbol046 = new EncodableObject(StringTable.GetString(1247037715));
    internal static EncodableObject TextSymbol047 = new EncodableObject(StringTable.GetString(1247610403));
    internal static EncodableObject TextSymbol048 = new EncodableObject(StringTable.GetString(1247610397));
    internal static EncodableObject TextSymbol049 = new EncodableObject(StringTable.GetString(1247610373));
    internal static EncodableObject TextSymbol050 = new EncodableObject(StringTable.GetString(1247610350));
    internal static EncodableObject TextSymbol051 = new EncodableObject(StringTable.GetString(1247610334));
    internal static EncodableObject TextSymbol052 = new EncodableObject(StringTable.GetString(1247610318));
    internal static EncodableObject TextSymbol053 = new EncodableObject(StringTable.GetString(1247610295));
    internal static EncodableObject TextSymbol054 = new EncodableObject(StringTable.GetString(1247610272));
    internal static EncodableObject TextSymbol055 = new EncodableObject(StringTable.GetString(1247610256));
    internal static EncodableObject TextSymbol056 = new EncodableObject(StringTable.GetString(1247183858));
    internal static EncodableObject TextSymbol057 = new EncodableObject(StringTable.GetString(1247610247));
    internal static EncodableObject TextSymbol058 = new EncodableObject(StringTable.GetString(1247012613));
    internal static EncodableObject TextSymbol059 = new EncodableObject(StringTable.GetString(1247610228));
    internal static EncodableObject TextSymbol060 = new EncodableObject(StringTable.GetString(1247610212));
    internal static EncodableObject TextSymbol061 = new EncodableObject(StringTable.GetString(1247610199));
    internal static EncodableObject TextSymbol062 = new EncodableObject(StringTable.GetString(1247037764));
    internal static EncodableObject TextSymbol063 = new EncodableObject(StringTable.GetString(1247610180));
    internal static EncodableObject TextSymbol064 = new EncodableObject(StringTable.GetString(1247610158));
    internal static EncodableObject TextSymbol065 = new EncodableObject(StringTable.GetString(1247610133));
    internal static EncodableObject TextSymbol066 = new EncodableObject(StringTable.GetString(1247610108));
    internal static EncodableObject TextSymbol067 = new EncodableObject(StringTable.GetString(1247610092));
    internal static EncodableObject TextSymbol068 = new EncodableObject(StringTable.GetString(1247610059));
    internal static EncodableObject TextSymbol069 = new EncodableObject(StringTable.GetString(1247610040));
    internal static EncodableObject TextSymbol070 = new EncodableObject(StringTable.GetString(1247610031));
    internal static EncodableObject TextSymbol071 = new EncodableObject(StringTable.GetString(1247610003));
    internal static EncodableObject TextSymbol072 = new EncodableObject(StringTable.GetString(1247136160));
    internal static EncodableObject TextSymbol073 = new EncodableObject(StringTable.GetString(1247609997));
    internal static EncodableObject TextSymbol074 = new EncodableObject(StringTable.GetString(1247609962));
    internal static EncodableObject TextSymbol075 = new EncodableObject(StringTable.GetString(1247609944));
    internal static EncodableObject TextSymbol076 = new EncodableObject(StringTable.GetString(1247609934));
    internal static EncodableObject TextSymbol077 = new EncodableObject(StringTable.GetString(1247609916));
    internal static EncodableObject TextSymbol078 = new EncodableObject(StringTable.GetString(1247609890));
    internal static EncodableObject TextSymbol079 = new EncodableObject(StringTable.GetString(1247609872));
    internal static EncodableObject TextSymbol080 = new EncodableObject(StringTable.GetString(1247609862));
    internal static EncodableObject TextSymbol081 = new EncodableObject(StringTable.GetString(1247738868));
    internal static EncodableObject TextSymbol082 = new EncodableObject(StringTable.GetString(1247738853));
    internal static EncodableObject TextSymbol083 = new EncodableObject(StringTable.GetString(1247738838));
    internal static EncodableObject TextSymbol084 = new EncodableObject(StringTable.GetString(1247738811));
    internal static EncodableObject TextSymbol085 = new EncodableObject(StringTable.GetString(1247257198));
    internal static EncodableObject TextSymbol086 = new EncodableObject(StringTable.GetString(1247208862));
    internal static EncodableObject TextSymbol087 = new EncodableObject(StringTable.GetString(1247738800));
    internal static EncodableObject TextSymbol088 = new EncodableObject(StringTable.GetString(1247738785));
    internal static EncodableObject TextSymbol089 = new EncodableObject(StringTable.GetString(1247609624));
    internal static EncodableObject TextSymbol090 = new EncodableObject(StringTable.GetString(1247738770));
    internal static EncodableObject TextSymbol091 = new EncodableObject(StringTable.GetString(1247738755));
    internal static EncodableObject TextSymbol092 = new EncodableObject(StringTable.GetString(1247738748));
    internal static EncodableObject TextSymbol093 = new EncodableObject(StringTable.GetString(1247738733));
    internal static EncodableObject TextSymbol094 = new EncodableObject(StringTable.GetString(1247257037));
    internal static EncodableObject TextSymbol095 = new EncodableObject(StringTable.GetString(1247738719));
    internal static EncodableObject TextSymbol096 = new EncodableObject(StringTable.GetString(1247738699));
    internal static EncodableObject TextSymbol097 = new EncodableObject(StringTable.GetString(1247738693));
    internal static EncodableObject TextSymbol098 = new EncodableObject(StringTable.GetString(1247738678));
    internal static EncodableObject TextSymbol099 = new EncodableObject(StringTable.GetString(1247183712));
    internal static EncodableObject TextSymbol100 = new EncodableObject(StringTable.GetString(1247738662));
    internal static EncodableObject TextSymbol101 = new EncodableObject(StringTable.GetString(1247738647));
    internal static EncodableObject TextSymbol102 = new EncodableObject(StringTable.GetString(1247738616));
    internal static EncodableObject TextSymbol103 = new EncodableObject(StringTable.GetString(1247738594));
    internal static EncodableObject TextSymbol104 = new EncodableObject(StringTable.GetString(1247738576));
    internal static EncodableObject TextSymbol105 = new EncodableObject(StringTable.GetString(1247103568));
    internal static EncodableObject TextSymbol106 = new EncodableObject(StringTable.GetString(1247738567));
    internal static EncodableObject TextSymbol107 = new EncodableObject(StringTable.GetString(1247738545));
    internal static EncodableObject TextSymbol108 = new EncodableObject(StringTable.GetString(1247608959));
    internal static EncodableObject TextSymbol109 = new EncodableObject(StringTable.GetString(1247738540));
    internal static EncodableObject TextSymbol110 = new EncodableObject(StringTable.GetString(1247608939));
    internal static EncodableObject TextSymbol111 = new EncodableObject(StringTable.GetString(1247738520));
    internal static EncodableObject TextSymbol112 = new EncodableObject(StringTable.GetString(1247608935));
    internal static EncodableObject TextSymbol113 = new EncodableObject(StringTable.GetString(1247738516));
    internal static EncodableObject TextSymbol114 = new EncodableObject(StringTable.GetString(1247609015));
    internal static EncodableObject TextSymbol115 = new EncodableObject(StringTable.GetString(1247608987));
    internal static EncodableObject TextSymbol116 = new EncodableObject(StringTable.GetString(1247608969));
    internal static EncodableObject TextSymbol117 = new EncodableObject(StringTable.GetString(1247738496));
    internal static EncodableObject TextSymbol118 = new EncodableObject(StringTable.GetString(1247738483));
    internal static EncodableObject TextSymbol119 = new EncodableObject(StringTable.GetString(1246932847));
    internal static EncodableObject TextSymbol120 = new EncodableObject(StringTable.GetString(1247103430));
    internal static EncodableObject TextSymbol121 = new EncodableObject(StringTable.GetString(1247256946));
    internal static EncodableObject TextSymbol122 = new EncodableObject(StringTable.GetString(1246932827));
    internal static EncodableObject TextSymbol123 = new EncodableObject(StringTable.GetString(1247257348));
    internal static EncodableObject TextSymbol124 = new EncodableObject(StringTable.GetString(1247136140));
    internal static EncodableObject TextSymbol125 = new EncodableObject(StringTable.GetString(1247617849));
    internal static EncodableObject TextSymbol126 = new EncodableObject(StringTable.GetString(1247617869));
    internal static EncodableObject TextSymbol127 = new EncodableObject(StringTable.GetString(1246932486));
    internal static EncodableObject TextSymbol128 = new EncodableObject(StringTable.GetString(1246932491));
    internal static EncodableObject TextSymbol129 = new EncodableObject(StringTable.GetString(1246932860));
    internal static EncodableObject TextSymbol130 = new EncodableObject(StringTable.GetString(1247738472));
    internal static EncodableObject TextSymbol131 = new EncodableObject(StringTable.GetString(1247034141));
    internal static EncodableObject TextSymbol132 = new EncodableObject(StringTable.GetString(1247738457));
    internal static EncodableObject TextSymbol133 = new EncodableObject(StringTable.GetString(1246914282));
    internal static EncodableObject TextSymbol134 = new EncodableObject(StringTable.GetString(1246914353));
    internal static EncodableObject TextSymbol135 = new EncodableObject(StringTable.GetString(1246932822));
    internal static EncodableObject TextSymbol136 = new EncodableObject(StringTable.GetString(1247738444));
    internal static EncodableObject TextSymbol137 = new EncodableObject(StringTable.GetString(1247738409));
    internal static EncodableObject TextSymbol138 = new EncodableObject(StringTable.GetString(1247738390));
    internal static EncodableObject TextSymbol139 = new EncodableObject(StringTable.GetString(1247738358));
    internal static EncodableObject TextSymbol140 = new EncodableObject(StringTable.GetString(1247738322));
    internal static EncodableObject TextSymbol141 = new EncodableObject(StringTable.GetString(1247738302));
    internal static EncodableObject TextSymbol142 = new EncodableObject(StringTable.GetString(1247738269));
    internal static EncodableObject TextSymbol143 = new EncodableObject(StringTable.GetString(1247738234));
    internal static EncodableObject TextSymbol144 = new EncodableObject(StringTable.GetString(1247738215));
    internal static EncodableObject TextSymbol145 = new EncodableObject(StringTable.GetString(1247261319));
    internal static EncodableObject TextSymbol146 = new EncodableObject(StringTable.GetString(1247738183));
    internal static EncodableObject TextSymbol147 = new EncodableObject(StringTable.GetString(1247738165));
    internal static EncodableObject TextSymbol148 = new EncodableObject(StringTable.GetString(1247738136));
    internal static EncodableObject TextSymbol149 = new EncodableObject(StringTable.GetString(1247738113));
    internal static EncodableObject TextSymbol150 = new EncodableObject(StringTable.GetString(1247738098));
    internal static EncodableObject TextSymbol151 = new EncodableObject(StringTable.GetString(1247738082));
    internal static EncodableObject TextSymbol152 = new EncodableObject(StringTable.GetString(1247738059));
    internal static EncodableObject TextSymbol153 = new EncodableObject(StringTable.GetString(1247738046));
    internal static EncodableObject TextSymbol154 = new EncodableObject(StringTable.GetString(1247618107));
    internal static EncodableObject TextSymbol155 = new EncodableObject(StringTable.GetString(1247738016));
    internal static EncodableObject TextSymbol156 = new EncodableObject(StringTable.GetString(1247615343));
    internal static EncodableObject TextSymbol157 = new EncodableObject(StringTable.GetString(1247738013));
    internal static EncodableObject TextSymbol158 = new EncodableObject(StringTable.GetString(1247737987));
    internal static EncodableObject TextSymbol159 = new EncodableObject(StringTable.GetString(1247737975));
    internal static EncodableObject TextSymbol160 = new EncodableObject(StringTable.GetString(1247737958));
    internal static EncodableObject TextSymbol161 = new EncodableObject(StringTable.GetString(1247737940));
    internal static EncodableObject TextSymbol162 = new EncodableObject(StringTable.GetString(1247737914));
    internal static EncodableObject TextSymbol163 = new EncodableObject(StringTable.GetString(1246925117));
    internal static EncodableObject TextSymbol164 = new EncodableObject(StringTable.GetString(1247259746));
    internal static EncodableObject TextSymbol165 = new EncodableObject(StringTable.GetString(1247259741));
    internal static EncodableObject TextSymbol166 = new EncodableObject(StringTable.GetString(1247103601));
    internal static EncodableObject TextSymbol167 = new EncodableObject(StringTable.GetString(1247737897));
    internal static EncodableObject TextSymbol168 = new EncodableObject(StringTable.GetString(1247737880));
    internal static EncodableObject TextSymbol169 = new EncodableObject(StringTable.GetString(1247737870));
    internal static EncodableObject TextSymbol170 = new EncodableObject(StringTable.GetString(1247739890));
    internal static ColorValue4 PresetColorOne = ColorValue4.Create(ColorValue.PresetOne);
    internal static ColorValue4 PresetColorTwo = ColorValue4.Create(ColorValue.PresetTwo);
    internal static EncodableObject TextSymbol171 = new EncodableObject(StringTable.GetString(1247739877));
    internal static EncodableObject TextSymbol172 = new EncodableObject(StringTable.GetString(1247739856));
    internal static EncodableObject TextSymbol173 = new EncodableObject(StringTable.GetString(1247739843));
    internal static EncodableObject TextSymbol174 = new EncodableObject(StringTable.GetString(1247207878));
    internal static EncodableObject TextSymbol175 = new EncodableObject(StringTable.GetString(1247208866));
    internal static EncodableObject TextSymbol176 = new EncodableObject(StringTable.GetString(1247207845));
    internal static EncodableObject TextSymbol177 = new EncodableObject(StringTable.GetString(1247208841));
    internal static EncodableObject TextSymbol178 = new EncodableObject(StringTable.GetString(1247207714));
    internal static EncodableObject TextSymbol179 = new EncodableObject(StringTable.GetString(1247207708));
    internal static EncodableObject TextSymbol180 = new EncodableObject(StringTable.GetString(1247739824));
    internal static EncodableObject TextSymbol181 = new EncodableObject(StringTable.GetString(1247739810));
    internal static EncodableObject TextSymbol182 = new EncodableObject(StringTable.GetString(1247739792));
    internal static EncodableObject TextSymbol183 = new EncodableObject(StringTable.GetString(1247186288));
    internal static EncodableObject TextSymbol184 = new EncodableObject(StringTable.GetString(1247739781));
    internal static EncodableObject TextSymbol185 = new EncodableObject(StringTable.GetString(1247739767));
    internal static EncodableObject TextSymbol186 = new EncodableObject(StringTable.GetString(1247037530));
    internal static EncodableObject TextSymbol187 = new EncodableObject(StringTable.GetString(1247606364));
    internal static EncodableObject TextSymbol188 = new EncodableObject(StringTable.GetString(1247739757));
    internal static EncodableObject TextSymbol189 = new EncodableObject(StringTable.GetString(1247739742));
    internal static EncodableObject TextSymbol190 = new EncodableObject(StringTable.GetString(1247739720));
    internal static EncodableObject TextSymbol191 = new EncodableObject(StringTable.GetString(1247739709));
    internal static EncodableObject TextSymbol192 = new EncodableObject(StringTable.GetString(1247739680));
    internal static EncodableObject TextSymbol193 = new EncodableObject(StringTable.GetString(1247615165));
    internal static EncodableObject TextSymbol194 = new EncodableObject(StringTable.GetString(1247739658));
    internal static EncodableObject TextSymbol195 = new EncodableObject(StringTable.GetString(1247739642));
    internal static EncodableObject TextSymbol196 = new EncodableObject(StringTable.GetString(1247739621));
    internal static EncodableObject TextSymbol197 = new EncodableObject(StringTable.GetString(1247606463));
    internal static EncodableObject TextSymbol198 = new EncodableObject(StringTable.GetString(1247207609));
    internal static EncodableObject TextSymbol199 = new EncodableObject(StringTable.GetString(1247739604));
    internal static EncodableObject TextSymbol200 = new EncodableObject(StringTable.GetString(1247739589));

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
    /// </summary>
    public override bool Equals(object obj)
    {
        // Null and non-Value2 objects are never equal. The reference check returns early, before
        // the kind and value comparison in MatchesValue.
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (!(obj is Value2))
            return false;

        return MatchesValue((Value2)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    public override int GetHashCode()
    {
        // Multiplication binds before XOR, so the hash is (object hash * 397) ^ kind, and a null
        // object contributes 0, which leaves just the kind. Values that are equal under the
        // default IsEqualTo share both kind and object, so they hash alike.
        return (mValue != null ? mValue.GetHashCode() : 0) * 397 ^ (int)mValueType;
    }

    /// <summary>
    /// Text that passes the identifier check becomes an EncodableObject holding the string, and any
    /// other text becomes an ArgumentValue, so this never returns null.
    /// </summary>
    internal static Value2 Parse(string str)
    {
        if (IdentifierRules.IsIdentifier(str))
            return new EncodableObject(str);
        return new ArgumentValue(str);
    }

    internal static Value2 ParseInteger(string str)
    {
        // Only a negative result counts as failure, and any non-negative result becomes a
        // Number-unit length.
        int val = CharClass.ParseInt(str);

        // The CSS parser has detected an error.
        if (val < 0)
            return null;

        return new CssLength(val, LengthUnit.Number);
    }

    /// <summary>
    /// Reads an optional '+', digits and an optional fraction by hand, then looks only at the next
    /// character: '%' gives a PercentValue, and anything else, including a unit, gives a
    /// Number-unit length. For example, "  +007.25%" skips the spaces and the sign, steps over two
    /// zeros, reads 7, adds 25/100 and returns PercentValue(7.25).
    /// </summary>
    internal static Value2 ParseDecimal(string str)
    {
        if (str == null)
            return null;

        int i = 0;
        while (i < str.Length && CharClass.IsWhiteSpace(str[i]))
            i++;

        if (i >= str.Length)
            return null;

        // Only '+' is accepted as a sign. A leading '-' or '.' stays in place and then fails the
        // digit check below, so the result is null.
        if (str[i] == '+')
            i++;

        // Leading zeros are skipped before the digit check, but a zero that is not followed by a
        // digit is kept, so "0", "+00" and "0.5" still parse.
        while (i + 1 < str.Length && str[i] == '0' && StringHelper.IsDigit(str[i + 1]))
            i++;

        if (i >= str.Length)
            return null;

        if (!StringHelper.IsDigit(str[i]))
            return null;

        // Builds the integer part digit by digit, so "123" gives ((1*10)+2)*10+3 = 123.
        double val = 0d;
        while (i < str.Length && StringHelper.IsDigit(str[i]))
        {
            val *= 10d;
            int num = str[i] - '0';
            val += num;
            i++;
        }

        // A number that ends right after its integer digits, such as "12", returns here.
        if (i >= str.Length)
            return new CssLength(val, LengthUnit.Number);

        if (str[i] == '.')
        {
            i++;
            // A point not followed by a digit, as in "5." or "5.px", ends the number at its
            // integer part.
            if (i >= str.Length || !StringHelper.IsDigit(str[i]))
                return new CssLength(val, LengthUnit.Number);

            // Fraction digits build up as a whole number next to a matching power of ten, so ".25"
            // gives fraction 25 and divisor 100, which adds 0.25.
            double divisor = 1d;
            double fraction = 0d;
            do
            {
                divisor *= 10d;
                fraction *= 10d;
                int num = str[i] - '0';
                fraction += num;
                i++;
                // Reaching the end inside the fraction returns at once, because the loop condition
                // below would otherwise index past the end of the string.
                if (i >= str.Length)
                {
                    val += fraction / divisor;
                    return new CssLength(val, LengthUnit.Number);
                }
            } while (StringHelper.IsDigit(str[i]));

            val += fraction / divisor;
        }

        if (i >= str.Length)
            return new CssLength(val, LengthUnit.Number);

        // Only a '%' directly after the digits changes the kind, so "5px" and "5 %" both come back
        // as plain Number lengths of 5.
        if (str[i] == '%')
            return new PercentValue(val);

        return new CssLength(val, LengthUnit.Number);
    }

    /// <summary>
    /// Trims whitespace, then tries a named color, then the three-digit '#' form, and last a
    /// lenient reading that accepts any text by turning non-hex characters into zeros. Input that
    /// fails StringHelper.HasValue returns null, and text that reaches the lenient path always
    /// yields a color.
    /// </summary>
    internal static Value2 ParseColor(string str)
    {
        if (!StringHelper.HasValue(str))
            return null;

        StringBuilder sb;
        int idx, cnt;
        int start = 0;
        // Trims leading and trailing whitespace by index. The substring is taken only when
        // something was trimmed, and text that is all whitespace becomes empty.
        while (start < str.Length && CharClass.IsWhiteSpace(str[start]))
            start++;

        int end = str.Length - 1;
        while (end >= start && CharClass.IsWhiteSpace(str[end]))
            end--;

        int len = end - start + 1;

        if (len < str.Length)
            str = len > 0 ? str.Substring(start, len) : string.Empty;

        // 'inherit' color can't be resolved until actual render process is started
        if (StringHelper.AreEqual(str, StringTable.GetString(1247207928)))
            return null;

        // A name known to ColorLookup is kept as normalized text rather than turned into numbers.
        if (ColorLookup.Find(str) != ColorValue.Empty)
            return new EncodableObject(StringHelper.Normalize(str));

        // RGB in css value
        if (str.Length == 4 && str[0] == '#' && StringHelper.IsHexDigit(str[1]) && StringHelper.IsHexDigit(str[2]) && StringHelper.IsHexDigit(str[3]))
        {
            // hex values like #0f0 are supported
            int r = StringHelper.HexToInt(str[1]) * 17;
            // Multiplying by 17 repeats the hex digit, so 'f' gives 0xff (255) and '8' gives 0x88
            // (136). Only a '#' followed by three hex digits takes this path.
            int g = StringHelper.HexToInt(str[2]) * 17;
            int b = StringHelper.HexToInt(str[3]) * 17;
            return ColorValue4.Create(r, g, b);
        }

        // In the lenient path, at most 128 characters are kept, one leading '#' is removed and
        // each non-hex character is replaced by '0'.
        sb = new StringBuilder(str);
        if (sb.Length > 128)
            sb.Length = 128;

        if (sb.Length > 0 && sb[0] == '#')
            sb.Remove(0, 1);

        for (idx = 0; idx < sb.Length; idx++)
        {
            if (!StringHelper.IsHexDigit(sb[idx]))
                sb[idx] = '0';
        }

        // Pads with '0' to a non-zero multiple of three so the text splits into three equal parts,
        // one for each component. For example, "abcde" becomes "abcde0" and empty text becomes
        // "000".
        while (sb.Length == 0 || sb.Length % 3 != 0)
            sb.Append('0');

        // cnt is the number of digits used from each part. It is capped at 8, so a longer part
        // contributes only its last eight digits.
        cnt = sb.Length / 3;

        // just keep some bits in case of large values
        if (cnt > 8)
            cnt = 8;

        // While more than two digits per part are in use, the first digit in use is dropped from
        // all three parts when all three are '0'. For example, "000a000b000c" narrows from 4 to 2
        // digits per part and is read as 0a, 0b and 0c. The loop stops at the first column that
        // holds a non-zero digit.
        while (cnt > 2)
        {
            bool seemsFalse = true;
            for (int j = 0; j < 3; j++)
            {
                // This is the index of the first digit in use in part j, because each part is
                // sb.Length / 3 long and its last cnt digits are in use.
                int rgbIdx = sb.Length / 3 * (j + 1) - cnt;
                if (sb[rgbIdx] != '0')
                {
                    seemsFalse = false;
                    break;
                }
            }
            if (seemsFalse)
                cnt--;
            else
                break;
        }

        // Starts at 0xff, so the top byte of the packed result is always 0xff, and each part then
        // shifts in one byte. For "#123456" the parts are "12", "34" and "56" and the result is
        // 0xff123456.
        int rgb = 0xff;
        int tmpIdx;

        for (int j = 0; j < 3; j++)
        {
            // With cnt of two or more, only the first two digits in use are read, so wider parts
            // lose their lower digits. For example, "1234567890ab" yields 12, 56 and 90.
            tmpIdx = sb.Length / 3 * (j + 1) - cnt;
            // A one-digit part still fills a whole byte, so "f" padded to "f00" gives 0x0f, 0x00
            // and 0x00, and the result is 0xff0f0000.
            if (cnt == 1)
            {
                rgb <<= 8;
                rgb |= StringHelper.HexToInt(sb[tmpIdx]);
            }
            else
            {
                rgb <<= 4;
                rgb |= StringHelper.HexToInt(sb[tmpIdx]);
                rgb <<= 4;
                rgb |= StringHelper.HexToInt(sb[tmpIdx + 1]);
            }
        }

        return ColorValue4.Create(rgb);
    }

    /// <summary>
    /// Reads an optional sign and some digits, maps the number onto a 1 to 7 scale and returns one
    /// of seven shared text symbols. Unsigned numbers are used as they are, '+n' becomes 3 + n and
    /// '-n' becomes 3 - n, and the result is then clamped. For example, "+2" gives 5
    /// (TextSymbol096), "-1" gives 2 (TextSymbol094), and "-9" gives -6, which is clamped to 1
    /// (TextSymbol093). Any text after the digits is ignored.
    /// </summary>
    internal static Value2 ParseLevel(string str)
    {
        if (str == null)
            return null;

        int i = 0;
        while (i < str.Length && CharClass.IsWhiteSpace(str[i]))
            i++;

        if (i >= str.Length)
            return null;

        int sign = 0;
        switch (str[i])
        {
            case '+':
                sign = 1;
                i++;
                break;

            case '-':
                sign = -1;
                i++;
                break;
        }

        int tmpIdx = i;
        int val = 0;
        // Stops reading as soon as the value passes 10, so "123" reads only 12, and long digit
        // runs cannot overflow the int. Such a value ends at 7 after clamping, or at 1 when it has
        // a '-' sign.
        while (i < str.Length && StringHelper.IsDigit(str[i]))
        {
            val *= 10;
            int num = str[i] - '0';
            val += num;
            i++;
            if (val > 10)
                break;
        }

        // No digit after the optional sign, as in "+" or "abc", gives null.
        if (i == tmpIdx)
        {
            return null;
        }

        if (sign > 0)
        {
            val += 3;
        }
        else if (sign < 0)
        {
            // A '-' counts down from 3, so "-2" gives 1 and "-5" gives -2 before clamping.
            val = 3 - val;
        }

        if (val > 7)
            val = 7;

        if (val < 1)
            val = 1;

        switch (val)
        {
            case 1: return TextSymbol093;
            case 2: return TextSymbol094;
            case 3: return TextSymbol117;
            case 4: return TextSymbol095;
            case 5: return TextSymbol096;
            case 6: return TextSymbol097;
            case 7: return TextSymbol098;
            default:
                return null;
        }
    }

    /// <summary>
    /// Determine whether the specified CSS value equal to current CSS value.
    /// </summary>
    internal bool MatchesValue(Value2 cssValue)
    {
        // The kind is compared before IsEqualTo, so when IsEqualTo is reached through here it only
        // ever sees a value of its own kind.
        if (cssValue == null) 
            return false;

        if (ReferenceEquals(this, cssValue)) 
            return true;

        if (GetKind() != cssValue.GetKind())
            return false;

        return IsEqualTo(cssValue);
    }

    /// <summary>
    /// A linear search that stops at the first match. An empty array gives false.
    /// </summary>
    internal bool MatchesAny(Value2[] cssValues)
    {
        foreach (Value2 cv in cssValues)
            if (MatchesValue(cv))
                return true;

        return false;
    }

    /// <summary>
    /// Runs the subclass's WriteTo into a new builder and returns the text it wrote.
    /// </summary>
    internal string ToText()
    {
        StringBuilder sb = new StringBuilder();
        WriteTo(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Lengths always give true, and numbers also give true when isPercentZero is set. For any
    /// other value the result is whether it matches ZeroNumber, which needs the same kind as that
    /// shared instance and an equal underlying object.
    /// </summary>
    internal bool IsTruthy(bool isPercentZero)
    {
        if (GetKind() != ValueKind4.Length)
        {
            if (!isPercentZero || GetKind() != ValueKind4.Number)
                return MatchesValue(ZeroNumber);
        }

        return true;
    }

    /// <summary>
    /// Length values are returned as they are. A Number equal to zero becomes the shared pixel
    /// ZeroScalar whatever acceptNumber says, a non-zero Number becomes a new Number-unit length
    /// only when acceptNumber is true, and everything else gives null.
    /// </summary>
    internal CssLength AsScalar(bool acceptNumber)
    {
        if (GetKind() == ValueKind4.Length)
            return (CssLength)(object)this;

        if (GetKind() == ValueKind4.Number)
        {
            RealNumberToken number = (RealNumberToken)(object)this;
            if (number.GetNumber() == 0d)
                return ZeroScalar;

            if (acceptNumber)
                return new CssLength(number.GetNumber(), LengthUnit.Number);
        }

        return null;
    }

    /// <summary>
    /// The base class returns null, and the method is virtual so a subclass can supply its own
    /// result.
    /// </summary>
    internal virtual ColorValue GetElementKind()
    {
        return null;
    }

    /// <summary>
    /// The default comparison calls Equals on the underlying objects, and subclasses can override
    /// it. Called through MatchesValue, the kinds have already been checked.
    /// </summary>
    protected virtual bool IsEqualTo(Value2 other)
    {
        return mValue.Equals(other.mValue);
    }

    /// <summary>
    /// Gets value of the specified object who represents CSS value.
    /// </summary>
    internal object GetKey()
    {
        return mValue;
    }

    /// <summary>
    /// Gets value of CSS value.
    /// </summary>
    internal virtual double GetNumber()
    {
        // double.MinValue is the base result for values that carry no number, and a subclass can
        // override it.
        return double.MinValue;
    }

    internal ValueKind4 GetKind()
    {
        return mValueType;
    }
}
