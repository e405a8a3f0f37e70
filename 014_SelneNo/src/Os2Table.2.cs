/// <summary>
/// Holds one fixed-layout table of a font as typed fields, read big-endian in a fixed order from
/// the table's data start. Optional groups follow the version field: two 32-bit pair values from
/// version 1, five spacing values from version 2, and two extra values from version 5. When the
/// table is stream-backed, ReadDecompressedData writes the fields back in the same order with the
/// same version gates, so a read followed by a write keeps the layout. AssignFrom copies another
/// instance in, and ScaleMetrics and LoadScale adjust the metric fields in place.
/// </summary>
internal sealed class Os2Table : DataBlock4
{
    private ushort version;

    private short ascent;

    private ushort width;

    private ushort height;

    private ushort blockSize;

    private short descent;

    private short leading;

    private short capHeight;

    private short xMin;

    private short yMin;

    private short xMax;

    private short yMax;

    private short slant;

    private short baseline;

    private short flags;

    private short spare;

    /// <summary>
    /// Ten raw bytes, read and written as one block; AssignFrom copies into this array, so it must
    /// be at least as long as the source's.
    /// </summary>
    private byte[] reserved = new byte[10];

    /// <summary>
    /// Four 32-bit values; SetSeeds enforces the length that reading, writing and copying index up
    /// to.
    /// </summary>
    private uint[] seeds = new uint[4];

    private byte[] padding = new byte[4];

    private ushort unitsPerEm;

    private ushort gridWidth;

    private ushort gridHeight;

    private short scaleX;

    private short scaleY;

    private short skew;

    private ushort offsetX;

    private ushort offsetY;

    /// <summary>
    /// Present in the data only from version 1, and zeroed when an older table is read.
    /// </summary>
    private uint[] pairs = new uint[2];

    private short advance;

    private short bearing;

    private ushort kerning;

    private ushort tracking;

    private ushort spacing;

    private ushort extraA;

    private ushort extraB;

    /// <summary>
    /// Fills a preset table for a newly built font instead of reading one. reserved gets values at
    /// indexes 0 and 2 while the rest stays zero, and extraA and extraB stay zero.
    /// </summary>
    internal Os2Table(FontFile omage, TrueTypeFont omageOptions)
        : base(omage, omageOptions)
    {
        this.version = 3;
        this.unitsPerEm = 64;
        this.blockSize = 8;
        this.bearing = 0;
        this.spare = 0;
        this.scaleX = 1434;
        this.scaleY = -410;
        this.skew = 205;
        this.advance = 1024;
        this.tracking = 32;
        this.kerning = 0;
        this.gridWidth = 32;
        this.gridHeight = 0xFB02;
        this.spacing = 0;
        this.width = 400;
        this.height = 5;
        this.offsetX = 1716;
        this.offsetY = 418;
        this.ascent = 1072;
        this.flags = 530;
        this.baseline = 102;
        this.capHeight = 0;
        this.descent = 1434;
        this.xMin = 283;
        this.leading = 1331;
        this.yMax = 0;
        this.yMin = 1434;
        this.slant = 977;
        this.xMax = 1331;
        this.pairs[0] = 0;
        this.pairs[1] = 0;
        this.seeds[0] = 0;
        this.seeds[1] = 0;
        this.reserved[0] = 2;
        this.reserved[2] = 5;
    } 

    /// <summary>
    /// This constructor sets no fields itself, so scalars start at zero and the arrays at their
    /// declared sizes.
    /// </summary>
    internal Os2Table(LayoutContext omageSource, uint seg, uint i, uint g)
        : base(omageSource, seg, i, g)
    {
    }

    /// <summary>
    /// Rescales the metrics by sat / scaleX, so scaleX ends near sat. Example: scaleX 1434 and sat
    /// 717 give a ratio of 0.5, which turns scaleY -410 into -205, advance 1024 into 512 and xMax
    /// 1331 into 665, because the casts drop the fraction. Width, height, block size, units per em,
    /// grid sizes, skew, bearing and the spacing group are left unscaled.
    /// </summary>
    internal void ScaleMetrics(short sat)
    {
        // A zero scaleX would make the ratio infinite, so in that case the call does nothing.
        if (this.scaleX == 0)
        {
            return;
        }
        float odd = (float)sat / (float)this.scaleX;
        this.scaleX = (short)(this.scaleX * odd);
        this.scaleY = (short)(this.scaleY * odd);
        this.advance = (short)(this.advance * odd);
        this.offsetX = (ushort)(this.offsetX * odd);
        this.offsetY = (ushort)(this.offsetY * odd);
        this.ascent = (short)(this.ascent * odd);
        this.flags = (short)(this.flags * odd);
        this.baseline = (short)(this.baseline * odd);
        this.capHeight = (short)(this.capHeight * odd);
        this.descent = (short)(this.descent * odd);
        this.xMin = (short)(this.xMin * odd);
        this.leading = (short)(this.leading * odd);
        this.yMax = (short)(this.yMax * odd);
        this.yMin = (short)(this.yMin * odd);
        this.slant = (short)(this.slant * odd);
        this.xMax = (short)(this.xMax * odd);
    }

