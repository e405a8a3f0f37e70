#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypeHelper;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Controls;
    using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
    using System.CodeDom.Compiler;

    /// <summary>
    /// ENTITY IfcPort
    /// SUBTYPE OF IfcProduct ;
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPort : IfcProduct
    {
        private bool IsRelatingPortOfElement(IfcRelConnectsPortToElement relation)
        {
            return relation.RelatingPort.Equals(this);
        }

        private bool IsRelatedPortOf(IfcRelConnectsPorts relation)
        {
            return relation.RelatedPort == null ? false : relation.RelatedPort.Equals(this);
        }

        private bool IsRelatingPortOf(IfcRelConnectsPorts relation)
        {
            return relation.RelatingPort == null ? false : relation.RelatingPort.Equals(this);
        }
    }
}
#pragma warning restore 1591
