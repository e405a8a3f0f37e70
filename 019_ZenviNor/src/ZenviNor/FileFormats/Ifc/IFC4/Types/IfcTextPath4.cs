using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Indication of how the text flows (starting position is the placement location), by the enumerator left (text flows
    /// to the right), right (text flows to the left), up (text flows down), and down (text flows up).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcTextPath4
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
}
