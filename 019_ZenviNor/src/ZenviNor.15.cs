/*
 * Holds helpers for a drawing-document model: text-to-enum mapping, tolerance comparison of floats
 * and points, a tree of nodes whose containers own, visit, bound and clip their children, and
 * small readers and writers that move brush, point, section and state records to and from binary
 * streams. The container tree is the main shared state. Adding, inserting or setting a child by
 * index sets its parent, and the clip pass may replace a child in place with a wrapper node, or
 * disable or remove it. The readers take fields in a fixed order and throw when a stored code is
 * not a defined enum value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using PointF = ZenviNor.PointF;

internal sealed class DyzNameConverter : EnumConverterBase<HatchObjectType> {
	//-------------------------------------------------------------------------------------
	public override string Encode(HatchObjectType value)
	{
		// Only these two values have names, and any other value throws, so Encode and TryParse
		// must keep the same two names in step.
		if (value == HatchObjectType.Hatch)
		{
			return "hatch";
		}
		if (value == HatchObjectType.Gradient)
		{
			return "gradient";
		}
		throw new ArgumentException("Unexpected hatch object type");
	}
	//-------------------------------------------------------------------------------------
	public override bool TryParse(string valueString, out HatchObjectType value)
	{
		// Parsing ignores case; an unknown name returns false.
		switch (valueString.ToLower())
		{
		case "hatch":
			value = HatchObjectType.Hatch;
			return true;
		case "gradient":
			value = HatchObjectType.Gradient;
			return true;
		// Unmatched text leaves value at the enum default and returns false; a null string never
		// reaches here, because ToLower on null throws.
		default:
			value = default(HatchObjectType);
			return false;
		}
	}
}
internal sealed class LineDashOperation : NamedReference {
	//-------------------------------------------------------------------------------------
	internal override void Accept(DocumentReader3 loader)
	{
		// With no loader or no current context, nothing is popped and the item stack is left
		// untouched.
		if (loader != null && loader.GetCurrentContext() != null)
		{
			// The top item is the phase and the one beneath it is the dash array, so the operands
			// were pushed array first and phase last.
			if (loader.GetItemCount() < 2)
			{
				throw new Exception("Invalid boundary path points");
			}
			TypedValue arg = loader.PopItem();
			TypedValue arg2 = loader.PopItem();
			if (!TypedValue.TryGetDouble(arg, out double dashPhase))
			{
				throw new Exception("Invalid boundary path points");
			}
			if (!TypedValue.TryGetArray(arg2, out TypedValue[] dashItems))
			{
				throw new Exception("Invalid boundary path points");
			}
			// Every array element must convert to float or the whole operation throws; both items
			// are already popped by then.
			float[] array = new float[dashItems.Length];
			for (int i = 0; i < dashItems.Length; i++)
			{
				if (!TypedValue.TryGetFloat(dashItems[i], out array[i]))
				{
					throw new Exception("Invalid boundary path points");
				}
			}
			// Example: a stack holding [3 2] and then 0 gives phase 0 and pattern {3, 2}.
			loader.GetCurrentContext().SetDashPattern(dashPhase, array);
		}
	}
}
internal sealed class ToleranceComparer {
	public static bool IsNearlyEqual(float x, float y)
	{
		// Example: 2.5 and 2.500002 differ by about 2E-06, which is under 1E-05, so they count as
		// equal.
		return IsNearlyEqual(x, y, 1E-05f);
	}
	public static bool IsNearlyEqual(float x, float y, float tolerance)
	{
		// The test is strict less-than, so a tolerance of zero makes even identical values
		// unequal, and any NaN input compares unequal.
		return Math.Abs(x - y) < tolerance;
	}
	public static bool ArePointsEqual(PointF p1, PointF p2)
	{
		return IsNearlyEqual(p1.X, p2.X) && IsNearlyEqual(p1.Y, p2.Y);
	}
	public static bool ArePointsEqual(PointF p1, PointF p2, float tolerance)
	{
		// Y is compared only when X already matches within the tolerance.
		if (IsNearlyEqual(p1.X, p2.X, tolerance))
		{
			return IsNearlyEqual(p1.Y, p2.Y, tolerance);
		}
		return false;
	}
	public static bool ArePointArraysEqual(PointF[] points1, PointF[] points2)
	{
		// Null arrays throw, while two empty arrays compare equal.
		if (points1 == null)
		{
			throw new ArgumentNullException("points1");
		}
		if (points2 == null)
		{
			throw new ArgumentNullException("points2");
		}
		// Arrays of different lengths are unequal without any point being compared.
		if (points1.Length != points2.Length)
		{
			return false;
		}
		for (int i = 0; i < points1.Length; i++)
		{
			if (!ArePointsEqual(points1[i], points2[i]))
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Works like the overload above, but passes the caller's tolerance to each point comparison.
	/// </summary>
	public static bool ArePointArraysEqual(PointF[] points1, PointF[] points2, float tolerance)
	{
		if (points1 == null)
		{
			throw new ArgumentNullException("points1");
		}
		if (points2 == null)
		{
			throw new ArgumentNullException("points2");
		}
		if (points1.Length != points2.Length)
		{
			return false;
		}
		for (int i = 0; i < points1.Length; i++)
		{
			if (!ArePointsEqual(points1[i], points2[i], tolerance))
			{
				return false;
			}
		}
		return true;
	}
}
internal static class EnumDescriptionHelper {
	public static string GetDescription(Enum value)
	{
		// The first member with the value's name is used; a value that is not a declared enum
		// name has none and gives null.
		System.Reflection.MemberInfo[] members = value.GetType().GetMember(value.ToString());
		if (members.Length == 0)
		{
			return null;
		}
		// Only a DescriptionAttribute declared directly on the member counts, and the first one
		// found is used.
		object[] customAttributes = members[0].GetCustomAttributes(typeof(DescriptionAttribute), inherit: false);
		if (customAttributes == null || customAttributes.Length == 0)
		{
			return null;
		}
		return ((DescriptionAttribute)customAttributes[0]).Description;
	}
	public static string GetDescriptionOrName(Enum value)
	{
		// A member without a DescriptionAttribute falls back to its ToString() name, as does a
		// combined flags value that matches no single member.
		return GetDescription(value) ?? value.ToString();
	}
}
/// <summary>
/// Owns an ordered list of children and passes visits, bounds and clipping down to them. Subclasses
/// hook in through the protected virtual methods, which by default leave the transform, bounds,
/// pixel size and delete flag unchanged.
/// </summary>
[Serializable]
public abstract class ContainerElement : NodeBase5 {
	//-------------------------------------------------------------------------------------
	protected ContainerElement()
	{
	}
	//-------------------------------------------------------------------------------------
	private readonly List<NodeBase5> children = new List<NodeBase5>();
	/// <summary>
	/// OnMerged sets this after a prerender clip pass; later ApplyClip calls then skip the bounds
	/// test and count every enabled non-text child as visible.
	/// </summary>
	protected bool merged;
	//-------------------------------------------------------------------------------------
	public bool IsMerged()
	{
		return merged;
	}
	public void SetMerged(bool value)
	{
		merged = value;
	}
	//-------------------------------------------------------------------------------------
	public virtual int ChildCount()
	{
		return children.Count;
	}
	//-------------------------------------------------------------------------------------
	private bool skipped;
	/// <summary>
	/// A skipped container returns from Visit before any of its children are visited.
	/// </summary>
	internal bool IsSkipped()
	{
		return skipped;
	}
	internal void SetSkipped(bool value)
	{
		skipped = value;
	}
	[IndexerName("Item")]
	public virtual NodeBase5 this[int index]
	{
		get
		{
			return children[index];
		}
		set
		{
			// The old child is detached before the new one is attached; null may be stored, and
			// then no parent is set.
			NodeBase5 val = children[index];
			if (val != null)
			{
				val.SetParent(null);
			}
			val = value;
			if (val != null)
			{
				val.SetParent(this);
			}
			children[index] = val;
		}
	}
	//-------------------------------------------------------------------------------------
	internal override void Visit(VisualNode manager)
	{
		if (IsSkipped())
		{
			return;
		}
		// A disabled container still visits its children when the manager reports IsLeaf.
		if (!IsEnabled() && !manager.IsLeaf())
		{
			return;
		}
		// The loop uses the virtual ChildCount and indexer, so subclass overrides decide which
		// children are visited.
		for (int i = 0; i < ChildCount(); i++)
		{
			NodeBase5 val = this[i];
			try
			{
				val.Visit(manager);
			}
			catch (Exception ex)
			{
				// The message is the child's type name, the text, the inner message and the stack
				// trace, joined with no separator after the type name; nested containers wrap
				// again, so outer messages contain inner ones.
				string[] obj = new string[6];
				Type type = val.GetType();
				obj[0] = ((type != null) ? type.ToString() : null);
				obj[1] = "Exception occurred while processing object:";
				obj[2] = ex.Message;
				obj[3] = "\r\n";
				obj[4] = ex.StackTrace;
				obj[5] = "\r\n";
				throw new ArgumentException(string.Concat(obj), ex);
			}
		}
	}
	//-------------------------------------------------------------------------------------
	public virtual void InsertChild(int insertIndex, NodeBase5 obj)
	{
		// Unlike AddChild there is no null check here, so a null obj throws at SetParent.
		obj.SetParent(this);
		children.Insert(insertIndex, obj);
	}
	//-------------------------------------------------------------------------------------
	public virtual int AddChild(NodeBase5 obj)
	{
		// Null is ignored and returns -1; otherwise IList.Add returns the index of the new child.
		if (obj == null)
		{
			return -1;
		}
		obj.SetParent(this);
		return ((IList)children).Add((object)obj);
	}
	//-------------------------------------------------------------------------------------
	public virtual void RemoveChild(NodeBase5 obj)
	{
		// An object that is not a child is left alone and keeps its current parent.
		int num = children.IndexOf(obj);
		if (num != -1)
		{
			obj.SetParent(null);
			children.RemoveAt(num);
		}
	}
	//-------------------------------------------------------------------------------------
	public void AddChildren(NodeBase5[] entities)
	{
		// Null entries are skipped by AddChild, but a null array throws.
		for (int i = 0; i < entities.Length; i++)
		{
			AddChild(entities[i]);
		}
	}
	//-------------------------------------------------------------------------------------
	public virtual void ClearChildren()
	{
		// The list is emptied without clearing the removed children's parent references.
		children.Clear();
	}
	//-------------------------------------------------------------------------------------
	internal int IndexOfChild(NodeBase5 obj)
	{
		return children.IndexOf(obj);
	}
	//-------------------------------------------------------------------------------------
	internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 transformMatrix, bool skipInvisible = false)
	{
		// The container's own bounds are taken first, then each child grows the same min and max
		// under the same transform.
		base.Recalculate(ref min, ref max, transformMatrix, skipInvisible);
		for (int i = 0; i < ChildCount(); i++)
		{
			this[i].Recalculate(ref min, ref max, transformMatrix, skipInvisible);
		}
	}
	//-------------------------------------------------------------------------------------
	internal override bool ApplyClip(Vector3D2 pMin, Vector3D2 pMax, Transform2 transformMatrix, double pixelSizeX, PenSettings pClipRect, bool allowDeleteEntities, RenderMode5 renderType, double deltaMax, bool skipInvisible)
	{
		// Returning true means nothing here is visible; a disabled container returns it unless
		// skipInvisible is set and it carries the forceDraw flag.
		if (!IsEnabled() && (!skipInvisible || !GetExtendedData().HasFlag("forceDraw")))
		{
			return true;
		}
		// flag marks a prerender pass; a transform from EnsureTransform turns it on for any render
		// type other than NONE.
		bool flag = renderType == RenderMode5.PRERENDER;
		Transform2 transform = EnsureTransform(transformMatrix, renderType, deltaMax, out var anyTransformMatrix);
		if (anyTransformMatrix)
		{
			if (renderType != RenderMode5.NONE)
			{
				flag = true;
			}
		}
		Vector3D2 min = pMin;
		Vector3D2 max = pMax;
		// The clip bounds are mapped into this container's space before children are tested
		// against them.
		AdjustBounds(pMin, pMax, transform, out min, out max);
		bool flag2 = AdjustFlag(allowDeleteEntities);
		double scaledPixelSize = ScaleFactor(pixelSizeX);
		// num is the margin added around the clip bounds when testing children; see ComputeScale.
		double num = ComputeScale(scaledPixelSize, transform);
		PenSettings clipRect = AdjustTransform(pClipRect, transform);
		// flag3 becomes true once any child is found visible, and the method returns its inverse.
		bool flag3 = false;
		for (int i = 0; i < children.Count; i++)
		{
			NodeBase5 val = children[i];
			bool flag4 = false;
			if (!val.IsEnabled() && (!skipInvisible || !val.GetExtendedData().HasFlag("forceDraw")))
			{
				continue;
			}
			if (val is ContainerElement container)
			{
				// In prerender, an unmerged VisitableNode2 with a current transform and a clip
				// rect is replaced in this slot by a ShapeGroup that takes its children (their
				// parent becomes the group), the clip rect, its current transform and its nested
				// entity.
				if (container is VisitableNode2 node && node.GetCurrent() != null && flag && !merged && clipRect != null)
				{
					ShapeGroup group = new ShapeGroup();
					group.AddChildren(container.children.ToArray());
					group.SetClipRect(clipRect);
					group.SetCurrent(node.GetCurrent());
					group.SetNestedEntity(node.GetNestedEntity());
					children[i] = group;
					group.SetParent(this);
					container = group;
				}
				// Inside a prerender pass, child containers are clipped in prerender mode too.
				RenderMode5 renderType2 = (flag ? RenderMode5.PRERENDER : renderType);
				if (!container.ApplyClip(min, max, transform, scaledPixelSize, clipRect, flag2, renderType2, deltaMax, skipInvisible))
				{
					flag3 = true;
				}
				else if (flag2 && container.ChildCount() > 0)
				{
					// A child container with nothing visible is marked for hiding only when
					// deletion is allowed and it still has children.
					flag4 = true;
				}
			}
			else
			{
				// Outside prerender, a text shape whose origin is WhiteTransparent, or whose box
				// has positive area, is neither counted visible nor hidden.
				if (val is TextShape && !flag && (((TextShape)(object)val).GetOrigin() == ArgbColor3.WhiteTransparent || ((TextShape)(object)val).GetBoundingBox().HasPositiveArea()))
				{
					continue;
				}
				// The bounds start inverted, so the first Recalculate sets both corners.
				Vector3D2 pMin2 = new Vector3D2(double.MaxValue, double.MaxValue);
				Vector3D2 pMax2 = new Vector3D2(double.MinValue, double.MinValue);
				if (!merged)
				{
					val.Recalculate(ref pMin2, ref pMax2, transform, flag);
					// Each side is widened by num. Example: min.X 0 and num 1.5 give a left edge
					// of -1.5, so a child whose max X is -2 lies outside.
					if (pMax2.GetX() < min.GetX() - num || pMin2.GetX() > max.GetX() + num || pMin2.GetY() > max.GetY() + num || pMax2.GetY() < min.GetY() - num)
					{
						if (flag2)
						{
							flag4 = true;
						}
					}
					else
					{
						flag3 = true;
						// In prerender, a visible bitmap or drawing group is wrapped in a
						// VisitableNode2 that holds a copy of the current transform, and the
						// wrapper takes its slot.
						if ((val is BitmapTexture || val is DrawingGroup) && flag)
						{
							VisitableNode2 wrapper = new VisitableNode2();
							wrapper.SetCurrent(transform.Copy());
							wrapper.AddChild(val);
							children[i] = wrapper;
							wrapper.SetParent(this);
						}
					}
				}
				else
				{
					// Once merged, no bounds test runs and every enabled non-text child counts as
					// visible.
					flag3 = true;
				}
			}
			// Children are hidden only outside prerender and only when marked above.
			if (flag4 && !flag)
			{
				if (val.GetExtendedData().HasFlag("forceInvisible"))
				{
					// A forceInvisible child whose parent has no parent of its own is removed
					// outright; any other marked child is only disabled.
					if (val.GetParent() != null && val.GetParent().GetParent() == null)
					{
						// RemoveChild shifts later children down one place, so the loop index
						// steps back to examine the item that moved into this slot.
						RemoveChild(val);
						i--;
					}
					else
					{
						val.SetEnabled(false);
					}
				}
				else
				{
					val.SetEnabled(false);
				}
			}
		}
		// OnMerged runs once at the end of a prerender pass, so later passes take the merged path.
		if (flag)
		{
			OnMerged(clipRect, transform);
		}
		return !flag3;
	}
	//---------------------------------------------------------
	protected virtual PenSettings AdjustTransform(PenSettings transformClipRect, Transform2 transformMatrix)
	{
		return transformClipRect;
	}
	//---------------------------------------------------------
	protected virtual void OnMerged(PenSettings inClipRect, Transform2 transformMatrix)
	{
		// Subclasses overriding this can use the clip rect and transform; the base only records
		// the merged state.
		if (!merged)
		{
			merged = true;
		}
	}
	//---------------------------------------------------------
	public virtual Transform2 ComputeAccumulatedTransform(ref Vector3D2 fullBoundMin, ref Vector3D2 fullBoundMax)
	{
		// The chain runs from this container up to the root and stops at the first parent that is
		// not a ContainerElement.
		List<ContainerElement> list = new List<ContainerElement>();
		for (ContainerElement element = this; element != null; element = element.GetParent() as ContainerElement)
		{
			list.Add(element);
		}
		Transform2 transform = new Transform2();
		// Transforms are applied from the root down, and each level's AdjustBounds rewrites the
		// bounds passed by ref.
		for (int num = list.Count - 1; num >= 0; num--)
		{
			ContainerElement current = list[num];
			if (current != null)
			{
				// RenderMode5.NONE with an unlimited delta gives each level's plain transform; the
				// base version passes it through unchanged.
				transform = current.EnsureTransform(transform, RenderMode5.NONE, double.MaxValue, out var _);
				current.AdjustBounds(fullBoundMin, fullBoundMax, transform, out fullBoundMin, out fullBoundMax);
			}
		}
		return transform;
	}
	//---------------------------------------------------------
	protected virtual double ScaleFactor(double pixelSizeX)
	{
		return pixelSizeX;
	}
	//---------------------------------------------------------
	protected double ComputeScale(double pixelSizeX, Transform2 transformMatrix)
	{
		double num = Math.Abs(transformMatrix.GetScaleX());
		double num2 = Math.Abs(transformMatrix.GetScaleY());
		// The larger absolute scale is used. Example: pixel size 0.5 with scales 2 and -3 gives
		// 0.5 × 3 = 1.5.
		double num3 = ((num > num2) ? num : num2);
		return pixelSizeX * num3;
	}
	//---------------------------------------------------------
	protected virtual bool AdjustFlag(bool allowDeleteEntities)
	{
		return allowDeleteEntities;
	}
	//---------------------------------------------------------
	protected virtual void AdjustBounds(Vector3D2 pMin, Vector3D2 pMax, Transform2 transformMatrix, out Vector3D2 ret_min, out Vector3D2 ret_max)
	{
		ret_min = pMin;
		ret_max = pMax;
	}
	//---------------------------------------------------------
	protected virtual Transform2 EnsureTransform(Transform2 transformMatrix, RenderMode5 renderType, double deltaMax, out bool anyTransformMatrix)
	{
		anyTransformMatrix = false;
		// A null transform is replaced with a new Transform2, so callers never get null back.
		if (transformMatrix == null)
		{
			transformMatrix = new Transform2();
		}
		return transformMatrix;
	}
	//-------------------------------------------------------------------------------------
}
internal abstract partial class TransformedElement : Brush3 {
	//-------------------------------------------------------------------------------------
	private Transform2 transform;
	private WrapMode2 owner;
	//-------------------------------------------------------------------------------------
	protected TransformedElement(WrapMode2 entityAllocator, BrushType3 entityArray)
		: this(entityArray)
	{
		// The single-argument constructor runs first, and then the owner is stored.
		SetOwner(entityAllocator);
	}
	//-------------------------------------------------------------------------------------
	public Transform2 GetTransform()
	{
		// The transform is created on first read, so GetTransform never returns null, even after
		// SetTransform(null).
		if (transform == null)
		{
			transform = new Transform2();
		}
		return transform;
	}
	public void SetTransform(Transform2 value)
	{
		transform = value;
	}
	//-------------------------------------------------------------------------------------
	public WrapMode2 GetOwner()
	{
		return owner;
	}
	public void SetOwner(WrapMode2 value)
	{
		owner = value;
	}
}
/// <summary>
/// Holds per-shape state: stroke width, a bounds point, label, visibility, description and an
/// optional fill style; subclasses build the actual shape through BuildShape.
/// </summary>
[Serializable]
internal abstract class ShapeElement : NodeBase5 {
	//-------------------------------------------------------------------------------------
	protected ShapeElement(Vector3D2 ptMin, string strBlockName)
	{
		// The constructor stores ptMin as the bounds point and strBlockName as the label.
		bounds = ptMin;
		label = strBlockName;
	}
	//-------------------------------------------------------------------------------------
	private float strokeWidth;
	private Vector3D2 bounds = Vector3D2.Zero;
	private string label;
	private bool visible = true;
	//-------------------------------------------------------------------------------------
	protected ShapeElement()
	{
	}
	//-------------------------------------------------------------------------------------
	public float GetStrokeWidth()
	{
		return strokeWidth;
	}
	public void SetStrokeWidth(float value)
	{
		strokeWidth = value;
	}
	//-------------------------------------------------------------------------------------
	public Vector3D2 GetBounds()
	{
		return bounds;
	}
	public void SetBounds(Vector3D2 value)
	{
		bounds = value;
	}
	//-------------------------------------------------------------------------------------
	public string GetLabel3()
	{
		return label;
	}
	internal void SetLabel3(string value)
	{
		label = value;
	}
	//-------------------------------------------------------------------------------------
	public bool IsVisible()
	{
		return visible;
	}
	public void SetVisible(bool value)
	{
		visible = value;
	}
	//-------------------------------------------------------------------------------------
	public abstract FloatRect BuildShape();
	//-------------------------------------------------------------------------------------
	private bool hasFill;
	internal bool HasFill()
	{
		return hasFill;
	}
	internal void SetHasFill(bool value)
	{
		hasFill = value;
	}
	//-------------------------------------------------------------------------------------
	private string description = string.Empty;
	public string GetDescription()
	{
		return description;
	}
	public void SetDescription(string valueDescription)
	{
		description = valueDescription;
	}
	//-------------------------------------------------------------------------------------
	private VisitableNode2 fillStyle;
	public VisitableNode2 GetFillStyle()
	{
		return fillStyle;
	}
	public void SetFillStyle(VisitableNode2 value)
	{
		fillStyle = value;
		// Setting the fill style keeps hasFill in step with it, while SetHasFill can still change
		// the flag on its own.
		hasFill = fillStyle != null;
	}
}
internal sealed class BrushRecordReader : EntityReader {
	//-------------------------------------------------------------------------------------
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		BrushFactory2 brush = new BrushFactory2();
		// The layout is a ushort style, a color record, then a ushort pattern; the pattern is
		// always read so the stream stays aligned.
		ushort num = reader.ReadUInt16();
		if (Enum.IsDefined(typeof(BrushStyle), num))
		{
			brush.SetStyle((BrushStyle)num);
		}
		else
		{
			throw new ReaderIoError("Not valid Hatch object style");
		}
		brush.SetColor((PackedColor5)new RecordReader4().ReadEntity(reader));
		ushort num2 = reader.ReadUInt16();
		if (brush.GetStyle() == BrushStyle.BS_HATCHED)
		{
			// The pattern is checked and stored only for hatched brushes; for other styles it is
			// read and dropped.
			if (Enum.IsDefined(typeof(PatternData), num2))
			{
				brush.SetPattern((PatternData)num2);
			}
			else
			{
				throw new ReaderIoError("Not valid Hatch object area");
			}
		}
		return brush;
	}
}
internal sealed class PointRecordWriter : ForwardingHandler {
	//-------------------------------------------------------------------------------------
	protected override void Process(FileCacheKey windowShape, DeviceContext gpGraphics)
	{
		// The cast throws if the record is not a PointHolder.
		PointHolder holder = (PointHolder)(object)windowShape;
		// The owner's integer point is converted to an IntPoint and set as the default image.
		gpGraphics.SetDefaultImage(holder.GetOwner().ToKnzPoint());
	}
}
internal sealed class ImageRecordReader2 : RecordReader11 {
	//-------------------------------------------------------------------------------------
	protected override bool ReadBody(ref RecordBase3 emfRecord, BinaryReader reader)
	{
		SectionHeader5 header = new SectionHeader5(emfRecord);
		// The layout is a uint offset, a ushort count, then count payload bytes.
		header.SetOffset16(reader.ReadUInt32());
		header.SetCount(reader.ReadUInt16());
		// At the end of the stream, BinaryReader.ReadBytes returns fewer bytes than asked rather
		// than throwing.
		header.SetPayload(reader.ReadBytes((int)header.GetCount()));
		// The caller's record is replaced through the ref parameter with the parsed header.
		emfRecord = header;
		return true;
	}
}
internal sealed class GraphicsStateRestore : ItemBase {
	//-------------------------------------------------------------------------------------
	internal GraphicsStateRestore()
	{
		SetRecordType(EmfPlusRecordType.EmfPlusRestore);
	}
	//-------------------------------------------------------------------------------------
	private uint stateIndex;
	public uint GetStateIndex()
	{
		return stateIndex;
	}
	public void SetStateIndex(uint value)
	{
		stateIndex = value;
	}
	//-------------------------------------------------------------------------------------
	protected bool IsEquivalentTo(GraphicsStateRestore other)
	{
		// Two restores are equivalent only when the base record data and the state index both
		// match.
		if (HasSameRecord(other))
		{
			return GetStateIndex() == other.GetStateIndex();
		}
		return false;
	}
	//-------------------------------------------------------------------------------------
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// An exact type match is required, so a subclass instance never equals a base instance.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEquivalentTo((GraphicsStateRestore)obj);
	}
	//-------------------------------------------------------------------------------------
	public override int GetHashCode()
	{
		// The base hash is mixed with the state index, so equal restores give equal hashes.
		return base.GetHashCode() * 397 ^ (int)GetStateIndex();
	}
	//-------------------------------------------------------------------------------------
	public override string ToString()
	{
		return $"{base.ToString()}, StackIndex: {GetStateIndex()}";
	}
	//-------------------------------------------------------------------------------------
	internal override int GetPayloadSize()
	{
		// The payload is just the four-byte uint state index.
		return 4;
	}
}
internal sealed class IntegerPoint : ShallowCloneable {
	//-------------------------------------------------------------------------------------
	private int pointX;
	//-------------------------------------------------------------------------------------
	private int pointY;
	//-------------------------------------------------------------------------------------
	public IntegerPoint(int x, int y)
	{
		pointX = x;
		pointY = y;
	}
	//-------------------------------------------------------------------------------------
	public int GetX()
	{
		return pointX;
	}
	public void SetX(int value)
	{
		pointX = value;
	}
	//-------------------------------------------------------------------------------------
	public int GetY()
	{
		return pointY;
	}
	public void SetY(int value)
	{
		pointY = value;
	}
	//-------------------------------------------------------------------------------------
	public static bool operator ==(IntegerPoint a, IntegerPoint b)
	{
		// Two nulls are equal and a single null is unequal; otherwise both coordinates must match,
		// in agreement with Equals.
		if ((object)a == null || (object)b == null)
		{
			if ((object)a == null && (object)b == null)
			{
				return true;
			}
			return false;
		}
		return a.pointX == b.pointX && a.pointY == b.pointY;
	}
	//-------------------------------------------------------------------------------------
	public static bool operator !=(IntegerPoint a, IntegerPoint b)
	{
		return !(a == b);
	}
	//-------------------------------------------------------------------------------------
	public IntPoint ToKnzPoint()
	{
		int xValue = pointX;
		return new IntPoint(xValue, pointY);
	}
	//-------------------------------------------------------------------------------------
	internal Offset2D ToNxyPoint()
	{
		// Converting int to float loses precision for magnitudes above 2^24.
		float xValue = pointX;
		return new Offset2D(xValue, pointY);
	}
	//-------------------------------------------------------------------------------------
	protected bool EqualsPoint(IntegerPoint other)
	{
		if (pointX == other.pointX)
		{
			return pointY == other.pointY;
		}
		return false;
	}
	//-------------------------------------------------------------------------------------
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsPoint((IntegerPoint)obj);
	}
	//-------------------------------------------------------------------------------------
	public override int GetHashCode()
	{
		// Example: point (1, 2) gives 397 xor 2 = 399. The fields are mutable, so changing a point
		// stored as a hash key changes its hash.
		return pointX * 397 ^ pointY;
	}
}
internal sealed class BrushRecordWriter : CollectionWriterBase {
	//-------------------------------------------------------------------------------------
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 objectBase)
	{
		CompositeKey6 obj = (CompositeKey6)(object)objectBase;
		// The root is written as a uint, and then the three values follow in the order a matching
		// reader must use.
		writer.Write((uint)obj.GetRoot());
		writer.Write(obj.GetFirst());
		writer.Write(obj.GetSecond());
		writer.Write(obj.GetThird());
	}
}
