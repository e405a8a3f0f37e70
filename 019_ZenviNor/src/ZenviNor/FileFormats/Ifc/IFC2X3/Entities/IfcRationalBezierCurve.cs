namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRationalBezierCurve : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBezierCurve
    {
        private IfcCollection<double> weightsData;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        [ZenviNor.FileFormats.Ifc.IFCListAttribute(ItemType = typeof(double))]
        public IfcCollection<double> WeightsData
        {
            get
            {
                return weightsData;
            }
            set
            {
                weightsData = value;
            }
        }
    }
}
