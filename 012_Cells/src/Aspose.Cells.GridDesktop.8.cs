/// <summary>
/// Stores a connection's settings in plain fields, packs eight on/off options into the bits of
/// Flags, and resolves a target node by parsing a semicolon-separated name through the owning
/// DrawingCollection. CopyFrom and IsEquivalentTo cover nearly the same fields, but Options is
/// copied and not compared. BodyWriter writes a markup element for a Section2's CellData, with a
/// nested anchor element holding two four-number markers taken from the cell's bounds.
/// EngineProvider sets up a curve field context and packs point coordinates into a flat word table.
/// ChannelHeader reads two unsigned 32-bit values from a PaletteStream.
/// </summary>
internal abstract class BaseItem
{
  /// <summary>
  /// Owning collection; FindConnection reaches the lookup owner through it, so it must be set
  /// before that call.
  /// </summary>
  [Tracked]
  internal DrawingCollection Context;
  internal ArchiveInfo Channel;
  internal AccessorKind Protocol = AccessorKind.Standard;
  internal ColumnInfo6 Source;
  internal ChartSeriesList Entries;
  internal ArrayShape Extensions;
  internal System.Collections.Generic.List<string> Tags;
  internal RecordBase3 Options;
  internal PlatformKind CredentialsMethod;
  internal string Label;
  internal int Index;
  internal object Payload;
  /// <summary>
  /// Bit set: 1 auto-reconnect, 2 pooled, 4 saved, 8 logging, 16 read-only, 32 encrypted, 64
  /// compressed, 128 trusted.
  /// </summary>
  internal short Flags;
  internal int Timeout;
  /// <summary>
  /// The constructor resets Retries to 0, so a new item starts at 0, while Generation and Version
  /// keep their initial 1.
  /// </summary>
  internal byte Retries = 1;
  internal byte Generation = 1;
  internal string Server;
  internal bool IsDirty = false;
  internal AccessLevel3 ReconnectionMethod = AccessLevel3.Required;
  internal byte Version = 1;
  internal bool RememberCredentials;
  internal string UserName;
  internal string Secret;
  internal string Domain;
  internal int Mode;
  /// <summary>
  /// Bit 1 is set by SetSecret and nothing in this class clears it.
  /// </summary>
  internal byte ChangeFlags;
  internal bool IsClosed;

  /// <summary>
  /// Sets Timeout 0, Retries 0, Required reconnection and Integrated credentials, overriding the
  /// field initializers where they differ.
  /// </summary>
  internal BaseItem(DrawingCollection context)
  {
    this.Context = context;
    this.Timeout = 0;
    this.ReconnectionMethod = AccessLevel3.Required;
    this.Retries = (byte) 0;
    this.RememberCredentials = false;
    this.CredentialsMethod = PlatformKind.Integrated;
  }

  /// <summary>
  /// Created lazily on first request, so callers never get null, though the field itself may still
  /// be null.
  /// </summary>
  internal ArrayShape GetExtensions()
  {
    if (this.Extensions == null)
      this.Extensions = new ArrayShape();
    return this.Extensions;
  }

  internal void Reset()
  {
  }

  public int GetIndex() => this.Index;

  /// <summary>
  /// Returns null for an empty name, a missing owner or lookup, a first segment that doesn't match,
  /// or no matching later segment.
  /// </summary>
  internal TemplateNode FindConnection(string name)
  {
    if (string.IsNullOrEmpty(name))
      return (TemplateNode) null;
    Context4 owner = this.Context.alsm.apoz();
    if (owner == null || owner.nif() == null)
      return (TemplateNode) null;
    // Segment 0 must match the pooled prefix case-insensitively; the remaining segments are
    // key-value parts.
    string[] parts = name.Split(new char[1]{ ';' });
    if (!StringHelpers.EqualsIgnoreCase(parts[0], StringPool.Lookup(-187813213)))
      return (TemplateNode) null;
    for (int index = 1; index < parts.Length; ++index)
    {
      string part = parts[index];
      // Only the first segment whose lowercased text starts with the pooled key is used; later
      // matches are ignored.
      if (part.ToLower().StartsWith(StringPool.Lookup(-187813237)))
      {
        // Drops the first 9 characters and trims; e.g. a 14-character segment leaves 5 characters
        // before trimming.
        string value = part.Substring(9).Trim();
        // A value that starts with the pooled marker loses its first and last characters, so a
        // 7-character value keeps its middle 5.
        if (value.StartsWith(StringPool.Lookup(-187751795)))
          value = value.Substring(1, value.Length - 2);
        return owner.nif().ahny(value);
      }
    }
    return (TemplateNode) null;
  }

