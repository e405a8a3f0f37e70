/*
 * Reads and writes an EMF+ string format object with a BinaryReader and BinaryWriter. The layout
 * is a graphics version, then a fixed run of 32-bit integers and floats, then trailing string
 * format data handled by FormatStringData. WriteStringFormat emits the fields in exactly the order
 * ReadStringFormat consumes them, so reordering a field on one side breaks round-tripping.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusStringFormatCodec
{
  public static EmfPlusStringFormat ReadStringFormat(
    BinaryReader r)
  {
    EmfPlusStringFormat plusStringFormat = new EmfPlusStringFormat()
    {
      Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(r),
      StringFormatFlags = (EmfPlusStringFormatFlags) r.ReadInt32(),
      Language = lxp.dbvi(r.ReadInt32()),
      StringAlignment = (EmfPlusStringAlignment) r.ReadInt32(),
      LineAlign = (EmfPlusStringAlignment) r.ReadInt32(),
      DigitSubstitution = (EmfPlusStringDigitSubstitution) r.ReadInt32(),
      DigitLanguage = lxp.dbvi(r.ReadInt32()),
      FirstTabOffset = r.ReadSingle(),
      HotkeyPrefix = (EmfPlusHotkeyPrefix) r.ReadInt32(),
      LeadingMargin = r.ReadSingle(),
      TrailingMargin = r.ReadSingle(),
      Tracking = r.ReadSingle(),
      Trimming = (EmfPlusStringTrimming) r.ReadInt32(),
      TabstopCount = r.ReadInt32(),
      RangeCount = r.ReadInt32()
    };
    // TabstopCount, RangeCount and the other fixed fields are already set here, and
    // FormatStringData receives the partly built object along with the reader.
    plusStringFormat.StringFormatData = FormatStringData.ReadStringFormatData(plusStringFormat, r);
    return plusStringFormat;
  }

  public static void WriteStringFormat(
    EmfPlusStringFormat o,
    BinaryWriter w)
  {
    EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(o.Version, w);
    // The flags are written as uint, which still occupies the four bytes that ReadInt32 reads
    // back.
    w.Write((uint) o.StringFormatFlags);
    // Language is cut to its low 16 bits and sign-extended back to a 32-bit int, so upper bits are
    // dropped on write; DigitLanguage is handled the same way below.
    w.Write((int) (short) o.Language);
    w.Write((int) o.StringAlignment);
    w.Write((int) o.LineAlign);
    w.Write((int) o.DigitSubstitution);
    w.Write((int) (short) o.DigitLanguage);
    w.Write(o.FirstTabOffset);
    w.Write((int) o.HotkeyPrefix);
    w.Write(o.LeadingMargin);
    w.Write(o.TrailingMargin);
    w.Write(o.Tracking);
    w.Write((int) o.Trimming);
    w.Write(o.TabstopCount);
    w.Write(o.RangeCount);
    FormatStringData.WriteStringFormatData(o.StringFormatData, o, w);
  }
}
