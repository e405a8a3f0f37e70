/*
 * Reads document-information control words into the document's built-in properties and write
 * protection. Filter accepts every kind from Title through PrintTime, plus Password and
 * PasswordHash. ReadProperty sends statistic words and date-part words to separate readers. Dates
 * are assembled in six fields in a fixed order: ResetDateParts clears them when a date group
 * starts, ReadDatePart fills them, and ApplyDateProperty builds a local DateTime for the created,
 * last-saved or last-printed time. String kinds are copied straight into properties, and the two
 * password kinds go to write protection.
 */
using System;

internal sealed class DocumentPropertyWriter2 : ControlWordHandler
{
    /// <summary>
    /// These six fields hold the parts of the date group being read. ResetDateParts, ReadDatePart
    /// and GetDate share them.
    /// </summary>
    private int year;
    private int month;
    private int day;
    private int hour;
    private int minute;
    private int second;
    internal DocumentPropertyWriter2(ParserContext d)
        : base(d)
    {
    }
    /// <summary>
    /// Clearing only for the three date kinds means a part missing from one date group stays 0 and
    /// is not carried over from the group before.
    /// </summary>
    internal override void ResetDateParts(ByteBuffer3 d)
    {
        NodeKind4 e = CurrentControlWord().GetKind();
        if (e >= NodeKind4.CreationTime && e <= NodeKind4.PrintTime)
        {
            year = 0;
            month = 0;
            day = 0;
            hour = 0;
            minute = 0;
            second = 0;
        }
    }
    /// <summary>
    /// Any kind other than the three date kinds falls to default and changes nothing.
    /// </summary>
    internal override void ApplyDateProperty()
    {
        switch (CurrentControlWord().GetKind())
        {
            default:
                return;
            case NodeKind4.CreationTime:
                Properties().CreatedTime = GetDate();
                return;
            case NodeKind4.RevisionTime:
                Properties().LastSavedTime = GetDate();
                return;
            case NodeKind4.PrintTime:
                Properties().LastPrinted = GetDate();
                return;
        }
    }
    private DateTime GetDate()
    {
        return Clock.CreateLocalDateTime(year, month, day, hour, minute, second, 0);
    }
    /// <summary>
    /// Routes by the current control word's kind: Info goes to the statistic reader, the three date
    /// kinds to the date-part reader, and everything else to HandleDefault.
    /// </summary>
    internal override void ReadProperty(ByteBuffer3 d)
    {
        NodeKind4 e = CurrentControlWord().GetKind();
        if (e == NodeKind4.Info)
        {
            ReadStatistic(d);
        }
        else if (e >= NodeKind4.CreationTime && e <= NodeKind4.PrintTime)
        {
            ReadDatePart(d);
        }
        else
        {
            HandleDefault(d);
        }
    }
    /// <summary>
    /// Compares the word with fixed table entries, and each match stores the integer value in one
    /// property. A word that matches none goes to HandleDefault.
    /// </summary>
    private void ReadStatistic(ByteBuffer3 d)
    {
        string e = d.GetWord();
        if (e == StringTable2.Lookup(-2076613845))
        {
            Properties().RevisionNumber = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613852))
        {
            Properties().SetEditingTime(d.GetIntValue());
        }
        else if (e == StringTable2.Lookup(-2076613802))
        {
            Properties().Pages = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613818))
        {
            Properties().Words = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613770))
        {
            Properties().Characters = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613786))
        {
            Properties().CharactersWithSpaces = d.GetIntValue();
        }
        else
        {
            HandleDefault(d);
        }
    }
    /// <summary>
    /// Unlike ReadStatistic, an unmatched word is reported through ColorProvider.ReportUnknownWord
    /// instead of going to default handling.
    /// </summary>
    private void ReadDatePart(ByteBuffer3 d)
    {
        string e = d.GetWord();
        if (e == StringTable2.Lookup(-2076613740))
        {
            year = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613758))
        {
            month = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613704))
        {
            day = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613706))
        {
            hour = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613716))
        {
            minute = d.GetIntValue();
        }
        else if (e == StringTable2.Lookup(-2076613671))
        {
            second = d.GetIntValue();
        }
        else
        {
            ColorProvider.ReportUnknownWord(d.GetWord());
        }
    }
    /// <summary>
    /// Kinds not listed here return without reading the text.
    /// </summary>
    internal override void ApplyStringProperty(ByteBuffer3 d)
    {
        switch (CurrentControlWord().GetKind())
        {
            case NodeKind4.Title:
                Properties().Title = d.GetText();
                return;
            case NodeKind4.Subject:
                Properties().Subject = d.GetText();
                return;
            case NodeKind4.Author:
                Properties().Author = d.GetText();
                return;
            case NodeKind4.Manager:
                Properties().Manager = d.GetText();
                return;
            case NodeKind4.Company:
                Properties().Company = d.GetText();
                return;
            case NodeKind4.HyperlinkBase:
                Properties().HyperlinkBase = d.GetText();
                return;
            case NodeKind4.Operator:
                Properties().LastSavedBy = d.GetText();
                return;
            case NodeKind4.Category:
                Properties().Category = d.GetText();
                return;
            case NodeKind4.Keywords:
                Properties().Keywords = d.GetText();
                return;
            case NodeKind4.Comment:
                Properties().Comments = d.GetText();
                return;
            case NodeKind4.Password:
                ApplyPassword(d.GetText());
                return;
            case NodeKind4.PasswordHash:
                // The hash text is parsed into the hash settings of the document's
                // write-protection password info.
                HeaderReader.ParseHeader(d.GetText(), GetDocument().GetWriteProtection().PasswordInfo.GetHashSettings());
                return;
        }
    }
    /// <summary>
    /// Reads a value from the password text through BinaryReader2 and stores it as the
    /// write-protection hash.
    /// </summary>
    private void ApplyPassword(string d)
    {
        BinaryReader2 e = new BinaryReader2(d);
        GetDocument().GetWriteProtection().PasswordInfo.SetHash(e.ReadValue());
    }
    /// <summary>
    /// This range test depends on the order of NodeKind4, so every kind between Title and PrintTime
    /// is handled here, Info and the date kinds included. Null means this handler does not take the
    /// word.
    /// </summary>
    internal override ControlWordHandler Filter(ControlWord d)
    {
        NodeKind4 e = d.GetKind();
        if ((e >= NodeKind4.Title && e <= NodeKind4.PrintTime) || e == NodeKind4.Password || e == NodeKind4.PasswordHash)
        {
            return this;
        }
        return null;
    }
    private ZenbeMex.Properties.BuiltInDocumentProperties Properties()
    {
        return GetDocument().BuiltInDocumentProperties;
    }
}
