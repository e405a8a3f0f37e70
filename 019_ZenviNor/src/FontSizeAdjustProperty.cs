/*
 * Describes a constant FontSizeAdjust property read under the DICTIONARY keyword. Its default is
 * StyleCatalog.Primitives2.fjst, and a shared lookup maps AcDbDimStyleTable to that same default.
 * Parsed values come from the base reader, and some length values are rejected.
 */
using ZenviNor;

internal sealed class FontSizeAdjustProperty : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	static FontSizeAdjustProperty()
	{
		lookup = new Registry2<CodedValue>();
		lookup.droj("AcDbDimStyleTable", StyleCatalog.Primitives2.fjst);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return "DICTIONARY";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.FontSizeAdjust;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		// A code-1 value passes if its KeyedPropertyBase code is 23, if it is not a LengthValue,
		// or if its LengthValue code is 1; otherwise the error built by CharTables is thrown.
		if (value.GetCode() == 1 && ((KeyedPropertyBase)value).GetCode2() != 23 && value is LengthValue length && length != null && length.GetCode2() != 1)
		{
			throw CharTables.CreateValueError(length.BuildName());
		}
		return value;
	}
}
