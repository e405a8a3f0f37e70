/*
 * Holds a column's format settings: a FormatKind, an optional entry in a shared preset cache
 * reached through options.boxt().wpb().afea(), a timeout in milliseconds, and a value that is
 * either an efd or a gmb. A CacheIndex of -1 means there is no cached entry, and in that case the
 * entry is built from Format on demand and registered. SetFormat drops the index so that the next
 * lookup builds a new entry. The copy and comparison methods cover the cache entry, format,
 * timeout and value together.
 */
using System;

internal sealed class ColumnSpec : jwt
{
  /// <summary>
  /// Sentinel meaning no format; MapFormatByte returns it for any byte outside 0 to 23.
  /// </summary>
  private const FormatKind NoFormat = (FormatKind) 24;

  [Exclude]
  private object owner;
  [Exclude]
  private HeaderOptions options;
  private object value;
  internal PaletteKind Handle;
  internal FormatKind Format = NoFormat;
  internal string Label = string.Empty;
  internal int CacheIndex = -1;
  /// <summary>
  /// In milliseconds; the default of 100000 is 100 seconds, which GetRatioValue reports as 0.0.
  /// </summary>
  private int timeout = 100000;

  internal ColumnSpec(HeaderOptions options)
  {
    this.options = options;
    this.value = new efd();
  }

  internal int GetCacheIndex()
  {
    return this.CacheIndex;
  }

  internal void SetCacheIndex(int index)
  {
    this.CacheIndex = index;
    if (index == -1)
      return;
    // Keeps Format matched to the newly selected entry; an index of -1 leaves Format as it is.
    this.Format = ColumnSpec.FormatFromPreset(this.GetFormatEntry());
  }

  internal AttachedPreset GetFormatEntry()
  {
    // Creates the cache entry lazily: Format is encoded with VariantHelper.bbwi and loaded into an
    // ImageDocument, and the index that auuu returns is stored so later calls reuse it.
    if (this.CacheIndex == -1 && this.Format != NoFormat)
    {
      ImageDocument document = new ImageDocument();
      document.bgyl(VariantHelper.bbwi(this.Format), DpiSettings.agpo());
      this.CacheIndex = this.options.boxt().wpb().afea().auuu((AttachedPreset) document, true);
    }
    if (this.CacheIndex == -1)
      return null;
    return this.options.boxt().wpb().afea()[this.CacheIndex];
  }

  internal static FormatKind FormatFromPreset(AttachedPreset preset)
  {
    // Tries the preset's txq byte first and falls back to matching the txl data only when that
    // byte maps to no format.
    FormatKind format = ColumnSpec.MapFormatByte(preset.txq());
    if (format != NoFormat)
      return format;
    byte[] data = preset.txl();
    if (data != null)
      return ShapeStyle.FindMatchingFormat(data);
    return format;
  }

  internal static FormatKind MapFormatByte(byte value)
  {
    // Maps bytes 0 to 23 one-to-one onto distinct FormatKind values, in an order that differs from
    // the byte order.
    switch (value)
    {
      case 0:
        return (FormatKind) 13;
      case 1:
        return (FormatKind) 3;
      case 2:
        return (FormatKind) 5;
      case 3:
        return (FormatKind) 23;
      case 4:
        return (FormatKind) 21;
      case 5:
        return (FormatKind) 12;
      case 6:
        return (FormatKind) 6;
      case 7:
        return (FormatKind) 18;
      case 8:
        return (FormatKind) 8;
      case 9:
        return (FormatKind) 22;
      case 10:
        return (FormatKind) 2;
      case 11:
        return (FormatKind) 7;
      case 12:
        return (FormatKind) 10;
      case 13:
        return (FormatKind) 17;
      case 14:
        return (FormatKind) 14;
      case 15:
        return (FormatKind) 19;
      case 16:
        return (FormatKind) 0;
      case 17:
        return (FormatKind) 15;
      case 18:
        return (FormatKind) 16;
      case 19:
        return (FormatKind) 1;
      case 20:
        return (FormatKind) 4;
      case 21:
        return (FormatKind) 20;
      case 22:
        return (FormatKind) 11;
      case 23:
        return (FormatKind) 9;
      default:
        return NoFormat;
    }
  }