    public static string GetSignature()
    {
        return StringTable.GetString(1523051004);
    }

    public ushort GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// A new array is built on each call, so callers may change it freely.
    /// </summary>
    public int[] GetSupportedSizes()
    {
        return new int[4]
        {
            0, 
            1, 
            2, 
            4
        };
    }

    public short GetAscent()
    {
        return this.ascent;
    }

    public ushort GetWidth()
    {
        return this.width;
    }

    internal void SetWidth(ushort segLen)
    {
        this.width = segLen;
    }

    public ushort GetHeight()
    {
        return this.height;
    }

    internal void SetHeight(ushort aloc)
    {
        this.height = aloc;
    }

    public ushort GetBlockSize()
    {
        return this.blockSize;
    }

    internal void SetBlockSize(ushort countp)
    {
        this.blockSize = countp;
    }

    public short GetDescent()
    {
        return this.descent;
    }
            
    public short GetLeading()
    {
        return this.leading;
    }

    public short GetCapHeight()
    {
        return this.capHeight;
    }

    public short GetXMin()
    {
        return this.xMin;
    }
           
    public short GetYMin()
    {
        return this.yMin;
    }

    public short GetXMax()
    {
        return this.xMax;
    }

    public short GetYMax()
    {
        return this.yMax;
    }

    public short GetSlant()
    {
        return this.slant;
    }

    public short GetBaseline()
    {
        return this.baseline;
    }

    public short GetFlags()
    {
        return this.flags;
    }

    public short GetSpare()
    {
        return this.spare;
    }

    /// <summary>
    /// Returns the live array, so changes made by the caller alter this table and what
    /// ReadDecompressedData writes; the seeds, padding and pairs getters behave the same way.
    /// </summary>
    public byte[] GetReserved()
    {
        return this.reserved;
    }

    /// <summary>
    /// There is no length check here; the stored array is written as it is and becomes the copy
    /// target in AssignFrom.
    /// </summary>
    internal void SetReserved(byte[] var)
    {
        this.reserved = var;
    }

    public uint[] GetSeeds()
    {
        return this.seeds;
    }
    
    internal void SetSeeds(uint[] step)
    {
        // Exactly four values are required, matching the four slots that reading and writing use.
        if (step.Length != 4)
        {
            throw new GlyphException(StringTable.GetString(1522882224));
        }
        this.seeds = step;
    }

    public byte[] GetPadding()
    {
        return this.padding;
    }

    public ushort GetUnitsPerEm()
    {
        return this.unitsPerEm;
    }

    internal void SetUnitsPerEm(ushort cdb)
    {
        this.unitsPerEm = cdb;
    }

    public ushort GetGridWidth()
    {
        return this.gridWidth;
    }

    public ushort GetGridHeight()
    {
        return this.gridHeight;
    }
    public short GetScaleX()
    {
        return this.scaleX;
    }

    internal void SetScaleX(short size)
    {
        this.scaleX = size;
    }

    public short GetScaleY()
    {
        return this.scaleY;
    }

    internal void SetScaleY(short Par)
    {
        this.scaleY = Par;
    }

    public short GetSkew()
    {
        return this.skew;
    }

    public ushort GetOffsetX()
    {
        return this.offsetX;
    }

    internal void SetOffsetX(ushort par1)
    {
        this.offsetX = par1;
    }

    public ushort GetOffsetY()
    {
        return this.offsetY;
    }

    internal void SetOffsetY(ushort par2)
    {
        this.offsetY = par2;
    }
    public uint[] GetPairs()
    {
        return this.pairs;
    }

    public short GetAdvance()
    {
        return this.advance;
    }

    internal void SetAdvance(short a)
    {
        this.advance = a;
    }

    public short GetBearing()
    {
        return this.bearing;
    }

    internal void SetBearing(short a)
    {
        this.bearing = a;
    }

    public ushort GetKerning()
    {
        return this.kerning;
    }

    public ushort GetTracking()
    {
        return this.tracking;
    }

    public ushort GetSpacing()
    {
        return this.spacing;
    }

    public ushort GetExtraA()
    {
        return this.extraA;
    }

    public ushort GetExtraB()
    {
        return this.extraB;
    }

    /// <summary>
    /// A zero block size falls back to the parameterless Os2Info constructor.
    /// </summary>
    public Os2Info CreateBlock()
    {
        if (this.blockSize != 0)
        {
            return new Os2Info(this.blockSize);
        }
        return new Os2Info();
    }

