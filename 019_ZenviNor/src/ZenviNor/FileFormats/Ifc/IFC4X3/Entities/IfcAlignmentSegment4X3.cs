namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A segment section of alignment.</summary>
    public  class IfcAlignmentSegment4X3 : IfcLinearElement4X3
    {
        private IfcAlignmentParameterSegment4X3 designParameters;

        [EntityAttribute]
        public  IfcAlignmentParameterSegment4X3 DesignParameters
        {
            get
            {
                return designParameters;
            }
            set
            {
                designParameters = value;
            }
        }
    }
}
