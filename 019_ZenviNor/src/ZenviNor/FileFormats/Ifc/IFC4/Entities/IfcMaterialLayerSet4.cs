using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialLayerSet defines a set of material layers. A layer set is a type of a composite material.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialLayerSet4 : IfcMaterialDefinition4
	{
		IfcCollection<IfcMaterialLayer4> _MaterialLayers;
		/// <summary>
		/// List of material layers that compose this layer set.
		/// </summary>
		[EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcMaterialLayer4))]
		public IfcCollection<IfcMaterialLayer4> MaterialLayers
		{
			get { return _MaterialLayers; }
			set { _MaterialLayers = value; }
		}
		IfcLabel4 _LayerSetName;
		/// <summary>
		/// Name of the material layer set. The name is commonly used for identification between the stakeholders. It allows to share common information about engineering and manufacturing uses based on this entity.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLabel4 LayerSetName
		{
			get { return _LayerSetName; }
			set { _LayerSetName = value; }
		}
		IfcText4 _Description;
		/// <summary>
		/// Description of the material layer sets allow to provide with more detail on this set of layers. It constitutes a narrative, descriptive supplement to its name.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcText4 Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
	}
	
}
