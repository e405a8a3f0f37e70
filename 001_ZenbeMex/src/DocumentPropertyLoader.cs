/// <summary>
/// Loads a document's built-in properties from one package part. It gets a reader for the part
/// named by cpvp().aify() and returns quietly when there is none. It then visits child elements
/// while bcub accepts the container element. Each local name is pre-filtered by its length and one
/// character, then confirmed by full string comparison. A matched element stores its text in the
/// matching property and continues; any other element falls through to SkipToEnd. Keyword elements
/// are gathered separately by LoadKeywords.
/// </summary>
internal static class DocumentPropertyLoader
{
    /// <summary>
    /// Stored as Subject in place of the element text when that text equals one specific lookup
    /// string. The field is a static non-readonly field, so assigning it changes the substitute for
    /// every later load.
    /// </summary>
    internal static string DefaultSubject = StringTable2.Lookup(-2076356800);

    internal static void LoadDocumentProperties(Document3 document)
    {
        DocxReader reader = document.cpvl(document.cpvp().aify());
        if (reader == null)
        {
            return;
        }

        global::ZenbeMex.Properties.BuiltInDocumentProperties builtInDocumentProperties = document.cpvq().BuiltInDocumentProperties;
        while (reader.bcub(StringTable2.Lookup(-2076356623)))
        {
            string text = reader.GetLocalName();
            if (text != null)
            {
                // The length and single-character switches only narrow the candidates; the string
                // equality check decides. A name that passes the pre-filter but fails the
                // comparison breaks out and is skipped like an unknown element.
                switch (text.Length)
                {
                    case 7:
                        switch (text[6])
                        {
                            case 'd':
                                if (text == StringTable2.Lookup(-2076935329))
                                {
                                    // Date-valued properties are parsed from the element text by
                                    // NumberFormatter3.dxgm, here and for LastSavedTime and
                                    // LastPrinted.
                                    builtInDocumentProperties.CreatedTime = NumberFormatter3.dxgm(reader.ReadText());
                                    continue;
                                }
                                break;
                            case 'n':
                                if (text == StringTable2.Lookup(-2076717247))
                                {
                                    // Properties without a typed member are set through the
                                    // collection's indexer, using a name taken from the string
                                    // table.
                                    builtInDocumentProperties[StringTable2.Lookup(-2076321667)].Value = reader.ReadText();
                                    continue;
                                }
                                break;
                            case 'r':
                                if (text == StringTable2.Lookup(-2076992211))
                                {
                                    builtInDocumentProperties.Author = reader.ReadText();
                                    continue;
                                }
                                break;
                            case 't':
                                if (text == StringTable2.Lookup(-2076992205))
                                {
                                    string subject = reader.ReadText();
                                    builtInDocumentProperties.Subject = ((subject == StringTable2.Lookup(-2076356664)) ? DocumentPropertyLoader.DefaultSubject : subject);
                                    continue;
                                }
                                break;
                        }

                        break;
                    case 8:
                        switch (text[0])
                        {
                            case 'c':
                                if (text == StringTable2.Lookup(-2076742937))
                                {
                                    builtInDocumentProperties.Category = reader.ReadText();
                                    continue;
                                }
                                break;
                            case 'k':
                                if (text == StringTable2.Lookup(-2076992161))
                                {
                                    DocumentPropertyLoader.LoadKeywords(builtInDocumentProperties, reader);
                                    continue;
                                }
                                break;
                            case 'l':
                                if (text == StringTable2.Lookup(-2076356730))
                                {
                                    builtInDocumentProperties[StringTable2.Lookup(-2076321689)].Value = reader.ReadText();
                                    continue;
                                }
                                break;
                            case 'm':
                                if (text == StringTable2.Lookup(-2076935351))
                                {
                                    builtInDocumentProperties.LastSavedTime = NumberFormatter3.dxgm(reader.ReadText());
                                    continue;
                                }
                                break;
                            case 'r':
                                if (text == StringTable2.Lookup(-2076356715))
                                {
                                    // Read with ReadInt, unlike the other properties, which are
                                    // read as text.
                                    builtInDocumentProperties.RevisionNumber = reader.ReadInt();
                                    continue;
                                }
                                break;
                        }

                        break;
                    case 11:
                        switch (text[0])
                        {
                            case 'c':
                                if (text == StringTable2.Lookup(-2076935198))
                                {
                                    builtInDocumentProperties.ContentType = reader.ReadText();
                                    continue;
                                }
                                break;
                            case 'd':
                                if (text == StringTable2.Lookup(-2076746012))
                                {
                                    // Comments and Title use ReadTextNormalized(false) instead of
                                    // ReadText.
                                    builtInDocumentProperties.Comments = reader.ReadTextNormalized(false);
                                    continue;
                                }
                                break;
                            case 'l':
                                if (text == StringTable2.Lookup(-2076356681))
                                {
                                    builtInDocumentProperties.LastPrinted = NumberFormatter3.dxgm(reader.ReadText());
                                    continue;
                                }
                                break;
                        }

                        break;
                    case 5:
                        if (text == StringTable2.Lookup(-2076873805))
                        {
                            builtInDocumentProperties.Title = reader.ReadTextNormalized(false);
                            continue;
                        }

                        break;
                    case 14:
                        if (text == StringTable2.Lookup(-2076356699))
                        {
                            builtInDocumentProperties.LastSavedBy = reader.ReadText();
                            continue;
                        }

                        break;
                    case 13:
                        if (text == StringTable2.Lookup(-2076992184))
                        {
                            builtInDocumentProperties.ContentStatus = reader.ReadText();
                            continue;
                        }

                        break;
                }
            }

            // Reached only for unrecognized elements; each match uses continue, so it never skips
            // past a consumed element.
            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Child elements with one specific local name are each appended together with a separator. Any
    /// other child's GetValue() replaces Keywords, so with several such children the last one wins.
    /// </summary>
    private static void LoadKeywords(global::ZenbeMex.Properties.BuiltInDocumentProperties properties, DocxReader reader)
    {
        global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076992161), MatchMode.Child))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076847359))
            {
                // reader.GetOptions().evfu() runs before each matching child is read.
                reader.GetOptions().evfu();
                stringBuilder.Append(reader.ReadText());
                stringBuilder.Append(StringTable2.Lookup(-2076844183));
            }
            else
            {
                properties.Keywords = reader.GetValue();
            }
        }

        // If collected entries exist and Keywords is empty, the result is the joined text with its
        // last two characters removed. Otherwise the joined text, separator included, is placed
        // before the existing Keywords.
        if (stringBuilder.Length != 0)
        {
            properties.Keywords = ((properties.Keywords.Length <= 0) ? stringBuilder.ToString(0, stringBuilder.Length - 2) : (stringBuilder.ToString() + properties.Keywords));
        }
    }
}