    internal void SetGridWidth(ushort  a)
    {
        this.gridWidth = a;
    }

    internal void SetGridHeight(ushort a)
    {
        this.gridHeight = a;
    }

    internal void SetBearingValue(short a)
    {
        this.bearing = a;
    }

    internal void SetTracking(ushort a)
    {
        this.tracking = a;
    }

    internal void SetOriginX(short a)
    {
        this.ascent = a;
    }

    internal void SetSpacing(ushort a)
    {
        this.spacing = a;
    }

    internal void SetExtraA(ushort A)
    {
        this.extraA = A;
    }

    internal void SetExtraB(ushort A)
    {
        this.extraB = A;
    }

    /// <summary>
    /// A null source leaves this table unchanged, and a source of any other DataBlock4 type throws.
    /// Arrays are filled element by element instead of being replaced, so each array object stays
    /// the one this table already held.
    /// </summary>
    internal override void AssignFrom(DataBlock4 pI)
    {  
        if (pI == null)
        {
            return;
        }
        Os2Table par1 = pI as Os2Table;
        if (par1 == null)
        {
            throw new ExceptionBase(StringTable.GetString(1522882180));
        }
        this.version = par1.version;
        this.ascent = par1.ascent;
        this.width = par1.width;
        this.height = par1.height;
        this.blockSize = par1.blockSize;
        this.descent = par1.descent;
        this.leading = par1.leading;
        this.capHeight = par1.capHeight;
        this.xMin = par1.xMin;
        this.yMin = par1.yMin;
        this.xMax = par1.xMax;
        this.yMax = par1.yMax;
        this.slant = par1.slant;
        this.baseline = par1.baseline;
        this.flags = par1.flags;
        this.spare = par1.spare;
        // CopyTo needs this.reserved to be at least as long as the source array, and SetReserved
        // can change the length of either.
        par1.reserved.CopyTo(this.reserved, 0);
        this.seeds[0] = par1.seeds[0];
        this.seeds[1] = par1.seeds[1];
        this.seeds[2] = par1.seeds[2];
        this.seeds[3] = par1.seeds[3];
        par1.padding.CopyTo(padding, 0);
        this.unitsPerEm = par1.unitsPerEm;
        this.gridWidth = par1.gridWidth;
        this.gridHeight = par1.gridHeight;
        this.scaleX = par1.scaleX;
        this.scaleY = par1.scaleY;
        this.skew = par1.skew;
        this.offsetX = par1.offsetX;
        this.offsetY = par1.offsetY;
        this.pairs[0] = par1.pairs[0];
        this.pairs[1] = par1.pairs[1];
        this.advance = par1.advance;
        this.bearing = par1.bearing;
        this.kerning = par1.kerning;
        this.tracking = par1.tracking;
        this.spacing = par1.spacing;
        this.extraA = par1.extraA;
        this.extraB = par1.extraB;
    }

    /// <summary>
    /// Takes scale and skew from the source's kerning table. The offsets are the same x value and
    /// the negated y value cast to unsigned, so a y offset of -410 gives offsetY 410.
    /// </summary>
    internal void LoadScale()
    {
        GlyphMetrics cpdf = GetSource().GetKerningTable();
        this.scaleX = cpdf.GetXOffset();
        this.scaleY = cpdf.GetYOffset();
        this.skew = cpdf.GetZOffset();
        this.offsetX = (ushort)(cpdf.GetXOffset());
        this.offsetY = (ushort)(-cpdf.GetYOffset());  
    }

