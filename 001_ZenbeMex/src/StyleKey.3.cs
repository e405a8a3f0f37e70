/// <summary>
/// An immutable composite key made of a font, a format, a scope, a border set and an optional tag.
/// Equals and GetHashCode use the same five parts, so two keys built from equal parts match in a
/// dictionary or set.
/// </summary>
internal sealed class StyleKey
{
    private readonly FontKey mOrigin;
    private readonly StyleFormat mFormat;
    private readonly BorderSet mMode;
    private readonly StyleScope mScope;
    private readonly string mTag;
    /// <summary>
    /// This four-argument form leaves the tag null.
    /// </summary>
    internal StyleKey(FontKey d, StyleFormat s, StyleScope v, BorderSet b)
        : this(d, s, v, b, null)
    {

    }

    internal StyleKey(FontKey d, StyleFormat s, StyleScope v, BorderSet b, string i)
    {

        mOrigin = d;
        mFormat = s;
        mScope = v;
        mMode = b;
        mTag = i;
    }


    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != typeof(StyleKey))
        {
            return false;
        }
        StyleKey other = (StyleKey)obj;

        // Parts are compared with object.Equals, so two null parts count as equal; the tag is
        // compared with ordinal string equality.
        return object.Equals(other.Origin(), this.Origin())
            && object.Equals(other.Format(), this.Format())
            && object.Equals(other.Scope(), this.Scope())
            && object.Equals(other.Mode(), this.Mode())
            && other.Tag() == this.Tag();
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Null parts contribute 0, and each step multiplies by 397 and XORs in the next part;
            // unchecked lets the multiplication wrap instead of throwing.
            int result = (this.Origin() != null ? Origin().GetHashCode() : 0);
            result = (result * 397)
                    ^ (this.Format() != null ? Format().GetHashCode() : 0);
            result = (result * 397)
                    ^ (this.Scope() != null ? Scope().GetHashCode() : 0);
            result = (result * 397)
                    ^ (this.Mode() != null ? Mode().GetHashCode() : 0);
            result = (result * 397)
                    ^ (this.Tag() != null ? Tag().GetHashCode() : 0);
            return result;

        }
    }

    internal FontKey Origin()
    {
        return mOrigin;
    }

    internal StyleFormat Format()
    {
        return mFormat;
    }

    internal BorderSet Mode()
    {
        return mMode;
    }

    internal StyleScope Scope()
    {
        return mScope;
    }

    internal string Tag()
    {
        return mTag;
    }

}
