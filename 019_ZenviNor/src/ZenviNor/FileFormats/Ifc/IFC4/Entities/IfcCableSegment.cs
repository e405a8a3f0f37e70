namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCableSegment : IfcFlowSegment
	{
		private IfcCableSegmentTypeEnum? _predefinedType; 
		/// <summary>&lt;para&gt;In case when the general nominal size PredefinedType of STEP, e.g. FLOWSEGMENT, is asserted, this attribute can carry more specific type information.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcCableSegmentTypeEnum? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; } }
	}
}
