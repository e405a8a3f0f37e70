using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialDefinitionRepresentation is a representation of a material, e.g. an image of a texture to be used to override the material's normally associated presentation.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialDefinitionRepresentation4 : IfcProductRepresentation4
	{
		IfcMaterial4 _RepresentedMaterial;
		/// <summary>
		/// The material to which this representation applies.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcMaterial4 RepresentedMaterial
		{
			get { return _RepresentedMaterial; }
			set { _RepresentedMaterial = value; }
		}
		
	}
	
}
