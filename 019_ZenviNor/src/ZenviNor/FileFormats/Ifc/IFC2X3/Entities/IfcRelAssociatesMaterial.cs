namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: An IfcRelAssociatesMaterial associates instances of type IfcMaterialSelect with the related objects, such as IfcElement objects using the inverse attribute HasAssociations.
        /// NOTE: simple construction materials as listed in IfcProduct are deprecated beginning with Release IFC2x.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesMaterial : IfcRelAssociates
        {
            /// <summary>
            /// Relating materials, either a simple material, a list of materials, or a material usage definition.
            /// </summary>
            private IfcMaterialSelect relatingMaterial;
            [zkb]
            public IfcMaterialSelect RelatingMaterial
            {
                get
                {
                    return this.relatingMaterial;
                }
                set
                {
                    this.relatingMaterial = value;
                }
            }
        }
}
