/// <summary>
/// Fills a dictionary of font mappings from an XML part, keyed by each entry's key attribute. Read
/// walks the root's children into group elements, ReadGroup walks into lists, ReadList into
/// entries, and ReadEntry gathers one FontMapping from the entry's attribute and child elements.
/// Unrecognised child elements are skipped whole, so every loop resumes at the next sibling. An
/// entry is added only when both of its names are present and its key is not already in the
/// dictionary.
/// </summary>
internal static class FontMappingReader
{
    internal static void Read(XmlPartReader reader, System.Collections.Generic.IDictionary<string, FontMapping> mappings)
    {
      string rootName = reader.GetLocalName();
      while (reader.ReadChildOf(rootName))
      {
        if (reader.GetLocalName() == StringTable.Get(-612427689))
          FontMappingReader.ReadGroup(reader, mappings);
        else
          reader.SkipElement();
      }
    }

    private static void ReadGroup(XmlPartReader reader, System.Collections.Generic.IDictionary<string, FontMapping> mappings)
    {
      while (reader.ReadChildOf(StringTable.Get(-612427689)))
      {
        string name = reader.GetLocalName();
        if (name == StringTable.Get(-612481558))
        {
          FontMappingReader.ReadList(reader, mappings);
          continue;
        }
        if (name == StringTable.Get(-612431943))
          continue;
        reader.SkipElement();
      }
    }

    private static void ReadList(XmlPartReader reader, System.Collections.Generic.IDictionary<string, FontMapping> mappings)
    {
      while (reader.ReadChildOf(StringTable.Get(-612481558)))
      {
        if (reader.GetLocalName() == StringTable.Get(-612983786))
          FontMappingReader.ReadEntry(reader, mappings);
        else
          reader.SkipElement();
      }
    }

    private static void ReadEntry(XmlPartReader reader, System.Collections.Generic.IDictionary<string, FontMapping> mappings)
    {
      // Without a key attribute the entry is stored under string.Empty, so only the first such
      // entry survives.
      string key = string.Empty;
      FontMapping mapping = new FontMapping();
      while (((XmlReaderBase) reader).MoveToNextAttribute())
      {
        if (reader.GetLocalName() == StringTable.Get(-612471141))
          key = ((XmlReaderBase) reader).GetAttributeValue();
      }
      while (reader.ReadChildOf(StringTable.Get(-612983786)))
      {
        if (reader.GetLocalName() == StringTable.Get(-612431947))
          FontMappingReader.ReadMappingAttributes(reader, mapping);
        else
          reader.SkipElement();
      }
      // Entries lacking either name are dropped, and a repeated key keeps the first mapping rather
      // than overwriting it or passing a duplicate to Add.
      if (!(StringUtil.IsNotNullOrEmpty(mapping.PrimaryName) && StringUtil.IsNotNullOrEmpty(mapping.SecondaryName)) || mappings.ContainsKey(key))
        return;
      mappings.Add(key, mapping);
    }

    private static void ReadMappingAttributes(XmlPartReader reader, FontMapping mapping)
    {
      // Attribute order matters: a marker attribute chooses which half later name and value
      // attributes fill, and before any marker they fill the secondary half. For example,
      // marker-one, name "A", marker-two, name "B" gives PrimaryName "A" and SecondaryName "B".
      bool isPrimary = false;
      while (((XmlReaderBase) reader).MoveToNextAttribute())
      {
        string name = reader.GetLocalName();
        if (name == StringTable.Get(-613182570))
        {
          isPrimary = true;
        }
        else if (name == StringTable.Get(-612896977))
        {
          isPrimary = false;
        }
        else if (name == StringTable.Get(-612471141))
        {
          if (isPrimary)
            mapping.PrimaryName = ((XmlReaderBase) reader).GetAttributeValue();
          else
            mapping.SecondaryName = ((XmlReaderBase) reader).GetAttributeValue();
        }
        else if (name == StringTable.Get(-612431967))
        {
          if (isPrimary)
            mapping.PrimaryValue = reader.GetAttributeValueAsInt();
          else
            mapping.SecondaryValue = reader.GetAttributeValueAsInt();
        }
        else
        {
          // Any other attribute only raises a warning, and reading continues with the next
          // attribute.
          FontMappingReader.WarnUnsupportedAttribute(reader);
        }
      }
    }

    private static void WarnUnsupportedAttribute(XmlPartReader reader)
    {
      // The warning text is the table format string with the unsupported attribute's local name
      // inserted.
      reader.Warn(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable.Get(-613063605), (object) reader.GetLocalName()));
    }
}
