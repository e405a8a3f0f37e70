/*
 * Stores a title, a description, a Guid identifier and an attribute set for a content item. The
 * string getters turn null into an empty string and keep it, and the attribute set is created on
 * the first GetInnerState call. Clone gives the copy the result of mInnerState.Clone() in place of
 * the original set.
 */
using System;

internal sealed class SessionState : ContentItem
{
    private AttributeSet mInnerState;
    private string mTitle;
    private string mDescription;
    /// <summary>
    /// Stays Guid.Empty until SetIdentifier is called.
    /// </summary>
    private Guid mIdentifier = Guid.Empty;

    public SessionState()
    {
    }

    public override ContentItem Clone()
    {
        SessionState clone = (SessionState)base.Clone();
        if (mInnerState != null)
            clone.mInnerState = mInnerState.Clone();
        return clone;
    }

    internal AttributeSet GetInnerState()
    {
        if (mInnerState == null)
            mInnerState = new AttributeSet();
        return mInnerState;
    }

    internal Guid GetIdentifier()
    {
        return mIdentifier;
    }

    internal void SetIdentifier(Guid identifier)
    {
        mIdentifier = identifier;
    }

    internal string GetDescription()
    {
        if (mDescription == null)
            mDescription = string.Empty;
        return mDescription;
    }

    internal void SetDescription(string description)
    {
        mDescription = description;
    }

    internal string GetTitle()
    {
        if (mTitle == null)
            mTitle = string.Empty;
        return mTitle;
    }

    internal void SetTitle(string title)
    {
        mTitle = title;
    }
}
