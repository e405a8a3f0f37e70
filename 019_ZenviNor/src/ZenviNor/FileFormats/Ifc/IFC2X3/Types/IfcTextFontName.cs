using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    //
    //  IFCTEXTFONTNAME
    //
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextFontName : IIfcType
    {
        public string Value { get; set; }
    }
}