  public virtual TemplateNode GetConnection()
  {
    // A name is taken from the source only when Source.bemo exists and its lth() is 0; the cast to
    // ConfigEntry assumes that case.
    return this.Source != null && this.Source.bemo != null && this.Source.bemo.lth() == 0 ? this.FindConnection(((ConfigEntry) this.Source.bemo).boip) : (TemplateNode) null;
  }

  public TokenKind3 GetMode() => CodeMapper.ToMessageType(this.Mode);

  public void SetMode(TokenKind3 value) => this.Mode = CodeMapper.MessageTypeToInt(value);

  public string GetSecret()
  {
    // In TextBased mode the value lives on the ClassDefinition subtype, so this cast needs the
    // instance to be one.
    return this.GetMode() == TokenKind3.TextBased ? ((ClassDefinition) this).aqrc : this.Secret;
  }

  public void SetSecret(string value)
  {
    // Writes both stores in TextBased mode so GetSecret returns the new value whichever mode is
    // read later.
    if (this.GetMode() == TokenKind3.TextBased)
      ((ClassDefinition) this).aqrc = value;
    this.Secret = value;
    this.ChangeFlags |= (byte) 1;
  }

  public string GetUserName() => this.UserName;

  public void SetUserName(string value) => this.UserName = value;

  public bool GetRememberCredentials() => this.RememberCredentials;

  public void SetRememberCredentials(bool value) => this.RememberCredentials = value;

  internal bool IsTrusted() => ((int) this.Flags & 128) != 0;

  internal void SetTrusted(bool value)
  {
    if (value)
      this.Flags |= (short) 128;
    else
      this.Flags &= (short) -129;
  }

  public bool IsCompressed() => ((int) this.Flags & 64) != 0;

  public void SetCompressed(bool value)
  {
    if (value)
      this.Flags |= (short) 64;
    else
      this.Flags &= (short) -65;
  }

  public bool IsEncrypted() => ((int) this.Flags & 32) != 0;

  public void SetEncrypted(bool value)
  {
    if (value)
      this.Flags |= (short) 32;
    else
      this.Flags &= (short) -33;
  }

  internal byte GetVersion() => this.Version;

  internal void SetVersion(byte value) => this.Version = value;

  public AccessLevel3 GetReconnectionMethod() => this.ReconnectionMethod;

  public void SetReconnectionMethod(AccessLevel3 value) => this.ReconnectionMethod = value;

