/*
 * Gives a border box math object boolean switches for hiding each of its four borders and for
 * drawing horizontal, vertical and two diagonal strike lines. Each getter and setter pair shares
 * one numeric property id. Getters read through GetProperty and cast the result to bool, setters
 * hand the value to SetProperty, and SetBorderFlags passes one value to all four hide setters.
 */
using ZenbeMex.Math;

/// <summary>
/// Represents a mathematical border box.
/// </summary>
internal sealed class BorderBoxObject : NodeFilter
{
    internal override MathObjectType ObjectType()
    {
        return MathObjectType.BorderBox;
    }

    /// <summary>
    /// Hides/Shows all four borders of the border box object.
    /// </summary>
    internal void SetBorderFlags(bool d)
    {
        HideBottom(d);
        HideLeft(d);
        HideRight(d);
        HideTop(d);
    }

    internal bool HideTop()
    {
        // The unboxing cast throws if the stored value is null or not a boolean, and every getter
        // below shares this rule.
        return (bool)GetProperty(15050);
    }

    internal void HideTop(bool d)
    {
        SetProperty(15050, d, d);
    }
    internal bool HideBottom()
    {
        return (bool)GetProperty(15060);
    }

    internal void HideBottom(bool d)
    {
        SetProperty(15060, d, d);
    }
    internal bool HideLeft()
    {
        return (bool)GetProperty(15070);
    }

    internal void HideLeft(bool d)
    {
        SetProperty(15070, d, d);
    }
    internal bool HideRight()
    {
        return (bool)GetProperty(15080);
    }

    internal void HideRight(bool d)
    {
        SetProperty(15080, d, d);
    }
    internal bool StrikeHorizontal()
    {
        return (bool)GetProperty(15090);
    }

    internal void StrikeHorizontal(bool d)
    {
        SetProperty(15090, d, d);
    }
    internal bool StrikeVertical()
    {
        return (bool)GetProperty(15100);
    }

    internal void StrikeVertical(bool d)
    {
        SetProperty(15100, d, d);
    }
    internal bool StrikeBottomLeft()
    {
        return (bool)GetProperty(15120);
    }

    internal void StrikeBottomLeft(bool d)
    {
        SetProperty(15120, d, d);
    }
    internal bool StrikeTopLeft()
    {
        return (bool)GetProperty(15110);
    }

    internal void StrikeTopLeft(bool d)
    {
        SetProperty(15110, d, d);
    }
}
