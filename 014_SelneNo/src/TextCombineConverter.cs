using System;
using System.Linq;
using System.Text;
/// <summary>
/// Converts between the horizontal text-combine enum and its keyword strings.
/// </summary>
internal sealed class TextCombineConverter : EnumConverterBase<Aspose.Css.Model.Type.TextCombineHorizontalType>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TextCombineConverter"/> class.
	/// </summary>
	public TextCombineConverter()
	{
	}

	/// <summary>
	/// Converts the value to the value string
	/// </summary>
	/// <param name="value">The value of type <see cref="Aspose.Css.Model.Type.TextCombineHorizontalType"/></param>
	/// <returns>Converted value</returns>
	public override string ToString(Aspose.Css.Model.Type.TextCombineHorizontalType value)
	{
		switch (value)
		{
		case Aspose.Css.Model.Type.TextCombineHorizontalType.Alpha:
		    return StringTable.GetString(1522938243);
		case Aspose.Css.Model.Type.TextCombineHorizontalType.Alphanumeric:
		    return StringTable.GetString(1522937975);
		case Aspose.Css.Model.Type.TextCombineHorizontalType.Digits:
		    return StringTable.GetString(1522939579);
		case Aspose.Css.Model.Type.TextCombineHorizontalType.Latin:
		    return StringTable.GetString(1522937952);
		case Aspose.Css.Model.Type.TextCombineHorizontalType.Numeric:
		    return StringTable.GetString(1522927295);
		default:
		    // Values outside the five listed throw instead of producing text.
		    throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Converts the value from the value string
	/// </summary>
	/// <param name="value">Input value</param>
	/// <param name="to">The result instance</param>
	/// <returns>Indicator of success</returns>
	public override bool TryParse(string value, out Aspose.Css.Model.Type.TextCombineHorizontalType to)
	{
	    // The input is lowered with the invariant culture before being compared with the keyword
	    // strings, so the keywords must be lower case to match.
	    string name = value.ToLowerInvariant();
	    if (name == StringTable.GetString(1522938243))
	    {
	        to = Aspose.Css.Model.Type.TextCombineHorizontalType.Alpha;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522937975))
	    {
	        to = Aspose.Css.Model.Type.TextCombineHorizontalType.Alphanumeric;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522939579))
	    {
	        to = Aspose.Css.Model.Type.TextCombineHorizontalType.Digits;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522937952))
	    {
	        to = Aspose.Css.Model.Type.TextCombineHorizontalType.Latin;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522927295))
	    {
	        to = Aspose.Css.Model.Type.TextCombineHorizontalType.Numeric;
	        return true;
	    }
	    // An unknown keyword throws even though the method is a TryParse; the false result is
	    // never returned.
	    throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
