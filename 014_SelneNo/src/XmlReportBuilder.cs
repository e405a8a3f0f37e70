/// <summary>
/// Builds an XML document describing one TrueTypeFont and returns it as text through ToXmlString.
/// The constructor creates the skeleton and keeps its last child as the container.
/// AddSectionElement appends a section there and makes it current, and AddEntryElement,
/// AddChildElement and AddSymbolEntries all append to that current section, so a section must be
/// added first. Attribute values come from the Os2Table, PostTable and style bounds when present,
/// with fixed defaults otherwise. Glyph elements carry an advance and path data built from outline
/// segments; glyphs mapped by code are preferred over glyphs listed by post-table name.
/// </summary>
internal sealed class XmlReportBuilder
{
    private TrueTypeFont font;
    private System.Xml.XmlDocument document;
    private System.Xml.XmlElement container;
    private System.Xml.XmlElement section;

    public XmlReportBuilder(TrueTypeFont font)
    {
      this.font = font;
      this.document = this.CreateDocument();
    }

    public string ToXmlString()
    {
      System.IO.StringWriter stringWriter = new System.IO.StringWriter();
      try
      {
        // Writing through a StringWriter keeps the result in memory; the finally block disposes
        // the writer even if Save throws.
        this.document.Save((System.IO.TextWriter) stringWriter);
        return stringWriter.ToString();
      }
      finally
      {
        ((System.IDisposable) stringWriter).Dispose();
      }
    }

    private System.Xml.XmlDocument CreateDocument()
    {
      System.Xml.XmlDocument ownerDocument = new System.Xml.XmlDocument();
      ownerDocument.AppendChild((System.Xml.XmlNode) ownerDocument.CreateDocumentType(StringTable.GetString(1522868230), StringTable.GetString(1522868635), StringTable.GetString(1522868345), (string) null));
      System.Xml.XmlElement element1 = ownerDocument.CreateElement(StringTable.GetString(1522868230), StringTable.GetString(1522868664));
      element1.SetAttribute(StringTable.GetString(1522883621), StringTable.GetString(1522868866));
      element1.SetAttribute(StringTable.GetString(1523041079), StringTable.GetString(1522883951));
      System.Xml.XmlElement element2 = ownerDocument.CreateElement(StringTable.GetString(1522883921), (string) null);
      element2.RemoveAttribute(StringTable.GetString(1522868906));
      // DateTime.Now.ToString() uses local time and the current culture, so this text varies by
      // machine and run.
      element2.InnerText = string.Format(StringTable.GetString(1522883910), (object) System.DateTime.Now.ToString());
      System.Xml.XmlElement element3 = ownerDocument.CreateElement(StringTable.GetString(1522868232), (string) null);
      element3.RemoveAllAttributes();
      ownerDocument.AppendChild((System.Xml.XmlNode) element1);
      element1.AppendChild((System.Xml.XmlNode) element2);
      element1.AppendChild((System.Xml.XmlNode) element3);
      // The third child becomes the parent for every section added later.
      this.container = element3;
      return ownerDocument;
    }

    public void AddSectionElement()
    {
      System.Xml.XmlElement element = this.document.CreateElement(StringTable.GetString(1522946508));
      element.SetAttribute(StringTable.GetString(1522945840), FontUtilities.GetFullName(this.font));
      // The average advance is truncated to ushort. For example, 550.0 is written as "550".
      element.SetAttribute(StringTable.GetString(1522868477), ((ushort) GetAverageAdvance(this.font)).ToString());
      this.container.AppendChild((System.Xml.XmlNode) element);
      // Each call replaces the current section, so later entries attach to the newest one.
      this.section = element;
    }

