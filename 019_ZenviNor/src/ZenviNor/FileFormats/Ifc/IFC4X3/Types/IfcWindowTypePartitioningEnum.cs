using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary> Enumerations provide a facility for ENUMERATION_TYPE and BINARY_TYPE as found in the EXPRESS schema. See also: 
    /// <LI> http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcwindowtypepartitioningenum.htm </LI>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWindowTypePartitioningEnum
    {
        DOUBLE_PANEL_HORIZONTAL,
        DOUBLE_PANEL_VERTICAL,
        SINGLE_PANEL,
        TRIPLE_PANEL_BOTTOM,
        TRIPLE_PANEL_HORIZONTAL,
        TRIPLE_PANEL_LEFT,
        TRIPLE_PANEL_RIGHT,
        TRIPLE_PANEL_TOP,
        TRIPLE_PANEL_VERTICAL,
        USERDEFINED,
        NOTDEFINED
    }
}
