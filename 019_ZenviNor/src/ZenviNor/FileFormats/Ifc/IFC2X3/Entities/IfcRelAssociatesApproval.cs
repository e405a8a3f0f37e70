namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: An IfcRelAssociatesApproval associates instances of type IfcApproval with related objects.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesApproval : IfcRelAssociates
        {
            /// <summary>
            /// Reference to the entity that is used for approval.
            /// </summary>
            private IfcApproval relatingApproval;
            [zkb]
            public IfcApproval RelatingApproval
            {
                get
                {
                    return this.relatingApproval;
                }
                set
                {
                    this.relatingApproval = value;
                }
            }
        }
}
