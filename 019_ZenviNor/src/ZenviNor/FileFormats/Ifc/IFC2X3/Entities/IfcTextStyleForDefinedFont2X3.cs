using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTextStyleForDefinedFont2X3 : IfcEntityBase,IIfcSelectHolder2
    {
        IfcSelect IIfcSelectHolder2.GetSelect()
        {
	        return Colour;
        }
        private IfcColour2X3 colour;
		
		
		
		private IfcColour2X3 backgroundColour;

        [EntityAttribute]
				public IfcColour2X3 Colour
        {
            get
            {
	            return colour;
            }
            set 
            {
	            colour = value;
            }
        }
 
        [EntityAttribute]
				public IfcColour2X3 BackgroundColour
        {
            get
            {
	            return backgroundColour;
            }
            set 
            {
	            backgroundColour = value;
            }
        }
    }
}
