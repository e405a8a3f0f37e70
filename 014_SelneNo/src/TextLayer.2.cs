/*
 * A PSD layer that carries text through a backend built from its resource headers: a
 * PsdTextLayerEditor from the first ImageResources, or a TextRunElement from a
 * GradientBrushRecord. Text, alignment, font, colour, transform and string-format reads lock on
 * djxh; the Draw methods and the bounds methods do not. Bounds and the transform use the editor's
 * warp settings when the backend is a PsdTextLayerEditor. Otherwise they fall back to the layer's
 * edges and a translation matrix.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FontParsing.OpenType.Serialization;

[Configuration(FormatKind.Extended)]
[Label]
internal sealed class TextLayer : PsdLayer, ITextRenderer
{
  /// <summary>
  /// These three fields are marked for serialization; the preview image and its cached flag are
  /// serialized through the properties below.
  /// </summary>
  [Serialized]
  private LayerData layerData;
  [Serialized]
  private EntryCollection3 renderer;
  [Serialized]
  private CadTextElement textElement;
  private RasterImage previewImage;
  private bool previewCached;

  /// <summary>
  /// layerData is assigned before InitializeTextElement because either backend constructor reads it
  /// from this layer.
  /// </summary>
  internal TextLayer(PsdHeader a, IColorPalette b, LayerData c, ImageHeaderBase[] g)
    : this(a, b)
  {
    this.layerData = c;
    this.SetResources(g);
    this.InitializeTextElement(g);
  }

  private TextLayer(PsdHeader a, IColorPalette b)
  {
    this.SetImageSource(a);
    this.Palette = b;
    this.DataLoader = new PsdRasterImage2((PsdLayer) this, b, a);
  }

  [DefaultConstructor]
  private TextLayer()
  {
  }

  /// <summary>
  /// Copies channels, compression, flags, mask, blending ranges, name and resources from an
  /// existing layer and resets the channel data. It then builds the backend from the copied
  /// resources with the new layer data.
  /// </summary>
  private TextLayer(PsdLayer a, LayerData b)
    : this(a.GetImageSource(), a.GetColorPalette())
  {
    this.SetChannels(a.GetChannels());
    this.SetCompressionMethod(a.GetCompressionMethod());
    this.SetChannelDepthFlags(a.GetChannelDepthFlags());
    this.SetClippingFlag(a.GetClippingFlag());
    this.SetColorMode(a.GetColorMode());
    this.SetPaddingFlag(a.GetPaddingFlag());
    this.SetLayerMask(a.GetLayerMask());
    this.SetBlendingRanges(a.GetBlendingRanges());
    this.SetLayerNameInternal(a.GetName());
    this.SetResources(a.GetResources());
    this.ResetChannelData();
    this.layerData = b;
    this.InitializeTextElement(this.GetResources());
  }

  public string GetText()
  {
    lock (this.djxh)
      return this.textElement.GetText();
  }

  public RectangleF GetBounds5()
  {
    PsdTextLayerEditor editor = this.textElement as PsdTextLayerEditor;
    if (editor != null)
    {
      float scale = TextLayoutHelper.ComputeScale(this.GetTransformMatrix());
      return editor.GetWarpSettings().ccji(scale);
    }
    return new RectangleF(new PointF(this.GetLeft(), this.GetTop()), (SizeF) this.Size);
  }

  /// <summary>
  /// Without an editor, each edge goes through Math.Round, which rounds halves to even: 2.5 becomes
  /// 2 and 3.5 becomes 4.
  /// </summary>
  public void SetBounds(RectangleF a)
  {
    PsdTextLayerEditor editor = this.textElement as PsdTextLayerEditor;
    if (editor != null)
    {
      float scale = TextLayoutHelper.ComputeScale(this.GetTransformMatrix());
      editor.GetWarpSettings().ccjj(a, scale);
      editor.RefreshEngineBounds(a, scale);
    }
    else
    {
      this.SetLeft((int) System.Math.Round((double) a.Left));
      this.SetTop((int) System.Math.Round((double) a.Top));
      this.SetRight((int) System.Math.Round((double) a.Right));
      this.SetBottom((int) System.Math.Round((double) a.Bottom));
    }
  }

  public string GetAlignment()
  {
    lock (this.djxh)
      return this.textElement.GetAlignment();
  }

  internal void SetFontName(string a)
  {
    lock (this.djxh)
      this.textElement.Text(a);
  }

  /// <summary>
  /// When the backend has no font, each call returns a new 10-point font named from the string
  /// table.
  /// </summary>
  public Font GetFont()
  {
    lock (this.djxh)
    {
      if (this.textElement.GetFont() != null)
        return this.textElement.GetFont();
      return new Font(StringTable.GetString(1522890082), 10f, GraphicsUnit.Point);
    }
  }

  public EntryCollectionBase GetRenderer()
  {
    if (this.renderer == null)
      this.renderer = new EntryCollection3(this);
    return (EntryCollectionBase) this.renderer;
  }

  public Color GetColor()
  {
    lock (this.djxh)
      return this.textElement.GetColor();
  }

  public double[] GetTransformMatrix()
  {
    lock (this.djxh)
    {
      // Without an editor, the result is an identity matrix plus a translation; for example, left
      // 10 and top 20 give {1,0,0,1,10,20}.
      if (this.textElement is PsdTextLayerEditor editor)
        return editor.GetTransformValues();
      return new double[6]
      {
        1.0,
        0.0,
        0.0,
        1.0,
        (double) this.GetLeft(),
        (double) this.GetTop()
      };
    }
  }

  /// <summary>
  /// The length is checked before the backend type, so a wrong length throws even without an
  /// editor; with any other backend a valid matrix is ignored.
  /// </summary>
  public void SetTransformMatrix(double[] a)
  {
    if (a.Length != 6)
      throw new PsdFormatException2(StringTable.GetString(1522751551));
    if (!(this.textElement is PsdTextLayerEditor editor))
      return;
    editor.SetTransformValues(a);
  }

  internal PathElement GetOutlines()
  {
    // Requires the backend to be a PsdTextLayerEditor, since editor is used here without a null
    // check.
    PsdTextLayerEditor editor = this.textElement as PsdTextLayerEditor;
    lock (this.djxh)
      return editor.GetTextDocument();
  }

  [Serialized]
  internal RasterImage PreviewImage
  {
    get => this.previewImage;
    set => this.previewImage = value;
  }

  [Serialized]
  internal bool IsPreviewCached
  {
    get => this.previewCached;
    set => this.previewCached = value;
  }

  internal StringFormat GetStringFormat()
  {
    lock (this.djxh)
      return this.textElement.GetStringFormat();
  }

  internal CadTextElement GetTextBackend() => this.textElement;

  internal void SetTextBackend(CadTextElement a) => this.textElement = a;

  /// <summary>
  /// Each Draw overload calls DrawText on the backend and fills any missing argument from the
  /// layer: left and top for position, GetFont().Size for size, and GetColor() for colour.
  /// </summary>
  public void DrawTextLine(string a)
  {
    this.textElement.DrawText(a, new Point(this.GetLeft(), this.GetTop()), this.GetFont().Size, this.GetColor());
  }

  public void DrawTextSized(string a, float b)
  {
    this.textElement.DrawText(a, new Point(this.GetLeft(), this.GetTop()), b, this.GetColor());
  }

  public void DrawTextColored(string a, Color b)
  {
    this.textElement.DrawText(a, new Point(this.GetLeft(), this.GetTop()), this.GetFont().Size, b);
  }

  public void DrawTextSizedColored(string a, float b, Color c)
  {
    this.textElement.DrawText(a, new Point(this.GetLeft(), this.GetTop()), b, c);
  }

  public void DrawTextAt(string a, Point b, float c) => this.textElement.DrawText(a, b, c, this.GetColor());

  public void DrawTextAtColored(string a, Point b, Color c)
  {
    this.textElement.DrawText(a, b, this.GetFont().Size, c);
  }

  public void DrawTextPoint(string a, Point b)
  {
    this.textElement.DrawText(a, b, this.GetFont().Size, this.GetColor());
  }

  public void DrawText(string a, Point b, float c, Color g) => this.textElement.DrawText(a, b, c, g);

  /// <summary>
  /// Builds one TextFontSettings per entry from the editor's warp-settings ccjf. A font found by
  /// FontCache2 fills family, name and style; otherwise the label becomes the family with a null
  /// name. Returns an empty array when the backend is not an editor.
  /// </summary>
  public TextFontSettings[] GetFontEntries()
  {
    TextFontSettings fontSettings;
    OpenTypeFontInfo fontInfo;
    List<TextFontSettings> settingsList = new List<TextFontSettings>();
    PsdTextLayerEditor editor = this.textElement as PsdTextLayerEditor;
    if (editor != null)
    {
      lock (this.djxh)
      {
        foreach (StateHolder4 state in editor.GetWarpSettings().ccjf())
        {
          fontSettings = new TextFontSettings();
          fontSettings.SetFontSize(state.GetIndex());
          fontSettings.SetLineSpacing(state.GetOffset());
          fontSettings.SetIsItalic(state.IsEnabled());
          fontInfo = FontCache2.GetFontInfo(state.GetLabel());
          if (fontInfo != null)
          {
            fontSettings.SetFontFamily(fontInfo.dqvg);
            fontSettings.SetFontName(fontInfo.dqvh);
            fontSettings.SetFontStyle(fontInfo.dqvj);
          }
          else
          {
            fontSettings.SetFontFamily(state.GetLabel());
            fontSettings.SetFontName((string) null);
          }
          settingsList.Add(fontSettings);
        }
      }
    }
    return settingsList.ToArray();
  }

  internal static TextLayer Create(PsdHeader a, IColorPalette b) => new TextLayer(a, b);

  internal static TextLayer Create(PsdLayer a, LayerData b) => new TextLayer(a, b);

  internal static TextLayer Create() => new TextLayer();

  /// <summary>
  /// Factors whose absolute value is below 0.001 count as 1.0; for example, 12 with 0.0005 stays
  /// 12, and 12 with -2 gives -24.
  /// </summary>
  internal static float ScaleSize(float a, double b)
  {
    return (float) ((double) a * (System.Math.Abs(b) >= 0.001 ? b : 1.0));
  }

  /// <summary>
  /// The size is b scaled by c, in pixels, and a's own size is ignored. With cached font info, the
  /// family comes from dqvf and the style is ORed in. If IsFontAvailable rejects the result, the
  /// font is rebuilt with dqvh.
  /// </summary>
  internal static Font CreateScaledFont(Font a, float b, double c, DocumentContext g)
  {
    FontStyle style = a.Style;
    OpenTypeFontInfo fontInfo = FontCache2.GetFontInfo(a.Name);
    string familyName;
    if (fontInfo != null)
    {
      familyName = fontInfo.dqvf;
      style |= fontInfo.dqvj;
    }
    else
      familyName = a.Name;
    Font font = new Font(familyName, ScaleSize(b, c), style, GraphicsUnit.Pixel);
    if (fontInfo != null && !IsFontAvailable(font, g))
      font = new Font(fontInfo.dqvh, ScaleSize(b, c), style, GraphicsUnit.Pixel);
    return font;
  }

  /// <summary>
  /// A font counts as available when the GDI font resolved for it is not the default: the system
  /// default name on POSIX, and the name from FontFactory2.bajj().baix() elsewhere.
  /// </summary>
  internal static bool IsFontAvailable(Font a, DocumentContext b)
  {
    using (System.Drawing.Font font = FontCache2.GetGdiFont(a, b))
      return !PlatformFlags2.IsPosixPlatform() ? !font.Name.Equals(FontFactory2.bajj().baix()) : !font.Name.Equals(System.Drawing.SystemFonts.DefaultFont.Name);
  }

  internal static Font WithFontName(Font a, string b)
  {
    return new Font(b, a.Size, a.Style, a.Unit);
  }

  internal ImageResources GetFirstRunElement()
  {
    foreach (ImageHeaderBase header in this.GetResources())
    {
      if (header is ImageResources)
        return (ImageResources) header;
    }
    return (ImageResources) null;
  }

  protected override void ReleaseManagedResources()
  {
    if (this.PreviewImage != null)
    {
      this.PreviewImage.Dispose();
      this.PreviewImage = (RasterImage) null;
    }
    base.ReleaseManagedResources();
  }

  /// <summary>
  /// Stops at the first ImageResources or GradientBrushRecord in header order; when neither is
  /// present, textElement is left unchanged.
  /// </summary>
  private void InitializeTextElement(ImageHeaderBase[] a)
  {
    foreach (ImageHeaderBase header in a)
    {
      if (header is ImageResources)
      {
        this.textElement = (CadTextElement) new PsdTextLayerEditor((PsdLayer) this, this.layerData, (ImageResources) header);
        break;
      }
      if (header is GradientBrushRecord)
      {
        this.textElement = (CadTextElement) new TextRunElement((PsdLayer) this, this.layerData, (GradientBrushRecord) header);
        break;
      }
    }
  }
}
