namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: An IfcRelAssignsToResource defines the relationship where resources are assigned to the performance of a process.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToResource : IfcRelAssigns
        {
            /// <summary>
            /// Resource to which objects, are to be assigned.
            /// </summary>
            private IfcResource relatingResource;
            [zkb]
            public IfcResource RelatingResource
            {
                get
                {
                    return this.relatingResource;
                }
                set
                {
                    this.relatingResource = value;
                }
            }
        }
}
