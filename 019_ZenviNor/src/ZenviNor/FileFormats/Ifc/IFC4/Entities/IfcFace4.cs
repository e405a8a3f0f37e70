using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFace4 : IfcTopologicalRepresentationItem4, IBlockEntity, ITopologicalItem, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		[Serializable]
		private sealed class FaceBoundPredicates
		{
			public static IfcSelectPredicate<IfcFaceBound4, IGeometryEntity> Predicate;

			public static readonly FaceBoundPredicates Instance = new FaceBoundPredicates();

			internal IGeometryEntity ToFaceBoundSelect(IfcFaceBound4 bound)
			{
				return bound;
			}
		}

		private IfcCollection<IfcFaceBound4> bounds;

		IfcCollection<IGeometryEntity> IBlockEntity.GetAttributes()
		{
			IfcCollection<IfcFaceBound4> ifcCollection = Bounds;
			IfcSelectPredicate<IfcFaceBound4, IGeometryEntity> ifcSelectPredicate = FaceBoundPredicates.Predicate;
			if (ifcSelectPredicate == null)
			{
				ifcSelectPredicate = FaceBoundPredicates.Predicate = new IfcSelectPredicate<IfcFaceBound4, IGeometryEntity>(FaceBoundPredicates.Instance.ToFaceBoundSelect);
			}
			return ifcCollection.Select<IGeometryEntity>(ifcSelectPredicate);
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcFaceBound4))]
		public IfcCollection<IfcFaceBound4> Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds = value;
			}
		}

		private bool IsTextureMappedToThis(IfcTextureMap4 textureMap)
		{
			if ((object)textureMap.MappedTo == null)
			{
				return false;
			}
			return textureMap.MappedTo.Equals((object)this);
		}
	}
}
