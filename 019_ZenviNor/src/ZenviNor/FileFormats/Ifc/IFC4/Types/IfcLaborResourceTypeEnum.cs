using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLaborResourceTypeEnum
    {
        ADMINISTRATION ,
        CARPENTRY ,
        CLEANING ,
        CONCRETE ,
        DRYWALL ,
        ELECTRIC ,
        FINISHING ,
        FLOORING ,
        GENERAL ,
        HVAC ,
        LANDSCAPING ,
        MASONRY ,
        PAINTING ,
        PAVING ,
        PLUMBING ,
        ROOFING ,
        SITEGRADING ,
        STEELWORK ,
        SURVEYING ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcLaborResourceTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
