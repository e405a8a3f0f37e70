namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A set of values that are associated to a time sequence. This time series represents a variation of a physical or logical variable against time, which is specific to its use case.</para>
    /// </summary>
    /// <dictionary> <para> A set of values that are associated to a time sequence. This time series represents a variation of a physical or logical variable against time, which is specific to its use case.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseries.htm">IFC4</a> </para> <para> SUBTYPE OF IfcTimeSeries </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseries.htm#Values"> <strong>IfcIrregularTimeSeries::Values</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctimeseriesresource/lexical/ifcirregulartimeseriesvalue.htm">IfcIrregularTimeSeriesValue</a> - list [1:?] </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIrregularTimeSeries4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimeSeries4
    {
        /// <summary>
        /// <para> The list of time series values assigned to each time stamp on a one-by-one base.</para>
        /// </summary>
        /// <value>
        /// <para> The list of time series values assigned to each time stamp on a one-by-one base.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(IfcIrregularTimeSeriesValue4))]
        public IfcCollection<IfcIrregularTimeSeriesValue4> Values { get; set; }
    }
}
