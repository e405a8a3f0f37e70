using System.ComponentModel;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShapeAspect4: IfcEntityBase
	{
	    IfcCollection<IfcShapeModel4> shapeRepresentations;
	    Types.IfcLabel4 name;
	    Types.IfcText4 description;
	    Types.IfcLogical4 productDefinitional;
	    Types.IfcProductRepresentationSelect4 partOfProductDefinitionShape;
	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(IfcShapeModel4))]
		public IfcCollection<IfcShapeModel4> ShapeRepresentations
	    {
	        get => shapeRepresentations; 
            set => shapeRepresentations = value;
	    }
	    [EntityAttribute]
		public Types.IfcLabel4 Name
	    {
	        get => name; 
            set => name = value;
	    }
	    [EntityAttribute]
		public Types.IfcText4 Description
	    {
	        get => description; 
            set => description = value;
	    }
	    [EntityAttribute]
		public Types.IfcLogical4 ProductDefinitional
	    {
	        get => productDefinitional; 
            set => productDefinitional = value;
	    }
	    [EntityAttribute]
		public Types.IfcProductRepresentationSelect4 PartOfProductDefinitionShape
	    {
	        get => partOfProductDefinitionShape; 
            set => partOfProductDefinitionShape = value;
	    }
	}
}
