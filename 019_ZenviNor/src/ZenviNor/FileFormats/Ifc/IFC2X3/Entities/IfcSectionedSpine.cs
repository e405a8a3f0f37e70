using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSectionedSpine : IfcGeometricRepresentationItem, ama, bzb, uui, IIfcEntity, IDrawingEntity
	{
		private IfcCompositeCurve spineCurve;
		private IfcCollection<IfcProfileDef> crossSections;
		private IfcCollection<IfcAxis2Placement3D> crossSectionPositions;
		IfcCollection<ccn> ama.__nb269f3dfd233fd939ef10d55()
		{
			return CrossSections.Select<ccn>((IfcProfileDef profile) => profile);
		}
		IfcCollection<qxh> ama.__n96b6cf498ae59e408eaf461b()
		{
			return CrossSectionPositions.Select<qxh>((IfcAxis2Placement3D position) => position);
		}
		[zkb]
		public IfcCompositeCurve SpineCurve
		{
			get
			{
				return spineCurve;
			}
			set
			{
				spineCurve = value;
			}
		}
		[zkb]
		[yzj(fsyq = typeof(IfcProfileDef))]
		public IfcCollection<IfcProfileDef> CrossSections
		{
			get
			{
				return crossSections;
			}
			set
			{
				crossSections = value;
			}
		}
		[zkb]
		[yzj(fsyq = typeof(IfcAxis2Placement3D))]
		public IfcCollection<IfcAxis2Placement3D> CrossSectionPositions
		{
			get
			{
				return crossSectionPositions;
			}
			set
			{
				crossSectionPositions = value;
			}
		}
	}
}
