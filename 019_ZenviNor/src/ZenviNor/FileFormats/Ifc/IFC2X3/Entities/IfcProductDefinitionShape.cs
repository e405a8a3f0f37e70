namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  using ZenviNor.FileFormats.Ifc.IFC2X3.Leaves;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Interface;
  using System.CodeDom.Compiler;
  using System;
  
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcProductDefinitionShape : IfcProductRepresentation
	{
		#region Inverse Attributes
		
		/// <summary>
		/// Inverse Attribute for
		/// </summary>
		bool ShapeOfProduct(IfcProduct _source_)  => (object)_source_.Representation != null && _source_.Representation.Equals(this);
			/// <summary>
		/// Inverse Attribute for
		/// </summary>
		bool HasShapeAspects(IfcShapeAspect _source_)  => (object)_source_.PartOfProductDefinitionShape != null && _source_.PartOfProductDefinitionShape.Equals(this);
				#endregion Inverse Attributes

	} // IfcProductDefinitionShape
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities
