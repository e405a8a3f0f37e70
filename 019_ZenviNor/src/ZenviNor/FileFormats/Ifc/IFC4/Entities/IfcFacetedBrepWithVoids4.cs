using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFacetedBrepWithVoids4 : IfcFacetedBrep4, IIfcCollectionOwner2, IGeometryEntity2, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		[Serializable]
		private sealed class ClosedShellPredicates
		{
			public static IfcSelectPredicate<IfcClosedShell4, ClosedShellItem> Predicate;

			public static readonly ClosedShellPredicates Instance = new ClosedShellPredicates();

			internal ClosedShellItem ToShellSelect(IfcClosedShell4 shell)
			{
				return shell;
			}
		}

		private IfcCollection<IfcClosedShell4> voids;

		IfcCollection<ClosedShellItem> IIfcCollectionOwner2.GetClosedShells()
		{
			IfcCollection<IfcClosedShell4> ifcCollection = Voids;
			IfcSelectPredicate<IfcClosedShell4, ClosedShellItem> ifcSelectPredicate = ClosedShellPredicates.Predicate;
			if (ifcSelectPredicate == null)
			{
				ifcSelectPredicate = ClosedShellPredicates.Predicate = new IfcSelectPredicate<IfcClosedShell4, ClosedShellItem>(ClosedShellPredicates.Instance.ToShellSelect);
			}
			return ifcCollection.Select<ClosedShellItem>(ifcSelectPredicate);
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcClosedShell4))]
		public IfcCollection<IfcClosedShell4> Voids
		{
			get
			{
				return voids;
			}
			set
			{
				voids = value;
			}
		}
	}
}
