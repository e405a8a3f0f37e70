using System;
using System.Linq;
using System.Text;
/// <summary>
/// Converts between the enum and its keyword strings.
/// </summary>
internal sealed class TargetNewConverter : EnumConverterBase<Aspose.Css.Model.Type.TargetNew>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TargetNewConverter"/> class.
	/// </summary>
	public TargetNewConverter()
	{
	}

	/// <summary>
	/// Converts the value to the value string
	/// </summary>
	/// <param name="value">The value of type <see cref="Aspose.Css.Model.Type.TargetNew"/></param>
	/// <returns>Converted value</returns>
	public override string ToString(Aspose.Css.Model.Type.TargetNew value)
	{
		switch (value)
		{
		case Aspose.Css.Model.Type.TargetNew.Window:
		    return StringTable.GetString(1522938324);
		case Aspose.Css.Model.Type.TargetNew.Tab:
		    return StringTable.GetString(1522938331);
		case Aspose.Css.Model.Type.TargetNew.None:
		    return StringTable.GetString(1522926715);
		default:
		    // Enum values without a keyword throw instead of producing text.
		    throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Converts the value from the value string
	/// </summary>
	/// <param name="value">Input value</param>
	/// <param name="to">The result instance</param>
	/// <returns>Indicator of success</returns>
	public override bool TryParse(string value, out Aspose.Css.Model.Type.TargetNew to)
	{
	    // Matching ignores case, but a null value throws at ToLower.
	    string name = value.ToLower();
	    if (name == StringTable.GetString(1522938324))
	    {
	        to = Aspose.Css.Model.Type.TargetNew.Window;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522938331))
	    {
	        to = Aspose.Css.Model.Type.TargetNew.Tab;
	        return true;
	    }	    
	    else if (name == StringTable.GetString(1522926715))
	    {
	        to = Aspose.Css.Model.Type.TargetNew.None;
	        return true;
	    }
	    // An unknown keyword throws instead of returning false, so callers cannot rely on the
	    // false result of the Try pattern.
	    throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
