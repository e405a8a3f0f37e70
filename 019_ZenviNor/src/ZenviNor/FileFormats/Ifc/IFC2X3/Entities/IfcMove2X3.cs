namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMove2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTask2X3
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpatialStructureElement2X3 moveFrom;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpatialStructureElement2X3 moveTo;

		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3> punchList;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpatialStructureElement2X3 MoveFrom
		{
			get
			{
				return this.moveFrom;
			}
			set
			{
				this.moveFrom = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpatialStructureElement2X3 MoveTo
		{
			get
			{
				return this.moveTo;
			}
			set
			{
				this.moveTo = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3> PunchList
		{
			get
			{
				return this.punchList;
			}
			set
			{
				this.punchList = value;
			}
		}
	}
}
