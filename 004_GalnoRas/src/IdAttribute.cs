/*
 * Holds an element ID that is trimmed and never blank, and writes it as an attribute assignment
 * such as id = "main", using the quote character supplied by an IStringAttributes. Equality and
 * hashing both compare the trimmed value ordinally, so instances behave consistently as dictionary
 * or set keys.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;

/// <summary>
/// ID attribute of tags.
/// </summary>
internal sealed class IdAttribute : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>, IEquatable<IdAttribute>
{
    /// <summary>
    /// Both writers, the constructor and SetValue, pass through NormalizeIdValue, so this field is
    /// never null or blank.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string idValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="IdAttribute" /> class.
    /// </summary>
    /// <param name="idValue">The ID value.</param>
    /// <exception cref="T:System.ArgumentException">ID value cannot be NULL, empty or whitespaces;idValue</exception>
    /// <remarks>
    /// The leading/trailing whitespaces of the supplied idValue will be trimmed.
    /// </remarks>
    public IdAttribute(string idValue)
    {
        this.idValue = NormalizeIdValue(idValue);
    }

    /// <summary>
    /// Returns the attribute name, not the ID itself.
    /// </summary>
    public string GetValueText()
    {
        return "id";
    }

    public string GetIdValue()
    {
        return idValue;
    }

    public void SetValue(string idValue)
    {
        this.idValue = NormalizeIdValue(idValue);
    }

    /// <summary>
    /// The same quote character opens and closes the value: with a double quote and ID main the
    /// result is id = "main".
    /// </summary>
    public string ToCssString(IStringAttributes q)
    {
        return string.Format("{0} = {1}{2}{1}", GetValueText(), (char)q.GetOpeningQuote(), GetIdValue());
    }

    /// <summary>
    /// Produces the same text as ToCssString but writes it straight to the writer.
    /// </summary>
    public void WriteCss(IStringAttributes q, TextWriter textWriter)
    {
        textWriter.Write("{0} = {1}{2}{1}", GetValueText(), (char)q.GetOpeningQuote(), GetIdValue());
    }

    /// <summary>
    /// "  main " becomes "main"; null, "" and "   " throw ArgumentException naming idValue.
    /// </summary>
    private static string NormalizeIdValue(string idValue)
    {
        if (!string.IsNullOrWhiteSpace(idValue))
        {
            return idValue.Trim();
        }

        throw new ArgumentException($"{"ID value"} cannot be NULL, empty or whitespaces", "idValue");
    }

    public bool Equals(IdAttribute other)
    {
        if (other == null)
        {
            return false;
        }

        // Ordinal and case-sensitive, so "Main" and "main" are different IDs.
        return idValue.Equals(other.idValue, StringComparison.Ordinal);
    }

    bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue other)
    {
        if (!(other is IdAttribute))
        {
            return false;
        }

        return Equals((IdAttribute)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is IdAttribute))
        {
            return false;
        }

        return Equals((IdAttribute)obj);
    }

    /// <summary>
    /// Uses the same ordinal comparison as Equals, so equal IDs always share a hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return StringComparer.Ordinal.GetHashCode(idValue);
    }
}
