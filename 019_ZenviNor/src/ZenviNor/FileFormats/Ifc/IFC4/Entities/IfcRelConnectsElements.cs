namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsElements : IfcRelConnects
    {
        private IfcConnectionGeometry connectionGeometry;
        private IfcElement relatingElement;
        private IfcElement relatedElement;
        
        [IfcAttribute]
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
        
        [IfcAttribute]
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
        
        [IfcAttribute]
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
