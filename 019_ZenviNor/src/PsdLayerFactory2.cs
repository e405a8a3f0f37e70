/*
 * Builds text-layer objects for a layered image and edits the descriptor dictionaries that
 * describe them. CreatePsdLayer first registers the layer text with the image's layer-data
 * resource through AddLayerToMetadata, which creates missing resources on demand. The number that
 * call returns goes into the block record from CreateBlockRecord. LoadMetadata, ParseMetadata and
 * TryWriteLayerBounds work on dictionaries decoded by ReadDictionary.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed partial class PsdLayerFactory2
{
  internal static int Signature() => 943868237;

  /// <summary>
  /// Decodes a into a dictionary, makes sure c ends with a fixed suffix, then encodes c with a
  /// preamble and stores the bytes at path b. A c that already ends with the suffix is left
  /// unchanged.
  /// </summary>
  internal static Dictionary<string, object> LoadMetadata(string a, string b, string c)
  {
    byte[] bytes = null;
    Dictionary<string, object> dictionary = ReadDictionary(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293)).GetBytes(a));
    if (!c.EndsWith(ResourceStrings2.GetString(-923330412)))
      c += ResourceStrings2.GetString(-923330412);
    byte[] binInputStream = PdfValueEncoder.EncodeTextWithPreamble(c, null);
    bytes = binInputStream;
    DictionaryPathAccessor.SetValue(dictionary, b, bytes);
    return dictionary;
  }

  internal static Dictionary<string, object> ParseMetadata(string a) => ReadDictionary(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293)).GetBytes(a));

  internal static bool TryWriteLayerBounds(Dictionary<string, object> a, RectangleF b, DocumentNode c, double g)
  {
    Dictionary<string, object> namedStyle = DictionaryPathAccessor.GetDictionary(a, c.GetVersion());
    if (!namedStyle.ContainsKey(c.GetCopyright().Split('.')[0]))
      return false;
    List<object> objectList = DictionaryPathAccessor.GetList(namedStyle, c.GetCopyright());
    if (objectList != null)
    {
      if (objectList.Count > 0)
      {
        object left = Math.Round(b.Left / g, 5);
        object top = Math.Round(b.Top / g, 5);
        object right = Math.Round(b.Right / g, 5);
        object bottom = Math.Round(b.Bottom / g, 5);
        // Read as x,y pairs, slots 0–3 and 28–31 hold right/bottom, 4–11 left/bottom, 12–19
        // left/top and 20–27 right/top, giving four pairs for each corner.
        objectList[4] = objectList[6] = objectList[8] = objectList[10] = objectList[12] = objectList[14] = objectList[16] = objectList[18] = left;
        objectList[13] = objectList[15] = objectList[17] = objectList[19] = objectList[21] = objectList[23] = objectList[25] = objectList[27] = top;
        objectList[0] = objectList[2] = objectList[20] = objectList[22] = objectList[24] = objectList[26] = objectList[28] = objectList[30] = right;
        objectList[1] = objectList[3] = objectList[5] = objectList[7] = objectList[9] = objectList[11] = objectList[29] = objectList[31] = bottom;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// The metadata entry is registered with a box at the origin of g's size before c is altered. c
  /// then loses trailing carriage returns and gains a fixed suffix. The name keeps at most its
  /// first 255 characters, while the resources get the full text. Each channel, ids −1 to 2, gets
  /// zero-filled data and extra data of width·height bytes.
  /// </summary>
  internal static DrawableObject CreatePsdLayer(int a, PsdLayerInfo b, string c, Rectangle g)
  {
    int num1 = AddLayerToMetadata(b, c, new RectangleF(PointF.Empty, (SizeF) g.Size));
    c = c.TrimEnd('\r') + ResourceStrings2.GetString(-923330462);
    string str = c.Substring(0, Math.Min(255, c.Length));
    ChunkDescriptor[] aarkArray = CreateResources(a, g, c, num1);
    DrawableObject full = DrawableObject.Create();
    full.SetResources(aarkArray);
    full.SetTop(g.Top);
    full.SetLeft(g.Left);
    full.SetBottom(g.Bottom);
    full.SetRight(g.Right);
    full.GetDisplayInfo().SetWidth(g.Width);
    full.GetDisplayInfo().SetHeight(g.Height);
    full.SetObjectKind(ObjectKind3.TextLayer);
    full.SetName(str);
    full.SetOpacity(255);
    full.SetVisible(true);
    int num2 = g.Width * g.Height;
    PsdChannelInfo transparency = new PsdChannelInfo();
    transparency.SetChannelId(-1);
    transparency.SetData(new byte[num2]);
    transparency.SetExtraData(new byte[num2]);
    PsdChannelInfo red = new PsdChannelInfo();
    red.SetChannelId(0);
    red.SetData(new byte[num2]);
    red.SetExtraData(new byte[num2]);
    PsdChannelInfo green = new PsdChannelInfo();
    green.SetChannelId(1);
    green.SetData(new byte[num2]);
    green.SetExtraData(new byte[num2]);
    PsdChannelInfo blue = new PsdChannelInfo();
    blue.SetChannelId(2);
    blue.SetData(new byte[num2]);
    blue.SetExtraData(new byte[num2]);
    full.SetChannels(new PsdChannelInfo[4] { transparency, red, green, blue });
    // Relies on CreateResources placing the block record first, since any other type there fails
    // the cast.
    full.SetBackend(new PsdRasterImage(full, b, (CadBlockRecord) aarkArray[0]));
    return full;
  }

  /// <summary>
  /// Reads one value from the bytes, and the cast throws InvalidCastException when that value is
  /// not a dictionary.
  /// </summary>
  private static Dictionary<string, object> ReadDictionary(byte[] a)
  {
    DictionaryPathAccessor accessor = new DictionaryPathAccessor(new ByteReader2(a));
    return (Dictionary<string, object>) accessor.ReadValue();
  }

  /// <summary>
  /// An image without resources gets three defaults, one of them a layer-data chunk. If
  /// FindMetadataResource still finds none, a new chunk is appended to a copied resource array,
  /// which then replaces the old one. The result is what AddLayer returns.
  /// </summary>
  private static int AddLayerToMetadata(PsdLayerInfo a, string b, RectangleF c)
  {
    if (a.GetImageResources() == null)
      a.SetImageResources(new ChunkDescriptor[3]
      {
        CreateSignatureChunk(),
        CreateLayerData(),
        CreateDefaultResource()
      });
    PsdLayerData vzn = a.FindMetadataResource();
    if (vzn == null)
    {
      vzn = CreateLayerData();
      List<ChunkDescriptor> aarkList = new List<ChunkDescriptor>(a.GetImageResources());
      aarkList.Add(vzn);
      a.SetImageResources(aarkList.ToArray());
    }
    if (vzn == null)
      throw new PsdImageException(ResourceStrings2.GetString(-923675280));
    return vzn.AddLayer(b, c);
  }

  /// <summary>
  /// Loads the embedded template payload and removes its layer at index 0 before any layer is
  /// added.
  /// </summary>
  private static PsdLayerData CreateLayerData()
  {
    PsdLayerData vzn = new PsdLayerData();
    vzn.SetPayloadText(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923675348)));
    vzn.RemoveLayer(0);
    return vzn;
  }

  private static ChunkDescriptor CreateSignatureChunk()
  {
    int num = ValueFactory3.ComputeStringHash(ResourceStrings2.GetString(-923675369));
    PayloadChunk chunk = new PayloadChunk(Signature(), num);
    chunk.SetData(new byte[0]);
    return chunk;
  }

  private static BinaryChunk CreateBoundsChunk(Rectangle a)
  {
    CompositeRecord record = new CompositeRecord(a);
    BinaryChunk chunk = new BinaryChunk(new CadName(ResourceStrings2.GetString(-923675364)));
    chunk.SetData(record.Serialize());
    return chunk;
  }

  /// <summary>
  /// Returns left, top, right and bottom records in that order, each storing its value through
  /// SetWidth in points.
  /// </summary>
  private static ContainerSegment[] CreateBoundsParameters(int a, int b, int c, int g)
  {
    ParameterRecord left = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674901)));
    left.SetWidth(a);
    left.SetCurve(MeasureUnit.Points);
    ParameterRecord top = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674896)));
    top.SetWidth(b);
    top.SetCurve(MeasureUnit.Points);
    ParameterRecord right = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674939)));
    right.SetWidth(c);
    right.SetCurve(MeasureUnit.Points);
    ParameterRecord bottom = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674934)));
    bottom.SetWidth(g);
    bottom.SetCurve(MeasureUnit.Points);
    return new ContainerSegment[4] { left, top, right, bottom };
  }

  /// <summary>
  /// The children come in a fixed order of eight: the label b, three name pairs, two bounds blocks,
  /// the layer number c and the serialized bounds. The transform is [1,0,0,1,Left,Top], for example
  /// [1,0,0,1,10,20] for a rectangle at 10,20.
  /// </summary>
  private static CadBlockRecord CreateBlockRecord(Rectangle a, string b, int c)
  {
    CadBlockRecord qbb = new CadBlockRecord(new CadName(ResourceStrings2.GetString(-923675364)), new CadName(0));
    ContainerSegment[] gpuList = new ContainerSegment[8];
    NamedRecord label = new NamedRecord(new CadName(ResourceStrings2.GetString(-923674913)));
    label.SetLabel(b);
    gpuList[0] = label;
    gpuList[1] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923674972)), new CadName(ResourceStrings2.GetString(-923674972)), new CadName(ResourceStrings2.GetString(-923272654)));
    gpuList[2] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923674959)), new CadName(ResourceStrings2.GetString(-923674959)), new CadName(ResourceStrings2.GetString(-923675002)));
    gpuList[3] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923674997)), new CadName(ResourceStrings2.GetString(-923674992)), new CadName(ResourceStrings2.GetString(-923675035)));
    gpuList[4] = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923675030)), new CadName(ResourceStrings2.GetString(-923675030)), ResourceStrings2.GetString(-923292694), CreateBoundsParameters(a.Left, a.Top, a.Right, a.Bottom));
    gpuList[5] = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923675011)), new CadName(ResourceStrings2.GetString(-923675011)), ResourceStrings2.GetString(-923292694), CreateBoundsParameters(a.Left, a.Top, a.Right, a.Bottom));
    IntegerRecord value = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923675061)));
    value.SetValue(c);
    gpuList[6] = value;
    gpuList[7] = CreateBoundsChunk(a);
    qbb.SetTrailingChildren(gpuList);
    qbb.SetTypeCode(50);
    qbb.SetTrailingCode(1);
    qbb.SetTransform(new double[6]{ 1.0, 0.0, 0.0, 1.0, a.Left, a.Top });
    qbb.SetFlags(16);
    qbb.SetFirstName(ResourceStrings2.GetString(-923292694));
    qbb.SetLabel(ResourceStrings2.GetString(-923292694));
    qbb.SetLeadingCode(1);
    return qbb;
  }

  /// <summary>
  /// The block record must stay first because CreatePsdLayer casts element 0. The text, the default
  /// source and the default items for a follow it.
  /// </summary>
  private static ChunkDescriptor[] CreateResources(int a, Rectangle b, string c, int g)
  {
    List<ChunkDescriptor> aarkList = new List<ChunkDescriptor>();
    aarkList.Add(CreateBlockRecord(b, c, g));
    aarkList.Add(ValueFactory3.CreateFromText(c));
    aarkList.Add(ValueFactory3.WrapSource(ResourceKind.Default));
    aarkList.AddRange(ValueFactory3.CreateDefaultItems(a));
    return aarkList.ToArray();
  }
}