    public void AddEntryElement()
    {
      System.Xml.XmlElement element = this.document.CreateElement(StringTable.GetString(1522868463));
      this.section.AppendChild((System.Xml.XmlNode) element);
      element.SetAttribute(StringTable.GetString(1522936281), FontUtilities.GetFamilyName(this.font));
      element.SetAttribute(StringTable.GetString(1522935929), FontUtilities.GetWeightText(this.font));
      element.SetAttribute(StringTable.GetString(1522868447), this.font.GetStyle().ptd().ToString());
      this.WriteFontStyle(element);
      double w = 0.0, h = 0.0;
      FontUtilities.GetFontScale(this.font, out w, out h);
      // Scale values are truncated to short, and only exactly-zero values are omitted. For
      // example, 1.8 writes "1", and 0.5 writes "0".
      if (w != 0.0)
        element.SetAttribute(StringTable.GetString(1522868424), ((short) w).ToString());
      if (h != 0.0)
        element.SetAttribute(StringTable.GetString(1522868415), ((short) h).ToString());
      Os2Table breakPageSettings = this.font.GetTableDirectory().cgzu();
      if (breakPageSettings != null)
      {
        if (breakPageSettings.csru() != 0)
          element.SetAttribute(StringTable.GetString(1522936224), FontUtilities.FormatWidthClass(breakPageSettings.csru()));
        // Bytes are written only when at least one of them is nonzero.
        if (HasNonZero(breakPageSettings.cssj()))
          element.SetAttribute(StringTable.GetString(1522869086), JoinBytes(breakPageSettings.cssj()));
        if (breakPageSettings.cste() != (short) 0)
          element.SetAttribute(StringTable.GetString(1522868370), breakPageSettings.cste().ToString());
      }
      // cstc is a short reinterpreted as ushort, so -1 becomes 65535. Zero or a missing table
      // gives 1024.
      ushort num = breakPageSettings != null && breakPageSettings.cstc() != (short) 0 ? (ushort) breakPageSettings.cstc() : (ushort) 1024;
      element.SetAttribute(StringTable.GetString(1522868397), num.ToString());
      BoundsBox psz = this.font.GetStyle().psz();
      // Bounds are written in left, top, right, bottom order unless MathHelpers reports them as
      // all zero.
      if (!MathHelpers.IsZeroBounds(psz))
        element.SetAttribute(StringTable.GetString(1522869051), string.Format(StringTable.GetString(1523055415), (object) psz.GetLeft(), (object) psz.GetTop(), (object) psz.GetRight(), (object) psz.GetBottom()));
      PostTable pagesMargin = this.font.GetTableDirectory().cgzi();
      if (pagesMargin != null)
      {
        if (pagesMargin.GetUnderlineThickness() != 0)
          element.SetAttribute(StringTable.GetString(1522868365), pagesMargin.GetUnderlineThickness().ToString());
        if (pagesMargin.GetUnderlinePosition() != 0)
          element.SetAttribute(StringTable.GetString(1522869095), pagesMargin.GetUnderlinePosition().ToString());
      }
      this.WriteUnicodeRanges(element);
    }

    public void AddChildElement()
    {
      System.Xml.XmlElement element = this.CreateGlyphElement(true);
      this.section.AppendChild((System.Xml.XmlNode) element);
      // Glyph index 0 is written with the default element name and no text attribute.
      // WriteMappedGlyphs and WriteNamedGlyphs skip that index.
      Drawable columnDefinition = this.font.Find(new UIntValue(0U));
      this.WriteGlyph(element, columnDefinition);
    }

    public void AddSymbolEntries()
    {
      BlockDirectory colDescriptions = this.font.GetTableDirectory().cgzc();
      // Post-table names are used only when no mapped glyph was written, either because the
      // directory is missing or because it produced nothing.
      if (colDescriptions != null && this.WriteMappedGlyphs(colDescriptions))
        return;
      PostTable headerfooterMargin = this.font.GetTableDirectory().cgzi();
      if (headerfooterMargin == null)
        return;
      this.WriteNamedGlyphs(headerfooterMargin);
    }

    private void WriteFontStyle(System.Xml.XmlElement element)
    {
      string name = StringTable.GetString(1522936221);
      Os2Table breakPageSettings = this.font.GetTableDirectory().cgzu();
      if ((breakPageSettings != null) && (breakPageSettings.csso() != 0))
      {
        // Bits 0, 6 and 9 are tested in that priority. If csso is nonzero but none of these bits
        // is set, no style is written and the font-flag branch is not tried.
        if (MathHelpers.TestBit((uint)breakPageSettings.csso(), (ushort)0))
        {
          element.SetAttribute(name, StringTable.GetString(1522868983).ToLower());
          return;
        }
        if (MathHelpers.TestBit((uint)breakPageSettings.csso(), (ushort)6))
        {
          element.SetAttribute(name, StringTable.GetString(1522927038));
          return;
        }
        if (MathHelpers.TestBit((uint)breakPageSettings.csso(), (ushort)9))
        {
          element.SetAttribute(name, StringTable.GetString(1522941355));
          return;
        }
      }
      else
      {
        // Without the table, the style comes from the Italic flag and then from the title, matched
        // case-insensitively, and is written to the same attribute as in the table branch.
        if ((this.font.GetBody() & FontFlags.Italic) != 0)
          element.SetAttribute(name, StringTable.GetString(1522868983).ToLower());
        else if (!string.IsNullOrEmpty(this.font.GetTitle()))
        {
          // Matching is culture-sensitive and ignores case. The first entry is checked before the
          // second, so a title containing both gets the first.
          if (this.font.GetTitle().IndexOf(StringTable.GetString(1522868983), System.StringComparison.CurrentCultureIgnoreCase) != -1)
            element.SetAttribute(name, StringTable.GetString(1522868983).ToLower());
          else
          {
            if (this.font.GetTitle().IndexOf(StringTable.GetString(1522941355), System.StringComparison.CurrentCultureIgnoreCase) == -1)
              return;
            element.SetAttribute(name, StringTable.GetString(1522941355));
          }
        }
        else
          return;
      }
    }

