namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// Specifies the geometric properties of a specific profile definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProfileProperties4X3 : IfcExtendedProperties4X3
    {
        private IfcProfileDef4X3 profileDefinition;

        /// <summary>
        /// Reference to the profile for which these properties are defined.
        /// </summary>
        [EntityAttributeAttribute]
        public IfcProfileDef4X3 ProfileDefinition
        {
            get
            {
                return profileDefinition;
            }

            set
            {
                profileDefinition = value;
            }
        }
    }
}
