internal static partial class FieldImporter
{
    /// <summary>
    /// Built once in the static constructor and shared by every use of the type; readonly fixes
    /// only the reference, so its entries can still be changed after construction.
    /// </summary>
    private static readonly FontProperties DefaultFontProperties;

    /// <summary>
    /// Runs once before the first use of FieldImporter and fills DefaultFontProperties with two
    /// entries, keyed by the integers 230 and 190.
    /// </summary>
    static FieldImporter()
    {
        DefaultFontProperties = new FontProperties();
        // The value stored under key 230 is produced by FontInfo4.eidm from a looked-up string.
        DefaultFontProperties[230] = FontInfo4.eidm(StringTable2.Lookup(-2076917555));
        DefaultFontProperties[190] = 16;
    }

    /// <summary>
    /// Chooses an import routine from the local name of the reader's current element and returns
    /// true once that routine has handled it. A name that matches no branch returns false and
    /// appends nothing, which leaves the element to the caller. Branches are tested in order and
    /// the first match wins. Only the hyperlink branch uses contentProperties and contentParent;
    /// every other handler receives the paragraph, the run properties and the style.
    /// </summary>
    internal static bool DispatchField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style, FontProperties contentProperties, ZenbeMex.CompositeNode contentParent)
    {
        // The element name is read once here. Each handler fetches the reader from the context
        // again and reads the attributes of the same element.
        PathDataStream reader = context.eofa();
        string name = reader.GetLocalName();

        if (name == StringTable2.Lookup(-2076296765))
        {
            ImportReferenceField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296720))
        {
            ImportSetVariableField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296731))
        {
            ImportVariableGetField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297206))
        {
            ImportDocPropertyField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297153))
        {
            // Simple document-information fields share one pattern. If the element carries the
            // attribute that WarnIfLocked checks, data loss is reported; then a field is emitted
            // whose code is a fixed looked-up string and whose result is the element's text.
            WarnIfLocked(context, StringTable2.Lookup(-2076296663));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldRevisionNum, StringTable2.Lookup(-2076829399), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297182))
        {
            ImportVariableField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297131))
        {
            ImportEditTimeField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297090))
        {
            ImportMergeField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076992161))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296617));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldKeyword, StringTable2.Lookup(-2076809279), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297113))
        {
            ImportSequenceField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076992205))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296581));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldSubject, StringTable2.Lookup(-2076829264), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076992211))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296461));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldLastSavedBy, StringTable2.Lookup(-2076809230), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076746012))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296600));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldComments, StringTable2.Lookup(-2076810234), runProperties, style);
            return true;
        }

        // The page branch passes its field type and fixed code in, so ImportPageField only has to
        // screen the attributes.
        if (name == StringTable2.Lookup(-2076426468))
        {
            ImportPageField(context, paragraph, ZenbeMex.Fields.FieldType.FieldPage, StringTable2.Lookup(-2076809559), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297072))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296559));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldUserName, StringTable2.Lookup(-2076829664), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297082))
        {
            ImportNextField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076297046))
        {
            ImportTemplateField(context, paragraph, runProperties, style);
            return true;
        }

        // Two element names map to the same code. ImportFieldWithFormat derives the field type
        // from that code, so both names produce identical fields.
        if (name == StringTable2.Lookup(-2076296994) || name == StringTable2.Lookup(-2076297022))
        {
            ImportFieldWithFormat(context, paragraph, StringTable2.Lookup(-2076810207), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296420))
        {
            ImportFileNameField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296436))
        {
            ImportDropDownField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296388))
        {
            ImportInputField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296404))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296518));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldUserInitials, StringTable2.Lookup(-2076829645), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296362))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296537));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldAuthor, StringTable2.Lookup(-2076809881), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296328))
        {
            // This statistic branch and the next one pass FieldDocProperty, so
            // ImportStatisticField reports a category attribute as formatting loss instead of
            // adding it to the code. Only the NumPages and NumWords branches below extend the
            // code. The element name passed in is the same lookup used for matching, so reports
            // name this element.
            ImportStatisticField(context, paragraph, runProperties, style, StringTable2.Lookup(-2076296328), ZenbeMex.Fields.FieldType.FieldDocProperty, StringTable2.Lookup(-2076296480));
            return true;
        }

        if (name == StringTable2.Lookup(-2076296350))
        {
            ImportStatisticField(context, paragraph, runProperties, style, StringTable2.Lookup(-2076296350), ZenbeMex.Fields.FieldType.FieldDocProperty, StringTable2.Lookup(-2076295933));
            return true;
        }

        if (name == StringTable2.Lookup(-2076983762))
        {
            ImportFieldWithFormat(context, paragraph, StringTable2.Lookup(-2076810175), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076248225))
        {
            ImportFieldWithFormat(context, paragraph, StringTable2.Lookup(-2076829200), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296300) || name == StringTable2.Lookup(-2076296261))
        {
            ImportFieldWithFormat(context, paragraph, StringTable2.Lookup(-2076809524), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296278))
        {
            ImportStatisticField(context, paragraph, runProperties, style, StringTable2.Lookup(-2076296278), ZenbeMex.Fields.FieldType.FieldNumPages, StringTable2.Lookup(-2076809583));
            return true;
        }

        if (name == StringTable2.Lookup(-2076296231))
        {
            ImportStatisticField(context, paragraph, runProperties, style, StringTable2.Lookup(-2076296231), ZenbeMex.Fields.FieldType.FieldNumWords, StringTable2.Lookup(-2076809598));
            return true;
        }

        if (name == StringTable2.Lookup(-2076296248))
        {
            ImportTextInputField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296193) || name == StringTable2.Lookup(-2076296217))
        {
            ImportFieldWithFormat(context, paragraph, StringTable2.Lookup(-2076829404), runProperties, style);
            return true;
        }

        // Hyperlinks are the only branch that passes on contentProperties and contentParent,
        // because their child content is imported as ordinary runs.
        if (name == StringTable2.Lookup(-2076887082))
        {
            ImportHyperlink(context, paragraph, contentProperties, contentParent, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296970))
        {
            ImportMergeRecordField(context, paragraph, runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076873805))
        {
            WarnIfLocked(context, StringTable2.Lookup(-2076296500));
            AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldTitle, StringTable2.Lookup(-2076829203), runProperties, style);
            return true;
        }

        if (name == StringTable2.Lookup(-2076296689))
        {
            // Index entries receive the reader directly and ignore runProperties and style; their
            // nodes get fresh FontProperties.
            ImportIndexEntry(context, paragraph, reader);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Collects the name, type and checked state from the element's attributes, then emits a check
    /// box only when type equals one looked-up value. Any other type, including a missing one
    /// (null), is reported as DataLoss together with the type, and nothing is appended.
    /// </summary>
    private static void ImportInputField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string type = null;
        string localName;
        string name = null;
        bool isChecked = false;
        // Each pass reads one attribute, and each variable keeps the last value assigned to it.
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076907344))
            {
                type = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076315373))
            {
                isChecked = reader.ValueBool();
            }
            else
            {
                // An unrecognized attribute is reported with the element label and its own local
                // name; it changes nothing else.
                context.eoes(StringTable2.Lookup(-2076295900), reader.GetLocalName());
            }
        }

        if (type == StringTable2.Lookup(-2076295858))
        {
            // The early return keeps the DataLoss report below from firing for a check box that
            // was handled.
            AppendCheckBoxField(context, paragraph, runProperties, style, name, isChecked);
            return;
        }

        context.eoes(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076295900), StringTable2.Lookup(-2076295778), type);
    }

    /// <summary>
    /// Reads child elements until the end of the element named by the same lookup the dispatcher
    /// uses for input elements, and collects name/value attribute pairs into a dictionary. A child
    /// with another local name is reported and skipped. A child whose name attribute is null or
    /// empty is dropped. A repeated name keeps the last value, because the indexer overwrites. A
    /// value may be null when its attribute is absent.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> ReadNamedValues(DocumentContext9 context)
    {
        System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();
        PathDataStream reader = context.eofa();
        while (reader.bcub(StringTable2.Lookup(-2076296388)))
        {
            if (reader.GetLocalName() != StringTable2.Lookup(-2076744535))
            {
                context.eoes(StringTable2.Lookup(-2076295900), reader.GetLocalName());
                // SkipToEnd is called on the unexpected child so the loop moves on to the next
                // entry.
                reader.SkipToEnd();
            }
            else
            {
                string name = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076914704), null);
                if (!string.IsNullOrEmpty(name))
                {
                    values[name] = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076847359), null);
                }
            }
        }

        return values;
    }

    /// <summary>
    /// Builds a document-variable field whose code is a looked-up pattern filled with the name
    /// attribute. Without that attribute the name stays string.Empty, so the pattern is filled with
    /// an empty name rather than failing. Two known attributes are reported as DataLoss, and any
    /// other attribute is reported with its local name.
    /// </summary>
    private static void ImportVariableField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string name = string.Empty;
        string localName;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076295754) || localName == StringTable2.Lookup(-2076440638))
            {
                // Neither of these attributes is carried into the code, so their content is
                // reported as lost.
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076295720));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076295720), reader.GetLocalName());
            }
        }

        string code = string.Format(StringTable2.Lookup(-2076295738), name);
        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldDocVariable, code, runProperties, style);
    }

    /// <summary>
    /// The code is a fixed looked-up string when the attribute equals one value, and empty
    /// otherwise. The second GetAttribute argument is the value compared when the attribute is
    /// absent. AppendSimpleField supplies the element text as the result.
    /// </summary>
    private static void ImportTemplateField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        string code = context.eofa().GetAttribute(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076282815)) == StringTable2.Lookup(-2076282776) ? StringTable2.Lookup(-2076804287) : string.Empty;
        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldTemplate, code, runProperties, style);
    }

    /// <summary>
    /// Reports DataLoss when the attribute checked by WarnIfLocked is present. It then passes the
    /// attribute value, or GetAttribute's second argument, through
    /// FormatHelper3.FormatOptionalValue to form the code.
    /// </summary>
    private static void ImportFileNameField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        WarnIfLocked(context, StringTable2.Lookup(-2076295698));
        string code = FormatHelper3.FormatOptionalValue(context.eofa().GetAttribute(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076282815)));
        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldFileName, code, runProperties, style);
    }

    /// <summary>
    /// Emits a merge-record field with a fixed code. Every recognized attribute is reported as
    /// formatting or data loss because none is carried into the field. The result text comes from
    /// ReadFieldArguments.
    /// </summary>
    private static void ImportMergeRecordField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string localName;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076296175))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076296068));
            }
            else if (localName == StringTable2.Lookup(-2076296192) || localName == StringTable2.Lookup(-2076296150) || localName == StringTable2.Lookup(-2076296098) || localName == StringTable2.Lookup(-2076296115) || localName == StringTable2.Lookup(-2076847359))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076296068));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076296970), localName);
            }
        }

        // ReadFieldArguments stops at the end of the element named by the dispatcher's lookup for
        // this element, so that same lookup is passed here.
        string result = ReadFieldArguments(context, StringTable2.Lookup(-2076296970));
        // isLocked is false, so none of the three field characters is locked, whatever the
        // element's attributes say.
        AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldMergeRec, StringTable2.Lookup(-2076809684), result, runProperties, style, false);
    }

    /// <summary>
    /// Follows the same scheme as the merge-record import: four attributes are reported as
    /// DataLoss, the code is fixed, and the result is built from the element's text children.
    /// </summary>
    private static void ImportNextField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string localName;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076309955) || localName == StringTable2.Lookup(-2076296150) || localName == StringTable2.Lookup(-2076296098) || localName == StringTable2.Lookup(-2076296115))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076296035));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076296035), reader.GetLocalName());
            }
        }

        string result = ReadFieldArguments(context, StringTable2.Lookup(-2076297082));
        AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldNext, StringTable2.Lookup(-2076809650), result, runProperties, style, false);
    }

    /// <summary>
    /// Builds a merge field whose name comes from an attribute other than the one the other
    /// importers read names from. Four attributes are reported as DataLoss, and others are reported
    /// with their local name.
    /// </summary>
    private static void ImportMergeField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string name = null;
        string localName;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076296060))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076295754) || localName == StringTable2.Lookup(-2076296150) || localName == StringTable2.Lookup(-2076296098) || localName == StringTable2.Lookup(-2076296115))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076296022));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076296022), reader.GetLocalName());
            }
        }

        // If the name attribute is missing, name is null and string.Format substitutes an empty
        // string for it.
        string code = string.Format(StringTable2.Lookup(-2076295978), name);
        string result = ReadFieldArguments(context, StringTable2.Lookup(-2076297090));
        AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldMergeField, code, result, runProperties, style, false);
    }

    /// <summary>
    /// Concatenates the text children of the current element into one string until ReadUntilElement
    /// reaches the end of elementName. Starting from string.Empty, each text node is folded in as
    /// Format(pattern, soFar, text). With text nodes a then b, the calls are Format(pattern, "", a)
    /// and then Format(pattern, firstResult, b). One child element name triggers a DataLoss report
    /// that names elementName. Any other child is skipped, so its text never reaches the result.
    /// </summary>
    private static string ReadFieldArguments(DocumentContext9 context, string elementName)
    {
        PathDataStream reader = context.eofa();
        string result = string.Empty;
        while (reader.ReadUntilElement(elementName, MatchMode.All))
        {
            string localName = reader.GetLocalName();
            // Text nodes are recognized by their empty local name.
            if (localName == "")
            {
                result = string.Format(StringTable2.Lookup(-2076897589), result, reader.GetValue());
            }
            else if (localName == StringTable2.Lookup(-2076308046))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, true, string.Format(StringTable2.Lookup(-2076295943), elementName));
            }
            else
            {
                context.eofa().SkipToEnd();
            }
        }

        return result;
    }

    /// <summary>
    /// Shared by the statistic elements. The code starts as the fixed string passed in and can gain
    /// a suffix from a category attribute. For FieldNumPages and FieldNumWords, the attribute value
    /// is mapped through FormatHelper3.MapCategoryToName and appended through a looked-up pattern.
    /// For any other field type the same attribute is reported as MajorFormattingLoss and the code
    /// is left unchanged.
    /// </summary>
    private static void ImportStatisticField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style, string elementName, ZenbeMex.Fields.FieldType fieldType, string code)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076296175))
            {
                if (fieldType == ZenbeMex.Fields.FieldType.FieldNumPages || fieldType == ZenbeMex.Fields.FieldType.FieldNumWords)
                {
                    code = string.Format(StringTable2.Lookup(-2076897589), code, FormatHelper3.MapCategoryToName(reader.GetValue()));
                }
                else
                {
                    context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                }
            }
            else if (localName == StringTable2.Lookup(-2076296192))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, elementName);
            }
            else
            {
                // Unknown attributes are reported against elementName, which the dispatcher sets
                // to the lookup it matched.
                context.eoes(elementName, reader.GetLocalName());
            }
        }

        AppendSimpleField(context, paragraph, fieldType, code, runProperties, style);
    }

    /// <summary>
    /// Edit-time fields always get the same fixed code. Only three attribute names are checked;
    /// each produces a report, and none alters the code.
    /// </summary>
    private static void ImportEditTimeField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076295754))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076295958));
            }
            else if (localName == StringTable2.Lookup(-2076295402) || localName == StringTable2.Lookup(-2076770193))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076295958));
            }
        }

        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldEditTime, StringTable2.Lookup(-2076810065), runProperties, style);
    }

    /// <summary>
    /// Builds a document-property field whose code is a looked-up pattern filled with the name
    /// attribute (string.Empty when absent). Seven other recognized attributes are reported as
    /// DataLoss because the code keeps only the name.
    /// </summary>
    private static void ImportDocPropertyField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        string localName;
        PathDataStream reader = context.eofa();
        string name = string.Empty;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076295381) || localName == StringTable2.Lookup(-2076295334) || localName == StringTable2.Lookup(-2076770193) || localName == StringTable2.Lookup(-2076847359) || localName == StringTable2.Lookup(-2076295417) || localName == StringTable2.Lookup(-2076295351) || localName == StringTable2.Lookup(-2076295754))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076295298));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076295298), reader.GetLocalName());
            }
        }

        string code = string.Format(StringTable2.Lookup(-2076295322), name);
        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldDocProperty, code, runProperties, style);
    }

    /// <summary>
    /// Builds a sequence field: the name attribute fills the code pattern, two attributes are
    /// reported as formatting loss, two as data loss, and the rest with their local name.
    /// </summary>
    private static void ImportSequenceField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string name = string.Empty;
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076296175) || localName == StringTable2.Lookup(-2076295282))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076295233));
            }
            else if (localName == StringTable2.Lookup(-2076296192) || localName == StringTable2.Lookup(-2076789748))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076295233));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076297113), reader.GetLocalName());
            }
        }

        AppendSimpleField(context, paragraph, ZenbeMex.Fields.FieldType.FieldSequence, string.Format(StringTable2.Lookup(-2076295261), name), runProperties, style);
    }

    /// <summary>
    /// Reports DataLoss for elementName whenever the attribute is present, whatever its value. The
    /// hyperlink, variable and format importers compare this same attribute against a looked-up
    /// value to set isLocked. Here, even a value that would not set isLocked there is reported.
    /// </summary>
    private static void WarnIfLocked(DocumentContext9 context, string elementName)
    {
        if (((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076770193), null) != null)
        {
            context.eoes(ZenbeMex.WarningType.DataLoss, false, elementName, StringTable2.Lookup(-2076295203));
        }
    }

    /// <summary>
    /// Builds an index-entry field from the text attribute and two optional key attributes. It
    /// emits a start, a code run and an end, with no separator and no result, all with fresh
    /// FontProperties, so the caller's run formatting and style are not applied.
    /// </summary>
    private static void ImportIndexEntry(DocumentContext9 context, ZenbeMex.Paragraph paragraph, PathDataStream reader)
    {
        string localName, firstKey, secondKey, value;
        string text = null;
        firstKey = null;
        secondKey = null;
        while (reader.HasAttributes())
        {
            // The value is read before the local name on every pass and is kept by whichever
            // branch matches.
            value = reader.GetValue();
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076295351))
            {
                text = value;
            }
            else if (localName == StringTable2.Lookup(-2076295220))
            {
                firstKey = value;
            }
            else if (localName == StringTable2.Lookup(-2076295175))
            {
                secondKey = value;
            }
            else if (localName == StringTable2.Lookup(-2076295178) || localName == StringTable2.Lookup(-2076295654) || localName == StringTable2.Lookup(-2076295666) || localName == StringTable2.Lookup(-2076295619))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076295591));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076296689), reader.GetLocalName());
            }
        }

        // A missing key yields string.Empty instead of a formatted fragment, so its placeholder is
        // filled with nothing. If text is absent it stays null, and string.Format writes nothing
        // for a null argument.
        string firstKeyPart = firstKey != null ? string.Format(StringTable2.Lookup(-2076295554), firstKey) : string.Empty;
        string secondKeyPart = secondKey != null ? string.Format(StringTable2.Lookup(-2076295554), secondKey) : string.Empty;
        string code = string.Format(StringTable2.Lookup(-2076295573), text, firstKeyPart, secondKeyPart);
        // These nodes are appended directly instead of through AppendFieldChar, so no style and no
        // ApplyLastSection step is applied to them.
        paragraph.AppendChild<ZenbeMex.Fields.FieldStart>(new ZenbeMex.Fields.FieldStart(context.eoey(), new FontProperties(), ZenbeMex.Fields.FieldType.FieldIndexEntry));
        paragraph.AppendChild<ZenbeMex.Run>(new ZenbeMex.Run((ZenbeMex.DocumentBase)context.eoey(), code, new FontProperties()));
        paragraph.AppendChild<ZenbeMex.Fields.FieldEnd>(new ZenbeMex.Fields.FieldEnd(context.eoey(), new FontProperties(), ZenbeMex.Fields.FieldType.FieldIndexEntry, false));
    }

    /// <summary>
    /// Turns a reference element into a page-reference or reference field, chosen by its format
    /// attribute. Two format values produce FieldPageRef. Two others produce FieldRef with
    /// different code patterns. Three are reported as MajorFormattingLoss and emit nothing. Any
    /// other value is reported together with the format. The name fills the code and is
    /// string.Empty when absent.
    /// </summary>
    private static void ImportReferenceField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        // The second argument here is the same lookup the third branch compares against, so a
        // missing format attribute ends in that branch.
        string format = context.eofa().GetAttribute(StringTable2.Lookup(-2076295522), StringTable2.Lookup(-2076721033));
        string code;
        ZenbeMex.Fields.FieldType fieldType;
        string name = context.eofa().GetAttribute(StringTable2.Lookup(-2076295282), string.Empty);
        fieldType = ZenbeMex.Fields.FieldType.FieldRef;
        if (format == StringTable2.Lookup(-2076800281) || format == StringTable2.Lookup(-2076985917))
        {
            code = string.Format(StringTable2.Lookup(-2076295482), name);
            fieldType = ZenbeMex.Fields.FieldType.FieldPageRef;
            AppendSimpleField(context, paragraph, fieldType, code, runProperties, style);
        }
        else if (format == StringTable2.Lookup(-2076940242))
        {
            code = string.Format(StringTable2.Lookup(-2076295436), name);
            AppendSimpleField(context, paragraph, fieldType, code, runProperties, style);
        }
        else if (format == StringTable2.Lookup(-2076721033))
        {
            code = string.Format(StringTable2.Lookup(-2076298981), name);
            AppendSimpleField(context, paragraph, fieldType, code, runProperties, style);
        }
        else if (format == StringTable2.Lookup(-2076295545) || format == StringTable2.Lookup(-2076295503) || format == StringTable2.Lookup(-2076295464))
        {
            // No field is appended for these three formats.
            context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076298987), StringTable2.Lookup(-2076298947), format);
        }
        else
        {
            context.eoes(StringTable2.Lookup(-2076298947), format);
        }
    }

    /// <summary>
    /// Imports a hyperlink in three stages: field start and code, then the child content as
    /// ordinary runs, then the field end. The field characters are emitted only when the element
    /// prefix equals one looked-up value; for any other prefix the content is imported without
    /// field framing. Address and target are handed to context.eofo and context.eofp only when the
    /// prefix equals a second value.
    /// </summary>
    private static void ImportHyperlink(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties contentProperties, ZenbeMex.CompositeNode contentParent, FontProperties fieldProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        // The link kind comes from the namespace prefix, not from an attribute.
        string linkType = reader.GetPrefix();
        string address = string.Empty;
        string target = string.Empty;
        // address and target start as string.Empty. They are passed by ref, so they keep that
        // value when their attributes are missing.
        ReadHyperlinkAttributes(context, reader, ref address, ref target);
        AppendHyperlinkStart(context, paragraph, fieldProperties, style, linkType);
        AppendHyperlinkCode(context, paragraph, fieldProperties, style, linkType, address, target);
        if (linkType == StringTable2.Lookup(-2076298919))
        {
            // eofo and eofp are set before ImportRunContainer and reset to null after it, so the
            // values reach only the runs imported in between and not later content.
            context.eofo(address);
            context.eofp(target);
        }

        // The child content is imported under the hyperlink element name and lands between the
        // separator and the field end.
        ParagraphImporter.ImportRunContainer(context, paragraph, StringTable2.Lookup(-2076887082), contentProperties, contentParent);
        if (linkType == StringTable2.Lookup(-2076298919))
        {
            context.eofo(null);
            context.eofp(null);
        }

        AppendHyperlinkEnd(context, paragraph, fieldProperties, style, linkType);
    }

    /// <summary>
    /// The address goes through FormatHelper3.EncodeFieldText before it is used in the field code,
    /// and the target is taken as is. Seven attributes are reported as MajorFormattingLoss because
    /// the field does not keep them, and anything else is reported with its name.
    /// </summary>
    private static void ReadHyperlinkAttributes(DocumentContext9 context, PathDataStream reader, ref string address, ref string target)
    {
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076936368))
            {
                address = FormatHelper3.EncodeFieldText(reader.GetValue());
            }
            else if (localName == StringTable2.Lookup(-2076298922))
            {
                target = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076914704) || localName == StringTable2.Lookup(-2076718425) || localName == StringTable2.Lookup(-2076907344) || localName == StringTable2.Lookup(-2076873805) || localName == StringTable2.Lookup(-2076304612) || localName == StringTable2.Lookup(-2076298882) || localName == StringTable2.Lookup(-2076307245))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076887082));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076887082), reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Emits the FieldHyperlink end only for the prefix that also gets a start and a separator,
    /// which keeps the three characters paired. Other prefixes return at once.
    /// </summary>
    private static void AppendHyperlinkEnd(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties fieldProperties, ZenbeMex.Style style, string linkType)
    {
        if (linkType != StringTable2.Lookup(-2076721033))
        {
            return;
        }

        // The end is locked only when the attribute equals the looked-up value; an absent
        // attribute (null) leaves it unlocked.
        bool isLocked = ((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076770193), null) == StringTable2.Lookup(-2076897078);
        // true is passed as the last argument, as in AppendField, whose field ends also follow a
        // separator.
        ZenbeMex.Fields.FieldEnd fieldEnd = new ZenbeMex.Fields.FieldEnd(context.eoey(), fieldProperties, ZenbeMex.Fields.FieldType.FieldHyperlink, true);
        DocumentReader2.ApplyLastSection(context, (IParagraphSource)fieldEnd);
        AppendFieldChar(context, paragraph, style, fieldEnd, isLocked);
    }

    /// <summary>
    /// Builds the field code from address and target through FieldCode2, appends it as a trimmed
    /// code run, then appends the FieldHyperlink separator. Any prefix other than the framed one
    /// returns at once.
    /// </summary>
    private static void AppendHyperlinkCode(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties fieldProperties, ZenbeMex.Style style, string linkType, string address, string target)
    {
        if (linkType != StringTable2.Lookup(-2076721033))
        {
            return;
        }

        FieldCode2 fieldCode = new FieldCode2();
        fieldCode.ehsw(address);
        fieldCode.ehsz(target);
        fieldCode.ehsv();
        // After ehsv() runs, the text returned by ehsw() is trimmed and becomes the code run. If
        // AppendRun rejects that text, no code run is written, but the separator still is.
        string code = fieldCode.ehsw().Trim();
        AppendRun(context, paragraph, code, fieldProperties, style);
        bool isLocked = ((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076770193), null) == StringTable2.Lookup(-2076897078);
        ZenbeMex.Fields.FieldSeparator separator = new ZenbeMex.Fields.FieldSeparator((ZenbeMex.DocumentBase)context.eoey(), fieldProperties, ZenbeMex.Fields.FieldType.FieldHyperlink);
        DocumentReader2.ApplyLastSection(context, (IParagraphSource)separator);
        AppendFieldChar(context, paragraph, style, separator, isLocked);
    }

    /// <summary>
    /// Emits the FieldHyperlink start for the framed prefix, with the same lock rule as the
    /// separator and the end.
    /// </summary>
    private static void AppendHyperlinkStart(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties fieldProperties, ZenbeMex.Style style, string linkType)
    {
        if (linkType != StringTable2.Lookup(-2076721033))
        {
            return;
        }

        ZenbeMex.Fields.FieldStart fieldStart = new ZenbeMex.Fields.FieldStart(context.eoey(), fieldProperties, ZenbeMex.Fields.FieldType.FieldHyperlink);
        bool isLocked = ((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076770193), null) == StringTable2.Lookup(-2076897078);
        DocumentReader2.ApplyLastSection(context, (IParagraphSource)fieldStart);
        AppendFieldChar(context, paragraph, style, fieldStart, isLocked);
    }

    /// <summary>
    /// Imports a variable-set element as a SET field with an empty result, followed by a REF field
    /// whose result is the value. It then makes sure a bookmark named after the variable exists.
    /// The value comes from the value attribute or, when StringHelper.IsValid rejects that, from
    /// the element's text. Nothing is appended if the name is not valid or if the type attribute
    /// equals one looked-up value.
    /// </summary>
    private static void ImportSetVariableField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        string name, value;
        PathDataStream reader = context.eofa();
        name = null;
        value = null;
        ZenbeMex.Document document;
        bool isLocked;
        string valueType = null;
        ReadVariableSetAttributes(context, reader, ref name, ref value, ref valueType);
        if (!StringHelper.IsValid(value))
        {
            // The element text becomes the value only when the value attribute is absent or
            // rejected.
            value = reader.ReadText();
        }

        if (StringHelper.IsValid(name) && valueType != StringTable2.Lookup(-2076936680))
        {
            // Both fields share one lock flag, which is true only when the attribute equals the
            // looked-up value.
            isLocked = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076770193), null) == StringTable2.Lookup(-2076897078);
            string setCode = string.Format(StringTable2.Lookup(-2076298907), name, value);
            AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldSet, setCode, string.Empty, runProperties, style, isLocked);
            string refCode = string.Format(StringTable2.Lookup(-2076298871), name);
            AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldRef, refCode, value, runProperties, style, isLocked);
            document = context.eoey();
            // When Bookmarks.fchr returns -1 for the name, an adjacent start/end pair enclosing
            // nothing is added. Any other result leaves the existing bookmarks as they are and
            // adds no second one.
            if (document.Range.Bookmarks.fchr(name) == -1)
            {
                paragraph.AppendChild<ZenbeMex.BookmarkStart>(new ZenbeMex.BookmarkStart((ZenbeMex.DocumentBase)document, name));
                paragraph.AppendChild<ZenbeMex.BookmarkEnd>(new ZenbeMex.BookmarkEnd((ZenbeMex.DocumentBase)document, name));
            }
        }
    }

    /// <summary>
    /// Fills name, value and type through ref parameters. Eight attributes are reported as DataLoss
    /// under one label, and all others are reported with their name.
    /// </summary>
    private static void ReadVariableSetAttributes(DocumentContext9 context, PathDataStream reader, ref string name, ref string value, ref string valueType)
    {
        while (reader.HasAttributes())
        {
            string attributeValue = reader.GetValue();
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = attributeValue;
            }
            else if (localName == StringTable2.Lookup(-2076295351))
            {
                value = attributeValue;
            }
            else if (localName == StringTable2.Lookup(-2076440638))
            {
                valueType = attributeValue;
            }
            else if (localName == StringTable2.Lookup(-2076789748) || localName == StringTable2.Lookup(-2076295381) || localName == StringTable2.Lookup(-2076295334) || localName == StringTable2.Lookup(-2076298823) || localName == StringTable2.Lookup(-2076295417) || localName == StringTable2.Lookup(-2076890869) || localName == StringTable2.Lookup(-2076847359) || localName == StringTable2.Lookup(-2076295754))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076298840));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076296720), reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Imports a variable-get element as a REF field whose code names the variable and whose result
    /// is the element text. Two attributes are reported as formatting loss. Without a valid name
    /// nothing is appended.
    /// </summary>
    private static void ImportVariableGetField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string name = null;
        string localName;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076295754) || localName == StringTable2.Lookup(-2076440638))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076298800));
            }
        }

        if (!StringHelper.IsValid(name))
        {
            return;
        }

        bool isLocked = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076770193), null) == StringTable2.Lookup(-2076897078);
        string code = string.Format(StringTable2.Lookup(-2076298871), name);
        // The REF code uses the same pattern as the REF that the set importer emits, so get and
        // set fields for one name produce the same code.
        string result = reader.ReadText();
        AppendField(context, paragraph, ZenbeMex.Fields.FieldType.FieldRef, code, result, runProperties, style, isLocked);
    }

    /// <summary>
    /// The drop-down form field is appended first, with no result run, and is then filled from the
    /// element's children: text nodes go to formField.ffnq and item elements go to DropDownItems.
    /// </summary>
    private static void ImportDropDownField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        ZenbeMex.Fields.FormField formField = AppendFormField(context, paragraph, runProperties, style, ZenbeMex.Fields.FieldType.FieldFormDropDown, false, null);
        PathDataStream reader = context.eofa();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076296436), MatchMode.All))
        {
            string localName = reader.GetLocalName();
            if (localName == "")
            {
                formField.ffnq(reader.GetValue());
            }
            else if (localName == StringTable2.Lookup(-2076358316))
            {
                // At most 25 items are kept; each further item is reported as DataLoss and
                // dropped. With 30 items, 25 are added and five reports are made. A missing value
                // attribute adds an empty string.
                if (formField.DropDownItems.Count < 25)
                {
                    formField.DropDownItems.Add(reader.GetAttribute(StringTable2.Lookup(-2076847359), string.Empty));
                }
                else
                {
                    context.eoes(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076298760));
                }
            }
            else
            {
                context.eofa().SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Shortens the run from the end, one character per pass, until FontBase.cfvq reports a width
    /// strictly below maxWidth. If the text becomes empty first, the run is removed. Example: if
    /// "abc", "ab" and "a" measure 30, 20 and 10 and maxWidth is 20, "ab" is not below 20, so the
    /// run ends as "a".
    /// </summary>
    private static void TruncateRunToWidth(ZenbeMex.Run run, double maxWidth)
    {
        // The font is resolved once from the run's name, size and ffpw, so each pass only has to
        // measure the shorter text.
        FontBase font = run.Document.fclc().ahau(run.Font.Name, (float)run.Font.Size, run.Font.ffpw());
        while (true)
        {
            if (string.IsNullOrEmpty(run.Text))
            {
                run.Remove();
                return;
            }

            if (font.cfvq(run.Text) < maxWidth)
            {
                return;
            }

            run.Text = run.Text.Remove(run.Text.Length - 1);
        }
    }

    /// <summary>
    /// Reads the description attribute, then runs the element content through StringUnescaper.cuvl
    /// and NormalizeFormText to get the field result. The form field is created with that result
    /// and then given the Regular text type and the description through two ceno overloads.
    /// </summary>
    private static void ImportTextInputField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, FontProperties runProperties, ZenbeMex.Style style)
    {
        string description = ((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076746012), null);
        string text = NormalizeFormText(StringUnescaper.cuvl(context.eofa().GetReader()));
        ZenbeMex.Fields.FormField formField = AppendFormField(context, paragraph, runProperties, style, ZenbeMex.Fields.FieldType.FieldFormTextInput, false, text);
        formField.ffnt().ceno(ZenbeMex.Fields.TextFormFieldType.Regular);
        formField.ffnt().ceno(description);
    }

    /// <summary>
    /// Flattens form text to one line and expands inline markup into control characters. Carriage
    /// returns, line feeds and tabs become spaces first, so only markup elements can produce line
    /// breaks or tabs in the output. The text is trimmed unless StringHelper.brpw accepts it. It is
    /// then wrapped in two looked-up strings and parsed, and the children of the first node are
    /// walked: text is kept, three element names become LineBreak, Tab or a series of
    /// ControlChar.fcqn, and any other element is dropped.
    /// </summary>
    private static string NormalizeFormText(string text)
    {
        text = text.Replace('\r', ' ');
        text = text.Replace('\n', ' ');
        text = text.Replace('\t', ' ');
        if (!StringHelper.brpw(text))
        {
            text = text.Trim();
        }

        // A single Replace does not rescan its own output, so the loop repeats until a pass
        // changes nothing.
        while (text != text.Replace(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076895500)))
        {
            text = text.Replace(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076895500));
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        System.Xml.XmlNodeList nodes = StringUnescaper.cuvk(StringTable2.Lookup(-2076299079) + text + StringTable2.Lookup(-2076299045), true).FirstChild.ChildNodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            System.Xml.XmlNode node = nodes[i];
            if (StringUnescaper.cuvk(node, System.Xml.XmlNodeType.Text))
            {
                builder.Append(node.Value);
            }

            if (StringUnescaper.cuvk(node, System.Xml.XmlNodeType.Element))
            {
                string localName = node.LocalName;
                if (localName == StringTable2.Lookup(-2076258241))
                {
                    builder.Append(ZenbeMex.ControlChar.LineBreak);
                }
                else if (localName == StringTable2.Lookup(-2076315679))
                {
                    builder.Append(ZenbeMex.ControlChar.Tab);
                }
                else if (localName == StringTable2.Lookup(-2076887514))
                {
                    System.Xml.XmlAttribute countAttribute = node.Attributes[StringTable2.Lookup(-2076299051)];
                    // A missing count attribute means one character. A count of 3 appends three,
                    // and a count of zero or less appends none.
                    int count = countAttribute != null ? int.Parse(countAttribute.Value) : 1;
                    for (int j = 0; j < count; j++)
                    {
                        builder.Append(ZenbeMex.ControlChar.fcqn);
                    }
                }
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Screens the page element's attributes, reporting three as formatting loss, two as data loss
    /// and others by name. It then appends a field with the type and code the dispatcher passed in.
    /// </summary>
    private static void ImportPageField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, ZenbeMex.Fields.FieldType fieldType, string code, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076296175) || localName == StringTable2.Lookup(-2076299072) || localName == StringTable2.Lookup(-2076299018))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076299036));
            }
            else if (localName == StringTable2.Lookup(-2076296192) || localName == StringTable2.Lookup(-2076770193))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, StringTable2.Lookup(-2076299036));
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076426468), reader.GetLocalName());
            }
        }

        AppendSimpleField(context, paragraph, fieldType, code, runProperties, style);
    }

    /// <summary>
    /// Imports a field whose formatting comes from a named data style. The lock flag and the style
    /// name come from attributes. The style is looked up through context.eofb(), its byvc()
    /// properties are copied into runProperties, and its eiab() value becomes a switch appended to
    /// the code. The field type is parsed from the bare code before the switch is added, so the
    /// switch cannot change the type.
    /// </summary>
    private static void ImportFieldWithFormat(DocumentContext9 context, ZenbeMex.Paragraph paragraph, string code, FontProperties runProperties, ZenbeMex.Style style)
    {
        PathDataStream reader = context.eofa();
        string localName;
        FieldInfo2 dataStyle;
        // Captured before the attribute loop, because inside the loop GetLocalName returns
        // attribute names rather than the element name.
        string elementWarning = string.Format(StringTable2.Lookup(-2076295943), reader.GetLocalName());
        string styleName = null;
        bool isLocked = false;
        while (reader.HasAttributes())
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076295754))
            {
                styleName = reader.GetValue();
            }
            else if (localName == StringTable2.Lookup(-2076770193))
            {
                // Only the looked-up value locks the field; any other value leaves isLocked false.
                isLocked = reader.GetValue() == StringTable2.Lookup(-2076897078);
            }
            else if (localName == StringTable2.Lookup(-2076298483) || localName == StringTable2.Lookup(-2076298445))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, elementWarning);
            }
            else if (localName == StringTable2.Lookup(-2076295334) || localName == StringTable2.Lookup(-2076295381))
            {
                context.eoes(ZenbeMex.WarningType.DataLoss, false, elementWarning);
            }
            else
            {
                context.eoes(StringTable2.Lookup(-2076298463), reader.GetLocalName());
            }
        }

        // styleName stays null when the attribute is absent, and the lookup is still made with it.
        dataStyle = (FieldInfo2)(object)context.eofb()[styleName, (string)null, context.eoew(), true];
        string formatSwitch = string.Empty;
        if (dataStyle != null)
        {
            if (dataStyle.byvc() != null)
            {
                // The entries go into the runProperties object passed in, not into a copy, and
                // that object then formats every run and field character of this field.
                dataStyle.byvc().CopyEntriesTo((PropertyMap)runProperties);
            }

            // When no style is found, formatSwitch stays empty and the code is still reformatted
            // through the same pattern.
            formatSwitch = string.Format(StringTable2.Lookup(-2076298422), dataStyle.eiab());
        }

        ZenbeMex.Fields.FieldType fieldType = FieldTypes.ParseFieldType(code);
        code = string.Format(StringTable2.Lookup(-2076897589), code, formatSwitch);
        // The result is the element text, read at this point.
        AppendField(context, paragraph, fieldType, code, reader.ReadText(), runProperties, style, isLocked);
    }

    /// <summary>
    /// Reads the current element's text as the result and emits an unlocked field around it.
    /// </summary>
    private static void AppendSimpleField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, ZenbeMex.Fields.FieldType fieldType, string code, FontProperties runProperties, ZenbeMex.Style style)
    {
        string result = context.eofa().ReadText();
        AppendField(context, paragraph, fieldType, code, result, runProperties, style, false);
    }

    /// <summary>
    /// Emits a complete field in a fixed order: start, code run, separator, result run, end. All
    /// parts share runProperties, style and the lock flag. A code or result that
    /// StringHelper.IsValid rejects drops only that run, while all three field characters are still
    /// written.
    /// </summary>
    private static void AppendField(DocumentContext9 context, ZenbeMex.Paragraph paragraph, ZenbeMex.Fields.FieldType fieldType, string code, string result, FontProperties runProperties, ZenbeMex.Style style, bool isLocked)
    {
        if (((object)(runProperties)) == null)
        {
            // Without run properties, the paragraph's fhfb() value is used.
            runProperties = paragraph.fhfb();
        }

        ZenbeMex.Document document = context.eoey();
        AppendFieldChar(context, paragraph, style, new ZenbeMex.Fields.FieldStart(document, runProperties, fieldType), isLocked);
        AppendRun(context, paragraph, code, runProperties, style);
        AppendFieldChar(context, paragraph, style, new ZenbeMex.Fields.FieldSeparator((ZenbeMex.DocumentBase)document, runProperties, fieldType), isLocked);
        AppendRun(context, paragraph, result, runProperties, style);
        AppendFieldChar(context, paragraph, style, new ZenbeMex.Fields.FieldEnd(document, runProperties, fieldType, true), isLocked);
        // SkipToEnd runs after every part of the field is appended and moves the reader on from
        // this element.
        context.eofa().SkipToEnd();
    }

    /// <summary>
    /// Appends a form field as a start, a keyword run, the FormField node, an optional separator,
    /// an optional result run and an end. The separator appears only when the field's category is
    /// HasResult, and the end receives the same flag. Only the start takes isLocked; the separator
    /// and end are always unlocked. A null runProperties falls back to the paragraph's fhfb(), or
    /// to new FontProperties for any other parent. The FormField is returned so the caller can fill
    /// it.
    /// </summary>
    private static ZenbeMex.Fields.FormField AppendFormField(DocumentContext9 context, ZenbeMex.CompositeNode parent, FontProperties runProperties, ZenbeMex.Style style, ZenbeMex.Fields.FieldType fieldType, bool isLocked, string result)
    {
        if (((object)(runProperties)) == null)
        {
            ZenbeMex.Paragraph paragraph = parent as ZenbeMex.Paragraph;
            runProperties = paragraph != null ? paragraph.fhfb() : new FontProperties();
        }

        ZenbeMex.Document document = context.eoey();
        ZenbeMex.Fields.FormField formField = new ZenbeMex.Fields.FormField(document, new FormFieldData(), runProperties);
        bool hasSeparator = FieldTypes.GetFieldCategory(fieldType) == FieldCategory.HasResult;
        string keyword = FieldTypes.GetRequiredFieldKeyword(fieldType);
        AppendFieldChar(context, parent, style, new ZenbeMex.Fields.FieldStart(document, runProperties, fieldType), isLocked);
        AppendRun(context, parent, keyword, runProperties, style);
        parent.AppendChild<ZenbeMex.Fields.FormField>(formField);
        if (hasSeparator)
        {
            AppendFieldChar(context, parent, style, new ZenbeMex.Fields.FieldSeparator((ZenbeMex.DocumentBase)document, runProperties, fieldType), false);
        }

        // A null result means no result run at all; the drop-down importer passes null.
        if (result != null)
        {
            AppendRun(context, parent, result, runProperties, style);
        }

        AppendFieldChar(context, parent, style, new ZenbeMex.Fields.FieldEnd(document, runProperties, fieldType, hasSeparator), false);
        return formField;
    }

    /// <summary>
    /// Every field character goes through this method: the lock flag is set, the style is applied
    /// through DocumentContext9.eoes, and the node is appended. DocumentReader2.ApplyLastSection is
    /// called only after that, so it sees the node already in its parent.
    /// </summary>
    private static void AppendFieldChar(DocumentContext9 context, ZenbeMex.CompositeNode parent, ZenbeMex.Style style, ZenbeMex.Fields.FieldChar fieldChar, bool isLocked)
    {
        fieldChar.IsLocked = isLocked;
        DocumentContext9.eoes((ZenbeMex.Inline)fieldChar, style);
        parent.AppendChild<ZenbeMex.Fields.FieldChar>(fieldChar);
        DocumentReader2.ApplyLastSection(context, (IParagraphSource)fieldChar);
    }

    /// <summary>
    /// Text that StringHelper.IsValid rejects adds nothing, which lets callers pass optional code
    /// or result strings without checking them.
    /// </summary>
    private static void AppendRun(DocumentContext9 context, ZenbeMex.CompositeNode parent, string text, FontProperties runProperties, ZenbeMex.Style style)
    {
        if (!StringHelper.IsValid(text))
        {
            return;
        }

        ZenbeMex.Run run = new ZenbeMex.Run((ZenbeMex.DocumentBase)context.eoey(), text, runProperties);
        DocumentContext9.eoes((ZenbeMex.Inline)run, style);
        parent.AppendChild<ZenbeMex.Run>(run);
        DocumentReader2.ApplyLastSection(context, (IParagraphSource)run);
    }
}
