using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// This relationship provides for classification of a material using a classification reference. More than one classification can be assigned to a material through a number of distinct relationship instances.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialClassificationRelationship4 : IfcEntityBase
	{
		IfcCollection<IfcClassificationSelect4> _MaterialClassifications;
		/// <summary>
		/// <blockquote cite="ISO 10303-44"><p><em>MaterialClassifications:</em> The classification to which the material is being asserted.</p></blockquote>
		/// </summary>
		[EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcClassificationSelect4))]
		public IfcCollection<IfcClassificationSelect4> MaterialClassifications
		{
			get { return _MaterialClassifications; }
			set { _MaterialClassifications = value; }
		}

		IfcMaterial4 _ClassifiedMaterial;
		/// <summary>
		/// <blockquote cite="ISO 10303-44"><p><em>ClassifiedMaterial:</em> The material being classified.</p></blockquote>
		/// </summary>
		[EntityAttributeAttribute]
		public IfcMaterial4 ClassifiedMaterial
		{
			get { return _ClassifiedMaterial; }
			set { _ClassifiedMaterial = value; }
		}

	}
	
}
