using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSimplePropertyTemplate4: IfcPropertyTemplate4
	{
	    IfcSimplePropertyTemplateTypeEnum4? templateType;
	    Types.IfcLabel4 primaryMeasureType;
	    Types.IfcLabel4 secondaryMeasureType;
	    IfcPropertyEnumeration4 enumerators;
	    Types.IfcUnit4 primaryUnit;
	    Types.IfcUnit4 secondaryUnit;
	    Types.IfcLabel4 expression;
	    IfcStateEnum4? accessState;
	    [EntityAttribute]
		public IfcSimplePropertyTemplateTypeEnum4? TemplateType
	    {
	        get => templateType; 
            set => templateType = value;
	    }
	    [EntityAttribute]
		public Types.IfcLabel4 PrimaryMeasureType
	    {
	        get => primaryMeasureType; 
            set => primaryMeasureType = value;
	    }
	    [EntityAttribute]
		public Types.IfcLabel4 SecondaryMeasureType
	    {
	        get => secondaryMeasureType; 
            set => secondaryMeasureType = value;
	    }
	    [EntityAttribute]
		public IfcPropertyEnumeration4 Enumerators
	    {
	        get => enumerators; 
            set => enumerators = value;
	    }
	    [EntityAttribute]
		public Types.IfcUnit4 PrimaryUnit
	    {
	        get => primaryUnit; 
            set => primaryUnit = value;
	    }
	    [EntityAttribute]
		public Types.IfcUnit4 SecondaryUnit
	    {
	        get => secondaryUnit; 
            set => secondaryUnit = value;
	    }
	    [EntityAttribute]
		public Types.IfcLabel4 Expression
	    {
	        get => expression; 
            set => expression = value;
	    }
	    [EntityAttribute]
		public IfcStateEnum4? AccessState
	    {
	        get => accessState; 
            set => accessState = value;
	    }
	}
}
