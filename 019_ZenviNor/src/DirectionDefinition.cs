/*
 * Defines a constant style property of kind Direction, backed by a two-entry keyword table. The
 * default value is the same object as the first table entry, so an unset property matches that
 * keyword.
 */
using System.Text;
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DirectionDefinition : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	/// <summary>
	/// Runs once before first use, so every instance shares one fully built table through
	/// GetLookupTable.
	/// </summary>
	static DirectionDefinition()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923523329), StyleCatalog.Primitives2.fjyi);
		lookupTable.droj(ResourceStrings2.GetString(-923523387), StyleCatalog.Primitives2.fjyj);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513992);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Direction;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjyi;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
