#pragma warning disable CS1591
using System;
using System.IO;

/// <summary>
/// Represents the CSS @media at-rule.
/// </summary>
internal sealed class MediaRule : ElementGroup, IEquatable<MediaRule>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ValueCollection2 mediaList;

    /// <inheritdoc/>
    public override string AtRuleName()
    {
        return "@media";
    }

    /// <inheritdoc/>
    public override CssRuleKind2 RuleKind()
    {
        return CssRuleKind2.Media;
    }

    /// <summary>
    /// Gets the list of CSS media queries.
    /// </summary>
    public ValueCollection2 Queries()
    {
        return this.mediaList;
    }

    /// <summary>
    /// Sets the list of CSS media queries.
    /// </summary>
    public void Queries(ValueCollection2 value)
    {
        this.mediaList = value;
    }

    /// <inheritdoc/>
    public override string ToCssString(FormatOptions serializationOptions)
    {
        // The pooled builder must not be touched after Return, which also gives back its text.
        var buffer = StringBuilderPool2.Rent();
        using (var writer = new System.IO.StringWriter(buffer))
        {
            this.WriteTo(serializationOptions, writer);
        }
        return StringBuilderPool2.Return(buffer);
    }

    /// <inheritdoc/>
    public override void WriteTo(FormatOptions serializationOptions, TextWriter writer)
    {
        if (serializationOptions == null)
        {
            throw new ArgumentNullException("serializationOptions");
        }

        // The indent is one tab for each node counted beyond the first. For example, a count of 3
        // gives two tabs, and a count below 1 throws when indenting is on.
        string indent =
            serializationOptions.IsIndented() ?
                new string('\t', this.CountNodes() - 1) :
                string.Empty;
        writer.Write(indent);

        writer.Write('@');
        writer.Write("media");

        writer.Write(' ');
        // Queries must be set before writing, because a null list throws here.
        writer.Write(this.mediaList.ToString());
        writer.Write(' ');

        // The opening brace is always followed by a space, and a newline is added only when
        // indenting.
        writer.Write("{ ");

        if (serializationOptions.IsIndented())
        {
            writer.WriteLine();
        }

        this.WriteChildren(serializationOptions, writer);

        // The closing brace reuses the opening indent and has no newline after it.
        writer.Write(indent);
        writer.Write('}');
    }

    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="a">The first CSS rule to compare, or <c>null</c>.</param>
    /// <param name="b">The second value to compare, or <c>null</c>.</param>
    /// <returns>
    ///   <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool AreEqual(MediaRule a, MediaRule b)
    {
        // This is also true when both arguments are null.
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        if (b == null || a == null)
        {
            return false;
        }
        // The next sibling and the children are compared by reference, so separate but equal
        // collections make the rules unequal. Only the query lists go through an item comparison.
        return
            ReferenceEquals(a.GetNext(), b.GetNext()) &&
            ReferenceEquals(a.GetChildren(), b.GetChildren()) &&
            CollectionExtensions.ContainsSameItems<MediaQuery>(a.mediaList, b.mediaList);
    }

    /// <inheritdoc/>
    public override bool Equals(ComparisonBase2 value)
    {
        return AreEqual(this, value as MediaRule);
    }

    /// <inheritdoc/>
    public override bool Equals(object value)
    {
        return AreEqual(this, value as MediaRule);
    }

    /// <inheritdoc/>
    public bool Equals(MediaRule value)
    {
        return AreEqual(this, value);
    }
}
