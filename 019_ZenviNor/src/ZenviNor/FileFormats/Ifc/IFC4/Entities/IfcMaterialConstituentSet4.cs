using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialConstituentSet defines a material set that itself consists of constituents of single materials.
	/// These constituents typically define a homogeneous mixture of materials.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialConstituentSet4 : IfcMaterialDefinition4
	{
		IfcLabel4 _Name;
		/// <summary>
		/// The Name of this constituent set. The name typically has significance to the overall manufacturing use so that it might be used for material selection.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLabel4 Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		IfcText4 _Description;
		/// <summary>
		/// A necessary description of this constituent set. The description allows to further detail the material for its use. It constitutes a corresponding description attribute for this constituent set.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcText4 Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		IfcCollection<IfcMaterialConstituent4> _MaterialConstituents;
		/// <summary>
		/// List of material constituents that are aggregated to this constituent set. Each constituent typically holds a material along with its description, name, category, and further attributes that provide more detail on the material (mixture).
		/// </summary>
		[EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcMaterialConstituent4))]
		public IfcCollection<IfcMaterialConstituent4> MaterialConstituents
		{
			get { return _MaterialConstituents; }
			set { _MaterialConstituents = value; }
		}
	}
	
}
