using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.InterfacesLibrary;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationContext4X3 : IfcRepresentationContext4X3
	{
		private IfcDimensionCount4X3 coordinateSpaceDimension;

		private IfcReal4X3 precision;

		private IfcAxis2Placement4X3 worldCoordinateSystem;

		private IfcDirection4X3 trueNorth;

		[EntityAttribute]
		public IfcDimensionCount4X3 CoordinateSpaceDimension
		{
			get
			{
				return coordinateSpaceDimension;
			}
			set
			{
				coordinateSpaceDimension = value;
			}
		}

		[EntityAttribute]
		public IfcReal4X3 Precision
		{
			get
			{
				return precision;
			}
			set
			{
				precision = value;
			}
		}

		[EntityAttribute]
		public IfcAxis2Placement4X3 WorldCoordinateSystem
		{
			get
			{
				return worldCoordinateSystem;
			}
			set
			{
				worldCoordinateSystem = value;
			}
		}

		[EntityAttribute]
		public IfcDirection4X3 TrueNorth
		{
			get
			{
				return trueNorth;
			}
			set
			{
				trueNorth = value;
			}
		}

		private bool IsParentOf(IfcGeometricRepresentationSubContext4X3 subContext)
		{
			IfcGeometricRepresentationContext4X3 parentContext = subContext.ParentContext;
			if (parentContext != null)
			{
				if (subContext.ParentContext.Equals(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private bool IsSourceOf(IfcCoordinateOperation4X3 operation)
		{
			IfcCoordinateReferenceSystemSelect4X3 sourceCRS = operation.SourceCRS;
			if (sourceCRS != null)
			{
				if (operation.SourceCRS.Equals(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
