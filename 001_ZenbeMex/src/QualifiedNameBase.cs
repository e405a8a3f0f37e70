/// <summary>
/// Field handler base holding a formatter, a primary name, raw attributes and a secondary name, all
/// set once by the constructor; it reports version 0.1.0. BuildDisplayText runs the primary name
/// through IdentifierRules.dcrc and the formatter. When StringHelper.dwlf(RawAttrs) holds, it also
/// appends RawAttrs and the secondary name after IdentifierRules.dcra, each between fixed
/// string-table pieces. GetLookupKey applies the same test and returns either the primary name
/// alone or the primary name, RawAttrs and secondary name joined without separators.
/// </summary>
internal abstract class QualifiedNameBase : BaseFieldHandler
{
	protected QualifiedNameBase(FieldContext context, string parameters, string parameters2, string converterName)
	{
		SetFormatter(context);
		SetPrimaryName(parameters);
		RawAttrs = parameters2;
		SetSecondaryName(converterName);
	}

	private static readonly FieldVersion VERSION = new FieldVersion(0, 1, 0);

	internal override FieldVersion GetVersion()
	{
		return VERSION;
	}

	internal override string BuildDisplayText()
	{
		var nameAp = IdentifierRules.dcrc(GetPrimaryName());
		var namePiece = GetFormatter().aedr(nameAp, FieldContext.aedq.aeds());
		if (StringHelper.dwlf(RawAttrs))
		{
			var raw20 = IdentifierRules.dcra(GetSecondaryName());
			return StringTable.cgza(1247211564) + namePiece + RawAttrs + StringTable.cgza(1247037905) + raw20 + StringTable.cgza(1247618041);
		}
		return StringTable.cgza(1247211564) + namePiece + StringTable.cgza(1247145217);
	}

	protected override string GetLookupKey()
	{
		if (!StringHelper.dwlf(RawAttrs))
			return GetPrimaryName();
		return GetPrimaryName() + RawAttrs + GetSecondaryName();
	}

	protected FieldContext GetFormatter()
	{
		return formatter;
	}

	private void SetFormatter(FieldContext value)
	{
		formatter = value;
	}

	protected string GetPrimaryName()
	{
		return Text;
	}

	private void SetPrimaryName(string value)
	{
		Text = value;
	}

	protected string GetSecondaryName()
	{
		return ConverterName;
	}

	private void SetSecondaryName(string value)
	{
		ConverterName = value;
	}

	#region Private Fields

	private FieldContext formatter;
	private string Text;
	private string ConverterName;

	private readonly string RawAttrs;

	#endregion
}
