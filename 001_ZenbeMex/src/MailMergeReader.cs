/*
 * Fills MailMergeSettings from an element reader obtained through writer.akhr(). Each method loops
 * with bcub over the children of one named element, dispatches on the child's local name, converts
 * and stores its value, and skips unrecognised children with SkipToEnd. ReadMailMergeSettings
 * descends into ReadOdso, which calls ReadFieldMapData and the overridable ReadRecipientData; each
 * of these two appends one new entry per visit. writer.akid() chooses between two encodings for
 * data-source paths, unique tags and language codes.
 */
using System;
using ZenbeMex.Settings;

#nullable disable
internal abstract class MailMergeReader
{
  internal void ReadMailMergeSettings(DocumentWriter3 writer, MailMergeSettings settings)
  {
    ReaderBase2 reader = writer.akhr();
    // Set before the loop so that FormLetters is the result when no main-document-type child
    // appears; a later child overwrites it.
    settings.MainDocumentType = MailMergeMainDocumentType.FormLetters;
    while (reader.bcub(StringTable2.Lookup(-2076394742)))
    {
      string name = reader.GetLocalName();
      // Names are tested in a fixed order and the first match wins. DataSource and HeaderSource
      // further down pass the raw value through writer.akht when akid() is true, and are read as
      // plain strings otherwise.
      if (name == StringTable2.Lookup(-2076270886))
        settings.ActiveRecord = reader.ReadIntValue();
      else if (name == StringTable2.Lookup(-2076270852))
        settings.AddressFieldName = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274377))
        settings.CheckErrors = (MailMergeCheckErrors)reader.ReadIntValue();
      else if (name == StringTable2.Lookup(-2076274321))
      {
        string connectString = reader.ReadValueString();
        // A null or empty string leaves ConnectString as it was instead of clearing it.
        if (!string.IsNullOrEmpty(connectString))
          settings.ConnectString = connectString;
      }
      else if (name == StringTable2.Lookup(-2076731310))
        settings.DataSource = writer.akid() ? writer.akht(reader.ReadValue()) : reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274302))
        settings.DataType = MailMergeEnumMapper.ParseDataType(reader.ReadValueString());
      else if (name == StringTable2.Lookup(-2076274395))
        settings.Destination = MailMergeEnumMapper.ParseDestination(reader.ReadValueString());
      else if (name == StringTable2.Lookup(-2076274253))
        settings.DoNotSupressBlankLines = reader.ReadToggle();
      else if (name == StringTable2.Lookup(-2076270897))
        settings.HeaderSource = writer.akid() ? writer.akht(reader.ReadValue()) : reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274357))
        settings.LinkToQuery = reader.ReadToggle();
      else if (name == StringTable2.Lookup(-2076270875))
        settings.MailAsAttachment = reader.ReadToggle();
      else if (name == StringTable2.Lookup(-2076274311))
        settings.MailSubject = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274418))
        settings.MainDocumentType = MailMergeEnumMapper.ParseMainDocumentType(reader.ReadValueString());
      else if (name == StringTable2.Lookup(-2076274211))
        ReadOdso(writer, settings.Odso);
      else if (name == StringTable2.Lookup(-2076274230))
        settings.Query = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274234))
        settings.ViewMergedData = reader.ReadToggle();
      else
        reader.SkipToEnd();
    }
  }

  /// <summary>
  /// Virtual, so subclasses can change how a recipient entry is read. Each call creates one
  /// OdsoRecipientData.
  /// </summary>
  protected virtual void ReadRecipientData(DocumentWriter3 writer, Odso odso)
  {
    ReaderBase2 reader = writer.akhr();
    OdsoRecipientData recipientData = new OdsoRecipientData();
    while (reader.bcub(StringTable2.Lookup(-2076407454)))
    {
      string name = reader.GetLocalName();
      if (name == StringTable2.Lookup(-2076439914))
        recipientData.Active = reader.ReadToggle();
      else if (name == StringTable2.Lookup(-2076799657))
        recipientData.Column = reader.ReadIntValue();
      else if (name == StringTable2.Lookup(-2076274199))
      {
        // With akid() true the text is Base64-decoded, and malformed text throws FormatException.
        // Otherwise the text is stored as its UTF-16 bytes, so "AB" becomes 4 bytes.
        if (writer.akid())
          recipientData.UniqueTag = Convert.FromBase64String(reader.ReadValueString());
        else
          recipientData.UniqueTag = System.Text.Encoding.Unicode.GetBytes(reader.ReadValueString());
      }
      else if (name == StringTable2.Lookup(-2076393961))
        recipientData.Hash = reader.ReadIntValue();
      else
        reader.SkipToEnd();
    }
    // Added after the loop, even when the element had no recognised children.
    odso.RecipientDatas.Add(recipientData);
  }

  private void ReadOdso(DocumentWriter3 writer, Odso odso)
  {
    ReaderBase2 reader = writer.akhr();
    // Loops over the same element name that ReadMailMergeSettings matched before calling in.
    while (reader.bcub(StringTable2.Lookup(-2076274211)))
    {
      string name = reader.GetLocalName();
      // ColumnDelimiter casts the integer to a char, so 44 gives ','. Two different element names
      // both set DataSourceType, and one of them is also the name used for the field-map Type. The
      // Odso DataSource with akid() true goes through akht and then UriPathHelper.UnescapeHex.
      if (name == StringTable2.Lookup(-2076274663))
        odso.ColumnDelimiter = (char)reader.ReadIntValue();
      else if (name == StringTable2.Lookup(-2076274629))
        odso.FirstRowContainsColumnNames = reader.ReadToggle();
      else if (name == StringTable2.Lookup(-2076274643))
        ReadFieldMapData(writer, odso);
      else if (name == StringTable2.Lookup(-2076407454))
        ReadRecipientData(writer, odso);
      else if (name == StringTable2.Lookup(-2076939928))
        odso.DataSource = writer.akid() ? UriPathHelper.UnescapeHex(writer.akht(reader.ReadValue())) : reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076873820))
        odso.TableName = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076274678) || name == StringTable2.Lookup(-2076907344))
        odso.DataSourceType = MailMergeEnumMapper.ParseDataSourceType(reader.ReadValueString());
      else if (name == StringTable2.Lookup(-2076274606))
        odso.UdlConnectString = reader.ReadValueString();
      else
        reader.SkipToEnd();
    }
  }

  private static void ReadFieldMapData(DocumentWriter3 writer, Odso odso)
  {
    ReaderBase2 reader = writer.akhr();
    OdsoFieldMapData odsoFieldMapData = new OdsoFieldMapData();
    while (reader.bcub(StringTable2.Lookup(-2076274643)))
    {
      string name = reader.GetLocalName();
      // fiiw is overloaded, and each branch picks its overload by argument type: int, toggle value
      // or LanguageId.
      if (name == StringTable2.Lookup(-2076799657))
        odsoFieldMapData.fiiw(reader.ReadIntValue());
      else if (name == StringTable2.Lookup(-2076274616))
        odsoFieldMapData.fiiw(reader.ReadToggle());
      else if (name == StringTable2.Lookup(-2076409687))
      {
        string code = reader.ReadValueString();
        // The code text becomes a number through GetPrimaryCode when akid() is true and through
        // GetSecondaryCode otherwise. That number is then cast to LanguageId without a range
        // check.
        int languageId = writer.akid() ? IdentifierLookup.GetPrimaryCode(code) : IdentifierLookup.GetSecondaryCode(code);
        odsoFieldMapData.fiiw((LanguageId)languageId);
      }
      else if (name == StringTable2.Lookup(-2076274573))
        odsoFieldMapData.MappedName = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076914704))
        odsoFieldMapData.Name = reader.ReadValueString();
      else if (name == StringTable2.Lookup(-2076907344))
        odsoFieldMapData.Type = MailMergeEnumMapper.ParseFieldMappingType(reader.ReadValueString());
      else
        reader.SkipToEnd();
    }
    // One OdsoFieldMapData is appended per visited element, even if it had no recognised children.
    odso.FieldMapDatas.Add(odsoFieldMapData);
  }

  protected MailMergeReader()
  {
  }
}
