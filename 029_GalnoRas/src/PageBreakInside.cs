using System;
using System.IO;

/// <summary>
/// Represents CSS page-break-inside property.
/// </summary>
/// <seealso cref="ITextNode" />
/// <seealso cref="ITextSerializer" />
/// <seealso cref="IEquatable{T}" />
internal struct PageBreakInside : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<PageBreakInside>
{
    /// <summary>
    /// CSS name.
    /// </summary>
    public const string Name = "page-break-inside";

    /// <summary>
    /// Holds a keyword number from 0 to 4, set only through the private constructor by the static
    /// fields. default(PageBreakInside) holds 0, the same as Auto.
    /// </summary>
    private readonly byte value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageBreakInside" /> structure.
    /// </summary>
    /// <param name="value">The numerical value used to identify predefined keyword.</param>
    private PageBreakInside(byte value)
    {
        this.value = value;
    }

    /// <summary>
    /// Predefined keyword value 0.
    /// </summary>
    public static readonly PageBreakInside Auto = new PageBreakInside(0);

    /// <summary>
    /// Predefined keyword value 1.
    /// </summary>
    public static readonly PageBreakInside Avoid = new PageBreakInside(1);

    /// <summary>
    /// Predefined keyword value 2.
    /// </summary>
    public static readonly PageBreakInside AvoidPage = new PageBreakInside(2);

    /// <summary>
    /// Predefined keyword value 3.
    /// </summary>
    public static readonly PageBreakInside AvoidColumn = new PageBreakInside(3);

    /// <summary>
    /// Predefined keyword value 4.
    /// </summary>
    public static readonly PageBreakInside AvoidRegion = new PageBreakInside(4);

    /// <summary>
    /// Gets CSS name.
    /// </summary>
    public string ValueCategory
    {
        // Same text as the Name constant.
        get { return "page-break-inside"; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has content.
    /// </summary>
    /// <returns>
    /// false.
    /// </returns>
    public bool HasContent
    {
        // Always false for this keyword-only value.
        get { return false; }
    }

    /// <summary>
    /// Gets the kind of this value.
    /// </summary>
    public ValueKind2 Kind
    {
        // Always Keyword, because the only state is a keyword number.
        get { return ValueKind2.Keyword; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance holds the first predefined keyword.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance holds the first predefined keyword; otherwise, <c>false</c>.
    /// </value>
    public bool IsInitial
    {
        // True for 0, which is the number held by Auto and by default(PageBreakInside).
        get { return value == default(byte); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance holds one of the keywords from 2 to 4.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance holds one of the keywords from 2 to 4; otherwise, <c>false</c>.
    /// </value>
    public bool IsInherited
    {
        // Numbers 2, 3 and 4 count as inherited; 0 and 1 do not.
        get { return value >= 2 && value <= 4; }
    }

    /// <summary>
    /// Gets the keyword of this instance.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown when unable to convert value.</exception>
    public string Keyword
    {
        get
        {
            // Each number from 0 to 4 maps to the text that both Serialize overloads write, so
            // changing a case changes the CSS output.
            switch (value)
            {
                case 0:
                    return "avoid";
                case 1:
                    return "auto";
                case 2:
                    return "initial";
                case 3:
                    return "inherit";
                case 4:
                    return "unset";
            }

            // Reached only for a number outside 0 to 4, which the public fields never produce.
            throw new InvalidOperationException(string.Format("Unable to convert display mode \"{0}\" to keyword!", value));
        }
    }

    /// <summary>
    /// Formats this value into a valid CSS string representation.
    /// </summary>
    /// <param name="formatter">The formatter.</param>
    /// <returns>
    /// The string representation of the value of this instance.
    /// </returns>
    public string Serialize(LayoutState formatter)
    {
        // Goes through Keyword, so a value outside 0 to 4 throws here as well.
        return MarkupWriter.RenderTag("page-break-inside", Keyword, formatter);
    }

    /// <summary>
    /// Formats and writes this value as a valid CSS string representation.
    /// </summary>
    /// <param name="formatter">The formatter.</param>
    /// <param name="writer">Writer where the formatted value is written to.</param>
    public void Serialize(LayoutState formatter, TextWriter writer)
    {
        MarkupWriter.WriteTag("page-break-inside", Keyword, formatter, writer);
    }

    /// <summary>
    /// Determines whether the specified <see cref="PageBreakInside" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="PageBreakInside" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="PageBreakInside" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(PageBreakInside other)
    {
        // Only the keyword number is compared, so two copies of the same static field are equal.
        return value == other.value;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">an object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter;
    /// otherwise, false.
    /// </returns>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // The argument is boxed and passed to the object overload, so only another PageBreakInside
        // can be equal.
        return Equals((object)other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The type test comes before the cast, so the unboxing below cannot fail.
        if (!(obj is PageBreakInside))
        {
            return false;
        }

        return Equals((PageBreakInside)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        // Based on the same byte that Equals compares, so equal values always hash alike.
        return value.GetHashCode();
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="a">a parameter.</param>
    /// <param name="b">a parameter.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(PageBreakInside a, PageBreakInside b)
    {
        // A struct is never null, so the operators can call Equals directly.
        return a.Equals(b);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="a">a parameter.</param>
    /// <param name="b">a parameter.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(PageBreakInside a, PageBreakInside b)
    {
        return !a.Equals(b);
    }
}
