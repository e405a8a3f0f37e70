namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConstructionMaterialResource2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcConstructionMaterialResource2X3 : IfcConstructionResource2X3
    {
        private IfcCollection<IfcActorSelect2X3> suppliers;
        private IfcRatioMeasure2X3 usageRatio;

        /// <summary>
        /// The attribute class Suppliers
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorSelect2X3))]
        public IfcCollection<IfcActorSelect2X3> Suppliers
        {
            get
            {
                return suppliers;
            }
            set
            {
                suppliers = value;
            }
        }

        /// <summary>
        /// The attribute class UsageRatio
        /// </summary>
        [EntityAttribute]
        public IfcRatioMeasure2X3 UsageRatio
        {
            get
            {
                return usageRatio;
            }
            set
            {
                usageRatio = value;
            }
        }
    }
}