  [System.Obsolete("Use ExternalConnection.ReconnectionMethodType property instead.")]
  [System.ComponentModel.Browsable(false)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
[InternalUse]
  public AccessLevel3 ReconnectionMethodType
  {
    get => this.ReconnectionMethod;
    set => this.ReconnectionMethod = value;
  }

  public bool IsLogging() => ((int) this.Flags & 8) != 0;

  public void SetLogging(bool value)
  {
    if (value)
      this.Flags |= (short) 8;
    else
      this.Flags &= (short) -9;
  }

  public string GetDomain() => this.Domain;

  public void SetDomain(string value) => this.Domain = value;

  public bool IsPooled() => ((int) this.Flags & 2) != 0;

  public void SetPooled(bool value)
  {
    if (value)
      this.Flags |= (short) 2;
    else
      this.Flags &= (short) -3;
  }

  public string GetServer() => this.Server;

  public void SetServer(string value) => this.Server = value;

  internal byte GetRetries() => this.Retries;

  internal void SetRetries(byte value) => this.Retries = value;

  public bool IsAutoReconnect() => ((int) this.Flags & 1) != 0;

  public void SetAutoReconnect(bool value)
  {
    if (value)
      this.Flags |= (short) 1;
    else
      this.Flags &= (short) -2;
  }

  public int GetTimeout() => this.Timeout;

  public void SetTimeout(int value) => this.Timeout = value;

  public int GetCurrentIndex() => this.Index;

  public string GetLabel() => this.Label;

  public void SetLabel(string value) => this.Label = value;

  public bool IsSaved() => ((int) this.Flags & 4) != 0;

  public void SetSaved(bool value)
  {
    if (value)
      this.Flags |= (short) 4;
    else
      this.Flags &= (short) -5;
  }

  public PlatformKind GetCredentialsMethod() => this.CredentialsMethod;

  public void SetCredentialsMethod(PlatformKind value) => this.CredentialsMethod = value;

  [System.Obsolete("Use ExternalConnection.CredentialsMethodType property instead.")]
  [System.ComponentModel.Browsable(false)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
[InternalUse]
  public PlatformKind CredentialsMethodType
  {
    get => this.CredentialsMethod;
    set => this.CredentialsMethod = value;
  }

  public bool IsReadOnly() => ((int) this.Flags & 16 /*0x10*/) != 0;

  public void SetReadOnly(bool value)
  {
    if (value)
      this.Flags |= (short) 16 /*0x10*/;
    else
      this.Flags &= (short) -17;
  }

  public ChartSeriesList GetEntries()
  {
    if (this.Entries == null)
      this.Entries = new ChartSeriesList(this);
    return this.Entries;
  }

  /// <summary>
  /// Fields outside this list, such as Context, Source, Extensions and Payload, are left as they
  /// were.
  /// </summary>
  internal virtual void CopyFrom(BaseItem source, CopyContext copyContext)
  {
    // Entries are copied through cbpg, so the target gets its own list, created here if absent.
    this.GetEntries().cbpg(this, source.GetEntries());
    // Assigns the reference, so both items share one Tags list and a change through either shows
    // in both.
    this.Tags = source.Tags;
    this.Flags = source.Flags;
    this.CredentialsMethod = source.GetCredentialsMethod();
    this.Label = source.GetLabel();
    this.Index = source.GetCurrentIndex();
    this.Timeout = source.GetTimeout();
    this.Retries = source.GetRetries();
    this.Server = source.GetServer();
    this.Domain = source.GetDomain();
    this.ReconnectionMethod = source.GetReconnectionMethod();
    this.Version = source.GetVersion();
    this.RememberCredentials = source.GetRememberCredentials();
    this.UserName = source.GetUserName();
    // Goes through GetSecret, so a TextBased source yields its subtype value rather than the raw
    // field.
    this.Secret = source.GetSecret();
    this.Mode = source.Mode;
    // A null source Options returns early and leaves this item's Options unchanged.
    if (source.Options == null)
      return;
    // A fresh RecordBase3 is filled from the source, so later edits to it don't reach the source.
    this.Options = new RecordBase3(0);
    this.Options.cagq(source.Options);
  }

  internal virtual bool IsEquivalentTo(BaseItem other)
  {
    // Tags are compared by reference, strings by value, and Entries last; Options takes no part.
    if (this.Tags != other.Tags || this.Flags != other.Flags || this.CredentialsMethod != other.GetCredentialsMethod() || this.Label != other.GetLabel() || this.Index != other.GetCurrentIndex() || this.Timeout != other.GetTimeout() || this.Retries != other.GetRetries() || this.Server != other.GetServer() || this.Domain != other.GetDomain() || this.ReconnectionMethod != other.GetReconnectionMethod() || this.Version != other.GetVersion() || this.RememberCredentials != other.GetRememberCredentials() || this.UserName != other.GetUserName() || this.Secret != other.GetSecret() || this.Mode != other.Mode || !this.GetEntries().cbpg(other.GetEntries()))
      return false;
    return true;
  }

  /// <summary>
  /// Passes each entry's byte data through the visitor, replacing the data when the visitor reports
  /// a result.
  /// </summary>
  internal void ApplyEntries(Visitor visitor)
  {
    if (this.Entries == null || this.Entries.Count <= 0)
      return;
    ArgumentRecord2 record = default(ArgumentRecord2);
    foreach (ArgumentRecord2 entry in this.Entries)
    {
      record = entry;
      // Entries flagged by bsdi are skipped, as are entries with no data.
      if (record.bsdi)
        continue;
      if (record.bsdg != null)
      {
        // The current entry is placed on the visitor's context before rpm runs, so the visitor can
        // see which entry it handles.
        if (visitor.rpo())
        {
          EvalContext2 evalContext = visitor.rpp();
          ArgumentRecord2 current = record;
          evalContext.bkyc = current;
        }
        // Offset 0 and length -1 are passed with the data; a true result means rpm() returns the
        // replacement bytes.
        if (visitor.rpm((byte[]) record.bsdg, 0, -1))
          record.bsdg = visitor.rpm();
        // rpn() ends the whole pass early, leaving any remaining entries untouched.
        if (visitor.rpn())
          break;
      }
    }
  }
}
/// <summary>
/// Serializes one Section2 through the CellData it exposes as Node, read once at construction.
/// </summary>
internal sealed class BodyWriter : WriterBase3
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private Section2 section;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private CellData cellData;

  internal BodyWriter(Section2 section)
  {
    this.section = section;
    this.cellData = this.section.Node;
  }

  internal override void WriteTo(MarkupWriter writer)
  {
    // Opens the element and writes fixed attributes, the cached order as integer text, then the
    // anchor child.
    writer.thj(StringPool.Lookup(-187906112));
    writer.thh(StringPool.Lookup(-187906083), StringPool.Lookup(-187906141));
    writer.thh(StringPool.Lookup(-187941655), string.Empty);
    writer.thh(StringPool.Lookup(-187941691), string.Empty);
    writer.thh(StringPool.Lookup(-187906457), ColorCodec.ToIntText(this.cellData.GetCachedOrder()));
    writer.thh(StringPool.Lookup(-187906443), StringPool.Lookup(-187720485));
    this.WriteAnchor(writer);
    writer.thh();
  }

  private void WriteAnchor(MarkupWriter writer)
  {
    // Needs at least 8 values; indexes 0–3 feed the first marker and 4–7 the second.
    int[] bounds = this.cellData.GetIntegerBounds();
    int bound0 = bounds[0];
    int bound1 = bounds[1];
    int bound2 = bounds[2];
    int bound3 = bounds[3];
    int bound4 = bounds[4];
    int bound5 = bounds[5];
    int bound6 = bounds[6];
    int bound7 = bounds[7];
    writer.thj(StringPool.Lookup(-187906433));
    // MoveAndSize writes two attributes, Move writes only the second, and any other anchor writes
    // neither.
    if (this.cellData.GetRawAnchor() == Anchor.MoveAndSize)
    {
      writer.thh(StringPool.Lookup(-187906482), StringPool.Lookup(-187720485));
      writer.thh(StringPool.Lookup(-187906478), StringPool.Lookup(-187720485));
    }
    else if (this.cellData.GetRawAnchor() == Anchor.Move)
      writer.thh(StringPool.Lookup(-187906478), StringPool.Lookup(-187720485));
    // Arguments are reordered: the first marker gets bounds 2, 0, 3, 1 and the second 6, 4, 7, 5.
    this.WriteMarker(writer, StringPool.Lookup(-187906528), bound2, bound0, bound3, bound1);
    this.WriteMarker(writer, StringPool.Lookup(-187906505), bound6, bound4, bound7, bound5);
    writer.thh();
  }

  /// <summary>
  /// Writes one child element with four integer attributes in argument order.
  /// </summary>
  private void WriteMarker(MarkupWriter writer, string elementName, int first, int second, int third, int fourth)
  {
    writer.thj(elementName);
    writer.thh(StringPool.Lookup(-187952098), ColorCodec.ToIntText(first));
    writer.thh(StringPool.Lookup(-187886708), ColorCodec.ToIntText(second));
    writer.thh(StringPool.Lookup(-187906504), ColorCodec.ToIntText(third));
    writer.thh(StringPool.Lookup(-187906552), ColorCodec.ToIntText(fourth));
    writer.thh();
  }
}
/// <summary>
/// Configures a curve context with fixed parameters and creates its points as CurvePoint13
/// instances.
/// </summary>
internal sealed class EngineProvider : BlockCipherBase
{
  private static readonly FieldElement2[] Scales = new FieldElement2[1]
  {
    (FieldElement2) new KeyParameterWrapper(BigNumber2.anva)
  };
  /// <summary>
  /// A point with null coordinates; Infinity returns this same instance every time.
  /// </summary>
  protected readonly CurvePoint13 Engine;

