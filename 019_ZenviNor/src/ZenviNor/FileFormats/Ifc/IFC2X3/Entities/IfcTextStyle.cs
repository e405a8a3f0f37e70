using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTextStyle : IfcPresentationStyle, ITextStyleSource, IPresentationStyle, IIfcEntity, IDrawingEntity
  {
    private IfcCharacterStyleSelect textCharacterAppearance;
    private IfcTextStyleSelect textStyle;
    private IfcTextFontSelect textFontStyle;

    [IfcAttributes]
    public IfcCharacterStyleSelect TextCharacterAppearance
    {
      get => this.textCharacterAppearance;
      set => this.textCharacterAppearance = value;
    }

    [IfcAttributes]
    public IfcTextStyleSelect TextStyle
    {
      get => this.textStyle;
      set => this.textStyle = value;
    }

    [IfcAttributes]
    public IfcTextFontSelect TextFontStyle
    {
      get => this.textFontStyle;
      set => this.textFontStyle = value;
    }

    ITextStyleForDefinedFontSource ITextStyleSource.GetCharacterAppearance() => this.TextCharacterAppearance == null ? null : this.TextCharacterAppearance.Value as ITextStyleForDefinedFontSource;

    IfcSelect ITextStyleSource.GetTextFontStyle() => this.TextFontStyle;
  }
}
