/*
 * Gathers seven binary elements into one record and applies them to a document state. WriteValue
 * sorts each incoming element into a field by its PrintCommand payload. Accept then reads all
 * seven and, only when every one is present, sets the color mode and render quality on the current
 * graphics state, the source and destination sizes on the style, and inserts a pattern entry into
 * the record buffer. WriteMarker writes the seven elements in a fixed order and then the marker
 * byte 179, the same value GetName returns in hex form.
 */
using System.Runtime.CompilerServices;

internal sealed class ColorMappingRecord : RecordBase4
{
  private ElementHolder2 _deviceNColorMapping;
  private ElementHolder2 _deviceNColorDepth;
  private ElementHolder2 _deviceNSourceWidth;
  private ElementHolder2 _deviceNSouceHeight;
  private ElementHolder2 _deviceNDestinationSize;
  private ElementHolder2 _deviceNPatternDefineID;
  private ElementHolder2 _deviceNPatternPersistence;

  /// <summary>
  /// The state is cast to IRecordBuffer before any check, so a state that does not implement it
  /// throws even when the record is incomplete.
  /// </summary>
  public override void Accept(IDocumentState state)
  {
    IRecordBuffer buffer = (IRecordBuffer) state;
    // An incomplete record changes nothing: if any element is missing, no part of the state is
    // updated.
    if (this._deviceNColorMapping == null || this._deviceNColorDepth == null || this._deviceNSourceWidth == null || this._deviceNSouceHeight == null || this._deviceNDestinationSize == null || this._deviceNPatternDefineID == null || this._deviceNPatternPersistence == null)
      return;
    IGraphicsState2 graphics = buffer.GetCurrent();
    int colorMapping = RecordBase4.GetInt(this._deviceNColorMapping);
    graphics.SetKind(ModeConverter3.ToColorMode(colorMapping));
    int colorDepth = RecordBase4.GetInt(this._deviceNColorDepth);
    // Only depths 0, 1 and 2 are cast to RenderQuality; any other value leaves the current quality
    // as it was.
    if (colorDepth >= 0 && colorDepth <= 2)
      graphics.SetQuality((RenderQuality) colorDepth);
    int sourceWidth = RecordBase4.GetInt(this._deviceNSourceWidth);
    state.GetStyle().SetSourceWidth(sourceWidth);
    int sourceHeight = RecordBase4.GetInt(this._deviceNSouceHeight);
    state.GetStyle().SetSourceHeight(sourceHeight);
    // The destination element carries a float pair, with width at index 0 and height at index 1.
    float[] destinationSize = RecordBase4.GetFloatPair(this._deviceNDestinationSize);
    state.GetStyle().SetDestinationWidth(destinationSize[0]);
    state.GetStyle().SetDestinationHeight(destinationSize[1]);
    int patternId = RecordBase4.GetInt(this._deviceNPatternDefineID);
    // The integer is cast straight to PatternType, and C# accepts values outside the named
    // members.
    PatternType persistence = (PatternType) RecordBase4.GetInt(this._deviceNPatternPersistence);
    buffer.Insert(patternId, persistence);
  }

  [SpecialName]
  public override string GetName() => RecordBase4.ToHexString(179);

  /// <summary>
  /// The order of the elements here is the serialized layout, and the marker byte comes after all
  /// seven.
  /// </summary>
  public override void WriteMarker(ExtendedBinaryWriter writer)
  {
    RecordBase4.WriteObject(this._deviceNColorMapping, writer);
    RecordBase4.WriteObject(this._deviceNColorDepth, writer);
    RecordBase4.WriteObject(this._deviceNSourceWidth, writer);
    RecordBase4.WriteObject(this._deviceNSouceHeight, writer);
    RecordBase4.WriteObject(this._deviceNDestinationSize, writer);
    RecordBase4.WriteObject(this._deviceNPatternDefineID, writer);
    RecordBase4.WriteObject(this._deviceNPatternPersistence, writer);
    writer.WriteByte(179);
  }

  /// <summary>
  /// Each payload has one slot, so a later element with the same payload replaces the earlier one.
  /// Payloads not listed here are ignored.
  /// </summary>
  protected internal override void WriteValue(ElementHolder2 p)
  {
    if (p.GetPayload() == PrintCommand.ColorMapping)
    {
      this._deviceNColorMapping = p;
    }
    else
    {
      if (p.GetPayload() == PrintCommand.ColorDepth)
      {
        this._deviceNColorDepth = p;
        return;
      }
      if (p.GetPayload() == PrintCommand.SourceWidth)
      {
        this._deviceNSourceWidth = p;
        return;
      }
      if (p.GetPayload() == PrintCommand.SourceHeight)
      {
        this._deviceNSouceHeight = p;
        return;
      }
      if (p.GetPayload() == PrintCommand.DestinationSize)
      {
        this._deviceNDestinationSize = p;
        return;
      }
      if (p.GetPayload() == PrintCommand.PatternDefineID)
      {
        this._deviceNPatternDefineID = p;
        return;
      }
      if (p.GetPayload() != PrintCommand.PatternPersistence)
        return;
      this._deviceNPatternPersistence = p;
    }
  }

  /// <summary>
  /// The accessors hand out and store the holders themselves. A holder set to null makes Accept
  /// skip the whole record.
  /// </summary>
  public ElementHolder2 GetColorMapping() => this._deviceNColorMapping;

  public void SetColorMapping(ElementHolder2 v) => this._deviceNColorMapping = v;

  public ElementHolder2 GetColorDepth() => this._deviceNColorDepth;

  public void SetColorDepth(ElementHolder2 v) => this._deviceNColorDepth = v;

  public ElementHolder2 GetSourceWidth() => this._deviceNSourceWidth;

  public void SetSourceWidth(ElementHolder2 v) => this._deviceNSourceWidth = v;

  public ElementHolder2 GetSourceHeight() => this._deviceNSouceHeight;

  public void SetSourceHeight(ElementHolder2 v) => this._deviceNSouceHeight = v;

  public ElementHolder2 GetDestinationSize() => this._deviceNDestinationSize;

  public void SetDestinationSize(ElementHolder2 v) => this._deviceNDestinationSize = v;

  public ElementHolder2 GetPatternDefineId() => this._deviceNPatternDefineID;

  public void SetPatternDefineId(ElementHolder2 v) => this._deviceNPatternDefineID = v;

  public ElementHolder2 GetPatternPersistence() => this._deviceNPatternPersistence;

  public void SetPatternPersistence(ElementHolder2 v) => this._deviceNPatternPersistence = v;
}