  internal byte[] GetRawFormatBytes()
  {
    // Without a cache entry, the bytes are encoded straight from Format and nothing is registered,
    // unlike in GetFormatEntry.
    if (this.CacheIndex == -1 && this.Format != NoFormat)
      return VariantHelper.bbwi(this.Format);
    if (this.CacheIndex == -1)
      return null;
    return this.options.boxt().wpb().afea()[this.CacheIndex].cejq;
  }

  internal void SetEntryFromBytes(byte[] data)
  {
    ImageDocument document = new ImageDocument();
    document.bgyl(data, DpiSettings.agpo());
    // Registers the bytes as a new cache entry, then derives Format from the same document.
    this.CacheIndex = this.options.boxt().wpb().afea().auuu((AttachedPreset) document, true);
    this.Format = ColumnSpec.FormatFromPreset(document);
  }

  public FormatKind GetFormat()
  {
    return this.Format;
  }

  public void SetFormat(FormatKind format)
  {
    this.Format = format;
    // Dropping the index makes the next GetFormatEntry register a new entry built from this format
    // instead of returning the old one.
    this.CacheIndex = -1;
  }

  public byte[] GetEntryBytes()
  {
    // A cached entry takes precedence over Format; otherwise the bytes come from a temporary
    // document that is never registered.
    if (this.CacheIndex != -1)
      return this.options.boxt().wpb().afea()[this.CacheIndex].txm();
    if (this.Format == NoFormat)
      return null;
    ImageDocument document = new ImageDocument();
    document.bgyl(VariantHelper.bbwi(this.Format), DpiSettings.agpo());
    return document.txm();
  }

  public void LoadEntryBytes(byte[] data)
  {
    // Unlike FormatFromPreset, this sets Format only by matching the txl data, or to NoFormat when
    // there is none.
    this.CacheIndex = this.options.boxt().wpb().afdz(data, (string) null);
    byte[] formatData = this.options.boxt().wpb().afea()[this.CacheIndex].txl();
    if (formatData != null)
    {
      this.Format = ShapeStyle.FindMatchingFormat(formatData);
    }
    else
    {
      this.Format = NoFormat;
    }
  }

  internal ImageFormatKind GetEntryPayload()
  {
    AttachedPreset preset = this.GetFormatEntry();
    if (preset == null)
      return default(ImageFormatKind);
    return preset.cejp;
  }

  public bool HasGroupValue()
  {
    return this.value is gmb;
  }

  public void SetGroupFlag(bool grouped)
  {
    // Switches the value kind only when it differs, replacing the old value with an empty one of
    // the new kind; asking for the current kind keeps the existing value.
    if (grouped)
    {
      if (!(this.value is efd))
        return;
      this.value = new gmb();
    }
    else
    {
      if (!(this.value is gmb))
        return;
      this.value = new efd();
    }
  }

  public efd GetPrimaryValue()
  {
    if (this.HasGroupValue())
      return null;
    return (efd) this.value;
  }

  public void SetPrimaryValue(efd primary)
  {
    this.value = primary;
  }

  internal efd GetPrimaryValueOrNull()
  {
    if (this.HasGroupValue())
      return null;
    return (efd) this.value;
  }

  public gmb GetGroupValue()
  {
    if (!this.HasGroupValue())
      return null;
    return (gmb) this.value;
  }

  public void SetGroupValue(gmb group)
  {
    this.value = group;
  }

  public de GetDecimalValue()
  {
    if (this.GetPrimaryValue() == null)
      return default(de);
    return this.GetPrimaryValue().arkj();
  }

