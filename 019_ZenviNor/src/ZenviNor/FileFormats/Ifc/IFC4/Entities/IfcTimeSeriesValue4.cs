namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTimeSeriesValue4 : IfcEntityBase
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue4> listValues;
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue4> ListValues
        {
            get
            {
                return this.listValues;
            }
            set
            {
                this.listValues = value;
            }
        }
    }
}
