using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDistributionChamberElementTypeEnum
    {
        FORMEDDUCT ,
        INSPECTIONCHAMBER ,
        INSPECTIONPIT ,
        MANHOLE ,
        METERCHAMBER ,
        SUMP ,
        TRENCH ,
        VALVECHAMBER ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDistributionChamberElementTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
