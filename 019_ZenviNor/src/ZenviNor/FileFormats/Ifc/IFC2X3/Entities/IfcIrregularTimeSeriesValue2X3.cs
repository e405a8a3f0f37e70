using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIrregularTimeSeriesValue2X3 : IfcEntityBase
    {
        IfcDateTimeSelect2X3 _timeStamp;
        IfcCollection<IfcValue2X3> _listValues;

        [EntityAttribute()]
        public IfcDateTimeSelect2X3 TimeStamp
        {
            get { return this._timeStamp; }
            set { this._timeStamp = value; }
        }

        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcValue2X3))]
        public IfcCollection<IfcValue2X3> ListValues
        {
            get { return this._listValues; }
            set { this._listValues = value; }
        }
    }
}
