/*
 * A checkbox content control that holds a checked flag and a pair of symbols for the checked and
 * unchecked states; a new instance starts unchecked with the default symbol for each state.
 */
using ZenbeMex.Markup;

internal sealed class CheckBoxSdt : ControlBase
{
	private bool isChecked;

	private CheckSymbol checkedSymbol;

	private CheckSymbol uncheckedSymbol;

	internal CheckBoxSdt()
	{
		checkedSymbol = CheckSymbol.DefaultChecked;
		uncheckedSymbol = CheckSymbol.DefaultUnchecked;
	}

	internal override SdtType SdtKind()
	{
		return SdtType.Checkbox;
	}

	internal override ControlBase DeepCopy()
	{
		// MemberwiseClone shares the symbol objects with the original, so each one is replaced
		// with its own Clone; otherwise changing a symbol on the copy would also change the
		// original.
		CheckBoxSdt obj = (CheckBoxSdt)MemberwiseClone();
		obj.checkedSymbol = checkedSymbol.Clone();
		obj.uncheckedSymbol = uncheckedSymbol.Clone();
		return obj;
	}

	internal bool IsChecked()
	{
		return isChecked;
	}

	internal void SetChecked(bool value)
	{
		isChecked = value;
	}

	internal CheckSymbol GetCheckedSymbol()
	{
		return checkedSymbol;
	}

	internal void SetCheckedSymbol(CheckSymbol symbol)
	{
		checkedSymbol = symbol;
	}

	internal CheckSymbol GetUncheckedSymbol()
	{
		return uncheckedSymbol;
	}

	internal void SetUncheckedSymbol(CheckSymbol symbol)
	{
		uncheckedSymbol = symbol;
	}
}
