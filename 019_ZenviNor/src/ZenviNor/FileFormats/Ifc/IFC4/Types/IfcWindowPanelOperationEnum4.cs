using System.Linq;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Operation type of a window panel defined by the person creating the window construction for a specific window type
    /// definition.
    /// When defining the panel operation type onto the handing, it is important to inspect and define the window type operation
    /// from within the room the window panel handing is determined. I.e. from within the room looking towards the window. If a
    /// right-hand handing is defined on a left-hand hinged window, then the left-hand hung window needs to be rotated towards
    /// the right.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcWindowPanelOperationEnum4
    {
        SIDEHUNGRIGHTHAND,
        SIDEHUNGLEFTHAND,
        TILTANDTURNRIGHTHAND,
        TILTANDTURNLEFTHAND,
        TOPHUNG,
        BOTTOMHUNG,
        PIVOTHORIZONTAL,
        PIVOTVERTICAL,
        SLIDINGHORIZONTAL,
        SLIDINGVERTICAL,
        REMOVABLECASEMENT,
        FIXEDCASEMENT,
        OTHEROPERATION,
        NOTDEFINED

    }
}
