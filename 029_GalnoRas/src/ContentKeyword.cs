/*
 * Represents one value of a content property as a small kind code plus, for custom text, the text
 * itself. Parse maps input text to one of five shared keyword instances, ignoring case, or else
 * wraps the text as a custom value. GetText maps each kind back to its text, and both Serialize
 * overloads write that text under the property name. Equality, hashing and the operators all go
 * through one comparison of kind and value.
 */
using System;
using System.IO;

internal sealed class ContentKeyword : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ContentKeyword>
{
    public const string Name = "content";

    /// <summary>
    /// Kind codes: 0 for None, 1 for Normal, 2 for custom text held in value, 3 to 5 for OpenQuote,
    /// CloseQuote and NoCloseQuote; any other code makes GetText throw.
    /// </summary>
    private readonly byte kind;
    /// <summary>
    /// Set only for kind 2; the shared instances keep it null.
    /// </summary>
    private readonly string value;

    private ContentKeyword(byte kind, string value)
    {
        this.kind = kind;
        this.value = value;
    }

    /// <summary>
    /// Kind 2 has no shared instance: Parse creates a new one for each custom text, so those values
    /// are told apart by content, not by reference.
    /// </summary>
    public static readonly ContentKeyword None = new ContentKeyword(0, null);
    public static readonly ContentKeyword Normal = new ContentKeyword(1, null);
    public static readonly ContentKeyword OpenQuote = new ContentKeyword(3, null);
    public static readonly ContentKeyword CloseQuote = new ContentKeyword(4, null);
    public static readonly ContentKeyword NoCloseQuote = new ContentKeyword(5, null);

    public string GetPropertyName()
    {
        return StringTable.Lookup(678575571);
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 GetKind()
    {
        return ValueKind2.Keyword;
    }

    public bool IsNone()
    {
        return kind == 0;
    }

    public bool IsQuote()
    {
        // True for kinds 3, 4 and 5 only, which are the three quote instances.
        return kind >= 3 && !(kind > 5);
    }

    /// <summary>
    /// Uses the same lookup keys that Parse matches against, so parsing the text of any keyword
    /// kind returns that same shared instance.
    /// </summary>
    public string GetText()
    {
        switch (kind)
        {
            case 0:
                return StringTable.Lookup(678474472);
            case 1:
                return StringTable.Lookup(678501645);
            case 2:
                return value;
            case 3:
                return StringTable.Lookup(678468093);
            case 4:
                return StringTable.Lookup(678468047);
            case 5:
                return StringTable.Lookup(678467897);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575571), GetText(), state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575571), GetText(), state, writer);
    }

    /// <summary>
    /// Only kind 2 carries custom text; calling this on any shared keyword throws.
    /// </summary>
    public string GetCustomValue()
    {
        if (kind == 2)
        {
            return value;
        }
        throw new InvalidOperationException(StringTable.Lookup(678576450));
    }

    /// <summary>
    /// Reference equality comes first, so the shared instances match at once; otherwise kind and
    /// value must both match, with the text compared ordinally, so custom texts that differ only in
    /// case are unequal even though Parse ignores case for keywords.
    /// </summary>
    private static bool AreEqual(ContentKeyword left, ContentKeyword right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(right, null))
        {
            return false;
        }
        if (ReferenceEquals(left, null))
        {
            return false;
        }
        return left.kind == right.kind && left.value.Equals(right.value, StringComparison.Ordinal);
    }

    public bool Equals(ContentKeyword other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Passing the node binds to the object overload, so a node of any other type compares
        // unequal.
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        ContentKeyword other = obj as ContentKeyword;
        return AreEqual(this, other);
    }

    /// <summary>
    /// Combines kind and text; for example, OpenQuote gives 3 * 397 = 1191, XOR 0 for its null
    /// value, so 1191.
    /// </summary>
    public override int GetHashCode()
    {
        return kind.GetHashCode() * 397 ^ (value != null ? value.GetHashCode() : 0);
    }

    public static bool operator ==(ContentKeyword left, ContentKeyword right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(ContentKeyword left, ContentKeyword right)
    {
        return !AreEqual(left, right);
    }

    /// <summary>
    /// Input that TextFlow.IsNullOrEmpty reports as empty is rejected with an ArgumentException;
    /// otherwise each keyword text is tried in turn, ignoring case, so an upper-case spelling of a
    /// keyword still returns its shared instance.
    /// </summary>
    public static ContentKeyword Parse(string text)
    {
        if (TextFlow.IsNullOrEmpty(text))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678576376)), StringTable.Lookup(678576332));
        }
        if (text.Equals(StringTable.Lookup(678474472), StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }
        if (text.Equals(StringTable.Lookup(678501645), StringComparison.OrdinalIgnoreCase))
        {
            return Normal;
        }
        if (text.Equals(StringTable.Lookup(678468093), StringComparison.OrdinalIgnoreCase))
        {
            return OpenQuote;
        }
        if (text.Equals(StringTable.Lookup(678468047), StringComparison.OrdinalIgnoreCase))
        {
            return CloseQuote;
        }
        if (text.Equals(StringTable.Lookup(678467897), StringComparison.OrdinalIgnoreCase))
        {
            return NoCloseQuote;
        }
        // Anything left is kept verbatim as a custom value, case included.
        return new ContentKeyword(2, text);
    }
}
