/*
 * Writes elements and attributes for an archive entry through the ElementWriter3 base, into the
 * entry's enhm() target, using UTF-8 without a byte-order mark. Each Write method opens an element
 * with efsf and then adds fixed attribute pairs, with names taken from StringTable2 and values
 * mostly from ContentTypes, in the order they are written. The boolean helpers choose between two
 * fixed strings, a bare efsk call or no output. RaiseWarning forwards to an optional callback.
 */
using System.Text;
using ZenbeMex;

#nullable disable
internal sealed class ReportWriter : ElementWriter3
{
  private readonly ArchiveEntry source;
  private readonly IWarningCallback warningCallback;

  internal ReportWriter(ArchiveEntry entry, bool indent, IWarningCallback callback)
    : base(entry.enhm(), (Encoding) new UTF8Encoding(false), indent, false)
  {
    this.source = entry;
    this.warningCallback = callback;
  }

  internal void WritePart(string name)
  {
    // WritePart and WriteStyleAttributes write the same first three attributes; then each writes
    // the same attribute name with a different looked-up value.
    this.efsf(name);
    this.efsh(StringTable2.Lookup(-2076910360), ContentTypes.bgms());
    this.efsh(StringTable2.Lookup(-2076318448), ContentTypes.bgmr());
    this.WriteCommonAttribute();
    this.WriteExtraAttribute();
    this.efsh(StringTable2.Lookup(-2076684194), ContentTypes.bgmt());
    this.efsh(StringTable2.Lookup(-2076684210), ContentTypes.bgmv());
    this.efsh(StringTable2.Lookup(-2076684161), ContentTypes.bgmx());
    this.efsh(StringTable2.Lookup(-2076684177), ContentTypes.bgmy());
    this.efsh(StringTable2.Lookup(-2076684130), ContentTypes.bgmw());
  }

  internal void WriteEmptyPart()
  {
    this.efsf(StringTable2.Lookup(-2076991697));
    this.efsh(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076991650));
    this.efsh(StringTable2.Lookup(-2076991602), StringTable2.Lookup(-2076991553));
  }

  internal void WriteStyles()
  {
    this.efsf(StringTable2.Lookup(-2076684146));
    this.WriteStyleAttributes();
  }

  private void WriteStyleAttributes()
  {
    this.efsh(StringTable2.Lookup(-2076910360), ContentTypes.bgms());
    this.efsh(StringTable2.Lookup(-2076318448), ContentTypes.bgmr());
    this.WriteCommonAttribute();
    this.efsh(StringTable2.Lookup(-2076337773), StringTable2.Lookup(-2076684099));
    this.efsh(StringTable2.Lookup(-2076684128), ContentTypes.bgmz());
    this.efsh(StringTable2.Lookup(-2076684074), ContentTypes.bgmu());
    this.efsh(StringTable2.Lookup(-2076684210), ContentTypes.bgmv());
  }

  private void WriteCommonAttribute()
  {
    this.efsh(StringTable2.Lookup(-2076319575), ContentTypes.bgnc());
  }

  private void WriteExtraAttribute()
  {
    this.efsh(StringTable2.Lookup(-2076337773), StringTable2.Lookup(-2076684092));
  }

  internal void WriteNumber(string name, double value)
  {
    // dxgm turns the number into text before cmuy writes it.
    this.cmuy(name, NumberFormatter3.dxgm(value));
  }

  internal override void WriteBoolValue(string name, bool value)
  {
    this.cmuy(name, value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
  }

  internal override void WriteBoolOrElement(string name, bool value)
  {
    // True writes only the name through efsk; false writes the name with the string WriteBoolValue
    // uses for false, so a false value is never dropped.
    if (value)
    {
      this.efsk(name);
    }
    else
    {
      this.cmuy(name, StringTable2.Lookup(-2076847721));
    }
  }

  internal override void WriteBoolAttribute(string name, bool value)
  {
    this.efsh(name, value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
  }

  internal override void WriteBoolIfTrue(string name, bool value)
  {
    // A false value writes nothing, unlike WriteBoolAttribute, which writes either value.
    if (!value)
      return;
    this.efsh(name, StringTable2.Lookup(-2076898735));
  }

  internal void RaiseWarning(WarningType type, string message)
  {
    // Without a callback, warnings are dropped; each warning is tagged with WarningSource.Docx.
    if (this.warningCallback == null)
      return;
    this.warningCallback.Warning(new WarningInfo(type, WarningSource.Docx, message));
  }

  internal static string FormatRgb(ColorValue2 color)
  {
    // Each channel is formatted with dxhc and placed into one format string in red, green, blue
    // order.
    return string.Format(StringTable2.Lookup(-2076746066), (object) NumberFormatter3.dxhc(color.GetRed()), (object) NumberFormatter3.dxhc(color.GetGreen()), (object) NumberFormatter3.dxhc(color.GetBlue()));
  }

  internal ArchiveEntry GetSource()
  {
    return this.source;
  }
}
