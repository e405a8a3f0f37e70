/*
 * Decodes a fixed-layout binary header block held in a byte array into the CadHeader that the
 * CadDocument2 passed to the constructor returns from GetHeader. One cursor, StartOffset, starts
 * at 0 and every primitive reader moves it forward by the bytes it consumes. ReadHeaderVariables
 * calls the typed readers in a fixed order and sets the cursor to absolute positions between
 * groups. Each typed reader adds a new parameter list under its header attribute in
 * HeaderProperties and fills it with values built by CadParameterFactory. Because every value
 * position depends on the calls before it, reordering or resizing any read shifts every later
 * value up to the next absolute jump.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;


/// <summary>
/// Represents class for loading cad header.
/// </summary>
internal sealed class CadHeaderReader2
{
    #region Fields

    /// <summary>
    /// Stored by the constructor; none of the readers shown here reads it. String decoding takes
    /// its settings from mcSizePointer instead.
    /// </summary>
    private CodePages mcCodePage;
    /// <summary>
    /// Source bytes. Every primitive read indexes into this array at mcStartOffset.
    /// </summary>
    private byte[] mcData;
    /// <summary>
    /// Supplies, through GetStyle, the CodePageSettings used to decode every string read here.
    /// </summary>
    private DimensionData mcSizePointer;
    /// <summary>
    /// Read cursor. It defaults to 0 and the constructor leaves it there. It only moves forward,
    /// either through the primitive readers or through direct assignment in ReadHeaderVariables.
    /// </summary>
    private int mcStartOffset;
    private CadDocument2 mcStreamReader;
    /// <summary>
    /// Destination for decoded values, captured once in the constructor. Every typed reader adds
    /// its entries to this header's HeaderProperties.
    /// </summary>
    private CadHeader mcCadHeader;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CadHeaderReader2"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="streamReader">The stream reader.</param>
    /// <param name="sizePointer">The size pointer.</param>
    /// <param name="codePages">The code page.</param>
    public CadHeaderReader2(byte[] data, CadDocument2 streamReader, DimensionData sizePointer, CodePages codePages)
    {
        this.Codepage = codePages;
        this.Data = data;
        this.StreamReader = streamReader;
        // GetHeader is called only here. Values therefore land in whatever header instance the
        // document returns at construction time, even if the document later returns a different
        // one.
        this.CadHeader = streamReader.GetHeader();
        this.SizePointer = sizePointer;
    }

    #endregion

    #region Properties

    private CodePages Codepage
    {
        get
        {
            return this.mcCodePage;
        }
        set
        {
            this.mcCodePage = value;
        }
    }

    private byte[] Data
    {
        get
        {
            return this.mcData;
        }
        set
        {
            this.mcData = value;
        }
    }

    private DimensionData SizePointer
    {
        get
        {
            return this.mcSizePointer;
        }
        set
        {
            this.mcSizePointer = value;
        }
    }

    private int StartOffset
    {
        get
        {
            return this.mcStartOffset;
        }
        set
        {
            this.mcStartOffset = value;
        }
    }

    private CadDocument2 StreamReader
    {
        get
        {
            return this.mcStreamReader;
        }
        set
        {
            this.mcStreamReader = value;
        }
    }

    private CadHeader CadHeader
    {
        get
        {
            return this.mcCadHeader;
        }
        set
        {
            this.mcCadHeader = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads every header variable in file order. The reads before the first absolute jump run from
    /// offset 0, so they are correct only on a fresh instance. The cursor is never reset, and a
    /// second call would start from the end position of the first. Each attribute appears once in
    /// this sequence. Calls without an attribute read and discard bytes only to keep later values
    /// aligned.
    /// </summary>
    public void ReadHeaderVariables()
    {
        // On a fresh reader, INSBASE takes three doubles at bytes 0–23 and PLINEGEN takes two
        // bytes at 24–25. EXTMIN then starts at byte 26.
        this.ReadPoint(CadHeaderAttribute.INSBASE, CadEntityAttribute.Cad010);
        this.ReadBoolean(CadHeaderAttribute.PLINEGEN, CadEntityAttribute.Cad070);
        this.ReadPoint(CadHeaderAttribute.EXTMIN, CadEntityAttribute.Cad010);
        this.ReadPoint(CadHeaderAttribute.EXTMAX, CadEntityAttribute.Cad010);
        this.ReadTwoDouble(CadHeaderAttribute.LIMMIN, CadEntityAttribute.Cad010);
        this.ReadTwoDouble(CadHeaderAttribute.LIMMAX, CadEntityAttribute.Cad010);
        this.ReadTwoDouble(CadHeaderAttribute.VIEWCTR, CadEntityAttribute.Cad012);
        // This unnamed double is discarded. It is read only to move the cursor from 122 to 130, so
        // VIEWSIZE is taken from 130–137.
        this.ReadDouble();
        this.ReadDouble(CadHeaderAttribute.VIEWSIZE, CadEntityAttribute.Cad040);
        this.ReadInt16(CadHeaderAttribute.SNAPMODE, CadEntityAttribute.Cad070);
        this.ReadTwoDouble(CadHeaderAttribute.SNAPUNIT, CadEntityAttribute.Cad014);
        this.ReadTwoDouble(CadHeaderAttribute.SNAPBASE, CadEntityAttribute.Cad013);
        this.ReadDouble(CadHeaderAttribute.SNAPANG, CadEntityAttribute.Cad050);
        this.ReadInt16(CadHeaderAttribute.SNAPSTYL, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SNAPISOPAIR, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.GRIDMODE, CadEntityAttribute.Cad070);
        this.ReadTwoDouble(CadHeaderAttribute.GRIDUNIT, CadEntityAttribute.Cad015);
        this.ReadBoolean(CadHeaderAttribute.ORTHOMODE, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.REGENMODE, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.FILLMODE, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.QTEXTMODE, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.DRAGMODE, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.LTSCALE, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.TEXTSIZE, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.TRACEWID, CadEntityAttribute.Cad040);
        // The sequential reads before this line end at 236 (TRACEWID occupies 228–235), so bytes
        // 236–247 are skipped. From here on, each absolute assignment ignores the running
        // position. A read added or removed before a jump shifts values only up to that jump.
        this.StartOffset = 248;
        this.ReadBoolean(CadHeaderAttribute.PSLTSCALE, CadEntityAttribute.Cad070);
        this.StartOffset = 262;
        this.ReadInt16(CadHeaderAttribute.LUNITS, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.LUPREC, CadEntityAttribute.Cad070);
        this.StartOffset = 284;
        this.ReadDouble(CadHeaderAttribute.SKETCHINC, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.FILLETRAD, CadEntityAttribute.Cad040);
        this.ReadInt16(CadHeaderAttribute.AUNITS, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.AUPREC, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.OSMODE, CadEntityAttribute.Cad070);
        // This discarded short advances the cursor from 306 to 308, which puts ATTMODE at 308–309.
        this.ReadInt16();
        this.ReadInt16(CadHeaderAttribute.ATTMODE, CadEntityAttribute.Cad070);
        // MENU has no length prefix. It consumes exactly 15 bytes (310–324), which are decoded
        // whole, so DIMSCALE starts at 325.
        this.ReadAccString(CadHeaderAttribute.MENU, CadEntityAttribute.Cad001, 15);
        this.ReadDouble(CadHeaderAttribute.DIMSCALE, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMASZ, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMEXO, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMDLI, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMEXE, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMTP, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMTM, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMTXT, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMCEN, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMTSZ, CadEntityAttribute.Cad040);
        // Each of these eight flags is a single byte widened to short. Starting after the ten
        // dimension doubles at 405, they occupy 405–412 before the jump to 459.
        this.ReadByteAsInt16(CadHeaderAttribute.DIMTOL, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMLIM, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMTIH, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMTOH, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMSE1, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMSE2, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMTAD, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.LIMCHECK, CadEntityAttribute.Cad070);
        this.StartOffset = 459;
        this.ReadDouble(CadHeaderAttribute.ELEVATION, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.THICKNESS, CadEntityAttribute.Cad040);
        this.StartOffset = 647;
        this.ReadInt16(CadHeaderAttribute.DIMZIN, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.DIMRND, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMDLE, CadEntityAttribute.Cad040);
        this.StartOffset = 701;
        this.ReadInt16(CadHeaderAttribute.CECOLOR, CadEntityAttribute.Cad062);
        this.ReadInt16(CadHeaderAttribute.CELTYPE, CadEntityAttribute.Cad070);
        // Each date consumes two Int32 values (8 bytes). CECOLOR and CELTYPE end at 705, so the
        // four dates span 705–736. The assignment to 737 below therefore matches the sequential
        // position.
        this.ReadDateTime(CadHeaderAttribute.TDCREATE, CadEntityAttribute.Cad040);
        this.ReadDateTime(CadHeaderAttribute.TDUPDATE, CadEntityAttribute.Cad040);
        this.ReadDateTime(CadHeaderAttribute.TDINDWG, CadEntityAttribute.Cad040);
        this.ReadDateTime(CadHeaderAttribute.TDUSRTIMER, CadEntityAttribute.Cad040);
        this.StartOffset = 737;
        this.ReadBoolean(CadHeaderAttribute.USRTIMER, CadEntityAttribute.Cad070);
        // This discarded short separates USRTIMER (737–738) from SKPOLY, which is read at 741–742.
        this.ReadInt16();
        this.ReadBoolean(CadHeaderAttribute.SKPOLY, CadEntityAttribute.Cad070);
        this.StartOffset = 757;
        this.ReadDouble(CadHeaderAttribute.ANGBASE, CadEntityAttribute.Cad050);
        this.ReadBoolean(CadHeaderAttribute.ANGDIR, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.PDMODE, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.PDSIZE, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.PLINEWID, CadEntityAttribute.Cad040);
        this.ReadInt16(CadHeaderAttribute.USERI1, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.USERI2, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.USERI3, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.USERI4, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.USERI5, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.USERR1, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.USERR2, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.USERR3, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.USERR4, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.USERR5, CadEntityAttribute.Cad040);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMALT, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMALTD, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMASO, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMSHO, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.DIMTOFL, CadEntityAttribute.Cad070);
        this.StartOffset = 871;
        this.ReadDouble(CadHeaderAttribute.DIMALTF, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.DIMLFAC, CadEntityAttribute.Cad040);
        this.ReadInt16(CadHeaderAttribute.SPLINESEGS, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.SPLFRAME, CadEntityAttribute.Cad070);
        this.StartOffset = 911;
        this.ReadBoolean(CadHeaderAttribute.MIRRTEXT, CadEntityAttribute.Cad070);
        this.StartOffset = 925;
        // Each point is three doubles (24 bytes). The three UCS points run from 925 to 996.
        this.ReadPoint(CadHeaderAttribute.UCSORG, CadEntityAttribute.Cad010);
        this.ReadPoint(CadHeaderAttribute.UCSXDIR, CadEntityAttribute.Cad011);
        this.ReadPoint(CadHeaderAttribute.UCSYDIR, CadEntityAttribute.Cad012);
        this.StartOffset = 1055;
        // This byte at 1055 is discarded. The next assignment moves the cursor to 1122 anyway.
        this.ReadByte();
        this.StartOffset = 1122;
        this.ReadByteAsInt16(CadHeaderAttribute.DIMSAH, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMTIX, CadEntityAttribute.Cad070);
        this.ReadByteAsInt16(CadHeaderAttribute.DIMSOXD, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.DIMTVP, CadEntityAttribute.Cad040);
        this.StartOffset = 1168;
        this.ReadInt16(CadHeaderAttribute.HANDSEED, CadEntityAttribute.Cad070);
        this.StartOffset = 1176;
        this.ReadInt16(CadHeaderAttribute.SURFU, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SURFV, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SURFTYPE, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SURFTAB1, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SURFTAB2, CadEntityAttribute.Cad070);
        this.StartOffset = 1198;
        this.ReadInt16(CadHeaderAttribute.SPLINETYPE, CadEntityAttribute.Cad070);
        this.StartOffset = 1235;
        this.ReadInt16(CadHeaderAttribute.DIMCLRD, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.DIMCLRE, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.DIMCLRT, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SHADEDGE, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.SHADEDIF, CadEntityAttribute.Cad070);
        this.ReadInt16(CadHeaderAttribute.UNITMODE, CadEntityAttribute.Cad070);
        this.StartOffset = 1409;
        this.ReadDouble(CadHeaderAttribute.DIMTFAC, CadEntityAttribute.Cad040);
        // DIMTFAC ends at 1417. The three paper-space UCS points then occupy 1417–1488.
        this.ReadPoint(CadHeaderAttribute.PUCSORG, CadEntityAttribute.Cad010);
        this.ReadPoint(CadHeaderAttribute.PUCSXDIR, CadEntityAttribute.Cad011);
        this.ReadPoint(CadHeaderAttribute.PUCSYDIR, CadEntityAttribute.Cad012);
        // From 1489, a discarded short, the TILEMODE byte, the PLIMCHECK short, another discarded
        // short and a discarded byte take the cursor to 1497. PEXTMIN starts there.
        this.ReadInt16();
        this.ReadByteAsInt16(CadHeaderAttribute.TILEMODE, CadEntityAttribute.Cad070);
        this.ReadBoolean(CadHeaderAttribute.PLIMCHECK, CadEntityAttribute.Cad070);
        this.ReadInt16();
        this.ReadByte();
        this.ReadPoint(CadHeaderAttribute.PEXTMIN, CadEntityAttribute.Cad010);
        this.ReadPoint(CadHeaderAttribute.PEXTMAX, CadEntityAttribute.Cad010);
        this.ReadTwoDouble(CadHeaderAttribute.PLIMMIN, CadEntityAttribute.Cad010);
        this.ReadTwoDouble(CadHeaderAttribute.PLIMMAX, CadEntityAttribute.Cad010);
        // The sequential reads end at 1577 after PLIMMAX. Bytes 1577–1610 are skipped.
        this.StartOffset = 1611;
        this.ReadInt16(CadHeaderAttribute.MAXACTVP, CadEntityAttribute.Cad070);
        this.ReadDouble(CadHeaderAttribute.DIMGAP, CadEntityAttribute.Cad040);
        this.ReadDouble(CadHeaderAttribute.PELEVATION, CadEntityAttribute.Cad040);
        // This is the last read. The cursor finishes at 1631: MAXACTVP takes 2 bytes, DIMGAP and
        // PELEVATION take 8 each, and VISRETAIN takes 2.
        this.ReadBoolean(CadHeaderAttribute.VISRETAIN, CadEntityAttribute.Cad070);
    }

    /// <summary>
    /// Reads a string with a two-byte length prefix, decoded with the style from SizePointer.
    /// </summary>
    private string ReadString()
    {
        return this.ReadString(this.SizePointer.GetStyle());
    }

    private string ReadString(CodePageSettings settings)
    {
        // The length prefix is consumed first, so the text bytes start right after it. For
        // example, a prefix of 5 at offset 100 means the text is read from 102–106 and the cursor
        // ends at 107.
        short sLength = this.ReadInt16();
        return this.ReadString(settings, sLength);
    }

    private string ReadString(CodePageSettings settings, short sLength)
    {
        // A negative length makes this allocation throw OverflowException. A length of zero gives
        // an empty buffer and leaves the cursor unchanged.
        byte[] Buffer = new byte[sLength];
        // If the requested length runs past the end of Data, Array.Copy throws before the cursor
        // moves.
        Array.Copy(this.Data, this.StartOffset, Buffer, 0, (int)sLength);
        string s = ByteConverter.DecodeString(Buffer, settings);
        // The cursor advances by the full requested length whatever DecodeString returns. A
        // fixed-width field therefore always consumes its whole width.
        this.StartOffset += sLength;
        return s;
    }

    /// <summary>
    /// Reads the double.
    /// </summary>
    /// <returns></returns>
    private double ReadDouble()
    {
        // The cursor is advanced only after the helper returns, so a failed read leaves
        // StartOffset where it was.
        double double_ = ByteConverter.ReadDoubleAt(this.Data, this.StartOffset);
        this.StartOffset += 8;
        return double_;
    }

    /// <summary>
    /// Reads the int16.
    /// </summary>
    /// <returns></returns>
    private short ReadInt16()
    {
        // This two-byte read is the basis for ReadBoolean, ReadString's length prefix and the
        // discarded alignment reads.
        short nInt16 = ByteConverter.ReadInt16At(this.Data, this.StartOffset);
        this.StartOffset += 2;
        return nInt16;
    }

    private byte ReadByte()
    {
        int a = this.StartOffset;
        // Indexing past the end of Data throws IndexOutOfRangeException before the cursor is
        // updated.
        byte b = this.Data[a];
        this.StartOffset = a + 1;
        return b;
    }


    /// <summary>
    /// Reads the integer.
    /// </summary>
    /// <returns></returns>
    private int ReadInteger()
    {
        // Used only by ReadDateTime, which calls it twice per value.
        int nInteger = ByteConverter.ReadInt32At(this.Data, this.StartOffset);
        this.StartOffset += 4;
        return nInteger;
    }

    /// <summary>
    /// Reads the string.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadAccString(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter, short sLegth)
    {
        // The list is registered before the string is read. If the read throws, the attribute
        // stays mapped to an empty list.
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        // The caller's fixed width is passed straight through, so no length prefix is consumed
        // here, unlike ReadString(settings).
        string str = this.ReadString(this.SizePointer.GetStyle(), sLegth);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)str);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the double.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadDouble(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // Unlike ReadPoint, this reads before registering the list. A failed read therefore leaves
        // no entry for the attribute.
        double SigleDouble = this.ReadDouble();
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)SigleDouble);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the int16.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadInt16(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // The raw signed value is stored unchanged. Color indexes, modes and counts all pass
        // through this path.
        short shortInteger = this.ReadInt16();
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)shortInteger);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the boolean.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadBoolean(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // Any nonzero short becomes 1. For example, a raw 0x0100 or -1 is stored as 1, and only 0
        // stays 0. Two bytes are consumed either way.
        short shortInteger = (short)(this.ReadInt16() == 0 ? 0 : 1);
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)shortInteger);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the byte.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadByte(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // This overload stores a boxed byte. ReadByteAsInt16 stores a boxed short, so the two
        // produce parameters from different value types.
        byte byteValue = this.ReadByte();
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)byteValue);
        cadParameters.Add(cadParameter);
    }

    private void ReadByteAsInt16(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // The byte is widened to short. This gives the factory the same value type that ReadInt16
        // produces; a raw byte of 200 is stored as short 200.
        short byteValue = (short)(this.ReadByte());
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)byteValue);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the DateTime.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadDateTime(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        double dDate = 0;
        List<CadParameter> cadParameters = new List<CadParameter>();
        // Registered before either integer is read, so a failed read leaves an empty list.
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        // The first Int32 is taken as whole days and added unchanged.
        int nIntegerDate = this.ReadInteger();
        // The second Int32 is divided by 86,400,000, the number of milliseconds in a day.
        // Converting to double first keeps the division fractional. For example, 43,200,000 gives
        // 0.5, so a first value of 2451545 yields 2451545.5.
        double dFractionalDate = Convert.ToDouble(this.ReadInteger()) / (24 * 60 * 60 * 1000);
        dDate = nIntegerDate + dFractionalDate;
        CadParameter cadParameter = CadParameterFactory.CreateParameter(attributeParameter, (object)dDate);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the point.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadPoint(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // Registered before reading. A failure partway through leaves a list holding only the
        // coordinates read so far.
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        double dPointX = this.ReadDouble();
        // The X, Y and Z attributes come from GetCoordinateAttribute with indexes 0, 1 and 2. The
        // list therefore holds three parameters in X, Y, Z order.
        CadParameter cadParameter = CadParameterFactory.CreateParameter(GetCoordinateAttribute(attributeParameter, 0), (object)dPointX);
        cadParameters.Add(cadParameter);

        double dPointY = this.ReadDouble();
        cadParameter = CadParameterFactory.CreateParameter(GetCoordinateAttribute(attributeParameter, 1), (object)dPointY);
        cadParameters.Add(cadParameter);

        double dPointZ = this.ReadDouble();
        cadParameter = CadParameterFactory.CreateParameter(GetCoordinateAttribute(attributeParameter, 2), (object)dPointZ);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Reads the two doubles.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="attributeParameter">The attribute parameter.</param>
    private void ReadTwoDouble(CadHeaderAttribute attribute, CadEntityAttribute attributeParameter)
    {
        // Same pattern as ReadPoint with only X and Y, consuming 16 bytes instead of 24.
        List<CadParameter> cadParameters = new List<CadParameter>();
        this.CadHeader.HeaderProperties.Add(attribute, cadParameters);
        double dData = this.ReadDouble();
        CadParameter cadParameter = CadParameterFactory.CreateParameter(GetCoordinateAttribute(attributeParameter, 0), (object)dData);
        cadParameters.Add(cadParameter);

        dData = this.ReadDouble();
        cadParameter = CadParameterFactory.CreateParameter(GetCoordinateAttribute(attributeParameter, 1), (object)dData);
        cadParameters.Add(cadParameter);
    }

    /// <summary>
    /// Adds 10 per index to the enum's underlying value. If the value passed were 12, indexes 0, 1
    /// and 2 would give 12, 22 and 32. The cast back never fails, even when the sum matches no
    /// declared member.
    /// </summary>
    private static CadEntityAttribute GetCoordinateAttribute(CadEntityAttribute attribute, int index)
    {
        int nend = (int)attribute;
        int x = 10;
        nend = nend + (x * index);
        return (CadEntityAttribute)nend;
    }
    #endregion
}
