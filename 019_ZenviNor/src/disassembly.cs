/*
 * Gathers small internal pieces of a CAD and IFC conversion layer. Attribute resolvers and
 * tag-to-index mappers feed parsing. Several DWG record classes move fields between CAD entities
 * and readers or writers in a fixed order. Factories hand out new entity objects. A mesh converter
 * turns CAD meshes into dashed line groups and also into convex outlines of coplanar faces. It
 * does this by grouping faces by rounded normal, projecting each group to 2D, gift-wrapping a hull
 * and mapping the hull back to 3D points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class ObjectTypeResolver3 : AttributeResolver
{
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395493);
	}

	/// <summary>
	/// Builds a fresh Base64StringValidator on every call and returns it only when it accepts the
	/// name; on rejection b stays null and the result is false.
	/// </summary>
	internal override bool TryResolve(string a, out NameValidator b)
	{
		b = null;
		Base64StringValidator c = new Base64StringValidator();
		if (c.IsValidName(a))
		{
			b = c;
			return true;
		}
		return false;
	}
}

internal sealed class TextHolder2 : StyledElement
{
	private string text;

	internal string GetText()
	{
		return this.text;
	}

	internal void SetText(string a)
	{
		this.text = a;
	}

	internal override byte GetKind()
	{
		return 63;
	}
}

internal sealed class TabSeparatedFormat : StyledEntity2
{
	internal override Pen3 CreateStyle()
	{
		return (Pen3)1;
	}

	internal override byte GetKind()
	{
		return 9;
	}
}

internal sealed class NameToIndexMapper : IndexedItem5
{
	/// <summary>
	/// Switches on the Fnv1aHasher4.ComputeFnvHash value of the tag and then compares the whole
	/// string, so a different tag with a colliding hash still yields 0; any tag outside the eleven
	/// cases gives 0, otherwise 1 to 11.
	/// </summary>
	public override int __n46d801726efdee855e7ad1e0()
	{
		string text = this.GetTag();
		switch (Fnv1aHasher4.ComputeFnvHash(text))
		{
			case 2701871348u:
				return text == ResourceStrings2.GetString(-923367690) ? 1 : 0;
			case 1264954837u:
				return text == ResourceStrings2.GetString(-923367686) ? 2 : 0;
			case 2028040627u:
				return text == ResourceStrings2.GetString(-923367733) ? 3 : 0;
			case 1231876495u:
				return text == ResourceStrings2.GetString(-923367714) ? 4 : 0;
			case 1834967368u:
				return text == ResourceStrings2.GetString(-923367776) ? 5 : 0;
			case 2917106088u:
				return text == ResourceStrings2.GetString(-923367757) ? 6 : 0;
			case 1433876569u:
				return text == ResourceStrings2.GetString(-923367803) ? 7 : 0;
			case 1723768653u:
				return text == ResourceStrings2.GetString(-923367787) ? 8 : 0;
			case 4147479636u:
				return text == ResourceStrings2.GetString(-923367837) ? 9 : 0;
			case 3744162562u:
				return text == ResourceStrings2.GetString(-923367820) ? 10 : 0;
			case 1779759822u:
				return text == ResourceStrings2.GetString(-923367867) ? 11 : 0;
		}
		return 0;
	}
}

internal struct BinaryRecord14
{
	private uint uintValue1;
	private uint uintValue2;
	private ulong ulongValue1;
	private ulong ulongValue2;
	private double doubleValue;

	/// <summary>
	/// Reads 32 bytes in BinaryReader's little-endian order (4+4+8+8+8), so the field order here
	/// must match the stream layout. Being a struct, the returned value is a copy of the filled
	/// fields.
	/// </summary>
	public BinaryRecord14 Read(BinaryReader a)
	{
		this.uintValue1 = a.ReadUInt32();
		this.uintValue2 = a.ReadUInt32();
		this.ulongValue1 = a.ReadUInt64();
		this.ulongValue2 = a.ReadUInt64();
		this.doubleValue = a.ReadDouble();
		return this;
	}
}

internal sealed class MLineStyleMapper : Polyline3DRecord, IEventRegistrar
{
	public override void ReadBody()
	{
	}

	public override void Process(BitWriter5 a)
	{
	}

	/// <summary>
	/// The base read runs first, then the entity is linked to its owner in the collection through
	/// PolylineEntityWriter.LinkOwnerEntity.
	/// </summary>
	public override void ReadExtraData(EntityCollection a)
	{
		base.ReadExtraData(a);
		PolylineEntityWriter.LinkOwnerEntity(this, a);
	}

	/// <summary>
	/// Acts only when the handler is a PolylineEntityWriter; any other handler leaves the polyline
	/// unchanged. The nine pairings here are the same ones Unsubscribe writes back, so a change to
	/// one method needs the same change in the other.
	/// </summary>
	public void Subscribe(CadEntityHandler2 a)
	{
		PolylineEntityWriter x = a as PolylineEntityWriter;
		if (x != null)
		{
			this.polyline.Flag = x.GetFlag();
			this.polyline.StartWidth = x.GetConstantWidth();
			this.polyline.EndWidth = x.GetElevation();
			this.polyline.MeshMVertexCount = x.GetBugleFlag();
			this.polyline.MeshNVertexCount = x.GetWidthFlag();
			this.polyline.SurfaceMDensity = x.GetVertexIdFlag();
			this.polyline.SurfaceNDensity = x.GetPointFlag();
			this.polyline.SurfaceType = x.GetExtrusionFlag();
			this.polyline.Thickness = x.GetThickness();
		}
	}

	/// <summary>
	/// The byte casts are unchecked, so counts or densities above 255 keep only their low eight
	/// bits; for example 300 is written as 44.
	/// </summary>
	public void Unsubscribe(CadEntityHandler2 a)
	{
		PolylineEntityWriter x = a as PolylineEntityWriter;
		if (x != null)
		{
			x.SetFlag(this.polyline.Flag);
			x.SetConstantWidth(this.polyline.StartWidth);
			x.SetElevation(this.polyline.EndWidth);
			x.SetBugleFlag((byte)this.polyline.MeshMVertexCount);
			x.SetWidthFlag((byte)this.polyline.MeshNVertexCount);
			x.SetVertexIdFlag((byte)this.polyline.SurfaceMDensity);
			x.SetPointFlag((byte)this.polyline.SurfaceNDensity);
			x.SetExtrusionFlag((byte)this.polyline.SurfaceType);
			x.SetThickness(this.polyline.Thickness);
		}
	}
}

internal class DiametricDimensionWriter3 : DimensionObject
{
	public DiametricDimensionWriter3(CadDiametricDimension a, AcDbObjectType b, DimensionData c) : base(a, b, c)
	{
		this.dimension = a;
	}

	/// <summary>
	/// Reads the fields in the same order HasExtraData writes them. It then rebuilds DimensionType
	/// from the bits saved in ezrk with the low two bits forced on; for example ezrk 32 gives 35.
	/// </summary>
	public override bool HasExtendedData()
	{
		base.HasExtendedData();
		this.FillPoint(this.dimension.BlockTranslationVector);
		this.Read3DPointInto(this.dimension.RadiusDefinitionPoint);
		this.Read3DPointInto(this.dimension.DefinitionPoint);
		this.dimension.LeaderLength = this.ReadDoubleField();
		this.dimension.DimensionType = (short)(this.ezrk | 3);
		return true;
	}

	protected override void __n95c61bfee17215a6f0db9191()
	{
		// Masking with 65532 clears the low two bits, so a stored type of 35 leaves 32 here for
		// the read path to combine with 3.
		this.ezrk = this.dimension.DimensionType & 65532;
	}

	/// <summary>
	/// Write order has to mirror HasExtendedData exactly, or a round trip would read points and the
	/// leader length out of place.
	/// </summary>
	protected override bool HasExtraData(BitWriter5 a)
	{
		base.HasExtraData(a);
		this.FillPoint(this.dimension.BlockTranslationVector);
		this.reader.WritePoint3D(this.dimension.RadiusDefinitionPoint);
		this.reader.WritePoint3D(this.dimension.DefinitionPoint);
		this.reader.WriteDouble(this.dimension.LeaderLength);
		return true;
	}

	protected CadDiametricDimension dimension;
}

internal sealed class EmptyDataHandler : AttributeDefinitionRecord
{
	protected override void OnPromptSet()
	{
	}

	protected override void ReadTail(BitWriter5 a)
	{
	}
}

internal class ReactorEnabledHandler : ObjectFlagsWriter
{
	protected override void WriteStatusFlags()
	{
		base.WriteFlag(true);
	}
}

internal class ObjectReactorsHandler : CadObjectRecord3
{
	/// <summary>
	/// The base gets its object type from the record. The reactor list starts empty and is filled
	/// by CollectReferences before Close writes it.
	/// </summary>
	public ObjectReactorsHandler(BitWriter5 a, CadPlaceholderObject b, DimensionData c) : base(b.GetObjectType(), c)
	{
		this.SetBuffer(a);
		this.SetReactors(new List<HandleEntry>());
		this.SetRecord(b);
	}

	protected CadPlaceholderObject GetRecord()
	{
		return this.record;
	}

	protected void SetRecord(CadPlaceholderObject a)
	{
		this.record = a;
	}

	/// <summary>
	/// The sequence is: xdata, the WriteExtraData hook, the record's Numreactors, the WriteFlags
	/// hook, then the reader call, and finally each collected reactor entry via OnInitialize. The
	/// count written comes from the record, not from the list's length.
	/// </summary>
	public override void Close()
	{
		this.WriteXData(this.GetRecord().XdataContainer);
		this.WriteExtraData();
		this.WriteInteger(this.GetRecord().Numreactors);
		this.WriteFlags();
		this.GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		this.OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 a)
	{
		// Ensures exactly one code-8 entry with index 0 and handle 0, so calling this twice does
		// not add a second one.
		HandleEntry entry = this.GetReactors().Find((HandleEntry x) => x.GetCode() == 8 && x.GetIndex() == 0 && x.GetHandle() == 0L);
		if (entry == null)
		{
			HandleEntry emptyEntry = new HandleEntry();
			emptyEntry.SetCode(8);
			emptyEntry.SetIndex(0);
			emptyEntry.SetHandle(0L);
			entry = emptyEntry;
			this.GetReactors().Add(entry);
		}
		if (!string.IsNullOrEmpty(this.GetRecord().SoftOwner))
		{
			// SoftOwner is parsed as hexadecimal, so "1F" becomes handle 31; text that is not hex
			// makes Convert.ToInt64 throw.
			long handle = Convert.ToInt64(this.GetRecord().SoftOwner, 16);
			DictionaryWithDefaultWriter owner = a.Find(handle) as DictionaryWithDefaultWriter;
			HandleEntry ownerEntry = this.GetReactors().Find((HandleEntry x) => x.GetCode() == 4 && x.GetHandle() == handle);
			// A code-4 entry is added only when the handle resolves to a
			// DictionaryWithDefaultWriter and no code-4 entry for that handle is already present;
			// its index comes from CountSignificantBytes(handle).
			if (owner != null && ownerEntry == null)
			{
				HandleEntry newEntry = new HandleEntry();
				newEntry.SetCode(4);
				newEntry.SetIndex(this.CountSignificantBytes(handle));
				newEntry.SetHandle(handle);
				ownerEntry = newEntry;
				this.GetReactors().Add(ownerEntry);
			}
		}
	}

	protected List<HandleEntry> GetReactors()
	{
		return this.reactors;
	}

	protected void SetReactors(List<HandleEntry> a)
	{
		this.reactors = a;
	}

	/// <summary>
	/// Empty hooks that let subclasses insert data between the xdata and the reactor count, and
	/// after the count.
	/// </summary>
	protected virtual void WriteExtraData()
	{
	}

	protected virtual void WriteFlags()
	{
	}

	protected override void OnInitialize()
	{
		// Entries are passed on in list order, so the code-8 entry added first by
		// CollectReferences comes out before any owner entry.
		foreach (HandleEntry a in this.GetReactors())
		{
			this.__n93c0563273cdad678246dfe8(a);
		}
	}

	private CadPlaceholderObject record;

	private List<HandleEntry> reactors;
}

internal sealed class MLineStyleObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadMLineStyleObject();
	}
}

internal sealed class AcadProxyEntityFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadAcadProxyEntity();
	}
}

internal sealed class PolyFaceMeshFactory2 : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadVertexPolyFaceMesh();
	}
}

internal sealed class MeshConverter : EntityRendererBase
{
	public override CadEntityTypeName GetEntityType()
	{
		return CadEntityTypeName.MESH;
	}

	/// <summary>
	/// VertexIndices are read as consecutive pairs, each pair one segment between transformed
	/// points; indices [0,1,1,2] give segments 0–1 and 1–2. All segments share one dashed group
	/// built from the mesh's line type, layer and scale.
	/// </summary>
	public override NodeBase5 Convert(CadEntityBase a, CadRenderer b, TransformEntry c)
	{
		CadMesh cadMesh = (CadMesh)a;
		List<Vector3D2> list = this.GetPoints(a, b);
		ShapeGroup group = DashPatternHelper.CreateLineWithDashes(c, cadMesh.LineTypeName, cadMesh.LayerName, cadMesh.LineScale, b);
		for (int i = 0; i < cadMesh.VertexIndices.Count; i += 2)
		{
			PathGeometry3 a2 = PathGeometry3.FromLine(list[cadMesh.VertexIndices[i]], list[cadMesh.VertexIndices[i + 1]]);
			group.AddChild(a2);
		}
		return group;
	}

	/// <summary>
	/// Output order matches Vertices, which is what lets VertexIndices in Convert address this list
	/// directly.
	/// </summary>
	public override List<Vector3D2> GetPoints(CadEntityBase a, CadRenderer b)
	{
		CadMesh cadMesh = (CadMesh)a;
		List<Vector3D2> list = new List<Vector3D2>();
		Matrix4 transform = b.GetTransform();
		for (int i = 0; i < cadMesh.Vertices.Count; i++)
		{
			Cad3DPoint cad3DPoint = cadMesh.Vertices[i];
			Point3D arg = new Point3D(cad3DPoint.X, cad3DPoint.Y, cad3DPoint.Z);
			list.Add(PointQuantizer2.Quantize(arg, transform, null, b.GetRasterizationQuality()));
		}
		return list;
	}

	/// <summary>
	/// FaceListItems is a flat list where each face is a count followed by that many vertex
	/// indices, and SizeOfFaceList is its total length. With [3,0,1,2,4,2,3,4,5], j=0 reads face
	/// 0,1,2, then j+=3 and the loop's ++ land on 4, which reads face 2,3,4,5.
	/// </summary>
	public override List<Vector3D2[]> __nf40ca9cfee52633f85510f72(CadEntityBase a, CadRenderer b)
	{
		CadMesh cadMesh = (CadMesh)a;
		Matrix4 a2 = ViewTransformBuilder.ComputeBlockTransform(b);
		// Normals are rounded to six decimals so faces whose normals differ only by floating noise
		// fall into the same group.
		int num = 6;
		List<Vector3D2[]> list = new List<Vector3D2[]>();
		Dictionary<int, Vector3D2> dictionary = new Dictionary<int, Vector3D2>();
		Dictionary<int, List<Vector3D2>> dictionary2 = new Dictionary<int, List<Vector3D2>>();
		Dictionary<int, List<int>> dictionary3 = new Dictionary<int, List<int>>();
		int num2 = 0;
		for (int j = 0; j < cadMesh.SizeOfFaceList; j++)
		{
			int sizeOfFaceList = cadMesh.FaceListItems[j];
			Vector3D2[] array = new Vector3D2[sizeOfFaceList];
			List<int> list2 = new List<int>();
			for (int k = 0; k < sizeOfFaceList; k++)
			{
				list2.Add(cadMesh.FaceListItems[k + j + 1]);
				Cad3DPoint cad3DPoint = cadMesh.Vertices[cadMesh.FaceListItems[k + j + 1]];
				Point3D arg = new Point3D(cad3DPoint.X, cad3DPoint.Y, cad3DPoint.Z);
				array[k] = PointQuantizer2.QuantizeRaw(arg, a2, null, b.GetRasterizationQuality());
			}
			if (sizeOfFaceList >= 3)
			{
				Vector3D2 normal = Vector3D2.NormalizedCross(array[0] - array[1], array[2] - array[1]);
				// A NaN normal, as from three collinear leading points, drops the face but still
				// skips past its indices.
				if (double.IsNaN(normal.GetX()) || double.IsNaN(normal.GetY()) || double.IsNaN(normal.GetZ()))
				{
					j += sizeOfFaceList;
					continue;
				}
				normal.SetX(Math.Round(normal.GetX(), num));
				normal.SetY(Math.Round(normal.GetY(), num));
				normal.SetZ(Math.Round(normal.GetZ(), num));
				// Takes the last group key holding this normal. Each face vertex not yet in that
				// group is tested against the group's last three points. The first non-coplanar
				// vertex opens a new group with the same normal holding the whole face; this
				// splits parallel faces on different planes.
				if (dictionary.ContainsValue(normal))
				{
					int num3 = 0;
					foreach (KeyValuePair<int, Vector3D2> keyValuePair in dictionary)
					{
						if (keyValuePair.Value.Equals(normal))
						{
							num3 = keyValuePair.Key;
						}
					}
					for (int l = 0; l < list2.Count; l++)
					{
						if (!dictionary3[num3].Contains(list2[l]) && dictionary2[num3].Count >= 3)
						{
							int index = dictionary2[num3].Count - 1;
							int index2 = dictionary2[num3].Count - 2;
							int index3 = dictionary2[num3].Count - 3;
							if (MeshConverter.IsCoplanar(dictionary2[num3][index], dictionary2[num3][index2], dictionary2[num3][index3], array[l]))
							{
								dictionary2[num3].Add(array[l]);
								dictionary3[num3].Add(list2[l]);
							}
							else
							{
								// Keys run 1..n with num2 equal to the group count after every
								// add, so Count + 1 is the next unused key.
								num2 = dictionary.Count + 1;
								dictionary.Add(num2, normal);
								dictionary2.Add(num2, new List<Vector3D2>(array));
								dictionary3.Add(num2, list2);
								break;
							}
						}
					}
				}
				else
				{
					dictionary.Add(++num2, normal);
					dictionary2.Add(num2, new List<Vector3D2>(array));
					dictionary3.Add(num2, list2);
				}
			}
			j += sizeOfFaceList;
		}
		// Each group is cut down to its convex outline in 3D; groups whose hull is empty are left
		// out.
		foreach (KeyValuePair<int, Vector3D2> keyValuePair2 in dictionary)
		{
			Vector3D2 value = keyValuePair2.Value;
			Vector3D2[] array2 = this.ProjectToHull(dictionary2[keyValuePair2.Key], value);
			if (array2.Length != 0)
			{
				list.Add(array2);
			}
		}
		return list;
	}

	/// <summary>
	/// Builds the plane through a, b and c from the cross product of b−a and c−a and tests d
	/// against it. With a=(0,0,0), b=(1,0,0), c=(0,1,0) the plane is z=0, so d=(5,5,0.00005)
	/// passes. The normal is not unit length, so the roughly 1e-4 tolerance scales with the
	/// triangle's size.
	/// </summary>
	private static bool IsCoplanar(Vector3D2 a, Vector3D2 b, Vector3D2 c, Vector3D2 d)
	{
		double num = b.GetX() - a.GetX();
		double num2 = b.GetY() - a.GetY();
		double num3 = b.GetZ() - a.GetZ();
		double num4 = c.GetX() - a.GetX();
		double num5 = c.GetY() - a.GetY();
		double num6 = c.GetZ() - a.GetZ();
		double num7 = num2 * num6 - num5 * num3;
		double num8 = num4 * num3 - num * num6;
		double num9 = num * num5 - num2 * num4;
		double num10 = -num7 * a.GetX() - num8 * a.GetY() - num9 * a.GetZ();
		return Math.Abs(num7 * d.GetX() + num8 * d.GetY() + num9 * d.GetZ() + num10) < 9.999999747378752E-05;
	}

	/// <summary>
	/// Projects the group onto an in-plane basis: the X axis from the first two points, and the Y
	/// axis as the cross of X with the face normal. The 2D hull is then mapped back through
	/// IndexOf; if two points project to the same 2D spot, the first one's 3D point is used.
	/// </summary>
	private Vector3D2[] ProjectToHull(List<Vector3D2> a, Vector3D2 b)
	{
		List<Vector3D2> list = new List<Vector3D2>();
		Vector3D2 axisX = Vector3D2.Normalize(a[0] - a[1]);
		Vector3D2 axisY = Vector3D2.Normalize(Vector3D2.NormalizedCross(axisX, b));
		for (int i = 0; i < a.Count; i++)
		{
			double num = Vector3D2.Dot(a[i], axisX);
			double num2 = Vector3D2.Dot(a[i], axisY);
			list.Add(new Vector3D2(num, num2));
		}
		List<Vector3D2> list2 = MeshConverter.ConvexHull(list);
		Vector3D2[] array = new Vector3D2[list2.Count];
		for (int j = 0; j < list2.Count; j++)
		{
			int index = list.IndexOf(list2[j]);
			array[j] = a[index];
		}
		return array;
	}

	private static int Orientation(Vector3D2 a, Vector3D2 b, Vector3D2 c)
	{
		// Sign of the 2D cross product: 1 for a left turn from a→b to c, -1 for a right turn, 0
		// when collinear.
		return ((b.GetX() - a.GetX()) * (c.GetY() - a.GetY()) - (c.GetX() - a.GetX()) * (b.GetY() - a.GetY())).CompareTo(0.0);
	}

	private static double DistanceSquared(Vector3D2 a, Vector3D2 b)
	{
		double num = b.GetX() - a.GetX();
		double num2 = b.GetY() - a.GetY();
		return num * num + num2 * num2;
	}

	/// <summary>
	/// One gift-wrapping step: it ends on a point with every other point to its left or collinear,
	/// taking the farthest of collinear ties. The walk therefore goes counter-clockwise and skips
	/// points in the middle of an edge.
	/// </summary>
	public static Vector3D2 FindNextHullPoint(List<Vector3D2> a, Vector3D2 b)
	{
		Vector3D2 next = b;
		foreach (Vector3D2 candidate in a)
		{
			int num = MeshConverter.Orientation(b, next, candidate);
			if (num == -1 || (num == 0 && MeshConverter.DistanceSquared(b, candidate) > MeshConverter.DistanceSquared(b, next)))
			{
				next = candidate;
			}
		}
		return next;
	}

	/// <summary>
	/// Starts from the leftmost point, where X values within about 1e-4 count as equal and the
	/// lower Y wins. It then wraps until the start recurs: for the square (0,0),(1,0),(1,1),(0,1)
	/// it returns them in that order. An empty input gives an empty hull.
	/// </summary>
	internal static List<Vector3D2> ConvexHull(List<Vector3D2> a)
	{
		List<Vector3D2> list = new List<Vector3D2>();
		foreach (Vector3D2 point in a)
		{
			if (list.Count == 0)
			{
				list.Add(point);
			}
			else if (list[0].GetX() > point.GetX())
			{
				list[0] = point;
			}
			else if (Math.Abs(list[0].GetX() - point.GetX()) < 9.999999747378752E-05 && list[0].GetY() > point.GetY())
			{
				list[0] = point;
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			Vector3D2 next = MeshConverter.FindNextHullPoint(a, list[i]);
			if (!next.Equals(list[0]))
			{
				list.Add(next);
			}
		}
		return list;
	}
}

/// <summary>
/// Handles PDF output: CanExport2 accepts only PdfOptions, whatever the image. GetSupportedFormats
/// returns the same one-element array on every call.
/// </summary>
internal abstract class PdfImageFormatBase : IImageExporter3, ISegmentProvider
{
	public abstract ProductEdition[] GetSegments();

	public abstract IImageExporter Export2(Image p0, ImageOptionsBase p1);

	public FileFormat[] GetSupportedFormats()
	{
		return this.supportedFormats;
	}

	protected PdfImageFormatBase()
	{
	}

	public virtual bool CanExport2(Image a, ImageOptionsBase b)
	{
		return b is PdfOptions;
	}

	private readonly FileFormat[] supportedFormats = new FileFormat[]
	{
		FileFormat.Pdf
	};
}

/// <summary>
/// Each factory in the rest of the file returns a new, unconfigured instance per call, so no two
/// calls return the same object.
/// </summary>
internal sealed class TankTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcTankType4 result;
		result = new IfcTankType4();
		return result;
	}
}

internal sealed class ChildRelationAssigner : IArrayMerger
{
	public IMeshElement[] Merge(IMeshElement[] a, IMeshElement[] b)
	{
		ChildRelationAssigner.AssignChildren(a, b);
		return a;
	}

	/// <summary>
	/// From b, this takes elements that are drawable or child providers, are not roots and report
	/// zero normals. Those with a curve join that curve. The rest are added to every ICadNode in a,
	/// or to each child of every ICompositeSource in a, so one element may gain several parents. A
	/// target that is both an ICadNode and an ICompositeSource takes only the first branch.
	/// </summary>
	private static void AssignChildren(IMeshElement[] a, IMeshElement[] b)
	{
		List<IMeshElement> list = new List<IMeshElement>();
		foreach (IMeshElement element in b)
		{
			if ((element is DrawableBase || element is IChildProvider) && !element.IsRoot() && element.GetNormals() == 0)
			{
				if (element.GetCurve() != null)
				{
					element.GetCurve().AddChild(element);
				}
				else
				{
					list.Add(element);
				}
			}
		}
		foreach (IMeshElement target in a)
		{
			if (target is ICadNode)
			{
				foreach (IMeshElement item in list)
				{
					((ICadNode)target).AddChild(item);
				}
			}
			else if (target is ICompositeSource)
			{
				foreach (ICadNode node in ((ICompositeSource)target).GetChildren())
				{
					foreach (IMeshElement item2 in list)
					{
						node.AddChild(item2);
					}
				}
			}
		}
	}
}

internal sealed class ElectricalBasePropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcElectricalBaseProperties2X3 result;
		result = new IfcElectricalBaseProperties2X3();
		return result;
	}
}

internal sealed class ElectricalCircuitFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcElectricalCircuit2X3 result;
		result = new IfcElectricalCircuit2X3();
		return result;
	}
}

internal sealed class AirTerminalTypeFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcAirTerminalType2X3 result;
		result = new IfcAirTerminalType2X3();
		return result;
	}
}

internal sealed class StructuralSurfaceMemberFactory3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcStructuralSurfaceMember2X3 result;
		result = new IfcStructuralSurfaceMember2X3();
		return result;
	}
}

internal sealed class DuctSegmentTypeFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcDuctSegmentType4X3 result;
		result = new IfcDuctSegmentType4X3();
		return result;
	}
}

internal sealed class ComplexNumberTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		IfcComplexNumber4X3 result;
		result = new IfcComplexNumber4X3();
		return result;
	}
}

internal sealed class AppliedValueFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcAppliedValue4X3 result;
		result = new IfcAppliedValue4X3();
		return result;
	}
}

internal sealed class PumpFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcPump4X3 result;
		result = new IfcPump4X3();
		return result;
	}
}

internal sealed class OutletTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		IfcOutletType4X3 result;
		result = new IfcOutletType4X3();
		return result;
	}
}
