/*
 * Holds the options of one style that is not a user style: semi-hidden, quick-style, locked,
 * default and a priority number. All of these can change after construction, but the style
 * identifier is fixed.
 */
using System;
using ZenbeMex;

internal sealed class StyleOptions
{
    private readonly StyleIdentifier styleId;
    private bool isSemiHidden;
    private bool isQuickStyle;
    private bool isLocked;
    private int priority;
    private bool isDefault;

    internal StyleOptions(StyleIdentifier styleId, bool isSemiHidden, bool isQuickStyle, bool isLocked, int priority, bool isDefault)
    {
        // StyleIdentifier.User is rejected with ArgumentOutOfRangeException, and every other
        // identifier is accepted.
        if (styleId == StyleIdentifier.User)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(1246825247));
        }
        this.styleId = styleId;
        this.priority = priority;
        this.isSemiHidden = isSemiHidden;
        this.isLocked = isLocked;
        this.isDefault = isDefault;
        this.isQuickStyle = isQuickStyle;
    }

    internal StyleOptions Clone()
    {
        // Memberwise copy; the bool and int options in the copy change independently of the
        // original.
        return (StyleOptions)MemberwiseClone();
    }

    public bool SameOptionsAs(StyleOptions other)
    {
        // Compares only the five options, not the identifiers, so two different styles can match.
        // A null argument throws NullReferenceException.
        return other.isSemiHidden == isSemiHidden && other.isQuickStyle == isQuickStyle && other.isLocked == isLocked && other.priority == priority && other.isDefault == isDefault;
    }

    internal StyleIdentifier GetStyleId()
    {
        return styleId;
    }

    internal bool GetIsSemiHidden()
    {
        return isSemiHidden;
    }

    internal void SetIsSemiHidden(bool value)
    {
        isSemiHidden = value;
    }

    internal bool GetIsQuickStyle()
    {
        return isQuickStyle;
    }

    internal void SetIsQuickStyle(bool value)
    {
        isQuickStyle = value;
    }

    internal bool GetIsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    internal int GetPriority()
    {
        return priority;
    }

    internal void SetPriority(int value)
    {
        priority = value;
    }

    internal bool GetIsDefault()
    {
        return isDefault;
    }

    internal void SetIsDefault(bool value)
    {
        isDefault = value;
    }
}
