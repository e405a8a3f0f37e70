namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSurfaceCurve : IfcCurve
	{
		private IfcCurve curve3D;

		private IfcCollection<IfcPcurve> associatedGeometry;

		private System.Nullable<IfcPreferredSurfaceCurveRepresentation> masterRepresentation;

		[zkb()]
		public IfcCurve Curve3D
		{
			get
			{
				return curve3D;
			}
			set
			{
				curve3D = value;
			}
		}

		[zkb()]
		[yzj(fsyq = typeof(IfcPcurve))]
		public IfcCollection<IfcPcurve> AssociatedGeometry
		{
			get
			{
				return associatedGeometry;
			}
			set
			{
				associatedGeometry = value;
			}
		}

		[zkb()]
		public System.Nullable<IfcPreferredSurfaceCurveRepresentation> MasterRepresentation
		{
			get
			{
				return masterRepresentation;
			}
			set
			{
				masterRepresentation = value;
			}
		}
	}
}
