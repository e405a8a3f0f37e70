/*
 * Maps eight Category values to resource strings and back. Encode returns the string for a known
 * value and throws ArgumentException for any other value. TryParse lowercases the input and
 * compares it with the same resource strings in the same order, setting result and returning true
 * on the first match. When none matches it throws the same ArgumentException, so it never returns
 * false.
 */
using System;
using System.Runtime;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.ComponentModel;

/// <summary>
/// Converts <see cref="Category"/> values to and from their text form.
/// </summary>
internal sealed class OakTextConverter : EnumConverterBase<Category>
{
    /// <summary>
    /// Gets the text form of the specified category.
    /// </summary>
    /// <param name="value">The category.</param>
    /// <returns>The text that stands for the category.</returns>
    public override string Encode(Category value)
    {
        switch (value)
        {
            case Category.Dwf:
                return ResourceStrings2.GetString(-923330830);
            case Category.DwfX:
                return ResourceStrings2.GetString(-923519562);
            case Category.Dxf:
                return ResourceStrings2.GetString(-923519556);
            case Category.Dgn:
                return ResourceStrings2.GetString(-923519608);
            case Category.Dwt:
                return ResourceStrings2.GetString(-923326288);
            case Category.Dwg:
                return ResourceStrings2.GetString(-923326364);
            case Category.CF2:
                return ResourceStrings2.GetString(-923519589);
            case Category.StpExchange242:
                return ResourceStrings2.GetString(-923519634);
            default:
                // Reached for any value outside the eight cases, including numbers cast to
                // Category that name no member.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    /// <summary>
    /// Determines the category from the specified text.
    /// </summary>
    /// <param name="text">The text to convert.</param>
    /// <param name="result">The category.</param>
    /// <returns><c>true</c> when the text was recognised.</returns>
    public override bool TryParse(string text, out Category result)
    {
        // A null text throws NullReferenceException here. Only the input is lowercased, so a match
        // needs the resource string itself to be lower case.
        string value = text.ToLower();
        if (value == ResourceStrings2.GetString(-923330830))
        {
            result = Category.Dwf;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923519562))
        {
            result = Category.DwfX;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923519556))
        {
            result = Category.Dxf;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923519608))
        {
            result = Category.Dgn;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923326288))
        {
            result = Category.Dwt;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923326364))
        {
            result = Category.Dwg;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923519589))
        {
            result = Category.CF2;
            return true;
        }
        if (value == ResourceStrings2.GetString(-923519634))
        {
            result = Category.StpExchange242;
            return true;
        }
        // Unrecognised text ends here with an exception rather than a false result, so callers
        // must catch it.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
