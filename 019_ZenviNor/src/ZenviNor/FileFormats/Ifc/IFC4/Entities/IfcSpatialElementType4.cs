namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>An <code>IfcSpatialElementType</code> defines attributes common to spatial element occurrences.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSpatialElementType4 : IfcTypeProduct4
    {
        private IfcLabel4 m_elementType;
        
        [EntityAttribute]
        public IfcLabel4 ElementType
        {
            get
            {
                return this.m_elementType;
            }
            set
            {
                this.m_elementType = value;
            }
        }
    }
}
