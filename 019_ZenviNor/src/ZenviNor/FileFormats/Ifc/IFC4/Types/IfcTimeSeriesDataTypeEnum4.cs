using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Indicates the possible type of values a time series may hold.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcTimeSeriesDataTypeEnum4
    {
        CONTINUOUS,
        DISCRETE,
        DISCRETEBINARY,
        PIECEWISEBINARY,
        PIECEWISECONSTANT,
        PIECEWISECONTINUOUS,
        NOTDEFINED
    }
}
