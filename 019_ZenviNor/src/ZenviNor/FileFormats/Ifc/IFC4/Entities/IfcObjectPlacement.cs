namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using System;
	using ZenviNor.FileFormats.Ifc.IFC4;

	// ReSharper disable RedundantNameQualifier
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", @"1.0.0.0")]
	public abstract class IfcObjectPlacement : IfcEntityBase, IIfcObjectPlacement, IIfcEntity, IDrawingEntity
	{
		private bool IsPlacedRelativeBy(IfcProduct r) { if (r.ObjectPlacement == null) return false; return r.ObjectPlacement.Equals(this); }
		private bool IsReferencedByPlacement(IfcLocalPlacement r) { if (r.PlacementRelTo == null) return false; return r.PlacementRelTo.Equals(this); }
	}
}
