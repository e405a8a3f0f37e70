/*
 * Attribute that tags one parameter with a single HintValue, fixed in the constructor and read
 * through GetHint; it cannot be repeated.
 */
using System;

[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class ParameterHintAttribute : Attribute
{
    private HintValue hint;

    public ParameterHintAttribute(HintValue hint)
    {
        SetHint(hint);
    }

    public HintValue GetHint()
    {
        ParameterHintAttribute t = this;
        return t.hint;
    }

    private void SetHint(HintValue hint)
    {
        this.hint = hint;
    }
}
