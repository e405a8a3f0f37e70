namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A list of time series data elements that are associated with a single irregular time stamp of the related time series.</para>
    /// </summary>
    /// <dictionary> <para> A list of time series data elements that are associated with a single irregular time stamp of the related time series.</para> <para>NOTE The attribute List of Values is of the type IfcValue Set [1:?], so this list can have several values whereby it is not specified, how these values are correlated semantically. Therefore this can also be represented by a value of type IfcSimpleValue containing the aggregate value of IfcValue instances (LIST [1:?] OF IfcValue).</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseriesvalue.htm">IFC4</a> </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseriesvalue.htm#TimeStamp"> <strong>IfcIrregularTimeSeriesValue::TimeStamp</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcdatetimeresource/lexical/IfcDateTime.htm">IfcDateTime</a> </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseriesvalue.htm#ListValues"> <strong>IfcIrregularTimeSeriesValue::ListValues</strong> </a> - IfcValue - list [1:?] </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIrregularTimeSeriesValue4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEntityBase
    {
        /// <summary>
        /// <para> This is the time stamp at which the series has the associated time series variable value.</para>
        /// </summary>
        /// <value>
        /// <para> This is the time stamp at which the series has the associated time series variable value.</para>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 TimeStamp { get; set; }

        /// <summary>
        /// <para> The ordered list of time series data values for the same time stamp in the same order as the time series variables as defined in the IrregularTimeSeriesData property set. As stated, it can also be represented by a value of type IfcSimpleValue, containing the aggregate value of IfcValues (LIST [1:?] OF IfcValues).</para>
        /// </summary>
        /// <value>
        /// <para> The ordered list of time series data values for the same time stamp in the same order as the time series variables as defined in the IrregularTimeSeriesData property set. As stated, it can also be represented by a value of type IfcSimpleValue, containing the aggregate value of IfcValues (LIST [1:?] OF IfcValues).</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcValue4> ListValues { get; set; }
    }
}