    private void WriteUnicodeRanges(System.Xml.XmlElement element)
    {
      UnicodeRange2[] ranges = FontUtilities.GetUnicodeRanges(this.font);
      // With no ranges, the attribute is omitted.
      if (ranges.Length == 0)
        return;
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.GetString(1522975726));
      for (int index = 0; index < ranges.Length; ++index)
      {
        stringBuilder.Append(string.Format(StringTable.GetString(1522884072), (object) ranges[index].FirstCodePoint.ToString((string) StringTable.GetString(1523000465)), (object) ranges[index].LastCodePoint.ToString((string) StringTable.GetString(1523000465))));
        // Commas go between items with none at the end. For example, two ranges give prefix, range
        // one, ",", range two.
        if (index != ranges.Length - 1)
          stringBuilder.Append(',');
      }
      element.SetAttribute(StringTable.GetString(1522869071), stringBuilder.ToString());
    }

    private void WriteGlyph(System.Xml.XmlElement element, Drawable glyph)
    {
      element.SetAttribute(StringTable.GetString(1522868477), glyph.GetX().ToString());
      this.WritePath(element, glyph);
    }

    private void WriteGlyph(System.Xml.XmlElement element, Drawable glyph, string text, bool isMapped)
    {
      // isMapped picks which attribute holds the text, so character-mapped and name-listed glyphs
      // are told apart.
      string name = isMapped ? StringTable.GetString(1522868795) : StringTable.GetString(1522868808);
      element.SetAttribute(name, text);
      element.SetAttribute(StringTable.GetString(1522868477), glyph.GetX().ToString());
      this.WritePath(element, glyph);
    }

    private void WritePath(System.Xml.XmlElement element, Drawable glyph)
    {
      string num = this.BuildPathData(glyph);
      // An outline that produces no segments adds no path attribute.
      if (string.IsNullOrEmpty(num))
        return;
      element.SetAttribute(StringTable.GetString(1523046958), num);
    }

    private bool WriteMappedGlyphs(BlockDirectory directory)
    {
      bool flag = false;
      // Only the chosen subtable is used; the three extra outputs are discarded.
      PlatformEncodingRecord record = FontUtilities.FindPreferredSubtable(directory, out bool _, out ushort _, out ushort _);
      if (record == null)
        return false;
      System.Collections.Generic.List<uint> uintList = record.GetIndices();
      foreach (uint code in uintList)
      {
        uint num = record.GetIndex(code);
        // Codes mapped to glyph index zero are skipped, as are indices with no glyph found.
        if (num != UIntValue.GetZero().GetValue())
        {
          Drawable glyph = this.font.Find(new UIntValue(num));
          if (glyph != null)
          {
            System.Xml.XmlElement element = this.CreateGlyphElement(false);
            this.section.AppendChild((System.Xml.XmlNode) element);
            this.WriteGlyph(element, glyph, this.FormatCharacter(code), true);
            if (!flag)
              flag = true;
          }
        }
      }
      // True once any glyph element has been appended, which tells AddSymbolEntries not to fall
      // back.
      return flag;
    }

    private void WriteNamedGlyphs(PostTable postTable)
    {
      // Starts at 1 because glyph 0 is written separately by AddChildElement. The loop is bounded
      // by GetPageCount.
      for (uint u = 1; (long) u < (long) this.font.GetPageCount(); ++u)
      {
        string str = postTable.GetGlyphName(u);
        // A name equal to the default label text is treated as unnamed and skipped.
        if (str != Label.GetDefault().GetText())
        {
          Drawable glyph = this.font.Find(new UIntValue(u));
          if (glyph != null)
          {
            System.Xml.XmlElement element = this.CreateGlyphElement(false);
            this.section.AppendChild((System.Xml.XmlNode) element);
            this.WriteGlyph(element, glyph, str, false);
          }
        }
      }
    }

    private static bool HasNonZero(byte[] data)
    {
      // An empty array returns false.
      foreach (byte num in data)
      {
        if ((int) num != 0)
          return true;
      }
      return false;
    }

    private static string JoinBytes(byte[] data)
    {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      for (int index = 0; index < data.Length; ++index)
      {
        // Bytes are written as decimals separated by single spaces. For example, {2, 0, 5} becomes
        // "2 0 5".
        stringBuilder.Append(data[index]);
        if (index != data.Length - 1)
          stringBuilder.Append(' ');
      }
      return stringBuilder.ToString();
    }

    private static double GetAverageAdvance(TrueTypeFont font)
    {
      Os2Table breakPageSettings = font.GetTableDirectory().cgzu();
      // A nonzero csrr is used directly, and the glyph scan is skipped.
      if (breakPageSettings != null && breakPageSettings.csrr() != 0)
        return (double) breakPageSettings.csrr();
      PaletteRecord calcEngine = font.GetTableDirectory().cgzg();
      // The scan needs both tables; if either is missing, 1000 is returned.
      if (font.GetTableDirectory().cgyw() == null || calcEngine == null)
        return 1000.0;
      int num = 0;
      int index = 0;
      for (int columnIndex = 0; columnIndex < font.GetPageCount(); ++columnIndex)
      {
        int width = FontUtilities.GetGlyphAdvance(font, columnIndex);
        if (width != 0)
        {
          ++index;
          num += width;
        }
      }
      // Integer division happens before the conversion to double. For example, advances 500 and
      // 501 give 1001/2 = 500. With no nonzero advances, 1000 is returned.
      return index != 0 ? (double) (num / index) : 1000.0;
    }

    private string BuildPathData(Drawable glyph)
    {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      // Point2D, MutablePoint, TriangleBounds and ClosePathSegment each have their own format. Any
      // other segment type is silently ignored.
      foreach (ICloneablePath segment in glyph.GetNodes().cfbw())
      {
        if (segment is Point2D)
        {
          Point2D point = segment as Point2D;
          stringBuilder.Append(string.Format(StringTable.GetString(1522884062), (object) point.GetX(), (object) point.GetY()));
        }
        else if (segment is MutablePoint)
        {
          MutablePoint mutablePoint = segment as MutablePoint;
          stringBuilder.Append(string.Format(StringTable.GetString(1522884047), (object) mutablePoint.GetX(), (object) mutablePoint.GetY()));
        }
        else if (segment is TriangleBounds)
        {
          TriangleBounds curve = segment as TriangleBounds;
          // The order written is second, third, then first point, and each coordinate is truncated
          // to short.
          stringBuilder.Append(string.Format(StringTable.GetString(1522884028), (object) (short) curve.GetX2(), (object) (short) curve.GetY2(), (object) (short) curve.GetX3(), (object) (short) curve.GetY3(), (object) (short) curve.GetX1(), (object) (short) curve.GetY1()));
        }
        else if (segment is ClosePathSegment)
          stringBuilder.Append('z');
      }
      return stringBuilder.ToString();
    }

    private string FormatCharacter(uint code)
    {
      // Plain codes become a single literal character; for example, 65 becomes "A". Other codes
      // are written as prefix, formatted number, suffix.
      return this.IsPlainAscii(code) ? new string((char) code, 1) : StringTable.GetString(1522883607) + code.ToString((string) StringTable.GetString(1522883978)) + StringTable.GetString(1522883709);
    }

    /// <summary>
    /// 38 is ASCII '&amp;', which is excluded. The bound is strict, so 127 itself also takes the
    /// escaped form.
    /// </summary>
    private bool IsPlainAscii(uint code) => code < (uint) sbyte.MaxValue && (int) code != 38;

    private System.Xml.XmlElement CreateGlyphElement(bool isDefault)
    {
      // The default name is used only for the glyph written by AddChildElement.
      return isDefault ? this.document.CreateElement(StringTable.GetString(1522868834)) : this.document.CreateElement(StringTable.GetString(1522883610));
    }
}
