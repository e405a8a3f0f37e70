using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObject : IfcObjectDefinition, IIfcObject, IDefinitionSelect, IObjectDefinitionSelect, IIfcEntity, IDrawingEntity
	{
		private IfcLabel objectType;

		/// <summary>
		/// IfcObject.ObjectType, type IfcLabel
		/// </summary>
		[ModelProperty]
		public IfcLabel ObjectType
		{
			get { return this.objectType; }
			set { this.objectType = value; }
		}

		private bool HasIfcRelDefines_RelatedObjects(IfcRelDefines r)
		{
			if (r.RelatedObjects != null)
			{
				return r.RelatedObjects.Contains(this);
			}
			return false;
		}

	} // class IfcObject
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
