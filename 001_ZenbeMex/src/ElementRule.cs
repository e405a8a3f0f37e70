/*
 * Abstract base for rules that can be reset and checked against another rule.
 */
using ZenbeMex;

internal abstract class ElementRule
{
    internal abstract void Reset();

    internal abstract bool IsCompatible(ElementRule other);

    protected ElementRule()
    {
    }
}
