/*
 * Decodes the header section of a binary CAD drawing into the HeaderProperties map of the
 * document's CadHeader. The constructor only stores the raw bytes, the document and its header.
 * ReadBody then runs ReadHeaderBody, which cuts the header block out of those bytes and installs
 * it as the bit stream, and afterwards reads every header variable in one fixed sequence. Each
 * Add* helper registers a new parameter list under one header attribute and fills it from the
 * current stream position, so fields are consumed strictly in call order. Empty virtual hooks sit
 * at fixed points in that sequence so subclasses can read the extra fields found there.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadEntityTypes;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using System;
using System.Collections.Generic;

internal class CadHeaderReader : BitStreamReader
{
	/// <summary>
	/// Raw input bytes; ReadHeaderBody takes the block length from offset 16 and the block itself
	/// from offset 20.
	/// </summary>
	private byte[] headerData;

	/// <summary>
	/// Header whose HeaderProperties map receives every attribute read; it is taken from the
	/// document in the constructor, so results land directly in that document's header.
	/// </summary>
	private CadHeader header;

	/// <summary>
	/// Document whose dimension style tables AddDimStyleProperty searches to resolve the DIMSTYLE
	/// reference.
	/// </summary>
	private CadDocument2 document;

	/// <summary>
	/// Stores state only; nothing is read here, and no Add* helper can work until ReadBody has run
	/// ReadHeaderBody, because that is where the stream is set.
	/// </summary>
	public CadHeaderReader(byte[] dxfData, CadDocument2 image, DimensionData cadFileFormat)
		: base(cadFileFormat)
	{
		document = image;
		SetHeader(image.GetHeader());
		SetHeaderData(dxfData);
	}

	protected byte[] GetHeaderData()
	{
		return headerData;
	}

	protected void SetHeaderData(byte[] data)
	{
		headerData = data;
	}

	protected CadHeader GetHeader()
	{
		return header;
	}

	protected void SetHeader(CadHeader value)
	{
		header = value;
	}

	/// <summary>
	/// Reads the whole header in stream order; every call consumes exactly its own field, so
	/// inserting, removing or swapping a call shifts all later fields onto the wrong bits.
	/// </summary>
	public override void ReadBody()
	{
		// Must run first: it replaces the stream with the header block, and every read after it
		// depends on that stream.
		ReadHeaderBody();
		ReadVersionInfo();
		ReadRequiredVersions();
		// Consumes fields that are read and discarded, keeping the position aligned for ReadUnits
		// and the flags after it.
		SkipPadding();
		ReadUnits();
		ReadViewSettings();
		AddFlagProperty(CadHeaderAttribute.DIMASO);
		AddFlagProperty(CadHeaderAttribute.DIMSHO);
		ReadDimensionFlags();
		AddFlagProperty(CadHeaderAttribute.PLINEGEN);
		AddFlagProperty(CadHeaderAttribute.ORTHOMODE);
		AddFlagProperty(CadHeaderAttribute.REGENMODE);
		AddFlagProperty(CadHeaderAttribute.FILLMODE);
		AddFlagProperty(CadHeaderAttribute.QTEXTMODE);
		AddFlagProperty(CadHeaderAttribute.PSLTSCALE);
		AddFlagProperty(CadHeaderAttribute.LIMCHECK);
		ReadGridSettings();
		ReadTimerSettings();
		AddFlagProperty(CadHeaderAttribute.USRTIMER);
		AddFlagProperty(CadHeaderAttribute.SKPOLY);
		AddFlagProperty(CadHeaderAttribute.ANGDIR);
		AddFlagProperty(CadHeaderAttribute.SPLFRAME);
		ReadSplineSettings();
		AddFlagProperty(CadHeaderAttribute.MIRRTEXT);
		AddFlagProperty(CadHeaderAttribute.WORLDVIEW);
		ReadModeSettings();
		AddFlagProperty(CadHeaderAttribute.TILEMODE);
		AddFlagProperty(CadHeaderAttribute.PLIMCHECK);
		AddFlagProperty(CadHeaderAttribute.VISRETAIN);
		ReadVisibilitySettings();
		AddFlagProperty(CadHeaderAttribute.DISPSILH);
		AddFlagProperty(CadHeaderAttribute.PELLIPSE);
		// From here the single-bit flags give way to short values stored under Cad070 by the
		// one-argument overload.
		AddShortProperty(CadHeaderAttribute.PROXYGRAPHICS);
		ReadProxySettings();
		AddShortProperty(CadHeaderAttribute.TREEDEPTH);
		AddShortProperty(CadHeaderAttribute.LUNITS);
		AddShortProperty(CadHeaderAttribute.LUPREC);
		AddShortProperty(CadHeaderAttribute.AUNITS);
		AddShortProperty(CadHeaderAttribute.AUPREC);
		ReadSnapSettings();
		AddShortProperty(CadHeaderAttribute.ATTMODE);
		ReadPointSettings();
		AddShortProperty(CadHeaderAttribute.PDMODE);
		ReadUserSettings();
		ReadSurfaceSettings();
		AddShortProperty(CadHeaderAttribute.USERI1);
		AddShortProperty(CadHeaderAttribute.USERI2);
		AddShortProperty(CadHeaderAttribute.USERI3);
		AddShortProperty(CadHeaderAttribute.USERI4);
		AddShortProperty(CadHeaderAttribute.USERI5);
		AddShortProperty(CadHeaderAttribute.SPLINESEGS);
		AddShortProperty(CadHeaderAttribute.SURFU);
		AddShortProperty(CadHeaderAttribute.SURFV);
		AddShortProperty(CadHeaderAttribute.SURFTYPE);
		AddShortProperty(CadHeaderAttribute.SURFTAB1);
		AddShortProperty(CadHeaderAttribute.SURFTAB2);
		AddShortProperty(CadHeaderAttribute.SPLINETYPE);
		AddShortProperty(CadHeaderAttribute.SHADEDGE);
		AddShortProperty(CadHeaderAttribute.SHADEDIF);
		AddShortProperty(CadHeaderAttribute.UNITMODE);
		AddShortProperty(CadHeaderAttribute.MAXACTVP);
		AddShortProperty(CadHeaderAttribute.ISOLINES);
		AddShortProperty(CadHeaderAttribute.CMLJUST);
		AddShortProperty(CadHeaderAttribute.TEXTQLTY);
		// ANGBASE is stored under Cad050; every other double in this run is stored under Cad040.
		AddDoubleProperty(CadHeaderAttribute.LTSCALE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.TEXTSIZE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.TRACEWID, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.SKETCHINC, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.FILLETRAD, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.THICKNESS, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.ANGBASE, CadEntityAttribute.Cad050);
		AddDoubleProperty(CadHeaderAttribute.PDSIZE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.PLINEWID, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.USERR1, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.USERR2, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.USERR3, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.USERR4, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.USERR5, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CHAMFERA, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CHAMFERB, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CHAMFERC, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CHAMFERD, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.FACETRES, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CMLSCALE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.CELTSCALE, CadEntityAttribute.Cad040);
		AddStringProperty(CadHeaderAttribute.MENUNAME, CadEntityAttribute.Cad001);
		// Each date is two consecutive ints combined by AddDateProperty into one fractional day
		// value.
		AddDateProperty(CadHeaderAttribute.TDCREATE, CadEntityAttribute.Cad040);
		AddDateProperty(CadHeaderAttribute.TDUPDATE, CadEntityAttribute.Cad040);
		ReadTimeSettings();
		AddDateProperty(CadHeaderAttribute.TDINDWG, CadEntityAttribute.Cad040);
		AddDateProperty(CadHeaderAttribute.TDUSRTIMER, CadEntityAttribute.Cad040);
		AddColorProperty(CadHeaderAttribute.CECOLOR);
		// The handle seed is read with a packed-integer codec rather than the plain readers, and
		// it is stored as formatted text.
		AddHandleSeedProperty(CadHeaderAttribute.HANDSEED, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.CLAYER, CadEntityAttribute.Cad008);
		AddHandleReferenceProperty(CadHeaderAttribute.TEXTSTYLE, CadEntityAttribute.Cad007);
		AddHandleReferenceProperty(CadHeaderAttribute.CELTYPE, CadEntityAttribute.Cad006);
		ReadTextStyleSettings();
		// Reads one object reference and adds DIMSTYLE only if it matches a known dimension style
		// table.
		AddDimStyleProperty();
		AddHandleReferenceProperty(CadHeaderAttribute.CMLSTYLE, CadEntityAttribute.Cad002);
		ReadMultilineSettings();
		AddPoint3DProperty(CadHeaderAttribute.PINSBASE);
		AddPoint3DProperty(CadHeaderAttribute.PEXTMIN);
		AddPoint3DProperty(CadHeaderAttribute.PEXTMAX);
		AddPoint2DProperty(CadHeaderAttribute.PLIMMIN);
		AddPoint2DProperty(CadHeaderAttribute.PLIMMAX);
		AddDoubleProperty(CadHeaderAttribute.PELEVATION, CadEntityAttribute.Cad040);
		AddPoint3DProperty(CadHeaderAttribute.PUCSORG);
		AddPoint3DProperty(CadHeaderAttribute.PUCSXDIR);
		AddPoint3DProperty(CadHeaderAttribute.PUCSYDIR);
		AddHandleReferenceProperty(CadHeaderAttribute.PUCSNAME, CadEntityAttribute.Cad002);
		ReadUcsSettings();
		AddPoint3DProperty(CadHeaderAttribute.INSBASE);
		AddPoint3DProperty(CadHeaderAttribute.EXTMIN);
		AddPoint3DProperty(CadHeaderAttribute.EXTMAX);
		AddPoint2DProperty(CadHeaderAttribute.LIMMIN);
		AddPoint2DProperty(CadHeaderAttribute.LIMMAX);
		AddDoubleProperty(CadHeaderAttribute.ELEVATION, CadEntityAttribute.Cad040);
		AddPoint3DProperty(CadHeaderAttribute.UCSORG);
		AddPoint3DProperty(CadHeaderAttribute.UCSXDIR);
		AddPoint3DProperty(CadHeaderAttribute.UCSYDIR);
		AddHandleReferenceProperty(CadHeaderAttribute.UCSNAME, CadEntityAttribute.Cad002);
		ReadExtentSettings();
		ReadDimensionPostSettings();
		AddDoubleProperty(CadHeaderAttribute.DIMSCALE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMASZ, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMEXO, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMDLI, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMEXE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMRND, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMDLE, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMTP, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMTM, CadEntityAttribute.Cad040);
		ReadDimensionTextSettings();
		ReadDimensionArrowSettings();
		ReadDimensionLeaderSettings();
		AddDoubleProperty(CadHeaderAttribute.DIMTXT, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMCEN, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMTSZ, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMALTF, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMLFAC, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMTVP, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMTFAC, CadEntityAttribute.Cad040);
		AddDoubleProperty(CadHeaderAttribute.DIMGAP, CadEntityAttribute.Cad040);
		ReadDimensionGapSettings();
		ReadDimensionToleranceSettings();
		AddColorProperty(CadHeaderAttribute.DIMCLRD, CadEntityAttribute.Cad070);
		AddColorProperty(CadHeaderAttribute.DIMCLRE, CadEntityAttribute.Cad070);
		AddColorProperty(CadHeaderAttribute.DIMCLRT, CadEntityAttribute.Cad070);
		ReadDimensionColorSettings();
		ReadControlObjects();
		ReadBlockRecords();
		ReadLayerRecords();
		ReadStyleRecords();
		ReadLineTypeRecords();
		// These handle references are consumed to advance the stream; AddHandleReferenceProperty
		// stores nothing for them.
		AddHandleReferenceProperty(CadHeaderAttribute.BLOCK_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LAYER_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.STYLE_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LINETYPE_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.VIEW_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.UCS_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.VPORT_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.APPID_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT, CadEntityAttribute.Cad005);
		ReadViewRecords();
		AddHandleReferenceProperty(CadHeaderAttribute.ACAD_GROUP, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.ACAD_MLINESTYLE, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.NAMED_OBJECTS, CadEntityAttribute.Cad005);
		ReadAppIdRecords();
		// Five object references sit between the APPID hook and the group hook and are discarded.
		SkipRecords();
		ReadGroupRecords();
		ReadMlineStyleRecords();
		AddHandleReferenceProperty(CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LTYPE_BYLAYER, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LTYPE_BYBLOCK, CadEntityAttribute.Cad005);
		AddHandleReferenceProperty(CadHeaderAttribute.LTYPE_CONTINUOUS, CadEntityAttribute.Cad005);
		// Last hook; whatever the subclass reads here is the final part of the header sequence.
		ReadEndSettings();
	}

	/// <summary>
	/// Strings are decoded with the encoding reported by GetEncoding, which is why
	/// AddStringProperty and SkipPadding go through this override.
	/// </summary>
	internal override string ReadText()
	{
		return ReadTextWithEncoding(GetEncoding());
	}

	/// <summary>
	/// Reads one bit and stores it as a short, 1 for set and 0 for clear, under Cad070. The list is
	/// registered before the read, so a failed read leaves an empty list under the attribute.
	/// </summary>
	protected void AddFlagProperty(CadHeaderAttribute A_0)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		short b = (short)(ReadBit() ? 1 : 0);
		CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad070, (object)b);
		list.Add(item);
	}

	/// <summary>
	/// Same single-bit read, but stores a bool under the caller's entity attribute instead of a 0/1
	/// short.
	/// </summary>
	protected void AddFlagProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		bool obj = ReadBit() ? true : false;
		CadParameter item = CadParameterFactory.CreateParameter(A_1, obj);
		list.Add(item);
	}

	/// <summary>
	/// Defaults the entity attribute to Cad070, the code used for the short values in ReadBody.
	/// </summary>
	protected void AddShortProperty(CadHeaderAttribute A_0)
	{
		AddShortProperty(A_0, CadEntityAttribute.Cad070);
	}

	/// <summary>
	/// Reads one short from the stream and stores it as the only parameter for the attribute.
	/// </summary>
	protected void AddShortProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		short num = ReadShort();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, num);
		list.Add(item);
	}

	/// <summary>
	/// Reads a long-sized field and stores it unchanged under the given entity attribute.
	/// </summary>
	protected void AddLongProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		long obj = ReadLong();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, obj);
		list.Add(item);
	}

	/// <summary>
	/// Reads an int but stores it widened to long, so consumers see a long value, not an int.
	/// </summary>
	protected virtual void AddIntegerProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		long value = ReadInt();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, value);
		list.Add(item);
	}

	/// <summary>
	/// Reads one double with ReadDoubleField; points use the same reader for their three
	/// coordinates.
	/// </summary>
	protected void AddDoubleProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		double value = ReadDoubleField();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, value);
		list.Add(item);
	}

	/// <summary>
	/// Stores three parameters in X, Y, Z order (Cad010, Cad020, Cad030) in one list, read as three
	/// consecutive double fields.
	/// </summary>
	protected void AddPoint3DProperty(CadHeaderAttribute A_0)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		double value = ReadDoubleField();
		CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad010, value);
		list.Add(item);
		value = ReadDoubleField();
		item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad020, value);
		list.Add(item);
		value = ReadDoubleField();
		item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad030, value);
		list.Add(item);
	}

	/// <summary>
	/// Two coordinates under Cad010 and Cad020, read with ReadDouble rather than ReadDoubleField as
	/// the 3D variant does, so the two formats consume bits differently.
	/// </summary>
	protected void AddPoint2DProperty(CadHeaderAttribute A_0)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		double value = ReadDouble();
		CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad010, value);
		list.Add(item);
		value = ReadDouble();
		item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad020, value);
		list.Add(item);
	}

	/// <summary>
	/// Reads a single byte and widens it to short before storing it.
	/// </summary>
	protected void AddWordProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		short value = ReadByteValue();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, value);
		list.Add(item);
	}

	/// <summary>
	/// Unpacks one int into eight header attributes. Example: 0x0A27 gives a lineweight index of 7
	/// (25), ENDCAPS 1, JOINSTYLE 0, LWDISPLAY false, XEDIT true, EXTNAMES true, PSTYLEMODE false
	/// and OLESTARTUP false.
	/// </summary>
	protected void AddFlagsProperties()
	{
		int num = ReadInt();
		short value = (short)DecodeLineWeight(num);
		// Bits 5-6 give ENDCAPS and bits 7-8 give JOINSTYLE, each shifted down to a value from 0
		// to 3.
		short value2 = (short)((num & 0x60) >> 5);
		short value3 = (short)((num & 0x180) >> 7);
		// LWDISPLAY and XEDIT are true when their bit is clear; the later three flags are true
		// when their bit is set.
		bool value4 = (num & 0x200) != 512;
		bool value5 = (num & 0x400) != 1024;
		bool value6 = (num & 0x800) == 2048;
		bool value7 = (num & 0x2000) == 8192;
		bool value8 = (num & 0x4000) == 16384;
		AddObjectProperty(value, CadHeaderAttribute.CELWEIGHT, CadEntityAttribute.Cad370);
		AddObjectProperty(value2, CadHeaderAttribute.ENDCAPS, CadEntityAttribute.Cad280);
		AddObjectProperty(value3, CadHeaderAttribute.JOINSTYLE, CadEntityAttribute.Cad280);
		AddObjectProperty(value4, CadHeaderAttribute.LWDISPLAY, CadEntityAttribute.Cad290);
		AddObjectProperty(value5, CadHeaderAttribute.XEDIT, CadEntityAttribute.Cad290);
		AddObjectProperty(value6, CadHeaderAttribute.EXTNAMES, CadEntityAttribute.Cad290);
		AddObjectProperty(value7, CadHeaderAttribute.PSTYLEMODE, CadEntityAttribute.Cad290);
		AddObjectProperty(value8, CadHeaderAttribute.OLESTARTUP, CadEntityAttribute.Cad290);
	}

	/// <summary>
	/// Maps the low five bits of the input to a lineweight value through a fixed table; higher bits
	/// are ignored, so 0x27 and 0x07 both give 25.
	/// </summary>
	protected int DecodeLineWeight(int A_0)
	{
		switch (A_0 & 0x1F)
		{
		default:
			return 0;
		case 0:
			return 0;
		case 1:
			return 5;
		case 2:
			return 9;
		case 3:
			return 13;
		case 4:
			return 15;
		case 5:
			return 18;
		case 6:
			return 20;
		case 7:
			return 25;
		case 8:
			return 30;
		case 9:
			return 35;
		case 10:
			return 40;
		case 11:
			return 50;
		case 12:
			return 53;
		case 13:
			return 60;
		case 14:
			return 70;
		case 15:
			return 80;
		case 16:
			return 90;
		case 17:
			return 100;
		case 18:
			return 106;
		case 19:
			return 120;
		case 20:
			return 140;
		case 21:
			return 158;
		case 22:
			return 200;
		case 23:
			return 211;
		// Indexes 29 to 31 map to the negative values -1, -2 and -3.
		case 29:
			return -1;
		case 30:
			return -2;
		case 31:
			return -3;
		// Indexes 24 to 28 have no table entry; they fall through to the final return and yield 0,
		// as index 0 does.
		case 24:
		case 25:
		case 26:
		case 27:
		case 28:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Stores a value that is already decoded, wrapped as the attribute's only parameter; it reads
	/// nothing from the stream.
	/// </summary>
	protected void AddObjectProperty(object A_0, CadHeaderAttribute A_1, CadEntityAttribute A_2)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_1, list);
		CadParameter item = CadParameterFactory.CreateParameter(A_2, A_0);
		list.Add(item);
	}

	/// <summary>
	/// The first int is a whole day count and the second is milliseconds, divided by 86,400,000
	/// into a fraction of a day. Example: 2450000 and 43200000 give 2450000.5.
	/// </summary>
	protected void AddDateProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		int num2 = ReadInt();
		// The division is done in double, so the fraction is kept; integer division would drop it
		// to zero.
		double num = (double)ReadInt() / 86400000.0;
		double value = (double)num2 + num;
		CadParameter item = CadParameterFactory.CreateParameter(A_1, value);
		list.Add(item);
	}

	protected void AddColorProperty(CadHeaderAttribute A_0)
	{
		AddColorProperty(A_0, CadEntityAttribute.Cad062);
	}

	/// <summary>
	/// Reads a color index with ReadColorIndex and stores it as a short under the given attribute.
	/// </summary>
	protected void AddColorProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		short value = ReadColorIndex();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, value);
		list.Add(item);
	}

	/// <summary>
	/// Reads text through the encoding-aware ReadText override and stores it under the given
	/// attribute.
	/// </summary>
	protected virtual void AddStringProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		string value = ReadText();
		CadParameter item = CadParameterFactory.CreateParameter(A_1, (object)value);
		list.Add(item);
	}

	/// <summary>
	/// Consumes four double fields, four strings and two ints in that order without storing any of
	/// them; the counts must match the stream or the reads after this are misaligned.
	/// </summary>
	protected void SkipPadding()
	{
		for (int num = 0; num < 4; num++)
		{
			ReadDoubleField();
		}
		for (int i = 0; i < 4; i++)
		{
			ReadText();
		}
		for (int j = 0; j < 2; j++)
		{
			ReadInt();
		}
	}

	/// <summary>
	/// Reads a handle reference, formats the handle with the resource format string and compares it
	/// case-insensitively with each dimension style table's ObjectHandle. The first match stores
	/// that table's handle text under DIMSTYLE; with no match, or no tables, no DIMSTYLE entry is
	/// added, but the reference is still consumed.
	/// </summary>
	protected void AddDimStyleProperty()
	{
		HandleEntry handleEntry = ReadObjectRef();
		foreach (CadDimensionStyleTable value in document.GetDimensions().Values)
		{
			if (string.Compare(value.ObjectHandle, handleEntry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)), StringComparison.OrdinalIgnoreCase) == 0)
			{
				List<CadParameter> list = new List<CadParameter>();
				GetHeader().HeaderProperties.Add(CadHeaderAttribute.DIMSTYLE, list);
				CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad002, (object)value.ObjectHandle);
				list.Add(item);
				// Returning here stops the search at the first match, so DIMSTYLE is added at most
				// once.
				return;
			}
		}
	}

	/// <summary>
	/// Empty here, like the other Read* hooks below; ReadBody calls them at fixed stream positions,
	/// so an override must consume exactly the fields found there or every later Add* call reads
	/// shifted bits.
	/// </summary>
	protected virtual void ReadUnits()
	{
	}

	protected virtual void ReadDimensionFlags()
	{
	}

	protected virtual void ReadGridSettings()
	{
	}

	protected virtual void ReadSplineSettings()
	{
	}

	protected virtual void ReadModeSettings()
	{
	}

	protected virtual void ReadVisibilitySettings()
	{
	}

	protected virtual void ReadProxySettings()
	{
	}

	protected virtual void ReadSnapSettings()
	{
	}

	protected virtual void ReadPointSettings()
	{
	}

	protected virtual void ReadUserSettings()
	{
	}

	protected virtual void ReadDimensionPostSettings()
	{
	}

	protected virtual void ReadDimensionGapSettings()
	{
	}

	protected virtual void ReadViewRecords()
	{
	}

	protected virtual void ReadMultilineSettings()
	{
	}

	protected virtual void ReadUcsSettings()
	{
	}

	protected virtual void ReadExtentSettings()
	{
	}

	protected virtual void ReadDimensionArrowSettings()
	{
	}

	protected virtual void ReadDimensionToleranceSettings()
	{
	}

	protected virtual void ReadDimensionColorSettings()
	{
	}

	protected virtual void ReadLayerRecords()
	{
	}

	protected virtual void ReadLineTypeRecords()
	{
	}

	protected virtual void ReadAppIdRecords()
	{
	}

	protected virtual void ReadGroupRecords()
	{
	}

	protected virtual void ReadTimerSettings()
	{
	}

	protected virtual void ReadSurfaceSettings()
	{
	}

	protected virtual void ReadTimeSettings()
	{
	}

	protected virtual void ReadMlineStyleRecords()
	{
	}

	protected virtual void ReadViewSettings()
	{
	}

	protected virtual void ReadTextStyleSettings()
	{
	}

	protected virtual void ReadDimensionTextSettings()
	{
	}

	protected virtual void ReadStyleRecords()
	{
	}

	protected virtual void ReadEndSettings()
	{
	}

	protected virtual void ReadDimensionLeaderSettings()
	{
	}

	protected virtual void ReadControlObjects()
	{
	}

	protected virtual void ReadBlockRecords()
	{
	}

	protected virtual void ReadReservedSettings()
	{
	}

	protected virtual void ReadRequiredVersions()
	{
	}

	/// <summary>
	/// Reads the header block length as a 32-bit value at byte 16 and copies that many bytes
	/// starting at byte 20 into a new bit stream. Example: with 100 bytes of data, a length of 80
	/// is accepted and 81 throws.
	/// </summary>
	protected virtual void ReadHeaderBody()
	{
		byte[] data = GetHeaderData();
		int num2 = ByteConverter.ReadInt32At(data, 16);
		// Rejects negative lengths and any length that would read past the end of the data beyond
		// the 20-byte prefix, before anything is allocated or copied.
		if (num2 < 0 || num2 > data.Length - 20)
		{
			throw new ArgumentException("Header size exceeds the available data.");
		}
		byte[] array = new byte[num2];
		Array.Copy(data, 20, array, 0, num2);
		// From this point every read uses the copied block, not the original data, starting from
		// its beginning.
		SetStream(ByteConverter.BitVectorFromBytes(array, 0, null));
	}

	protected virtual void ReadVersionInfo()
	{
	}

	/// <summary>
	/// Consumes five object references and discards them; subclasses can override to change how
	/// many are skipped.
	/// </summary>
	protected virtual void SkipRecords()
	{
		for (int i = 0; i < 5; i++)
		{
			ReadObjectRef();
		}
	}

	/// <summary>
	/// Decodes the seed with a PackedIntegerCodec2 started at the current stream position, then
	/// stores the value as formatted text.
	/// </summary>
	protected virtual void AddHandleSeedProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		List<CadParameter> list = new List<CadParameter>();
		GetHeader().HeaderProperties.Add(A_0, list);
		PackedIntegerCodec2 codec = new PackedIntegerCodec2(GetStream(), GetPosition());
		long num = codec.ReadValue();
		// The codec reads from its own offset, so the reader's position must be moved to where the
		// codec stopped, or the next field would re-read the seed bits.
		SetPosition(codec.GetOffset());
		CadParameter item = CadParameterFactory.CreateParameter(A_1, (object)num.ToString(ResourceStrings2.GetString(-923316904)));
		list.Add(item);
	}

	/// <summary>
	/// Only advances past one object reference; no entry is added to the header properties for the
	/// attribute.
	/// </summary>
	protected virtual void AddHandleReferenceProperty(CadHeaderAttribute A_0, CadEntityAttribute A_1)
	{
		ReadObjectRef();
	}
}
