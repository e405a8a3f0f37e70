/*
 * Fills the properties of the document returned by wordMlReader.akhs() from a WordML reader.
 * ReadBuiltInProperties maps child elements by local name onto BuiltInDocumentProperties members.
 * ReadCustomProperties turns each child element into a typed custom property. Both read children
 * in a loop driven by reader.bcub with a looked-up name. Custom property names arrive encoded and
 * are rebuilt by DecodeName from matches of a compiled, case-insensitive regular expression.
 */
using System;
using System.Text.RegularExpressions;
using AW = ZenbeMex;

internal static class DocumentPropertiesLoader
{
    /// <summary>
    /// Built once and shared by every DecodeName call, which reads groups 2 and 3 of each match.
    /// </summary>
    private static readonly Regex encodedNamePattern = new Regex(StringTable2.Lookup(-2076658074), RegexOptions.Compiled | RegexOptions.IgnoreCase);

    /// <summary>
    /// Each recognised child sets one property. Text values are assigned as read and counts go
    /// through ReadInt. The three time values go through NumberFormatter3.dxgm, and Version goes
    /// through ValueConverter8.ParseVersion.
    /// </summary>
    internal static void ReadBuiltInProperties(WordMlReader wordMlReader)
    {
        AW.Properties.BuiltInDocumentProperties builtInDocumentProperties = ((AW.Document)wordMlReader.akhs()).BuiltInDocumentProperties;
        ReaderBase2 reader = wordMlReader.GetReader();
        while (reader.bcub(StringTable2.Lookup(-2076657934)))
        {
            string text = reader.GetLocalName();
            if (text == StringTable2.Lookup(-2076958678))
            {
                builtInDocumentProperties.Title = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076958639))
            {
                builtInDocumentProperties.Subject = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076958682))
            {
                builtInDocumentProperties.Author = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076958653))
            {
                builtInDocumentProperties.Keywords = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076708622))
            {
                builtInDocumentProperties.Comments = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076804438))
            {
                builtInDocumentProperties.LastSavedBy = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076822959))
            {
                builtInDocumentProperties.RevisionNumber = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076657985))
            {
                builtInDocumentProperties.NameOfApplication = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076404766))
            {
                // This count is passed to fhhz rather than assigned to a property.
                builtInDocumentProperties.fhhz(reader.ReadInt());
            }
            else if (text == StringTable2.Lookup(-2077088168))
            {
                builtInDocumentProperties.LastPrinted = NumberFormatter3.dxgm(reader.ReadText());
            }
            else if (text == StringTable2.Lookup(-2076658007))
            {
                builtInDocumentProperties.CreatedTime = NumberFormatter3.dxgm(reader.ReadText());
            }
            else if (text == StringTable2.Lookup(-2076657957))
            {
                builtInDocumentProperties.LastSavedTime = NumberFormatter3.dxgm(reader.ReadText());
            }
            else if (text == StringTable2.Lookup(-2076782105))
            {
                builtInDocumentProperties.Pages = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2077088044))
            {
                builtInDocumentProperties.Words = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2077088019))
            {
                builtInDocumentProperties.Characters = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076783047))
            {
                builtInDocumentProperties.Category = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076991500))
            {
                builtInDocumentProperties.Manager = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076783062))
            {
                builtInDocumentProperties.Company = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076321719))
            {
                builtInDocumentProperties.HyperlinkBase = reader.ReadText();
            }
            else if (text == StringTable2.Lookup(-2076321449))
            {
                builtInDocumentProperties.Bytes = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076321419))
            {
                builtInDocumentProperties.Lines = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076321394))
            {
                builtInDocumentProperties.Paragraphs = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076321748))
            {
                builtInDocumentProperties.CharactersWithSpaces = reader.ReadInt();
            }
            else if (text == StringTable2.Lookup(-2076909925))
            {
                builtInDocumentProperties.Version = ValueConverter8.ParseVersion(reader.ReadText());
            }
            else if (text == StringTable2.Lookup(-2076657973) || text == StringTable2.Lookup(-2076782191))
            {
                continue;
            }
            else
            {
                // Unrecognised names change no property.
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// The element name, after DecodeName, becomes the property name. Two attributes give the type
    /// and an optional link source, and the element text is converted according to the type. A type
    /// matching no branch creates no property, and its link source is then dropped because
    /// documentProperty stays null.
    /// </summary>
    internal static void ReadCustomProperties(WordMlReader wordMlReader)
    {
        AW.Properties.CustomDocumentProperties customDocumentProperties = ((AW.Document)wordMlReader.akhs()).CustomDocumentProperties;
        ReaderBase2 reader = wordMlReader.GetReader();
        while (reader.bcub(StringTable2.Lookup(-2076661479)))
        {
            string name = DecodeName(reader.GetLocalName());
            string linkSource = null;
            string type = null;

            // Attributes other than the two recognised ones are read past; an absent one leaves
            // its variable null.
            while (reader.HasAttributes())
            {
                string attribute = reader.GetLocalName();
                if (attribute == StringTable2.Lookup(-2076432789))
                {
                    type = reader.GetValue();
                }
                else if (attribute == StringTable2.Lookup(-2076936386))
                {
                    linkSource = reader.GetValue();
                }
            }
            string value = reader.ReadText();
            AW.Properties.DocumentProperty documentProperty = null;
            if (type == StringTable2.Lookup(-2076734161))
            {
                documentProperty = customDocumentProperties.fhin(name, value);
            }
            else if (type == StringTable2.Lookup(-2076734728))
            {
                // Whole numbers become int properties and others stay double. For example, 4.0
                // casts to 4 and compares equal, giving an int, while 4.5 casts to 4, differs, and
                // stays a double.
                double num = NumberFormatter3.dxgw(value);
                if ((int)num == num)
                {
                    documentProperty = customDocumentProperties.fhin(name, (int)num);
                }
                else
                {
                    documentProperty = customDocumentProperties.fhin(name, num);
                }
            }
            else if (type == StringTable2.Lookup(-2076907324))
            {
                // If IsOnValue throws InvalidOperationException, the value is reported as a minor
                // formatting loss warning, and the property is still added as false.
                bool flag = false;
                try
                {
                    flag = ReaderBase2.IsOnValue(value);
                }
                catch (InvalidOperationException ex)
                {
                    reader.EmitWarning(AW.WarningType.MinorFormattingLoss, AW.WarningSource.WordML, ex.Message);
                }
                documentProperty = customDocumentProperties.fhin(name, flag);
            }
            else if (type == StringTable2.Lookup(-2076746696) || type == StringTable2.Lookup(-2076265033))
            {
                documentProperty = customDocumentProperties.fhin(name, NumberFormatter3.dxgm(value));
            }
            // The link source is applied only when StringHelper.IsValid accepts it and one of the
            // type branches created a property.
            if (StringHelper.IsValid(linkSource) && documentProperty != null)
            {
                documentProperty.fhij(linkSource);
            }
        }
    }

    /// <summary>
    /// Appends one piece per regex match: group 3's text when StringHelper.IsValid accepts it,
    /// otherwise the character DecodeChar builds from group 2. Text outside any match is not
    /// copied.
    /// </summary>
    private static string DecodeName(string encodedName)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        foreach (Match match in encodedNamePattern.Matches(encodedName))
        {
            string value = match.Groups[3].Value;
            if (StringHelper.IsValid(value))
            {
                stringBuilder.Append(value);
            }
            else
            {
                stringBuilder.Append(DecodeChar(match.Groups[2].Value));
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Strips leading and trailing underscores and 'x' characters, then casts the number from
    /// NumberFormatter3.dxhk to a char. For example, _x0041_ trims to 0041 before conversion.
    /// </summary>
    private static char DecodeChar(string encodedChar)
    {
        encodedChar = encodedChar.Trim(new char[]
        {
            '_',
            'x'
        });
        return (char)NumberFormatter3.dxhk(encodedChar);
    }
}
