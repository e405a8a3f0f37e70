/*
 * Classifies a style value: numeric values set neither flag, the audh keyword sets isFlagged, and
 * any other non-numeric value sets isAlternate, so at most one flag is true.
 */
using Aspose.Css.Model.Type;

internal sealed class DisplayFlagValue : StyleValueBase
{
    private readonly bool isFlagged;

    private readonly bool isAlternate;

    private int? optionalIndex;

    private DisplayFlagValue(ValueCodeBase a)
        : base(a)
    {
        if (!IsNumeric())
        {
            if (CssValues.CssValueSet.audh == a)
            {
                isFlagged = true;
                return;
            }
            isAlternate = true;
        }
    }

    internal static DisplayFlagValue Create(ValueCodeBase a)
    {
        return new DisplayFlagValue(a);
    }

    public bool GetIsAlternate()
	{
		return isAlternate;
	}

	public bool GetIsFlagged()
	{
		return isFlagged;
	}

	public int? GetOptionalIndex()
	{
		return optionalIndex;
	}
}
