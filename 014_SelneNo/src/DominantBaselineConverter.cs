/// <summary>
/// Converts DominantBaseline values to and from keyword strings read from the string table.
/// ToString and TryParse use the same entry for each of the twelve members, so a value written by
/// ToString parses back to itself. Both directions throw ArgumentException for anything outside
/// those twelve.
/// </summary>
internal sealed class DominantBaselineConverter : EnumConverterBase<Aspose.Css.Model.Type.DominantBaseline>
{
	// <inheritdoc/><br />
	public override string ToString(Aspose.Css.Model.Type.DominantBaseline a)
	{
		// Any value outside the twelve cases, such as an integer cast to the enum, reaches default
		// and throws.
		switch (a)
		{
		case Aspose.Css.Model.Type.DominantBaseline.Auto:
			return StringTable.GetString(1522926965);
		case Aspose.Css.Model.Type.DominantBaseline.UseScript:
			return StringTable.GetString(1522927055);
		case Aspose.Css.Model.Type.DominantBaseline.NoChange:
			return StringTable.GetString(1522926132);
		case Aspose.Css.Model.Type.DominantBaseline.ResetSize:
			return StringTable.GetString(1522926116);
		case Aspose.Css.Model.Type.DominantBaseline.Alphabetic:
			return StringTable.GetString(1522927101);
		case Aspose.Css.Model.Type.DominantBaseline.Hanging:
			return StringTable.GetString(1522927084);
		case Aspose.Css.Model.Type.DominantBaseline.Ideographic:
			return StringTable.GetString(1522926851);
		case Aspose.Css.Model.Type.DominantBaseline.Mathematical:
			return StringTable.GetString(1522927058);
		case Aspose.Css.Model.Type.DominantBaseline.Central:
			return StringTable.GetString(1522926913);
		case Aspose.Css.Model.Type.DominantBaseline.Middle:
			return StringTable.GetString(1522926903);
		case Aspose.Css.Model.Type.DominantBaseline.TextAfterEdge:
			return StringTable.GetString(1522926869);
		case Aspose.Css.Model.Type.DominantBaseline.TextBeforeEdge:
			return StringTable.GetString(1522926952);
		default:
			throw new System.ArgumentException(StringTable.GetString(1522930929));
		}
	}

	// <inheritdoc/><br />
	public override bool TryParse(string a, out Aspose.Css.Model.Type.DominantBaseline b)
	{
		// Input is lower-cased with the current culture and then compared exactly; a null string
		// throws from ToLower before any comparison.
		string text = a.ToLower();
		// Entries are tested in the same order as the switch cases, and the first equal one
		// decides the result.
		if (text == StringTable.GetString(1522926965))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Auto;
			return true;
		}
		if (text == StringTable.GetString(1522927055))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.UseScript;
			return true;
		}
		if (text == StringTable.GetString(1522926132))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.NoChange;
			return true;
		}
		if (text == StringTable.GetString(1522926116))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.ResetSize;
			return true;
		}
		if (text == StringTable.GetString(1522927101))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Alphabetic;
			return true;
		}
		if (text == StringTable.GetString(1522927084))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Hanging;
			return true;
		}
		if (text == StringTable.GetString(1522926851))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Ideographic;
			return true;
		}
		if (text == StringTable.GetString(1522927058))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Mathematical;
			return true;
		}
		if (text == StringTable.GetString(1522926913))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Central;
			return true;
		}
		if (text == StringTable.GetString(1522926903))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.Middle;
			return true;
		}
		if (text == StringTable.GetString(1522926869))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.TextAfterEdge;
			return true;
		}
		if (text == StringTable.GetString(1522926952))
		{
			b = Aspose.Css.Model.Type.DominantBaseline.TextBeforeEdge;
			return true;
		}
		// No path returns false: input matching none of the twelve entries throws
		// ArgumentException, so callers must catch it rather than test the result.
		throw new System.ArgumentException(StringTable.GetString(1522928160));
	}

}