  /// <summary>
  /// Coefficient A comes from anuz, B from anva, and Order is built from pooled text decoded by
  /// ByteEncoder2.
  /// </summary>
  public EngineProvider()
    : base(233, 74, 0, 0)
  {
    this.Engine = new CurvePoint13((FieldContext) this, (FieldElement2) null, (FieldElement2) null);
    this.CoefficientA = this.ToFieldElement(BigNumber2.anuz);
    this.CoefficientB = this.ToFieldElement(BigNumber2.anva);
    this.Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188321270)));
    this.SubgroupOrder = BigNumber2.anvy(4L);
    this.Cofactor = 6;
  }

  /// <summary>
  /// Returns a new instance rather than this one, so the copy gets its own Engine point.
  /// </summary>
  protected override FieldContext CopyCurve() => (FieldContext) new EngineProvider();

  /// <summary>
  /// Only 6 reports true; every other value reports false.
  /// </summary>
  public override bool IsZero(int value) => value == 6;

  protected override IProviderFactory CreateTable() => (IProviderFactory) new State();

  public override int FieldBitLength() => 233;

  public override FieldElement2 ToFieldElement(BigNumber2 value) => (FieldElement2) new KeyParameterWrapper(value);

  protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool withCompression)
  {
    return (IPoint) new CurvePoint13((FieldContext) this, x, y, withCompression);
  }

  protected internal override IPoint CreatePointProjective(
    FieldElement2 x,
    FieldElement2 y,
    FieldElement2[] availableScales,
    bool withCompression)
  {
    return (IPoint) new CurvePoint13((FieldContext) this, x, y, availableScales, withCompression);
  }

  public override IPoint Infinity() => (IPoint) this.Engine;

  public override bool IsSeekable() => true;

  public int GetIdentifier() => 233;

  public bool IsFinal() => true;

  public int GetKeyLength() => 74;

  public int GetTagLength() => 0;

  public int GetIvLength() => 0;

  /// <summary>
  /// Each point takes 8 words: 4 for the first coordinate, then 4 for the second.
  /// </summary>
  public override Buffers EncodePoints(IPoint[] points, int offset, int count)
  {
    // For count 3 the table holds 24 words; point i starts at 8i and its second coordinate at 8i +
    // 4.
    ulong[] table = new ulong[count * 4 * 2];
    int position = 0;
    for (int index = 0; index < count; ++index)
    {
      IPoint point = points[offset + index];
      // Both coordinates must be KeyParameterWrapper instances, since their words arrays are
      // copied directly.
      ArrayHelper2.alpr(((KeyParameterWrapper) point.brqz()).words, 0, table, position);
      position += 4;
      ArrayHelper2.alpr(((KeyParameterWrapper) point.brra()).words, 0, table, position);
      position += 4;
    }
    return (Buffers) new EngineProvider.EngineState(this, table, count);
  }

  /// <summary>
  /// Keeps the provider, the packed table and the point count together as the returned Buffers.
  /// </summary>
  private sealed class EngineState : DataSourceBase
  {
    private readonly EngineProvider owner;
    private readonly ulong[] table;
    private readonly int count;

    internal EngineState(EngineProvider owner, ulong[] table, int count)
    {
      this.owner = owner;
      this.table = table;
      this.count = count;
    }
  }
}
/// <summary>
/// Holds two header values and the RenderPass it belongs to.
/// </summary>
internal sealed class ChannelHeader : RenderPassBase
{
  private long first;
  private long second;
  private RenderPass renderPass;

  internal ChannelHeader(PaletteStream stream, RenderPass renderPass)
  {
    // Reads first, then second; stored as long so the full unsigned 32-bit range fits without
    // turning negative.
    this.first = stream.ReadUInt32();
    this.second = stream.ReadUInt32();
    this.renderPass = renderPass;
  }

  internal override void ApplyItems(Vertex[] items)
  {
  }
}
