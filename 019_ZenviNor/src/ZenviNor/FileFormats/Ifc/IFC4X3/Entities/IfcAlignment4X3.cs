namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Definition of the vertical and horizontal alignment. It contains the horizontal and vertical alignment, which have to be connected.</summary>
    /// <remarks>The horizontal- and vertical segments are aligned to each other.</remarks>
    public  class IfcAlignment4X3 : IfcLinearPositioningElement4X3
    {
        private IfcAlignmentTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcAlignmentTypeEnum4X3? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
    }
}
