using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTextLiteral2X3 : IfcGeometricRepresentationItem2X3,IIfcKeyed, IGeometricItem, IIfcCollectionOwner, IIfcEntity,IDrawingEntity
    {
        string IIfcKeyed.GetKey()
        {
	        return Literal.Value;
        }
        IfcSelect IIfcKeyed.GetSelect()
        {
	        return Placement;
        }
        private IfcPresentableText2X3 literal;
		
		
		
		private IfcAxis2Placement2X3 placement;
		
		
		private IfcTextPath2X3? path;

        [EntityAttribute]
				public IfcPresentableText2X3 Literal
        {
            get
            {
	            return literal;
            }
            set 
            {
	            literal = value;
            }
        }

        [EntityAttribute]
				public IfcAxis2Placement2X3 Placement
        {
            get
            {
	            return placement;
            }
            set 
            {
	            placement = value;
            }
        }
 
        [EntityAttribute]
				public IfcTextPath2X3? Path
        {
            get
            {
	            return path;
            }
            set 
            {
	            path = value;
            }
        }
    }
}
