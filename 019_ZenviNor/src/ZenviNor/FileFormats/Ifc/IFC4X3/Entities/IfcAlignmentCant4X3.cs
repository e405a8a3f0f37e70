namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Definition of the cant (super elevation) distribution along an alignment.</summary>
    public  class IfcAlignmentCant4X3 : IfcLinearElement4X3
    {
        private IfcPositiveLengthMeasure4X3 railHeadDistance;

        [EntityAttribute]
        public  IfcPositiveLengthMeasure4X3 RailHeadDistance
        {
            get
            {
                return railHeadDistance;
            }
            set
            {
                railHeadDistance = value;
            }
        }
    }
}
