using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> An object is something tangible or conceptual that may posses a type and may be subject to decomposition.
	///<para>
	/// <b> NOTE </b> From <b> ISO 12006-3:2007 </b>, Basic concepts and vocabulary - Part 3: Terms relevant to elements of construction works in classification: object: &lt;general&gt; thing that is perceived or conceived.
	/// </para>
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b> ObjectType: </b> Denotation of the preset type given to the object.
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcObject4 : IfcObjectDefinition4, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
	{
		private IfcLabel4 gaxe;

		///<summary>
		///Denotation of the preset type given to the object.
		///</summary>
		///
		[EntityAttribute]
		public IfcLabel4 ObjectType
		{
			get
			{
				
				return gaxe;
			}
			set
			{
				gaxe = value; 
			}
		}

		private bool IsRelatedObjectOf(IfcRelDefinesByObject4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}

		private bool IsRelatingObjectOf(IfcRelDefinesByObject4 relation)
		{
			if (object.ReferenceEquals(relation.RelatingObject, null))
			{
				return false;
			}

			return relation.RelatingObject.Equals(this);
		}

		private bool IsRelatedObjectOf(IfcRelDefinesByType4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}

		private bool IsRelatedObjectOf(IfcRelDefinesByProperties4 relation)
		{
			if (relation.RelatedObjects == null)
			{
				return false;
			}

			return relation.RelatedObjects.Contains(this);
		}
	}
}
