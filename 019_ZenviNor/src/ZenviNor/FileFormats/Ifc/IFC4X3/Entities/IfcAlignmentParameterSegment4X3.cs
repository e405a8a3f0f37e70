namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A segment section of alignment parameters.</summary>
    public abstract  class IfcAlignmentParameterSegment4X3 : IfcEntityBase
    {
        private IfcLabel4X3 startTag;
        private IfcLabel4X3 endTag;

        [EntityAttribute]
        public  IfcLabel4X3 StartTag
        {
            get
            {
                return startTag;
            }
            set
            {
                startTag = value;
            }
        }

        [EntityAttribute]
        public  IfcLabel4X3 EndTag
        {
            get
            {
                return endTag;
            }
            set
            {
                endTag = value;
            }
        }
    }
}
