/*
 * Holds four strings, a required name plus text, reference and description, which are read back
 * through getters. Attach registers the instance with a document's primary and secondary
 * registries.
 */
using ZenbeMex;

internal sealed class BookmarkInfo2
{
    private readonly string mName;
    private readonly string mText;
    private readonly string mReference;
    private readonly string mDescription;

    internal BookmarkInfo2(string value, string text, string reference, string description)
    {
        // Only the name is checked, so text, reference and description may be null.
        ArgumentGuard.NotNull(value, "value");
        mName = value;
        mText = text;
        mReference = reference;
        mDescription = description;
    }

    internal string GetName()
    {
        return mName;
    }

    internal string GetText()
    {
        return mText;
    }

    internal string GetReference()
    {
        return mReference;
    }

    internal string GetDescription()
    {
        return mDescription;
    }

    internal void Attach(Document document)
    {
        document.GetPrimaryRegistry().Register(this);
        document.GetSecondaryRegistry().Add(this);
    }

    /// <summary>
    /// Create a clone of this object.
    /// </summary>
    /// <returns>Clone of this object.</returns>
    internal BookmarkInfo2 Clone()
    {
        // A shallow copy is enough because every field is a readonly string.
        return (BookmarkInfo2)MemberwiseClone();
    }
}
