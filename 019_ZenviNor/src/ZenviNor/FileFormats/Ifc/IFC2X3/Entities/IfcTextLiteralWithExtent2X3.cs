using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTextLiteralWithExtent2X3 : IfcTextLiteral2X3,IEntityDescriptor, IIfcKeyed, IGeometricItem, IIfcCollectionOwner, IIfcEntity,IDrawingEntity
    {
        IIfcSizedEntity IEntityDescriptor.GetInfo()
        {
	        return Extent;
        }

        string IEntityDescriptor.GetAlignment()
        {
	        return BoxAlignment.Value.Value;
        }
        private IfcPlanarExtent2X3 extent;
		
		
		
		private IfcBoxAlignment2X3 boxAlignment;

        [EntityAttribute]
				public IfcPlanarExtent2X3 Extent
        {
            get
            {
	            return extent;
            }
            set 
            {
	            extent = value;
            }
        }
 
        [EntityAttribute]
				public IfcBoxAlignment2X3 BoxAlignment
        {
            get
            {
	            return boxAlignment;
            }
            set 
            {
	            boxAlignment = value;
            }
        }
    }
}
