/*
 * Holds a checkbox content control's state: a checked flag, false until SetChecked is called, and
 * two symbol objects that the constructor seeds with the default checked and unchecked symbols.
 * GetSdtType always reports Checkbox.
 */
using ZenbeMex.Markup;

internal sealed class CheckboxSdt : SdtNodeBase
{
    internal CheckboxSdt()
    {
        this.primaryState = CheckboxSymbol.DefaultChecked;
        this.secondaryState = CheckboxSymbol.DefaultUnchecked;
    }
    private bool isChecked;
    private CheckboxSymbol primaryState;
    private CheckboxSymbol secondaryState;
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override SdtType GetSdtType()
    {
        return SdtType.Checkbox;
    }

    internal override SdtNodeBase Clone()
    {
        // MemberwiseClone would leave the copy sharing both symbol objects, so each one is
        // replaced with the result of its own Clone.
        CheckboxSdt clone = (CheckboxSdt)this.MemberwiseClone();
        clone.primaryState = this.primaryState.Clone();
        clone.secondaryState = this.secondaryState.Clone();
        return clone;
    }

    internal bool GetChecked()
    {
        return this.isChecked;
    }

    internal void SetChecked(bool value)
    {
        this.isChecked = value;
    }

    internal CheckboxSymbol GetPrimaryState()
    {
        return this.primaryState;
    }

    internal void SetPrimaryState(CheckboxSymbol value)
    {
        this.primaryState = value;
    }

    internal CheckboxSymbol GetSecondaryState()
    {
        return this.secondaryState;
    }

    internal void SetSecondaryState(CheckboxSymbol value)
    {
        this.secondaryState = value;
    }
}
