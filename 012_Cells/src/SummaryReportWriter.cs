/*
 * Writes an XML part whose root holds a properties block, a list of items and a list of sheets, in
 * that order. The properties block takes the title, subject, creation time and region from the
 * workbook. The items list has two fixed entries, one entry per sheet of host and one per path in
 * FilePaths, and the sheet list refers to each sheet by the same numbered id. host and FilePaths
 * have to be set before WriteContent runs, because both item and sheet lists read host.Sheets.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SummaryReportWriter : WriterBase3
{
    private Workbook workbook;

    internal Host host;

    internal ElementSource source = ElementSource.Transitional;

    internal List<string> FilePaths = new List<string>();

    public SummaryReportWriter(Workbook workbook)
    {
        this.workbook = workbook;
        PartName = StringPool.Lookup(-187815214);
    }

    internal override void WriteContent(MarkupWriter writer)
    {
        writer.WriteStartDocument();
        writer.WriteStartElement(StringPool.Lookup(-187813916));
        writer.WriteAttribute(StringPool.Lookup(-187696177), StringConstants.Text07);
        writer.WriteAttribute(StringPool.Lookup(-187813910), StringPool.Lookup(-187813950));
        // source picks one of two pooled values for this attribute, and any value other than
        // Strict uses the transitional one.
        writer.WriteAttribute(StringPool.Lookup(-187814922), source == ElementSource.Strict ? StringPool.Lookup(-187814067) : StringPool.Lookup(-187814021));
        WriteProperties(writer);
        WriteItems(writer);
        WriteSheetList(writer);
        writer.WriteEndElement();
        writer.WriteEndDocument();
    }

    private void WriteProperties(MarkupWriter writer)
    {
        writer.WriteStartElement(StringPool.Lookup(-187814595));
        writer.WriteAttribute(StringPool.Lookup(-187813935), StringConstants.Text08);
        writer.WriteElementString(StringPool.Lookup(-187813978), workbook.GetStyles().GetTitle());
        // The title element is always written, but the subject is left out when it is null or
        // empty.
        if (!string.IsNullOrEmpty(workbook.GetStyles().GetSubject()))
        {
            writer.WriteElementString(StringPool.Lookup(-187813961), workbook.GetStyles().GetSubject());
        }
        DateTime created = workbook.GetStyles().GetCreatedTime();
        writer.WriteElementString(StringPool.Lookup(-187814010), created.ToString(StringPool.Lookup(-187813996)));
        writer.WriteStartElement(StringPool.Lookup(-187814297));
        writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187813950));
        writer.WriteString(StringPool.Lookup(-187814994) + PackageWriter.InstanceId);
        writer.WriteEndElement();
        IFontProvider region = workbook.GetSettings().GetRegion();
        // A region left at Default is written as USA, so a culture name is always produced.
        if (region == IFontProvider.Default)
        {
            region = IFontProvider.USA;
        }
        writer.WriteElementString(StringPool.Lookup(-187814285), CultureHelper.GetCultureName(CultureHelper.ToCultureId(region)));
        writer.WriteEndElement();
    }

    private void WriteItems(MarkupWriter writer)
    {
        writer.WriteStartElement(StringPool.Lookup(-187814654));

        writer.WriteStartElement(StringPool.Lookup(-187814673));
        writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187814323));
        writer.WriteAttribute(StringPool.Lookup(-187814886), StringPool.Lookup(-187814314));
        writer.WriteAttribute(StringPool.Lookup(-187815175), StringPool.Lookup(-187815442));
        writer.WriteShortEndElement();

        writer.WriteStartElement(StringPool.Lookup(-187814673));
        writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187814932));
        writer.WriteAttribute(StringPool.Lookup(-187814886), StringPool.Lookup(-187814355));
        writer.WriteAttribute(StringPool.Lookup(-187815175), StringPool.Lookup(-187815254));
        writer.WriteShortEndElement();

        // Sheet entries use 1-based ids (sheet index 0 gets number 1), and their targets come from
        // FormatPartName with the 0-based index. WriteSheetList builds the same ids, so the two
        // loops have to keep the same numbering.
        for (int i = 0; i < host.Sheets.Length; i++)
        {
            int number = i + 1;
            writer.WriteStartElement(StringPool.Lookup(-187814673));
            writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187815699) + number.ToString());
            writer.WriteAttribute(StringPool.Lookup(-187814886), DocumentPartWriter2.FormatPartName(i));
            writer.WriteAttribute(StringPool.Lookup(-187815175), StringPool.Lookup(-187814349));
            writer.WriteShortEndElement();
        }

        for (int i = 0; i < FilePaths.Count; i++)
        {
            string filePath = FilePaths[i];
            writer.WriteStartElement(StringPool.Lookup(-187814673));
            // An extra file's id is its file name without extension and its target is the full
            // file name. These attributes go through the escaping writer. Two paths with the same
            // base name give duplicate ids.
            writer.WriteAttributeEscaped(StringPool.Lookup(-187707662), Path.GetFileNameWithoutExtension(filePath));
            writer.WriteAttributeEscaped(StringPool.Lookup(-187814886), Path.GetFileName(filePath));
            writer.WriteAttributeEscaped(StringPool.Lookup(-187815175), StringPool.Lookup(-187814377));
            writer.WriteShortEndElement();
        }

        writer.WriteEndElement();
    }

    private void WriteSheetList(MarkupWriter writer)
    {
        writer.WriteStartElement(StringPool.Lookup(-187814637));
        // This attribute's value is the same pooled string used as the second fixed item's id.
        writer.WriteAttribute(StringPool.Lookup(-187814753), StringPool.Lookup(-187814932));
        for (int i = 0; i < host.Sheets.Length; i++)
        {
            int number = i + 1;
            writer.WriteStartElement(StringPool.Lookup(-187814047));
            writer.WriteAttribute(StringPool.Lookup(-187814025), StringPool.Lookup(-187815699) + number.ToString());
            writer.WriteShortEndElement();
        }
        writer.WriteEndElement();
    }
}
