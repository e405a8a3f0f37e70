using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcStructuralAnalysisModel : IfcSystem
	{
		private Nullable<IfcAnalysisModelTypeEnum> predefinedType;
		private IfcAxis2Placement3D orientationOf2DPlane;
		private IfcCollection<IfcStructuralLoadGroup> loadedBy;
		private IfcCollection<IfcStructuralResultGroup> hasResults;
		private IfcObjectPlacement sharedPlacement;

		[zkb]
		public Nullable<IfcAnalysisModelTypeEnum> PredefinedType
		{
			get { return predefinedType;}
			set { predefinedType = value;}
		}

		[zkb]
		public IfcAxis2Placement3D OrientationOf2DPlane
		{
			get { return orientationOf2DPlane;}
			set { orientationOf2DPlane = value;}
		}

		[zkb]
		[yzj(fsyq = typeof(IfcStructuralLoadGroup))]
		public IfcCollection<IfcStructuralLoadGroup> LoadedBy
		{
			get { return loadedBy;}
			set { loadedBy = value;}
		}

		[zkb]
		[yzj(fsyq = typeof(IfcStructuralResultGroup))]
		public IfcCollection<IfcStructuralResultGroup> HasResults
		{
			get { return hasResults;}
			set { hasResults = value;}
		}

		[zkb]
		public IfcObjectPlacement SharedPlacement
		{
			get { return sharedPlacement;}
			set { sharedPlacement = value;}
		}
	}
}
