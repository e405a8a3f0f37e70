using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Relative position (or the vertical dividing mullion or the horizontal dividing transom) of a window
    /// panel within the window, defined by the person creating the window construction for a specific window type
    /// definition.
    /// </summary>
    /// <remarks>
    /// IFC4 CHANGE: the Position description has now been corrected to match that defined for the WindowPanelDefinitions. The enumeration itself
    /// has not been changed.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcWindowPanelPositionEnum4
    {
        LEFT,
        MIDDLE,
        RIGHT,
        BOTTOM,
        TOP,
        NOTDEFINED
    }
}
