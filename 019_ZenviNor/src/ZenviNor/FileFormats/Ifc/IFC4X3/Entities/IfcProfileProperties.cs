/*
 * Adds one reference to an IfcProfileDef on top of the inherited extended properties.
 * IfcProfileDef.IsDefinitionOf reads ProfileDefinition to decide whether a given profile is the
 * one these properties describe.
 */
using ZenviNor;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// DEPRECATED IFC4.3
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProfileProperties : IfcExtendedProperties
    {
        private IfcProfileDef __profileDefinition;
        /// <summary>
        /// DEPRECATED IFC4.3
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcProfileDef ProfileDefinition
        {
            get => __profileDefinition;
            set => __profileDefinition = value;
        }
    }
}
