/*
 * Carries a fixed identifier, title, description and tag for a shape. The identifier is checked on
 * construction, and RegisterWith hands the instance to a document's registry and then its tracker.
 */
using ZenbeMex;

internal sealed class ShapeIdentity
{
    private readonly string mIdentifier;
    private readonly string mTitle;
    private readonly string mDescription;
    private readonly string mTag;
    internal ShapeIdentity(string identifier, string title, string description, string tag)
    {
        // Only the identifier goes through ArgumentGuard.Require; title, description and tag are
        // stored unchecked.
        ArgumentGuard.Require(identifier, StringTable2.Lookup(-2076743479));
        mIdentifier = identifier;
        mTitle = title;
        mDescription = description;
        mTag = tag;
    }

    internal string GetIdentifier()
    {
        return mIdentifier;
    }

    internal string GetTitle()
    {
        return mTitle;
    }

    internal string GetDescription()
    {
        return mDescription;
    }

    internal string GetTag()
    {
        return mTag;
    }

    internal void RegisterWith(Document doc)
    {
        // Registered first, then tracked; both calls receive this same instance.
        doc.GetShapeIdentityRegistry().Register(this);
        doc.GetShapeIdentityTracker().Track(this);
    }

    internal ShapeIdentity Clone()
    {
        return (ShapeIdentity)MemberwiseClone();
    }
}