    internal override void ReadFields(BigEndianReader5 reader)
    {
        // Seeking to the data start first makes each call read from the table's beginning,
        // whatever the reader's position.
        reader.Seek(this.GetDataStart());
        this.version = reader.ReadUInt16();
        if (this.version >= 0)
        {
            this.ascent = reader.ReadInt16();
            this.width = reader.ReadUInt16();
            this.height = reader.ReadUInt16();
            this.blockSize = reader.ReadUInt16();
            this.descent = reader.ReadInt16();
            this.leading = reader.ReadInt16();
            this.capHeight = reader.ReadInt16();
            this.xMin = reader.ReadInt16();
            this.yMin = reader.ReadInt16();
            this.xMax = reader.ReadInt16();
            this.yMax = reader.ReadInt16();
            this.slant = reader.ReadInt16();
            this.baseline = reader.ReadInt16();
            this.flags = reader.ReadInt16();
            this.spare = reader.ReadInt16();
            // The reader fills the existing reserved and padding arrays in place, ten bytes and
            // four bytes.
            reader.ReadBytes(10, this.reserved, 0);
            this.seeds[0] = reader.ReadUInt32();
            this.seeds[1] = reader.ReadUInt32();
            this.seeds[2] = reader.ReadUInt32();
            this.seeds[3] = reader.ReadUInt32();
            reader.ReadBytes(4, this.padding, 0);
            this.unitsPerEm = reader.ReadUInt16();
            this.gridWidth = reader.ReadUInt16();
            this.gridHeight = reader.ReadUInt16();
            this.scaleX = reader.ReadInt16();
            this.scaleY = reader.ReadInt16();
            this.skew = reader.ReadInt16();
            this.offsetX = reader.ReadUInt16();
            this.offsetY = reader.ReadUInt16();               
        }
        // Older tables get zero pairs, so values from an earlier read or from the preset do not
        // carry over.
        if (this.version >= 1)
        {
            this.pairs[0] = reader.ReadUInt32();
            this.pairs[1] = reader.ReadUInt32();
        }
        else
        {
            this.pairs[0] = 0;
            this.pairs[1] = 0;
        }
        // There is no else here: below version 2, the five spacing values keep whatever they held
        // before this read.
        if (this.version >= 2)
        {
            this.advance = reader.ReadInt16();
            this.bearing = reader.ReadInt16();
            this.kerning = reader.ReadUInt16();
            this.tracking = reader.ReadUInt16();
            this.spacing = reader.ReadUInt16();
        }
        // Versions 3 and 4 read no more fields than version 2.
        if (this.version >= 5)
        {
            this.extraA = reader.ReadUInt16();
            this.extraB = reader.ReadUInt16();
        }
        // The base class reads after this table's own fields.
        base.ReadFields(reader);
    }

    /// <summary>
    /// When the table is stream-backed, serializes the fields in the order and with the version
    /// gates that ReadFields uses, and PadAndFinish then produces the buffer, offset and length.
    /// Otherwise the base class supplies them.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] beh, out uint offs, out uint len)
    {
        if (IsStreamBacked())
        {
            if (this.version >= 0)
            {
                System.IO.MemoryStream aEs = new System.IO.MemoryStream();
                ByteSink pWr = new ByteSink(aEs, true);
                // The writer is disposed in finally, even if a write throws.
                try
                {
                    pWr.WriteUInt16(this.version);
                    pWr.WriteInt16(this.ascent);
                    pWr.WriteUInt16(this.width);
                    pWr.WriteUInt16(this.height);
                    pWr.WriteUInt16(this.blockSize);
                    pWr.WriteInt16(this.descent);
                    pWr.WriteInt16(this.leading);
                    pWr.WriteInt16(this.capHeight);
                    pWr.WriteInt16(this.xMin);
                    pWr.WriteInt16(this.yMin);
                    pWr.WriteInt16(this.xMax);
                    pWr.WriteInt16(this.yMax);
                    pWr.WriteInt16(this.slant);
                    pWr.WriteInt16(this.baseline);
                    pWr.WriteInt16(this.flags);
                    pWr.WriteInt16(this.spare);
                    // Reserved and padding are written at their current array lengths, and the
                    // seeds and pairs go through WriteOffset where ReadFields read them with
                    // ReadUInt32.
                    pWr.WriteBytes(this.reserved);
                    pWr.WriteOffset(this.seeds[0]);
                    pWr.WriteOffset(this.seeds[1]);
                    pWr.WriteOffset(this.seeds[2]);
                    pWr.WriteOffset(this.seeds[3]);
                    pWr.WriteBytes(this.padding);
                    pWr.WriteUInt16(this.unitsPerEm);
                    pWr.WriteUInt16(this.gridWidth);
                    pWr.WriteUInt16(this.gridHeight);
                    pWr.WriteInt16(this.scaleX);
                    pWr.WriteInt16(this.scaleY);
                    pWr.WriteInt16(this.skew);
                    pWr.WriteUInt16(this.offsetX);
                    pWr.WriteUInt16(this.offsetY);
                    if (this.version >= 1)
                    {
                        pWr.WriteOffset(this.pairs[0]);
                        pWr.WriteOffset(this.pairs[1]);
                    } 
                    if (this.version >= 2)
                    {
                        pWr.WriteInt16(this.advance);
                        pWr.WriteInt16(this.bearing);
                        pWr.WriteUInt16(this.kerning);
                        pWr.WriteUInt16(this.tracking);
                        pWr.WriteUInt16(this.spacing);
                    }
                    if (this.version >= 5)
                    {
                        pWr.WriteUInt16(this.extraA);
                        pWr.WriteUInt16(this.extraB);
                    }
                    this.PadAndFinish(pWr, aEs, out beh, out offs, out len);                        
                }
                finally
                {
                    ((System.IDisposable)(pWr)).Dispose();
                }                 
            }
            else
            {
                base.ReadDecompressedData(out beh, out offs, out len);
                return;
            }
        }
        else
        {
            base.ReadDecompressedData(out beh, out offs, out len);
        }
    }
}