  public void SetDecimalValue(de decimalValue)
  {
    // When the value is a group, it is discarded and replaced by a new efd before the decimal is
    // stored.
    if (this.GetPrimaryValue() == null)
      this.value = new efd();
    this.GetPrimaryValue().arki(decimalValue);
  }

  public double GetPercentValue()
  {
    // Grouped specs have no primary value and report 100.0.
    if (this.GetPrimaryValue() == null)
      return 100.0;
    return this.GetPrimaryValue().arkk();
  }

  public void SetPercentValue(double percent)
  {
    if (this.GetPrimaryValue() == null)
      this.value = new efd();
    this.GetPrimaryValue().arki(percent);
  }

  internal int GetTimeout()
  {
    return this.timeout;
  }

  internal void SetTimeout(int milliseconds)
  {
    this.timeout = milliseconds;
  }

  internal int GetTimeoutSeconds()
  {
    // Uses integer division, so 1500 ms gives 1 second.
    return this.timeout / 1000;
  }

  internal void SetTimeoutSeconds(int seconds)
  {
    this.timeout = seconds * 1000;
  }

  public double GetRatioValue()
  {
    int full = 100;
    // Example: a timeout of 25000 ms is 25 seconds, which gives (100 - 25) / 100 = 0.75.
    return Math.Round((full - this.GetTimeoutSeconds()) / 100.0, 2);
  }

  public void SetRatioValue(double ratio)
  {
    // Accepts 0.0 to 1.0 inclusive. Example: 0.75 becomes 75, giving 25 seconds, or 25000 ms.
    if (ratio < 0.0 || ratio > 1.0)
      throw new DataTypeException(LoadErrorKind.InvalidData, StringTable.buhs(-1669471430));
    this.SetTimeoutSeconds(100 - (int) (ratio * 100.0));
  }

  internal override cid Kind
  {
    get
    {
      return (cid) 4;
    }
  }

  internal override void mym(jwt source, NodeState state)
  {
    this.CopyFromSpec((ColumnSpec) source, state);
  }

  internal void CopyFromSpec(ColumnSpec other, NodeState state)
  {
    if (other.CacheIndex != -1)
    {
      // With the same options both specs share one cache, so the index is reused and txm(1) is
      // called on the shared entry. Otherwise the entry's bytes are loaded into this spec's own
      // cache.
      if (object.ReferenceEquals(other.options, this.options))
      {
        this.CacheIndex = other.CacheIndex;
        this.GetFormatEntry().txm(1);
      }
      else
        this.LoadEntryBytes(other.GetEntryBytes());
    }
    // Format is copied after the entry step, so it overrides any Format that LoadEntryBytes
    // derived.
    this.Format = other.Format;
    this.timeout = other.timeout;
    // A fresh value of the same kind is created and filled from the other's value, so the two
    // specs do not share the instance.
    if (other.value is gmb)
    {
      this.value = new gmb();
      ((gmb) this.value).begp(other.GetGroupValue());
    }
    else
    {
      this.value = new efd();
      ((efd) this.value).arki(other.GetPrimaryValue());
    }
  }

  internal bool SameAs(ColumnSpec other)
  {
    // Entry bytes are compared only when both sides have a cache entry; otherwise equality rests
    // on format, timeout and value.
    if (this.CacheIndex != -1 && other.CacheIndex != -1 && !ArrayHelper.ArrayEquals(this.GetEntryBytes(), other.GetEntryBytes()))
      return false;
    if (this.Format != other.Format)
      return false;
    if (this.timeout != other.timeout)
      return false;
    // Two null values count as equal; a single null fails.
    if (other.value != null || this.value != null)
    {
      if (other.value == null || this.value == null)
        return false;
      if (other.value is gmb)
      {
        if (!(this.value is gmb) || !((gmb) this.value).begq(other.GetGroupValue()))
          return false;
      }
      else if (!(this.value is efd) || !((efd) this.value).arkj(other.GetPrimaryValue()))
        return false;
    }
    return true;
  }
}
