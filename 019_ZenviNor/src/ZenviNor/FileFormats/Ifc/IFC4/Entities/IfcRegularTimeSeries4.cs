namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRegularTimeSeries
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRegularTimeSeries4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimeSeries4
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeMeasure4 timeStep;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimeSeriesValue4> values;
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeMeasure4 TimeStep
        {
            get
            {
                return this.timeStep;
            }
            set
            {
                this.timeStep = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimeSeriesValue4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimeSeriesValue4> Values
        {
            get
            {
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }
    }
}
