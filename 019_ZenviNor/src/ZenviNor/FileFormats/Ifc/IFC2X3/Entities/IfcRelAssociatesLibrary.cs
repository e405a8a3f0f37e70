namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssociatesLibrary defines the association of a library or library reference to an IfcObject.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesLibrary : IfcRelAssociates
        {
            /// <summary>
            /// Relating library or library reference.
            /// </summary>
            private IfcLibrarySelect relatingLibrary;
            [zkb]
            public IfcLibrarySelect RelatingLibrary
            {
                get
                {
                    return this.relatingLibrary;
                }
                set
                {
                    this.relatingLibrary = value;
                }
            }
        }
}
