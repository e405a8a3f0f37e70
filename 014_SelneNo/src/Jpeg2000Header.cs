/// <summary>
/// Holds image header and tile state as plain properties over private fields, with no checks or
/// logic of its own. It covers the tile grid's origin, step and counts, the per-tile coding
/// parameters, the decoding options, and several buffers, sizes and read positions named for PPM
/// data, plus one offset named for PPT data.
/// </summary>
internal sealed class Jpeg2000Header
{
  private short rsiz;
  private uint tileOriginX;
  private uint tileOriginY;
  private uint tileStepX;
  private uint tileStepY;
  private string comment;
  /// <summary>
  /// The tile counts are signed ints, unlike the unsigned origin and step values, so arithmetic
  /// that mixes them needs casts.
  /// </summary>
  private int tileCountX;
  private int tileCountY;
  private uint ppmLength;
  private byte[] ppmData;
  /// <summary>
  /// The sizes, lengths and offsets here are unsigned, while ppmDataCurrent is a signed int.
  /// </summary>
  private uint ppmDataRead;
  private int ppmDataCurrent;
  private uint ppmDataCurrentOffset;
  private uint pptDataCurrentOffset;
  private byte[] ppmBuffer;
  private byte[] ppmDataFirst;
  private uint ppmDataSize;
  private uint ppmStore;
  private uint ppmPrevious;
  /// <summary>
  /// Nothing in this class ties the length of this array to TileCountX times TileCountY.
  /// </summary>
  private CodingParameters[] tileCodingParameters;
  private DecodeTileOptions decodingParameters;
  /// <summary>
  /// Ppm starts at 1, while every other field starts at its default of zero or null.
  /// </summary>
  private uint ppm = 1;

  public short Rsiz
  {
    get => this.rsiz;
    set => this.rsiz = value;
  }

  public uint TileOriginX
  {
    get => this.tileOriginX;
    set => this.tileOriginX = value;
  }

  public uint TileOriginY
  {
    get => this.tileOriginY;
    set => this.tileOriginY = value;
  }

  public uint TileStepX
  {
    get => this.tileStepX;
    set => this.tileStepX = value;
  }

  public uint TileStepY
  {
    get => this.tileStepY;
    set => this.tileStepY = value;
  }

  public string Comment
  {
    get => this.comment;
    set => this.comment = value;
  }

  public int TileCountX
  {
    get => this.tileCountX;
    set => this.tileCountX = value;
  }

  public int TileCountY
  {
    get => this.tileCountY;
    set => this.tileCountY = value;
  }

  public byte[] PpmData
  {
    get => this.ppmData;
    set => this.ppmData = value;
  }

  public uint PpmDataRead
  {
    get => this.ppmDataRead;
    set => this.ppmDataRead = value;
  }

  /// <summary>
  /// This is a second name for PpmDataCurrent. Both read and write the ppmDataCurrent field, so a
  /// change made through one shows through the other.
  /// </summary>
  public int PpmDataCurrentPosition
  {
    get => this.PpmDataCurrent;
    set => this.PpmDataCurrent = value;
  }

  public byte[] PpmBuffer
  {
    get => this.ppmBuffer;
    set => this.ppmBuffer = value;
  }

  public byte[] PpmDataFirst
  {
    get => this.ppmDataFirst;
    set => this.ppmDataFirst = value;
  }

  public uint PpmDataSize
  {
    get => this.ppmDataSize;
    set => this.ppmDataSize = value;
  }

  public uint PpmStore
  {
    get => this.ppmStore;
    set => this.ppmStore = value;
  }

  public uint PpmPrevious
  {
    get => this.ppmPrevious;
    set => this.ppmPrevious = value;
  }

  public CodingParameters[] TileCodingParameters
  {
    get => this.tileCodingParameters;
    set => this.tileCodingParameters = value;
  }

  public DecodeTileOptions DecodingParameters
  {
    get => this.decodingParameters;
    set => this.decodingParameters = value;
  }

  public uint Ppm
  {
    get => this.ppm;
    set => this.ppm = value;
  }

  public uint PpmLength
  {
    get => this.ppmLength;
    set => this.ppmLength = value;
  }

  public int PpmDataCurrent
  {
    get => this.ppmDataCurrent;
    set => this.ppmDataCurrent = value;
  }

  public uint PpmDataCurrentOffset
  {
    get => this.ppmDataCurrentOffset;
    set => this.ppmDataCurrentOffset = value;
  }

  public uint PptDataCurrentOffset
  {
    get => this.pptDataCurrentOffset;
    set => this.pptDataCurrentOffset = value;
  }
}
