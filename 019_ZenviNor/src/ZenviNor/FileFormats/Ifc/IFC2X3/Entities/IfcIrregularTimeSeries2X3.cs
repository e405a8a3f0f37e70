using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIrregularTimeSeries2X3 : IfcTimeSeries2X3
    {
        IfcCollection<IfcIrregularTimeSeriesValue2X3> _values;

        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcIrregularTimeSeriesValue2X3))]
        public IfcCollection<IfcIrregularTimeSeriesValue2X3> Values
        {
            get { return this._values; }
            set { this._values = value; }
        }
    }
}
