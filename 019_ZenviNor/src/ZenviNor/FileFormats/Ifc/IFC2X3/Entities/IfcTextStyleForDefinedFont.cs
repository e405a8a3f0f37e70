using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTextStyleForDefinedFont : IfcEntityBase, ITextStyleForDefinedFontSource
  {
    private IfcColour colour;
    private IfcColour backgroundColour;

    [IfcAttributes]
    public IfcColour Colour
    {
      get => this.colour;
      set => this.colour = value;
    }

    [IfcAttributes]
    public IfcColour BackgroundColour
    {
      get => this.backgroundColour;
      set => this.backgroundColour = value;
    }

    IfcSelect ITextStyleForDefinedFontSource.GetColour() => this.Colour;
  }
}
