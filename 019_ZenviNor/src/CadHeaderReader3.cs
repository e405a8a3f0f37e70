/*
 * Serializes a drawing's header variables, read from the header property map of the EldeTix image,
 * into the writer's buffer in one fixed sequence when Close runs. Close wraps the output in two
 * byte-table sentinels and reserves size slots. It then writes each variable through a typed
 * helper that encodes it as a flag, short, double, date, color, string, handle or point. Many
 * steps are empty virtual hooks that derived classes fill with version-specific fields, and the
 * call order in Close decides where every field lands. Most helpers write nothing for a parameter
 * of the wrong type, while the date and point helpers cast and throw instead.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using CadConsts = ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Writer for the header block. It inherits the low-level encoders (WriteDouble, WriteReal,
/// WriteFlag, WriteSmallInt, WriteText and others) and the shared buffer from CadObjectWriter, and
/// every step here appends to that buffer in call order.
/// </summary>
internal class CadHeaderReader3 : CadObjectWriter, ICloseable
{
  /// <summary>
  /// Stream given to the constructor; the steps shown here write to the inherited buffer from
  /// GetBuffer, not to this stream directly.
  /// </summary>
  protected Stream CadStream;
  /// <summary>
  /// Source image whose Header.HeaderProperties map, keyed by CadHeaderAttribute, supplies every
  /// value that Close writes.
  /// </summary>
  protected EldeTix EldeTix;
  /// <summary>
  /// Buffer position captured by WriteSizePlaceholders just before its first zero 64-bit value is
  /// written.
  /// </summary>
  protected long SizePosition;
  protected long ReservedOffset;

  /// <summary>
  /// Stores the stream and image and passes the dimension data to the base writer; nothing is
  /// written until Close is called.
  /// </summary>
  public CadHeaderReader3(Stream stream, EldeTix image, DimensionData data)
    : base(data)
  {
    this.CadStream = stream;
    this.EldeTix = image;
  }

  /// <summary>
  /// Emits the whole header in one pass. Each single-value attribute is read with [0], its first
  /// parameter, while the point attributes pass their whole parameter list. Reordering any two
  /// calls moves fields in the output, so new fields belong in the hook that sits at the correct
  /// position.
  /// </summary>
  public override void Close()
  {
    // The opening sentinel and the size slots come first, so SizePosition always points just past
    // the sentinel bytes.
    this.WriteStartSentinel();
    this.WriteSizePlaceholders();
    this.WriteVersionPrefix();
    // The boundary, legacy-start and section-start hooks are empty here; derived classes decide
    // what precedes the first variable.
    this.WriteBoundaryHeader();
    this.WriteHeaderPadding();
    this.WriteLegacyHeaderStart();
    this.WriteSectionStart();
    // From here on, boolean variables go through WriteBoolHeaderValue. A short parameter counts as
    // true only when its value is exactly 1.
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMASO][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSHO][0]);
    // Hook placed between the two leading dimension flags and PLINEGEN, so a field it writes lands
    // in that slot.
    this.WriteDimensionSaveFlag();
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PLINEGEN][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ORTHOMODE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.REGENMODE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.FILLMODE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.QTEXTMODE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PSLTSCALE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LIMCHECK][0]);
    this.WriteDrawingFlags();
    this.WriteModeFlags();
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USRTIMER][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SKPOLY][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ANGDIR][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SPLFRAME][0]);
    this.WriteRenderFlags();
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.MIRRTEXT][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.WORLDVIEW][0]);
    this.WriteViewFlags();
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TILEMODE][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PLIMCHECK][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.VISRETAIN][0]);
    this.WriteDeleteObjectsFlag();
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DISPSILH][0]);
    this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PELLIPSE][0]);
    // Short-valued variables start here; WriteShortHeaderValue skips any entry that is not a
    // CadShortParameter.
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PROXYGRAPHICS][0]);
    this.WriteProxyFlags();
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TREEDEPTH][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LUNITS][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LUPREC][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.AUNITS][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.AUPREC][0]);
    this.WriteObjectSnapMode();
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ATTMODE][0]);
    this.WriteAttributeFlags();
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PDMODE][0]);
    this.WriteSolidFlags();
    // The user-integer hook runs before USERI1 to USERI5, so extra values a subclass writes come
    // ahead of those five shorts.
    this.WriteUserIntegers();
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERI1][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERI2][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERI3][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERI4][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERI5][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SPLINESEGS][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SURFU][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SURFV][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SURFTYPE][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SURFTAB1][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SURFTAB2][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SPLINETYPE][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SHADEDGE][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SHADEDIF][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UNITMODE][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.MAXACTVP][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ISOLINES][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CMLJUST][0]);
    this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TEXTQLTY][0]);
    // Double-valued variables; each must be a CadDoubleParameter or it is left out of the stream.
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTSCALE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TEXTSIZE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TRACEWID][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.SKETCHINC][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.FILLETRAD][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.THICKNESS][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ANGBASE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PDSIZE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PLINEWID][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERR1][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERR2][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERR3][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERR4][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.USERR5][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CHAMFERA][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CHAMFERB][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CHAMFERC][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CHAMFERD][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.FACETRES][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CMLSCALE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CELTSCALE][0]);
    // The menu name goes through the CadParameter overload of WriteString, which calls WriteText
    // directly and does not pass through an overridden WriteString(string).
    this.WriteString(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.MENUNAME][0]);
    // Creation and update times are encoded as a whole-day count plus milliseconds by
    // WriteDateHeaderValue; the time-section hook follows them.
    this.WriteDateHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TDCREATE][0]);
    this.WriteDateHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TDUPDATE][0]);
    this.WriteTimeSection();
    this.WriteDateHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TDINDWG][0]);
    this.WriteDateHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TDUSRTIMER][0]);
    // The current entity color uses the inherited color encoder, not WriteSmallInt.
    this.WriteColorHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CECOLOR][0]);
    // The handle seed is written through the base implementation.
    base.WriteHandleSeed(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.HANDSEED][0]);
    // Table references go through WriteHeaderReference, which writes nothing unless a derived
    // class overrides it.
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CLAYER][0], CadConsts.CadHeaderAttribute.CLAYER);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TEXTSTYLE][0], CadConsts.CadHeaderAttribute.TEXTSTYLE);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CELTYPE][0], CadConsts.CadHeaderAttribute.CELTYPE);
    this.WriteStyleSection();
    // WriteDimStyleRecord by default only forwards DIMSTYLE to WriteHeaderReference, so it adds
    // output only when that method is overridden.
    this.WriteDimStyleRecord();
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CMLSTYLE][0], CadConsts.CadHeaderAttribute.CMLSTYLE);
    this.WriteViewportSettings();
    // Paper-space geometry: points write one value per parameter in their list, 3D points through
    // WriteDouble and 2D limits through WriteReal.
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PINSBASE]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PEXTMIN]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PEXTMAX]);
    this.WritePoint2DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PLIMMIN]);
    this.WritePoint2DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PLIMMAX]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PELEVATION][0]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORG]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSXDIR]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSYDIR]);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSNAME][0], CadConsts.CadHeaderAttribute.PUCSNAME);
    this.WriteUcsSettings();
    // The model-space block mirrors the paper-space block above in the same field order.
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.INSBASE]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.EXTMIN]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.EXTMAX]);
    this.WritePoint2DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LIMMIN]);
    this.WritePoint2DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LIMMAX]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ELEVATION][0]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORG]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSXDIR]);
    this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSYDIR]);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSNAME][0], CadConsts.CadHeaderAttribute.UCSNAME);
    this.WriteExtentsLimits();
    this.WriteDimensionFlags();
    // Dimension doubles follow; the linear, arrow and text hooks sit between DIMTM and DIMTXT.
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSCALE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMASZ][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMEXO][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMDLI][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMEXE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMRND][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMDLE][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTP][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTM][0]);
    this.WriteDimensionLinear();
    this.WriteArrowSettings();
    this.WriteTextDimensions();
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTXT][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMCEN][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTSZ][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTF][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLFAC][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTVP][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTFAC][0]);
    this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMGAP][0]);
    this.WriteDimensionOffsets();
    this.WriteDimensionColors();
    // Dimension colors use the color encoder, like CECOLOR.
    this.WriteColorHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMCLRD][0]);
    this.WriteColorHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMCLRE][0]);
    this.WriteColorHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMCLRT][0]);
    this.WriteDimensionTolerances();
    this.WriteLayerTableHeader();
    // The section-end hook closes the variable list; the table and object hooks follow it.
    this.WriteSectionEnd();
    this.WriteTableHeaders();
    this.WriteObjectTables();
    this.WriteTableFooters();
    // Control-object references for the nine symbol tables, written in this order.
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.BLOCK_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.BLOCK_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LAYER_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.LAYER_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.STYLE_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.STYLE_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LINETYPE_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.LINETYPE_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.VIEW_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.VIEW_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCS_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.UCS_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.VPORT_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.VPORT_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.APPID_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.APPID_CONTROL_OBJECT);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT][0], CadConsts.CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT);
    this.WriteControlObjects();
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ACAD_GROUP][0], CadConsts.CadHeaderAttribute.ACAD_GROUP);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ACAD_MLINESTYLE][0], CadConsts.CadHeaderAttribute.ACAD_MLINESTYLE);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.NAMED_OBJECTS][0], CadConsts.CadHeaderAttribute.NAMED_OBJECTS);
    this.WriteBlockRecords();
    // OnInitialize runs after the block-record hook and before the layer-record hook, so anything
    // it writes lands between them.
    this.OnInitialize();
    this.WriteLayerRecords();
    this.WriteViewRecords();
    // Linetype references for the paper-space and model-space block records and the BYLAYER,
    // BYBLOCK and CONTINUOUS entries.
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE][0], CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE][0], CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTYPE_BYLAYER][0], CadConsts.CadHeaderAttribute.LTYPE_BYLAYER);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTYPE_BYBLOCK][0], CadConsts.CadHeaderAttribute.LTYPE_BYBLOCK);
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LTYPE_CONTINUOUS][0], CadConsts.CadHeaderAttribute.LTYPE_CONTINUOUS);
    this.WriteLineTypeRecords();
    this.WriteNamedObjects();
    this.WriteTrailerSection();
    this.WriteFooterSection();
    // The closing sentinel is always the last thing written, after the trailer and footer hooks.
    this.WriteEndSentinel();
  }

  /// <summary>
  /// Writes a fixed run of filler values: one double constant, three doubles of 1.0, one string
  /// from the resource table, three empty strings and two zero integers. None of these values comes
  /// from the image.
  /// </summary>
  protected void WriteHeaderPadding()
  {
    this.WriteDouble(412148564080.0);
    for (int index = 0; index < 3; ++index)
      this.WriteDouble(1.0);
    this.WriteString(ResourceStrings2.GetString(-923292522));
    for (int index = 0; index < 3; ++index)
      this.WriteString(string.Empty);
    this.WriteInteger(0);
    this.WriteInteger(0);
  }

  /// <summary>
  /// Writes a single flag. A CadShortParameter with value 1 gives true and any other value gives
  /// false, so 2 yields false. A CadBoolParameter is written as is, and any other type writes
  /// nothing.
  /// </summary>
  protected void WriteBoolHeaderValue(CadParameter parameter)
  {
    if (parameter is CadShortParameter)
    {
      this.WriteFlag(((CadShortParameter) parameter).Value == (short) 1);
    }
    else
    {
      if (!(parameter is CadBoolParameter))
        return;
      this.WriteFlag(((CadBoolParameter) parameter).Value);
    }
  }

  /// <summary>
  /// Writes the value with WriteSmallInt only when the parameter is a CadShortParameter; other
  /// types write nothing.
  /// </summary>
  protected void WriteShortHeaderValue(CadParameter parameter)
  {
    if (!(parameter is CadShortParameter))
      return;
    this.WriteSmallInt(((CadShortParameter) parameter).Value);
  }

  /// <summary>
  /// Writes the value with WriteDouble only for a CadDoubleParameter; other types produce no
  /// output.
  /// </summary>
  protected void WriteDoubleHeaderValue(CadParameter parameter)
  {
    if (!(parameter is CadDoubleParameter))
      return;
    double num = ((CadDoubleParameter) parameter).Value;
    this.WriteDouble(num);
  }

  /// <summary>
  /// The parameter must be a CadDoubleParameter, or the cast throws InvalidCastException. The
  /// integer part is the day count and the fraction is turned into milliseconds of that day and
  /// floored. For example, 2451545.25 gives days 2451545 and 0.25 × 86400000 = 21600000 ms. Both
  /// values are written as variable-length integers through a new BitStreamCodec wrapping the same
  /// buffer.
  /// </summary>
  protected void WriteDateHeaderValue(CadParameter parameter)
  {
    CadDoubleParameter cadDoubleParameter = (CadDoubleParameter) parameter;
    int num1 = (int) cadDoubleParameter.Value;
    double num2 = Math.Floor((cadDoubleParameter.Value - (double) num1) * 86400000.0);
    BitStreamCodec codec = new BitStreamCodec(this.GetBuffer());
    codec.WriteVarInt(num1);
    codec.WriteVarInt((int) num2);
  }

  /// <summary>
  /// Writes a CadShortParameter through the inherited color encoder; other types are skipped.
  /// </summary>
  protected void WriteColorHeaderValue(CadParameter parameter)
  {
    if (!(parameter is CadShortParameter))
      return;
    this.WriteColor(((CadShortParameter) parameter).Value);
  }

  /// <summary>
  /// Every element is cast to CadDoubleParameter by the foreach, so a non-double element throws.
  /// The number of values written equals the length of the list, not a fixed three.
  /// </summary>
  protected void WritePoint3DHeaderValues(IEnumerable<CadParameter> parameters)
  {
    foreach (CadDoubleParameter cadDoubleParameter in parameters)
    {
      double num = cadDoubleParameter.Value;
      this.WriteDouble(num);
    }
  }

  /// <summary>
  /// Same as the 3D case but encodes each coordinate with WriteReal instead of WriteDouble.
  /// </summary>
  protected void WritePoint2DHeaderValues(IEnumerable<CadParameter> parameters)
  {
    foreach (CadDoubleParameter cadDoubleParameter in parameters)
    {
      double num = cadDoubleParameter.Value;
      this.WriteReal(num);
    }
  }

  /// <summary>
  /// Only the low 8 bits of the short survive the byte cast; in an unchecked context, 300 becomes
  /// 44.
  /// </summary>
  protected void WriteByteHeaderValue(CadParameter parameter)
  {
    if (!(parameter is CadShortParameter))
      return;
    this.WriteByte((byte) ((CadShortParameter) parameter).Value);
  }

  /// <summary>
  /// Every plain string is encoded with the default code page through the inherited WriteText.
  /// </summary>
  public override void WriteString(string value)
  {
    base.WriteText(CodePages.Default, value, false);
  }

  /// <summary>
  /// Writes a CadStringParameter's value straight through base.WriteText, bypassing any override of
  /// WriteString(string); other parameter types write nothing.
  /// </summary>
  internal virtual void WriteString(CadParameter parameter)
  {
    if (!(parameter is CadStringParameter))
      return;
    base.WriteText(CodePages.Default, ((CadStringParameter) parameter).Value, false);
  }

  /// <summary>
  /// Unlike the overload above, this routes through WriteString(string), so a subclass override of
  /// that method takes effect.
  /// </summary>
  protected virtual void WriteStringParameterValue(CadParameter parameter)
  {
    if (!(parameter is CadStringParameter))
      return;
    this.WriteString(((CadStringParameter) parameter).Value);
  }

  /// <summary>
  /// Writes a CadLongParameter as an integer; the long is cast to int, so in an unchecked context
  /// only its low 32 bits are kept.
  /// </summary>
  protected virtual void WriteLongHeaderValue(CadParameter parameter)
  {
    if (!(parameter is CadLongParameter))
      return;
    this.WriteInteger((int) ((CadLongParameter) parameter).Value);
  }

  /// <summary>
  /// Uses an as-cast, so null or a non-long parameter returns without writing; otherwise the long
  /// goes to WriteHandleValue.
  /// </summary>
  protected virtual void WriteHandleHeaderValue(CadParameter parameter)
  {
    CadLongParameter cadLongParameter = parameter as CadLongParameter;
    if (cadLongParameter == null)
      return;
    this.WriteHandleValue(cadLongParameter.Value);
  }

  /// <summary>
  /// The empty virtual hooks from here on give derived classes fixed slots in the Close sequence;
  /// by default each writes nothing.
  /// </summary>
  protected virtual void WriteViewportSettings()
  {
  }

  protected virtual void WriteBoundaryHeader()
  {
  }

  protected virtual void WriteModeFlags()
  {
  }

  protected virtual void WriteUserIntegers()
  {
  }

  protected virtual void WriteUcsSettings()
  {
  }

  protected virtual void WriteExtentsLimits()
  {
  }

  protected virtual void WriteArrowSettings()
  {
  }

  protected virtual void WriteLegacyHeaderStart()
  {
  }

  protected virtual void WriteDimensionSaveFlag()
  {
  }

  protected virtual void WriteDrawingFlags()
  {
  }

  protected virtual void WriteRenderFlags()
  {
  }

  protected virtual void WriteViewFlags()
  {
  }

  protected virtual void WriteDeleteObjectsFlag()
  {
  }

  protected virtual void WriteProxyFlags()
  {
  }

  protected virtual void WriteObjectSnapMode()
  {
  }

  protected virtual void WriteAttributeFlags()
  {
  }

  protected virtual void WriteSolidFlags()
  {
  }

  protected virtual void WriteDimensionFlags()
  {
  }

  protected virtual void WriteDimensionOffsets()
  {
  }

  protected virtual void WriteControlObjects()
  {
  }

  protected virtual void WriteDimensionColors()
  {
  }

  protected virtual void WriteDimensionTolerances()
  {
  }

  protected virtual void WriteTableHeaders()
  {
  }

  protected virtual void WriteTableFooters()
  {
  }

  protected virtual void WriteBlockRecords()
  {
  }

  protected virtual void WriteLayerRecords()
  {
  }

  protected virtual void WriteSectionStart()
  {
  }

  protected virtual void WriteTimeSection()
  {
  }

  protected virtual void WriteStyleSection()
  {
  }

  /// <summary>
  /// The only hook in this group with a default body: it supplies the DIMSTYLE reference to
  /// WriteHeaderReference.
  /// </summary>
  protected virtual void WriteDimStyleRecord()
  {
    this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSTYLE][0], CadConsts.CadHeaderAttribute.DIMSTYLE);
  }

  protected virtual void WriteTextDimensions()
  {
  }

  protected virtual void WriteLayerTableHeader()
  {
  }

  protected virtual void WriteDimensionLinear()
  {
  }

  protected virtual void WriteSectionEnd()
  {
  }

  protected virtual void WriteObjectTables()
  {
  }

  protected virtual void WriteLineTypeRecords()
  {
  }

  protected virtual void WriteViewRecords()
  {
  }

  /// <summary>
  /// Saves the current buffer position and always writes one zero 64-bit value. A second one
  /// follows when the document label matches version value 10. It also follows when the label
  /// matches version value 8 or AC1027 and GetWidth() is above 3; a width of 3 or less, or any
  /// other label, stops after one.
  /// </summary>
  private void WriteSizePlaceholders()
  {
    this.SizePosition = this.GetBuffer().GetPosition();
    this.WriteInt64(0L);
    string label = this.GetDocument().GetLabel();
    if (!(label == ((CadConsts.CadAcadVersion) 10).ToString()))
    {
      if (!(label == ((CadConsts.CadAcadVersion) 8).ToString()) && !(this.GetDocument().GetLabel() == CadConsts.CadAcadVersion.AC1027.ToString()))
        return;
      if (this.GetDocument().GetWidth() <= 3)
        return;
    }
    this.WriteInt64(0L);
  }

  /// <summary>
  /// Hook that runs right after the size slots and before the boundary header.
  /// </summary>
  protected virtual void WriteVersionPrefix()
  {
  }

  /// <summary>
  /// Writes every byte of DataTables.Primary in table order, ahead of all other output.
  /// </summary>
  private void WriteStartSentinel()
  {
    foreach (byte num in DataTables.Primary)
      this.WriteByte(num);
  }

  /// <summary>
  /// Receives both the parameter and its attribute key so that an override can vary the encoding by
  /// attribute; the default writes nothing.
  /// </summary>
  protected virtual void WriteHeaderReference(CadParameter parameter, CadConsts.CadHeaderAttribute attribute)
  {
  }

  protected virtual void WriteNamedObjects()
  {
  }

  protected virtual void WriteTrailerSection()
  {
  }

  protected virtual void WriteFooterSection()
  {
  }

  /// <summary>
  /// Writes every byte of DataTables.Secondary in table order as the final output of Close.
  /// </summary>
  private void WriteEndSentinel()
  {
    foreach (byte num in DataTables.Secondary)
      this.WriteByte(num);
  }
}
