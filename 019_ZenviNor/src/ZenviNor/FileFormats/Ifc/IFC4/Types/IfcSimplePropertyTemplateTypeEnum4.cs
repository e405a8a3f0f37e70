using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Simple properties can be distinguished by their subtypes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcSimplePropertyTemplateTypeEnum4
    {
        P_SINGLEVALUE,
        P_ENUMERATEDVALUE,
        P_BOUNDEDVALUE,
        P_LISTVALUE,
        P_TABLEVALUE,
        P_REFERENCEVALUE,
        Q_LENGTH,
        Q_AREA,
        Q_VOLUME,
        Q_COUNT,
        Q_WEIGHT,
        Q_TIME
    }
}
