using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMove : IfcTask
	{
		private IfcSpatialStructureElement moveFrom;
		private IfcSpatialStructureElement moveTo;
		private IfcCollection<IfcText> punchList;

		/// <summary>
		/// IfcMove.MoveFrom, type IfcSpatialStructureElement
		/// </summary>
		[ModelProperty]
		public IfcSpatialStructureElement MoveFrom
		{
			get { return this.moveFrom; }
			set { this.moveFrom = value; }
		}

		/// <summary>
		/// IfcMove.MoveTo, type IfcSpatialStructureElement
		/// </summary>
		[ModelProperty]
		public IfcSpatialStructureElement MoveTo
		{
			get { return this.moveTo; }
			set { this.moveTo = value; }
		}

		/// <summary>
		/// IfcMove.PunchList, type IfcText
		/// </summary>
		[ModelProperty]
		[CollectionItemType(ItemType = typeof(IfcText))]
		public IfcCollection<IfcText> PunchList
		{
			get { return this.punchList; }
			set { this.punchList = value; }
		}

	} // class IfcMove
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
