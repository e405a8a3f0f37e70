using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>The time series values.</summary>
    /// <remarks>A time series value is a list of numeric values, one value for each by the parent <see cref="IFC4.Entities.IfcTimeSeries">IfcTimeSeries</see> specified <see cref="IFC4.Types.IfcDateTime">IfcDateTime</see> interval.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTimeSeriesValue : IfcEntityBase
    {

        #region backing fields
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue> listValues;
        #endregion

        #region Entity attributes
        /// <summary>List of values.</summary>
        /// <remarks>One numerical value for each by the parent <see cref="IFC4.Entities.IfcTimeSeries">IfcTimeSeries</see> specified <see cref="IFC4.Types.IfcDateTime">IfcDateTime</see>.</remarks>
        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue> ListValues
        {
            get {return this.listValues;}
            set {this.listValues = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
