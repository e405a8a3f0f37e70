/*
 * Holds five unrelated pieces of document-processing support: a key-agreement cipher with an
 * appended MAC tag, a reader and writer for a document's named-variable table, a four-edge integer
 * bounds struct, a filter that builds only when a language code matches, and a writer that turns
 * section layout rectangles into page-metric properties. In DataCipher, Transform derives a shared
 * secret that feeds either Encrypt or Decrypt, and both of those draw their key bytes from
 * GenerateKeyBytes. VariableStorage's reader and writer share one layout, and
 * GetSortedVariableNames fixes the entry order. ShapeMetricsWriter's constructor computes every
 * property once, through three margin helpers.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;

/// <summary>
/// Encrypts or decrypts a buffer with keys derived from an agreement between a private and a public
/// parameter, and appends or checks a tag of textStream.GetPosition() bytes computed over the
/// ciphertext followed by the IV.
/// </summary>
internal sealed class DataCipher
{
  private readonly IRecordHandler recordHandler;
  private readonly IStreamWriter streamWriter;
  private readonly ITextStream textStream;
  private readonly BufferedCipher cipher;
  /// <summary>
  /// Sized once in the constructor to the tag length; Decrypt writes the computed tag here before
  /// the comparison.
  /// </summary>
  private readonly byte[] macBuffer;
  private bool forEncryption;
  private ICipherParameters privateParameters;
  private ICipherParameters publicParameters;
  private KeyMaterial5 keyMaterial;

  public DataCipher(IRecordHandler recordHandler, IStreamWriter streamWriter, ITextStream textStream)
    : this(recordHandler, streamWriter, textStream, (BufferedCipher) null)
  {
  }

  public DataCipher(IRecordHandler recordHandler, IStreamWriter streamWriter, ITextStream textStream, BufferedCipher cipher)
  {
    this.recordHandler = recordHandler;
    this.streamWriter = streamWriter;
    this.textStream = textStream;
    // The tag length is fixed here, so it must not change between construction and later Transform
    // calls.
    this.macBuffer = new byte[textStream.GetPosition()];
    this.cipher = cipher;
  }

  /// <summary>
  /// Must run before Transform; the cast throws InvalidCastException unless parameters is a
  /// KeyMaterial5.
  /// </summary>
  public void Initialize(bool forEncryption, ICipherParameters privateParameters, ICipherParameters publicParameters, ICipherParameters parameters)
  {
    this.forEncryption = forEncryption;
    this.privateParameters = privateParameters;
    this.publicParameters = publicParameters;
    this.keyMaterial = (KeyMaterial5) parameters;
  }

  /// <summary>
  /// Expects input laid out as ciphertext followed by the tag, and returns only the plaintext.
  /// </summary>
  private byte[] Decrypt(byte[] input, int inOffset, int inLength, byte[] passwordData)
  {
    byte[] output = (byte[]) null;
    KeyParameter macKey = (KeyParameter) null;
    ByteDataPair kdfParameters = new ByteDataPair(passwordData, this.keyMaterial.GetKey());
    int macKeySize = this.keyMaterial.GetRounds();
    this.streamWriter.WriteHeader((CipherParameters3) kdfParameters);
    // Input shorter than the tag cannot hold one and is rejected before any key bytes are used.
    if (inLength < this.textStream.GetPosition())
      throw new CipherException2(StringTable2.Lookup(-2078006705));
    // From here inLength counts only the ciphertext; for example, 52 bytes with a 32-byte tag
    // leave 20.
    inLength -= this.textStream.GetPosition();
    if (this.cipher == null)
    {
      // Stream mode: one derived run gives inLength XOR bytes followed by macKeySize/8 MAC key
      // bytes; with 20 bytes of input and 128 from GetRounds, that is 20 + 16 = 36 bytes.
      byte[] keyBytes = this.GenerateKeyBytes(kdfParameters, inLength + macKeySize / 8);
      output = new byte[inLength];
      for (int index = 0; index != inLength; ++index)
        output[index] = (byte) ((uint) input[inOffset + index] ^ (uint) keyBytes[index]);
      macKey = new KeyParameter(keyBytes, inLength, macKeySize / 8);
    }
    else
    {
      // Cipher mode: the first cipherKeySize/8 derived bytes key the cipher and the next
      // macKeySize/8 bytes key the MAC.
      int cipherKeySize = ((ByteSegment3) (object) this.keyMaterial).GetCount();
      byte[] keyBytes = this.GenerateKeyBytes(kdfParameters, cipherKeySize / 8 + macKeySize / 8);
      this.cipher.asin(false, (ICipherParameters) new KeyParameter(keyBytes, 0, cipherKeySize / 8));
      output = this.cipher.asio(input, inOffset, inLength);
      macKey = new KeyParameter(keyBytes, cipherKeySize / 8, macKeySize / 8);
    }
    byte[] iv = this.keyMaterial.GetIv();
    // The MAC covers the ciphertext as received, not the plaintext, so it matches what Encrypt
    // tagged.
    this.textStream.Attach((ICipherParameters) macKey);
    this.textStream.WriteBytes(input, inOffset, inLength);
    this.textStream.WriteBytes(iv, 0, iv.Length);
    this.textStream.ReadBytes(this.macBuffer, 0);
    inOffset += inLength;
    // The trailing macBuffer.Length bytes after the ciphertext are checked against the computed
    // tag through ByteArrayHelper.achz, and a mismatch throws.
    if (!ByteArrayHelper.achz(ByteArrayHelper.achz(input, inOffset, inOffset + this.macBuffer.Length), this.macBuffer))
      throw new CipherException2(StringTable2.Lookup(-2078006628));
    return output;
  }

  /// <summary>
  /// Returns the ciphertext with room reserved after it, into which the tag is written last.
  /// </summary>
  private byte[] Encrypt(byte[] input, int inOffset, int inLength, byte[] passwordData)
  {
    byte[] sourceArray = (byte[]) null;
    KeyParameter macKey = (KeyParameter) null;
    ByteDataPair kdfParameters = new ByteDataPair(passwordData, this.keyMaterial.GetKey());
    int destinationIndex = 0;
    int macKeySize = this.keyMaterial.GetRounds();
    if (this.cipher == null)
    {
      byte[] keyBytes = this.GenerateKeyBytes(kdfParameters, inLength + macKeySize / 8);
      // Stream mode keeps the ciphertext the same length as the input, so the tag starts at offset
      // inLength.
      sourceArray = new byte[inLength + this.textStream.GetPosition()];
      destinationIndex = inLength;
      for (int index = 0; index != inLength; ++index)
        sourceArray[index] = (byte) ((uint) input[inOffset + index] ^ (uint) keyBytes[index]);
      macKey = new KeyParameter(keyBytes, inLength, macKeySize / 8);
    }
    else
    {
      int cipherKeySize = ((ByteSegment3) (object) this.keyMaterial).GetCount();
      byte[] keyBytes = this.GenerateKeyBytes(kdfParameters, cipherKeySize / 8 + macKeySize / 8);
      this.cipher.asin(true, (ICipherParameters) new KeyParameter(keyBytes, 0, cipherKeySize / 8));
      // The first overload's result sizes a scratch buffer; the bytes written by the next two
      // calls are summed, and that total sets where the tag goes.
      destinationIndex = this.cipher.asin(inLength);
      byte[] outBytes = new byte[destinationIndex];
      int processed = this.cipher.asin(input, inOffset, inLength, outBytes, 0);
      int total = this.cipher.asin(outBytes, processed) + processed;
      sourceArray = new byte[total + this.textStream.GetPosition()];
      destinationIndex = total;
      // The scratch buffer can be larger than the bytes written, so only total bytes are copied
      // ahead of the tag.
      Array.Copy((Array) outBytes, 0, (Array) sourceArray, 0, total);
      macKey = new KeyParameter(keyBytes, cipherKeySize / 8, macKeySize / 8);
    }
    byte[] iv = this.keyMaterial.GetIv();
    this.textStream.Attach((ICipherParameters) macKey);
    this.textStream.WriteBytes(sourceArray, 0, destinationIndex);
    this.textStream.WriteBytes(iv, 0, iv.Length);
    // Writes the tag directly after the ciphertext, filling the reserved tail.
    this.textStream.ReadBytes(sourceArray, destinationIndex);
    return sourceArray;
  }

  /// <summary>
  /// Fills nBytes with output from streamWriter after giving it the pair of agreement bytes and key
  /// material, so the same inputs always yield the same bytes for both directions.
  /// </summary>
  private byte[] GenerateKeyBytes(ByteDataPair input, int nBytes)
  {
    byte[] outBytes = new byte[nBytes];
    this.streamWriter.WriteHeader((CipherParameters3) input);
    this.streamWriter.WriteBytes(outBytes, 0, outBytes.Length);
    return outBytes;
  }

  /// <summary>
  /// Rebinds the private parameters on every call, so each call recomputes the agreement value.
  /// </summary>
  public byte[] Transform(byte[] input, int inOffset, int inLength)
  {
    this.recordHandler.Bind(this.privateParameters);
    BigNumber agreement = this.recordHandler.Evaluate(this.publicParameters);
    // The agreement is padded to GetDegree() bytes, so equal values always give equal-length
    // secret input.
    byte[] passwordData = BigIntegerHelpers.ToByteArrayPadded(this.recordHandler.GetDegree(), agreement);
    try
    {
      return this.forEncryption ? this.Encrypt(input, inOffset, inLength, passwordData) : this.Decrypt(input, inOffset, inLength, passwordData);
    }
    finally
    {
      // The secret bytes are cleared even when Decrypt throws on a short input or a tag mismatch.
      Array.Clear((Array) passwordData, 0, passwordData.Length);
    }
  }
}

/// <summary>
/// Reads and writes the named-variable table in the layout: 0xFFFF marker, count, a short, each
/// name followed by an int, then each value in the same order.
/// </summary>
internal sealed class VariableStorage
{
  internal static byte[] ReadVbaVariables(CompatHelper compatHelper, BinaryReader reader, ZenbeMex.Document document)
  {
    byte[] bytes = (byte[]) null;
    // A zero in djsl means the table is absent; the result is null and no variables are added.
    if (compatHelper.ctbu.bcrw.djsl == 0)
      return (byte[]) null;
    reader.BaseStream.Position = (long) compatHelper.ctbu.bcrw.djsk;
    if ((int) reader.ReadUInt16() != (int) ushort.MaxValue)
      throw new InvalidOperationException(StringTable2.Lookup(-2076356177));
    // A negative count makes the array allocation throw OverflowException.
    short num1 = reader.ReadInt16();
    // The short written as 4 by WriteVbaVariables is read and ignored.
    reader.ReadInt16();
    string[] strArray = new string[(int) num1];
    for (int index = 0; index < (int) num1; ++index)
    {
      strArray[index] = BinaryStringReader.ReadEncodedString(reader, true, false);
      reader.ReadInt32();
    }
    for (int index = 0; index < (int) num1; ++index)
    {
      // Every name is paired with a value by position; the one special name carries raw bytes
      // instead of a string.
      if (strArray[index] != StringTable2.Lookup(-2076356106))
      {
        string str = BinaryStringReader.ReadEncodedString(reader, true, false);
        document.Variables.Add(strArray[index], str);
      }
      else
      {
        // The stored length counts two-byte units, so 5 means 10 bytes.
        int count = (int) reader.ReadUInt16() * 2;
        bytes = reader.ReadBytes(count);
      }
    }
    // Null when the special entry is absent; if it appears more than once, the last one read wins.
    return bytes;
  }

  /// <summary>
  /// Returns the number of bytes written, or 0 with nothing written when there are no names.
  /// </summary>
  internal static int WriteVbaVariables(ZenbeMex.Document document, BinaryWriter writer)
  {
    long position = writer.BaseStream.Position;
    string[] varNames = VariableStorage.GetSortedVariableNames(document);
    if (varNames.Length == 0)
      return 0;
    writer.Write(ushort.MaxValue);
    writer.Write((short) varNames.Length);
    // Read back and skipped by ReadVbaVariables.
    writer.Write((short) 4);
    foreach (string s in varNames)
    {
      BinaryStringWriter.WriteStringWithLength(s, int.MaxValue, writer, true, false);
      writer.Write(0);
    }
    foreach (string varName in varNames)
    {
      if (varName != StringTable2.Lookup(-2076356106))
      {
        BinaryStringWriter.WriteStringWithLength(document.Variables[varName], int.MaxValue, writer, true, false);
      }
      else
      {
        byte[] vbaProject = document.VbaProject != null ? document.VbaProject.fjaz() : (byte[]) null;
        if (vbaProject != null)
        {
          // Writes the length in two-byte units, matching the reader's doubling: a 10-byte project
          // is stored as 5.
          writer.Write((ushort) (vbaProject.Length / 2));
          writer.Write(vbaProject);
        }
      }
    }
    return (int) writer.BaseStream.Position - (int) position;
  }

  /// <summary>
  /// Collects the variable keys plus the special name when the project yields bytes, and sorts them
  /// with SortKeyComparer2, so names and values are written in one matching order.
  /// </summary>
  internal static string[] GetSortedVariableNames(ZenbeMex.Document document)
  {
    int count = document.Variables.Count;
    bool flag = document.VbaProject != null && document.VbaProject.fjaz() != null;
    if (flag)
      ++count;
    string[] array = new string[count];
    int index = 0;
    foreach (KeyValuePair<string, string> variable in document.Variables)
      array[index++] = variable.Key;
    if (flag)
      array[array.Length - 1] = StringTable2.Lookup(-2076356106);
    Array.Sort<string>(array, (IComparer<string>) SortKeyComparer2.Instance);
    return array;
  }
}

/// <summary>
/// Holds four integer edges; Width and Height are plain differences and go negative if the edges
/// are reversed.
/// </summary>
internal struct FileTimeValue
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Left;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Top;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Right;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Bottom;

  internal int Width() => this.Right - this.Left;

  internal int Height() => this.Bottom - this.Top;

  public override string ToString()
  {
    return string.Format(StringTable2.Lookup(-2077892124), (object) this.Left, (object) this.Top, (object) this.Right, (object) this.Bottom);
  }

  internal Rectangle2 ToRectangle() => Rectangle2.FromLtrb(this.Left, this.Top, this.Right, this.Bottom);

  internal static FileTimeValue FromRectangle(Rectangle2 input)
  {
    return new FileTimeValue()
    {
      Left = input.LeftBound(),
      Right = input.RightBound(),
      Top = input.TopBound(),
      Bottom = input.BottomBound()
    };
  }

  /// <summary>
  /// Places the size at the origin, so Width and Height equal the pair's first and second values.
  /// </summary>
  internal static FileTimeValue FromSize(IndexPair input)
  {
    return new FileTimeValue()
    {
      Left = 0,
      Right = input.GetFirst(),
      Top = 0,
      Bottom = input.GetSecond()
    };
  }
}

internal sealed class FieldResultBinder : FilterBase2
{
  private readonly int expectedCode;

  private FieldResultBinder(ByteSource3 font, EncodedTableSet graphicsLayout, int conditionalStl)
    : base(font, graphicsLayout)
  {
    this.expectedCode = conditionalStl;
  }

  public static FieldResultBinder TryCreate(ByteSource3 font, EncodedTableSet graphicsLayout, int conditionalStl)
  {
    // Returns null unless the code derived from graphicsLayout equals conditionalStl, so callers
    // must check the result.
    return FeatureChecker.aobp(graphicsLayout.evjg()) != conditionalStl ? (FieldResultBinder) null : new FieldResultBinder(font, graphicsLayout, conditionalStl);
  }

  public override IStreamAccessor Flush(CharsetKey trPr)
  {
    // Rejects a null trPr or one whose code differs from the code fixed at creation; otherwise
    // wraps a new entry built from the input.
    return trPr == null || LanguageCodes.ToCode(trPr) != this.expectedCode ? throw new InvalidOperationException(StringTable2.Lookup(-2077822075) + (object) trPr) : (IStreamAccessor) new ResultWrapper(EntryFactory.cfav(FeatureChecker.aobp(this.expectedCode), true, this.Parameters, this.Input.aifn()));
  }
}

internal sealed partial class ShapeMetricsWriter : PropertyBag4
{
  /// <summary>
  /// Unions each of four rectangle kinds across all sections, then stores page size, margins,
  /// header and footer positions and header flags as properties, with sizes taken from the first
  /// section.
  /// </summary>
  internal ShapeMetricsWriter(SectionHeaderFooters mapInfo, bool includeBackground = true)
  {
    ContentSource2 firstSection = mapInfo.Sections().First<ContentSource2>();
    RectangleF self = RectangleExtensions.UnionAll<ContentSource2>((IEnumerable<ContentSource2>) mapInfo.Sections(), LambdaCache.BodyRectSelector ?? (LambdaCache.BodyRectSelector = new Func<ContentSource2, RectangleF>(LambdaCache.Instance.acar)));
    RectangleF rectangleF1 = RectangleExtensions.UnionAll<ContentSource2>((IEnumerable<ContentSource2>) mapInfo.Sections(), LambdaCache.HeaderRectSelector ?? (LambdaCache.HeaderRectSelector = new Func<ContentSource2, RectangleF>(LambdaCache.Instance.acas)));
    RectangleF rectangleF2 = RectangleExtensions.UnionAll<ContentSource2>((IEnumerable<ContentSource2>) mapInfo.Sections(), LambdaCache.FooterRectSelector ?? (LambdaCache.FooterRectSelector = new Func<ContentSource2, RectangleF>(LambdaCache.Instance.acat)));
    RectangleF rectangleF3 = RectangleExtensions.UnionAll<ContentSource2>((IEnumerable<ContentSource2>) mapInfo.Sections(), LambdaCache.FooterExtraRectSelector ?? (LambdaCache.FooterExtraRectSelector = new Func<ContentSource2, RectangleF>(LambdaCache.Instance.acau)));
    // The combined extent used for the left and right margins leaves out the fourth union.
    RectangleF a = RectangleExtensions.UnionAllRects((IEnumerable<RectangleF>) new RectangleF[3]
    {
      self,
      rectangleF1,
      rectangleF2
    });
    this.Add((PropertyKey) 6, (object) firstSection.ervx().Width);
    this.Add((PropertyKey) 7, (object) firstSection.ervx().Height);
    if (!rectangleF1.IsEmpty)
      this.Add((PropertyKey) 43, (object) (float) System.Math.Floor((double) rectangleF1.Top));
    // Measures from page bottom to the lower of the two footer unions, never below 0.
    if (!rectangleF2.IsEmpty)
      this.Add((PropertyKey) 44, (object) (float) System.Math.Floor((double) System.Math.Max(0.0f, firstSection.ervx().Height - System.Math.Max(rectangleF2.Bottom, rectangleF3.Bottom))));
    this.Add((PropertyKey) 4, (object) (float) System.Math.Floor((double) this.ComputeTopMargin(rectangleF1, self, mapInfo.Sections().Count)));
    RectangleF rectangleF4 = rectangleF2;
    float bottom = self.Bottom;
    SizeF sizef = firstSection.ervx();
    double height = (double) sizef.Height;
    int count = mapInfo.Sections().Count;
    int num1 = includeBackground ? 1 : 0;
    double num2 = (double) this.ComputeBottomMargin(rectangleF4, bottom, (float) height, count, num1 != 0);
    this.Add((PropertyKey) 5, (object) (float) System.Math.Floor(num2));
    // The left margin is the combined left edge clamped to 0..216: 300 gives 216 and -5 gives 0.
    this.Add((PropertyKey) 2, (object) System.Math.Min(216f, System.Math.Max(0.0f, a.Left)));
    // The right margin is the gap from the combined right edge to the page width, clamped to
    // 0..144.
    this.Add((PropertyKey) 3, (object) System.Math.Min(144f, System.Math.Max(0.0f, firstSection.ervx().Width - a.Right)));
    if (firstSection.ervz() != null)
    {
      this.Add((PropertyKey) 59, (object) firstSection.ervz().ecej());
      this.Add((PropertyKey) 60, (object) firstSection.ervz().ecek());
    }
    this.Add((PropertyKey) 61, (object) mapInfo.HasEvenOddHeaders());
    this.Add((PropertyKey) 62, (object) mapInfo.HasFirstPageHeaders());
  }

  /// <summary>
  /// Without a replaceRect, returns the default (32 for one area, otherwise 56) capped by
  /// screenImageRect.Top: a top of 72 gives 32 and 20 gives 20. Otherwise returns the bottom of
  /// replaceRect plus the clamped gap: bottom 50, top 70 and one area give 50 + 12 = 62.
  /// </summary>
  private float ComputeTopMargin(RectangleF replaceRect, RectangleF screenImageRect, int numAreas)
  {
    if (replaceRect.IsEmpty)
    {
      float x = numAreas == 1 ? 32f /*0x20*/ : 56f;
      float num = System.Math.Max(0.0f, screenImageRect.Top);
      return System.Math.Min(x, num);
    }
    float num1 = this.ClampDistance(screenImageRect.Top - replaceRect.Bottom, numAreas);
    return replaceRect.Bottom + num1;
  }

  /// <summary>
  /// With page height 792, mainRect top 740, cover start 720 and one area, the gap clamps to 12 and
  /// the result is 792 - 740 + 12 = 64; without the background flag it is capped at 792 - 740 = 52.
  /// </summary>
  private float ComputeBottomMargin(
    RectangleF mainRect,
    float coverStartPosition,
    float coverHeight,
    int numAreas,
    bool isRemainingMapAreasRectWithBackground)
  {
    if (mainRect.IsEmpty)
    {
      float x = numAreas == 1 ? 32f /*0x20*/ : 56f;
      float num = System.Math.Max(0.0f, System.Math.Min(x, coverHeight - coverStartPosition));
      // Without the background flag, the result never exceeds the space below coverStartPosition.
      return isRemainingMapAreasRectWithBackground ? num : System.Math.Min(num, System.Math.Max(0.0f, coverHeight - coverStartPosition));
    }
    float num1 = this.ClampDistance(mainRect.Top - coverStartPosition, numAreas);
    float num2 = System.Math.Max(0.0f, coverHeight - mainRect.Top + num1);
    return isRemainingMapAreasRectWithBackground ? num2 : System.Math.Min(num2, System.Math.Max(0.0f, coverHeight - mainRect.Top));
  }

  /// <summary>
  /// Clamps a distance to 0..12 for a single area or 0..24 otherwise.
  /// </summary>
  private float ClampDistance(float shapeToScreen, int numAreas)
  {
    float x = numAreas == 1 ? 12f : 24f;
    return System.Math.Max(0.0f, System.Math.Min(x, shapeToScreen));
  }

  [Serializable]
  private sealed partial class LambdaCache
  {
    /// <summary>
    /// These four delegates are created on the first constructor call and reused afterwards; each
    /// points to a method on Instance.
    /// </summary>
    public static Func<ContentSource2, RectangleF> BodyRectSelector;
    public static Func<ContentSource2, RectangleF> HeaderRectSelector;
    public static Func<ContentSource2, RectangleF> FooterRectSelector;
    public static Func<ContentSource2, RectangleF> FooterExtraRectSelector;
    public static readonly ShapeMetricsWriter.LambdaCache Instance = new ShapeMetricsWriter.LambdaCache();
  }
}
