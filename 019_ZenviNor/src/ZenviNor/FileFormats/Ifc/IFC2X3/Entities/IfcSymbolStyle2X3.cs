using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSymbolStyle2X3 : IfcPresentationStyle2X3
  {
    private IfcSymbolStyleSelect2X3 styleOfSymbol;

    [EntityAttribute]
    public IfcSymbolStyleSelect2X3 StyleOfSymbol
    {
      get
      {
        return this.styleOfSymbol;
      }
      set => this.styleOfSymbol = value;
    }
  }
}
