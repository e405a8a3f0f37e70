using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFaceBasedSurfaceModel4 : IfcGeometricRepresentationItem4, ElementSource, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		[Serializable]
		private sealed class FaceSetPredicates
		{
			public static IfcSelectPredicate<IfcConnectedFaceSet4, IIfcRelatedObject> Predicate;

			public static readonly FaceSetPredicates Instance = new FaceSetPredicates();

			internal IIfcRelatedObject ToFaceSetSelect(IfcConnectedFaceSet4 faceSet)
			{
				return faceSet;
			}
		}

		private IfcCollection<IfcConnectedFaceSet4> fbsmFaces;

		IfcCollection<IIfcRelatedObject> ElementSource.GetRelatedObjects()
		{
			IfcCollection<IfcConnectedFaceSet4> ifcCollection = FbsmFaces;
			IfcSelectPredicate<IfcConnectedFaceSet4, IIfcRelatedObject> ifcSelectPredicate = FaceSetPredicates.Predicate;
			if (ifcSelectPredicate == null)
			{
				ifcSelectPredicate = FaceSetPredicates.Predicate = new IfcSelectPredicate<IfcConnectedFaceSet4, IIfcRelatedObject>(FaceSetPredicates.Instance.ToFaceSetSelect);
			}
			return ifcCollection.Select<IIfcRelatedObject>(ifcSelectPredicate);
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcConnectedFaceSet4))]
		public IfcCollection<IfcConnectedFaceSet4> FbsmFaces
		{
			get
			{
				return fbsmFaces;
			}
			set
			{
				fbsmFaces = value;
			}
		}
	}
}
