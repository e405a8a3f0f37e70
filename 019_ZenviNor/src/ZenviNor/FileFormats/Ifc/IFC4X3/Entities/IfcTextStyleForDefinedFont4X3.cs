using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextStyleForDefinedFont4X3 : IfcPresentationItem4X3, IIfcSelectHolder2
    {

        IfcSelect IIfcSelectHolder2.GetSelect()
        { return Colour; }
        IfcType.IfcColour4X3 _colour;
        [EntityAttribute]
        public IfcType.IfcColour4X3 Colour
        {
            get
            {
                return _colour;
            }
            set
            {
                _colour = value;
            }
        }
        IfcType.IfcColour4X3 _backgroundColour;
        [EntityAttribute]
        public IfcType.IfcColour4X3 BackgroundColour
        {
            get
            {
                return _backgroundColour;
            }
            set
            {
                _backgroundColour = value;
            }
        }
    }
}
