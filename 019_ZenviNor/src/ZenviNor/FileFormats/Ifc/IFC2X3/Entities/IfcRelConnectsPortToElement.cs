namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelConnectsPortToElement allows to describe the detailed description on how an element is connected to other elements via its ports.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelConnectsPortToElement : IfcRelConnects
        {
            /// <summary>
            /// Relating element via its port connects to the related element.
            /// </summary>
            private IfcPort relatingPort;
            /// <summary>
            /// Related element connected to the relating element.
            /// </summary>
            private IfcElement relatedElement;
            [zkb]
            public IfcPort RelatingPort
            {
                get
                {
                    return this.relatingPort;
                }
                set
                {
                    this.relatingPort = value;
                }
            }
            [zkb]
            public IfcElement RelatedElement
            {
                get
                {
                    return this.relatedElement;
                }
                set
                {
                    this.relatedElement = value;
                }
            }
        }
}
