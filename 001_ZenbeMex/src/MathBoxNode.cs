/*
 * Box node in a math tree that keeps its flags and character style as keyed values in the base
 * node, with GetValueOrDefault supplying the value for a key that is absent. Each setter hands
 * SetOrRemove the value plus a condition: the value itself for the booleans, non-null for the
 * style.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class MathBoxNode : MathNode
{
    public MathBoxNode() { }

    [System.Runtime.CompilerServices.SpecialName]
    internal override MathObjectType GetMathObjectType()
    {
        return MathObjectType.Box;
    }

    internal bool GetIsHidden()
    {
        return (bool)GetValueOrDefault(15140);
    }
    internal void SetIsHidden(bool value)
    {
        SetOrRemove(15140, value, value);
    }

    internal MathCharacterSpec GetStyle()
    {
        return (MathCharacterSpec)GetValueOrDefault(15150);
    }
    internal void SetStyle(MathCharacterSpec value)
    {
        SetOrRemove(15150, value, value != null);
    }

    internal bool IsAccented()
    {
        return (bool)GetValueOrDefault(15170);
    }
    internal void SetAccented(bool value)
    {
        SetOrRemove(15170, value, value);
    }

    internal bool IsStretched()
    {
        return (bool)GetValueOrDefault(15160);
    }
    internal void SetStretched(bool value)
    {
        SetOrRemove(15160, value, value);
    }

    internal bool IsGrouped()
    {
        return (bool)GetValueOrDefault(15130);
    }
    /// <summary>
    /// Turning grouping off also writes false under key 15140, the same key GetIsHidden reads, so
    /// ungrouping clears the hidden flag as well.
    /// </summary>
    internal void SetGrouped(bool value)
    {
        SetOrRemove(15130, value, value);

        if (value == false)
        {
            SetOrRemove(15140, false, false);
        }
    }
}
