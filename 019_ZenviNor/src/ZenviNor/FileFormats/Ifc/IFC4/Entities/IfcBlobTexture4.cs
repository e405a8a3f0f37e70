using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 using Rt = ZenviNor.FileFormats.Ifc.IFC4.Types;
 [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 [System.Runtime.InteropServices.ComVisible(false)]
 public class IfcBlobTexture4: IfcSurfaceTexture4
 {
   private Rt::IfcIdentifier4 rasterFormat;
   private Rt::IfcBinary4 rasterCode;
   [EntityAttribute]
   public Rt::IfcIdentifier4 RasterFormat
   {
    get
    {
     return this.rasterFormat;
    }

    set
    {
     this.rasterFormat = value;
    }
   }
   [EntityAttribute]
   public Rt::IfcBinary4 RasterCode
   {
    get
    {
     return this.rasterCode;
    }

    set
    {
     this.rasterCode = value;
    }
   }
 }

}
