/*
 * Writes WordML to a stream as UTF-8 without a byte order mark, overriding ElementWriter4 hooks
 * for borders, shading and revisions. The revision writers share WriteRevisionHeader, which opens
 * an element and writes the id, the author, an optional date and a type. The start methods leave
 * that element open and open an inner one, and WriteEndRevision closes both in reverse order. The
 * other revision methods close the header themselves. Warnings go to the callback given at
 * construction, and only when that callback is not null.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;

internal sealed class WordMlWriter2 : ElementWriter4
{
    readonly IWarningCallback warningCallback;

    internal WordMlWriter2(Stream stream, bool indent, IWarningCallback callback) : base(stream, new UTF8Encoding(false), indent, true)
    {
        warningCallback = callback;
    }

    /// <summary>
    /// Writes a border as one empty element with all its attributes. The distance is converted by
    /// UnitConverter4, and the two flags become strings through ToBoolString.
    /// </summary>
    protected override void WriteBorderAttributes(string name, Border border)
    {
        WriteEmptyElement(name, StringTable.Get(1247635672), LineStyleParser.ToCode(border.LineStyle), StringTable.Get(1247778519), border.GetWidthValue(),
            StringTable.Get(1247381193), UnitConverter4.Convert(border.GetDistance()), StringTable.Get(1247778508), border.GetLineValue(), StringTable.Get(1247643217), border.GetColorValue(), StringTable.Get(1247778494), ElementWriter4.ToBoolString(border.Shadow), StringTable.Get(1247778479),
            ElementWriter4.ToBoolString(border.IsFrame()));
    }


    internal override void WriteShading(Shading shading)
    {
        // Null or empty shading writes nothing.
        if (shading == null || shading.IsEmpty())
            return;

        WriteEmptyElement(StringTable.Get(1247778457), StringTable.Get(1247635672), WordEnumConverter.FormatTextureIndex(shading.Texture, false), StringTable.Get(1247643217), shading.GetColorValue(), StringTable.Get(1247778453), shading.GetFillValue());
    }


    internal override void WriteAnnotationStart(ColumnBalance annotation, string name, int id)
    {
        WriteRevisionHeader(id, annotation.GetAuthor(), annotation.GetDate(), StringTable.Get(1247381550));
        WriteStartElement(StringTable.Get(1247381183));
    }


    internal override void WriteRevisionStart(CloneableEntry entry, int id)
    {
        // A source of 0 selects one type string, and any other source selects the second.
        string type = entry.GetSource() == 0 ? StringTable.Get(1247381646) : StringTable.Get(1247381617);
        WriteRevisionHeader(id, entry.GetAuthor(), entry.GetDate(), type);
        WriteStartElement(StringTable.Get(1247381183));
    }


    internal override void WriteInsertedRunStart(TrackedRevision revision, int id)
    {
        string type = revision.GetFrameset() == BindingState.Inserted ? StringTable.Get(1247381646) : StringTable.Get(1247381617);
        WriteRevisionHeader(id, revision.GetAuthor(), revision.GetDate(), type);
        WriteStartElement(StringTable.Get(1247381183));
    }


    /// <summary>
    /// Closes the inner element and then the revision header that a start method opened, so it must
    /// follow exactly one such start call.
    /// </summary>
    internal override void WriteEndRevision()
    {
        WriteEndElement(StringTable.Get(1247381183));
        WriteEndElement(StringTable.Get(1247381165));
    }


    internal override void WriteParagraphRevision(ListFormat2 listFormat, int id)
    {
        string type = listFormat.IsInserted() ? StringTable.Get(1247381646) : StringTable.Get(1247381605);
        WriteRevisionHeader(id, listFormat.GetAuthor(), listFormat.GetDate(), type);
        // The formatted text attribute is added only when the list format has text.
        if (listFormat.HasText())
            WriteRequiredAttribute(StringTable.Get(1247778289), ContentFormatter.Format(listFormat));
        WriteEndElement(StringTable.Get(1247381165));
    }


    internal override void WriteRevisionText(TimestampedName revision, int id)
    {
        WriteRevisionHeader(id, revision.GetAuthor(), revision.GetDate(), StringTable.Get(1247381605));
        WriteRequiredAttribute(StringTable.Get(1247778289), revision.GetName());
        WriteEndElement(StringTable.Get(1247381165));
    }


    internal override void WriteRevisionEnd(CloneableEntry entry, int id)
    {
        string type = entry.GetSource() == 0 ? StringTable.Get(1247381646) : StringTable.Get(1247381617);
        WriteRevisionHeader(id, entry.GetAuthor(), entry.GetDate(), type);
        WriteEndElement(StringTable.Get(1247381165));
    }


    internal override void WriteDeletedRunStart(TrackedRevision revision, int id)
    {
        // A revision whose state is BindingState.None writes nothing. Otherwise a self-contained
        // header is written and closed at once.
        if (revision.GetFrameset() != BindingState.None)
        {
            string type = revision.GetFrameset() == BindingState.Inserted ? StringTable.Get(1247381646) : StringTable.Get(1247381617);
            WriteRevisionHeader(id, revision.GetAuthor(), revision.GetDate(), type);
            WriteEndElement(StringTable.Get(1247381165));
        }
    }


    /// <summary>
    /// Writes no markup. It only raises a MinorFormattingLoss warning, and only when a callback
    /// exists.
    /// </summary>
    internal override void WarnRevision(CloneableEntry entry, int id)
    {
        if (warningCallback != null)
        {
            WarningDispatcher.Warn(warningCallback, WarningType.MinorFormattingLoss, WarningSource.WordML, StringTable.Get(1247381136));
        }
    }


    private void WriteRevisionHeader(int id, string author, DateTime date, string type)
    {
        WriteStartElement(StringTable.Get(1247381165));
        WriteNumericAttribute(StringTable.Get(1247381102), id);
        WriteAttribute(StringTable.Get(1247381081), author);
        // A date equal to DateTime.MinValue counts as unset, so the date attribute is left out.
        if (date != DateTime.MinValue)
            WriteAttribute(StringTable.Get(1247381064), FormatHelper.FormatDateLong(date));
        WriteAttribute(StringTable.Get(1247638805), type);
    }
}
