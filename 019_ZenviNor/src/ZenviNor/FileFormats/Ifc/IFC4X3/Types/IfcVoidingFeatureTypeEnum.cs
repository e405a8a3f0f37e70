using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary> Enumerations provide a facility for ENUMERATION_TYPE and BINARY_TYPE as found in the EXPRESS schema. See also: 
    /// <LI> http://www.buildingsmart-tech.org/ifc/IFC2x3/final/html/link/ifcvoidingfeaturetypeenum.htm </LI>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcVoidingFeatureTypeEnum
    {
        CHAMFER,
        CUTOUT,
        EDGE,
        HOLE,
        MITER,
        NOTCH,
        USERDEFINED,
        NOTDEFINED
    }
}
