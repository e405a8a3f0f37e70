using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Time period defined by a start and an end time.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTimePeriod : IfcEntityBase
    {

        #region backing fields
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime startTime;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime endTime;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime StartTime
        {
            get {return this.startTime;}
            set {this.startTime = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime EndTime
        {
            get {return this.endTime;}
            set {this.endTime = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
