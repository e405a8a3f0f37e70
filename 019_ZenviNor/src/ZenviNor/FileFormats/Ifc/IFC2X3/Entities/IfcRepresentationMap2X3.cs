using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRepresentationMap
	/// </para>
	/// <para>
	/// RepresentationMap  
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRepresentationMap2X3 : IfcEntityBase, IIfcPlacementHolder, IIfcEntity, IDrawingEntity
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3 fywe;
		private IfcRepresentation2X3 fywf;

		/// <summary>
		/// This distinguishes the coordinate system in which the representations contained in the Items set of the IfcRepresentation.<p/>
		/// item are given.<p/>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3 MappingOrigin
		{
			get
			{
				return fywe;
			}
			set
			{
				fywe = value;
			}
		}

		[EntityAttribute]
		public IfcRepresentation2X3 MappedRepresentation
		{
			get
			{
				return fywf;
			}
			set
			{
				fywf = value;
			}
		}

		IIfcSelect IIfcPlacementHolder.GetSelect()
		{
			return MappingOrigin;
		}

		ILinkedItems IIfcPlacementHolder.GetPlacement()
		{
			return MappedRepresentation;
		}

		private bool IsMappingSourceOf(IfcMappedItem2X3 target)
		{
			return target.MappingSource != null && target.MappingSource.Equals(this);
		}
	}
}
