/*
 * Writes header values from EldeTix.Header.HeaderProperties into the slots the base class defines,
 * taking element [0] of each property. Several slots get constants instead: a short 0 in two
 * places, one false flag and two true flags. Booleans, bytes, shorts and strings each go through
 * their own header-value writer. Some slots are handled by __n93c0563273cdad678246dfe8, which this
 * class uses for three properties.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class ViewportHeaderApplier : CadHeaderReader3
{
  /// <summary>
  /// The legacy start slot is always a short 0, not a header property.
  /// </summary>
  protected override void WriteLegacyHeaderStart() => this.WriteSmallInt((short) 0);

  protected override void WriteSectionStart()
  {
    // CURRENT_VIEWPORT goes through the same writer that later handles DIMTXSTY and the viewport
    // entity header control object.
    this.__n93c0563273cdad678246dfe8(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.CURRENT_VIEWPORT][0]);
  }

  /// <summary>
  /// This slot is always a false flag.
  /// </summary>
  protected override void __n80653b679be4dd79918ebeaf() => this.WriteFlag(false);

  protected override void WriteDrawingFlags()
  {
    // Despite the method name, this slot carries only BLIPMODE, written as a boolean.
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.BLIPMODE][0]);
  }

  protected override void WriteRenderFlags()
  {
    // ATTREQ is written before ATTDIA in this slot.
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.ATTREQ][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.ATTDIA][0]);
  }

  /// <summary>
  /// This slot and the next one both always write a true flag.
  /// </summary>
  protected override void WriteViewFlags() => this.WriteFlag(true);

  protected override void __n0afebe23cb6c41842574a3f5() => this.WriteFlag(true);

  protected override void WriteProxyFlags()
  {
    // DRAGMODE, OSMODE and COORDS each fill a separate slot as shorts.
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DRAGMODE][0]);
  }

  protected override void __zenmetra7958a8c810dfead4ce98f7()
  {
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.OSMODE][0]);
  }

  protected override void WriteAttributeFlags()
  {
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.COORDS][0]);
  }

  /// <summary>
  /// This slot is always a short 0, whatever the header holds.
  /// </summary>
  protected override void WriteSolidFlags() => this.WriteSmallInt((short) 0);

  protected override void __n58f4947dadd342b776e3c46e()
  {
    // From DIMTOL through DIMALTTD, the order and value kinds match what DimensionStyleApplier2
    // writes from Dimtol through Dimalttd.
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTOL][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMLIM][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTIH][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTOH][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSE1][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSE2][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALT][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTOFL][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSAH][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTIX][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSOXD][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTD][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMZIN][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSD1][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMSD2][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTOLJ][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMJUST][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMFIT][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMUPT][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTZIN][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTZ][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTTZ][0]);
    this.WriteByteHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTAD][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMUNIT][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMAUNIT][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMDEC][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTDEC][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTU][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTTD][0]);
    // DIMTXSTY ends this slot, written through the same writer as CURRENT_VIEWPORT rather than a
    // string writer.
    this.__n93c0563273cdad678246dfe8(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTXSTY][0]);
  }

  protected override void WriteDimensionOffsets()
  {
    // These five properties follow the same order as the five strings DimensionStyleApplier2
    // writes.
    this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMPOST][0]);
    this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMAPOST][0]);
    this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMBLK][0]);
    this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMBLK1][0]);
    this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMBLK2][0]);
  }

  protected override void WriteControlObjects()
  {
    this.__n93c0563273cdad678246dfe8(this.EldeTix.Header.HeaderProperties[CadHeaderAttribute.VIEWPORT_ENTITY_HEADER_CONTROL_OBJECT][0]);
  }

  /// <summary>
  /// The override is empty and does not call the base method, so nothing runs at initialization for
  /// this class.
  /// </summary>
  protected override void OnInitialize()
  {
  }
}
