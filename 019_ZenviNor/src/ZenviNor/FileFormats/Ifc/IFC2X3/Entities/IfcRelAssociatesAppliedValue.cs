namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssociatesAppliedValue associates an applied value with the related objects.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesAppliedValue : IfcRelAssociates
        {
            /// <summary>
            /// The set of values that is associated with the objects.
            /// </summary>
            private IfcAppliedValue relatingAppliedValue;
            [zkb]
            public IfcAppliedValue RelatingAppliedValue
            {
                get
                {
                    return this.relatingAppliedValue;
                }
                set
                {
                    this.relatingAppliedValue = value;
                }
            }
        }
}
