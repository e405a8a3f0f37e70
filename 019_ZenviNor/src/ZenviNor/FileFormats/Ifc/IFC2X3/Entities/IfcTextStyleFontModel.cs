using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTextStyleFontModel : 
    IfcPreDefinedTextFont,
    ITextStyleFontModelSource,
    IPreDefinedTextFont,
    IPreDefinedItem,
    ITextFontSelect,
    IIfcEntity,
    IDrawingEntity
  {
    private IfcCollection<IfcTextFontName> fontFamily;
    private IfcFontStyle fontStyle;
    private IfcFontVariant fontVariant;
    private IfcFontWeight fontWeight;
    private IfcSizeSelect fontSize;

    [IfcAttributes]
    [XmlSelect(ItemType = typeof (IfcTextFontName))]
    public IfcCollection<IfcTextFontName> FontFamily
    {
      get => this.fontFamily;
      set => this.fontFamily = value;
    }

    [IfcAttributes]
    public IfcFontStyle FontStyle
    {
      get => this.fontStyle;
      set => this.fontStyle = value;
    }

    [IfcAttributes]
    public IfcFontVariant FontVariant
    {
      get => this.fontVariant;
      set => this.fontVariant = value;
    }

    [IfcAttributes]
    public IfcFontWeight FontWeight
    {
      get => this.fontWeight;
      set => this.fontWeight = value;
    }

    [IfcAttributes]
    public IfcSizeSelect FontSize
    {
      get => this.fontSize;
      set => this.fontSize = value;
    }

    IfcCollection<string> ITextStyleFontModelSource.GetFontFamily() => this.FontFamily == null ? null : this.FontFamily.Select<string>(fontName => fontName.Value);

    string ITextStyleFontModelSource.GetFontStyle() => this.FontStyle == null ? (string) null : this.FontStyle.Value;

    bool ITextStyleFontModelSource.TryGetFontSize(out double size)
    {
      size = 0.0;
      if (this.FontSize == null || !(this.FontSize.Value is IfcPositiveLengthMeasure))
        return false;
      size = ((IfcPositiveLengthMeasure) this.FontSize.Value).Value.Value;
      return true;
    }
  }
}
