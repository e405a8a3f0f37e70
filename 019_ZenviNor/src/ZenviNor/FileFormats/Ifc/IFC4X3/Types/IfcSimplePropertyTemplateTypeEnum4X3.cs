using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSimplePropertyTemplateTypeEnum4X3
    {
        P_BOUNDEDVALUE,
        P_ENUMERATEDVALUE,
        P_LISTVALUE,
        P_REFERENCEVALUE,
        P_SINGLEVALUE,
        P_TABLEVALUE,
        Q_AREA,
        Q_COUNT,
        Q_LENGTH,
        Q_NUMBER,
        Q_TIME,
        Q_VOLUME,
        Q_WEIGHT
    }
}
