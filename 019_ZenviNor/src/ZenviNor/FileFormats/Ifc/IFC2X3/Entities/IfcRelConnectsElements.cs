namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: IfcRelConnectsElements is a specific pathway to provide a set of connections between two elements. Key usages for elements' connections would be for space boundaries or for structural analysis connections.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelConnectsElements : IfcRelConnects
        {
            private IfcConnectionGeometry connectionGeometry;
            private IfcElement relatingElement;
            private IfcElement relatedElement;
            [zkb]
            public IfcConnectionGeometry ConnectionGeometry
            {
                get
                {
                    return this.connectionGeometry;
                }
                set
                {
                    this.connectionGeometry = value;
                }
            }
            [zkb]
            public IfcElement RelatingElement
            {
                get
                {
                    return this.relatingElement;
                }
                set
                {
                    this.relatingElement = value;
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
