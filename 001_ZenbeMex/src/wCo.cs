/*
 * Copies document metadata from a reader into a Document: v fills the built-in property set, and c
 * creates custom properties. Both methods take the Document and the reader from the same CCo
 * context. Each one loops while reader.t accepts its encoded token and reads one element name on
 * each pass. Values are converted to the right type as they are read: dates go through bu.K, and
 * custom property names are unescaped by DecodeName and DecodeChar.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class wCo
{
    /// <summary>
    /// Compiled, case-insensitive pattern whose matches DecodeName walks; group 3 holds literal
    /// text and group 2 holds a character code.
    /// </summary>
    private static readonly Regex EscapedNamePattern = new Regex(YFP.O(-746127785), RegexOptions.Compiled | RegexOptions.IgnoreCase);

    internal static void v(CCo context)
    {
        var properties = ((Document)context.hUCiFd()).BuiltInDocumentProperties;
        var reader = context.hUCiFv();
        while (reader.t(YFP.O(-746127365)))
        {
            string name = reader.s();
            // A null name has no property to fill, so the element is passed to TUbiFb and the loop
            // continues.
            if (name == null)
            {
                reader.TUbiFb();
                continue;
            }

            // Each known name sets one property, with text from reader.j and counts from reader.Q.
            // The two names in the final test are neither assigned nor passed to TUbiFb, while
            // every other unknown name is.
            if (name == YFP.O(-745961643))
                properties.Title = reader.j();
            else if (name == YFP.O(-745961650))
                properties.Subject = reader.j();
            else if (name == YFP.O(-745961639))
                properties.Author = reader.j();
            else if (name == YFP.O(-745961668))
                properties.Keywords = reader.j();
            else if (name == YFP.O(-745950014))
                properties.Comments = reader.j();
            else if (name == YFP.O(-746050401))
                properties.LastSavedBy = reader.j();
            else if (name == YFP.O(-746031888))
                properties.RevisionNumber = reader.Q();
            else if (name == YFP.O(-746127810))
                properties.NameOfApplication = reader.j();
            else if (name == YFP.O(-746399022))
                properties.n(reader.Q());
            else if (name == YFP.O(-746353020))
                properties.LastPrinted = bu.K(reader.j());
            else if (name == YFP.O(-746127828))
                properties.CreatedTime = bu.K(reader.j());
            else if (name == YFP.O(-746127854))
                properties.LastSavedTime = bu.K(reader.j());
            else if (name == YFP.O(-746022944))
                properties.Pages = reader.Q();
            else if (name == YFP.O(-746353144))
                properties.Words = reader.Q();
            else if (name == YFP.O(-746352681))
                properties.Characters = reader.Q();
            else if (name == YFP.O(-746020402))
                properties.Category = reader.j();
            else if (name == YFP.O(-745679236))
                properties.Manager = reader.j();
            else if (name == YFP.O(-746020419))
                properties.Company = reader.j();
            else if (name == YFP.O(-746353525))
                properties.HyperlinkBase = reader.j();
            else if (name == YFP.O(-746352755))
                properties.Bytes = reader.Q();
            else if (name == YFP.O(-746352785))
                properties.Lines = reader.Q();
            else if (name == YFP.O(-746352842))
                properties.Paragraphs = reader.Q();
            else if (name == YFP.O(-746353520))
                properties.CharactersWithSpaces = reader.Q();
            else if (name == YFP.O(-745895223))
                properties.Version = IUb.Y(reader.j());
            else if (name != YFP.O(-746127870) && name != YFP.O(-746023338))
                reader.TUbiFb();
        }
    }

    internal static void c(CCo context)
    {
        var properties = ((Document)context.hUCiFd()).CustomDocumentProperties;
        var reader = context.hUCiFv();
        while (reader.t(YFP.O(-746127396)))
        {
            string rawName = reader.s();
            if (rawName == null)
            {
                reader.TUbiFb();
                continue;
            }

            // DecodeName converts the raw element name before it is used as the property name.
            string name = DecodeName(rawName);
            string type = null;
            string linkSource = null;
            // Collects the type and link-source attributes; any other attribute is read with s and
            // ignored, so type stays null if it never appears.
            while (reader.I())
            {
                string attribute = reader.s();
                if (attribute == YFP.O(-746484124))
                    type = reader.r();
                else if (attribute == YFP.O(-745916319))
                    linkSource = reader.r();
            }

            string value = reader.j();
            DocumentProperty property = null;
            // An unrecognized or missing type leaves property null, so the value is read but not
            // stored and the link source is not applied.
            if (type == YFP.O(-745938322))
            {
                property = properties.v(name, value);
            }
            else if (type == YFP.O(-745938243))
            {
                double number = bu.B3(value);
                // Whole numbers are stored as int and others as double: 3.0 becomes int 3, while
                // 2.5 stays double 2.5.
                if ((int)number == number)
                {
                    property = properties.v(name, (object)(int)number);
                }
                else
                {
                    property = properties.v(name, (object)number);
                }
            }
            else if (type == YFP.O(-745882383))
            {
                bool flag = false;
                // A value that KUb.o rejects with InvalidOperationException raises a minor
                // formatting-loss warning, and the property is still added as false.
                try
                {
                    flag = KUb.o(value);
                }
                catch (InvalidOperationException e)
                {
                    reader.M(WarningType.MinorFormattingLoss, WarningSource.WordML, e.Message);
                }

                property = properties.v(name, (object)flag);
            }
            else if (type == YFP.O(-745991299) || type == YFP.O(-746521836))
            {
                property = properties.v(name, (object)bu.K(value));
            }

            // The link source is attached only when MN.t accepts it and a property was actually
            // created.
            if (MN.t(linkSource) && property != null)
                property.u(linkSource);
        }
    }

    /// <summary>
    /// Rebuilds the name from regex matches alone: literal text in group 3 is copied, otherwise
    /// group 2 is decoded to one character. Text between or outside matches is dropped, so a name
    /// with no match yields an empty string.
    /// </summary>
    private static string DecodeName(string name)
    {
        var result = new StringBuilder();
        foreach (Match match in EscapedNamePattern.Matches(name))
        {
            string plain = match.Groups[3].Value;
            if (MN.t(plain))
                result.Append(plain);
            else
                result.Append(DecodeChar(match.Groups[2].Value));
        }

        return result.ToString();
    }

    private static char DecodeChar(string code)
    {
        // Trim strips every leading and trailing underscore and x, so _x0041_ becomes 0041 before
        // bu.o converts it; the result is narrowed to char.
        code = code.Trim(new[] {'_', 'x'});
        return (char) bu.o(code);
    }
}
