/*
 * Stores named header values in a property bag. SetText checks the key and sends two special keys
 * to their own setters, while each Write method stores one value under a fixed key through SetRaw.
 * String values are wrapped in NameHolder, origin and extent values are stored as their ToString
 * text, and other typed values are stored as passed. WriteCount and WriteFlag use the same two
 * literal keys that SetText routes specially.
 */
using System;

internal sealed class CommandDispatcher : PropertyBag2
{
    /// <inheritdoc />
    public override void SetText(string key, string value)
    {
        // A null or empty key throws ArgumentNullException before anything is stored.
        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException("key", "Key cannot be null or empty");
        }

        // Keys are matched after lowercasing, so "$EXTNAMES" and "$extnames" both go to
        // SetXshValue; any other key falls through to the base implementation.
        switch (key.ToLower())
        {
            case "$extnames":
                SetXshValue(key, value);
                break;
            case "$measurement":
                SetUsuValue(key, value);
                break;
            default:
                base.SetText(key, value);
                break;
        }
    }

    public void WriteLabel(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403803), new NameHolder(value));
    }

    public void WriteTitle(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403836), new NameHolder(value));
    }

    public void WriteCaption(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403822), new NameHolder(value));
    }

    public void WriteBounds(PairKey value)
    {
        SetRaw(ResourceStrings2.GetString(-923403862), value);
    }

    public void WriteHeading(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403902), new NameHolder(value));
    }

    public void WriteOrigin(TextToken value)
    {
        // The token is stored as its ToString text inside a NameHolder, not as the token itself.
        SetRaw(ResourceStrings2.GetString(-923403873), new NameHolder(value.ToString()));
    }

    public void WriteCount(int value)
    {
        // Stores the count as a RecordId under "$extnames", the key SetText sends to SetXshValue;
        // this call goes through SetRaw rather than SetText.
        SetRaw("$extnames", new RecordId(value));
    }

    public void WriteExtent(Marker2 value)
    {
        SetRaw(ResourceStrings2.GetString(-923403918), new NameHolder(value.ToString()));
    }

    public void WriteFooter(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403946), new NameHolder(value));
    }

    public void WriteNote(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403986), new NameHolder(value));
    }

    public void WriteLink(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923404026), new NameHolder(value));
    }

    public void WriteCode(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923404001), new NameHolder(value));
    }

    public void WriteAuthor(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403540), new NameHolder(value));
    }

    public void WriteVersion(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403528), new NameHolder(value));
    }

    public void WriteSummary(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403565), new NameHolder(value));
    }

    public void WriteRemark(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403602), new NameHolder(value));
    }

    public void WriteDimensions(IndexedNode value)
    {
        SetRaw(ResourceStrings2.GetString(-923403634), value);
    }

    public void WriteCategory(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403623), new NameHolder(value));
    }

    public void WriteColor(Dimensions8 value)
    {
        SetRaw(ResourceStrings2.GetString(-923403660), value);
    }

    public void WriteSource(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403701), new NameHolder(value));
    }

    public void WriteFlag(bool value)
    {
        // Stores the flag as a BoolFlag under "$measurement", also through SetRaw rather than the
        // SetText path that calls SetUsuValue.
        SetRaw("$measurement", new BoolFlag(value));
    }

    public void WriteKey(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403687), new NameHolder(value));
    }

    public void WriteSize(IndexedNode value)
    {
        SetRaw(ResourceStrings2.GetString(-923403726), value);
    }

    public void WriteTag(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403764), new NameHolder(value));
    }

    public void WriteName(string value)
    {
        SetRaw(ResourceStrings2.GetString(-923403748), new NameHolder(value));
    }
}
