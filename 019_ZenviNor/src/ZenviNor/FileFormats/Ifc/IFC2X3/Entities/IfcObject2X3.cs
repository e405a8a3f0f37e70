using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcObject2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 objectType;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 ObjectType
		{
			get
			{
				return this.objectType;
			}
			set
			{
				this.objectType = value;
			}
		}

		private bool IsRelatedByDefinition(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelDefines2X3 relation)
		{
			if (((relation.RelatedObjects != null) && relation.RelatedObjects.Contains(this)))
			{
				return true;
			}
			return false;
		}
	}
}
