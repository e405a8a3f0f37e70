using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Number and arrangement of panels, the amount of vertical dividing mullions and horizontal dividing transoms, of a
    /// window style defined by the person creating the window construction for a specific window type definition.
    /// Note &quot;CladdingType&quot; to be defined as a property set elsewhere only
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcWindowStyleOperationEnum4
    {
        SINGLE_PANEL,
        DOUBLE_PANEL_VERTICAL,
        DOUBLE_PANEL_HORIZONTAL,
        TRIPLE_PANEL_VERTICAL,
        TRIPLE_PANEL_BOTTOM,
        TRIPLE_PANEL_TOP,
        TRIPLE_PANEL_LEFT,
        TRIPLE_PANEL_RIGHT,
        TRIPLE_PANEL_HORIZONTAL,
        USERDEFINED,
        NOTDEFINED

    }
}
