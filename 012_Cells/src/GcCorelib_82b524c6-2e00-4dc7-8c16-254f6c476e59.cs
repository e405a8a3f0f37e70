using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A radio-button cell whose image bytes and selection are shared with the other radio buttons in
/// its scope. The scope is the parent block from GetParentBlock, or, when there is none, the
/// owner's radio buttons that have no overlapping block. Every item of kind RadioButton in a scope
/// must be a LinkedBlob, or the casts in CollectGroupInfo throw.
/// </summary>
internal sealed class LinkedBlob : CellData
{
	/// <summary>
	/// Changed through SetSelectedFlag, which first clears the flag on every radio button in the
	/// scope and then sets this one.
	/// </summary>
	internal bool IsSelected;

	internal bool IsVisible = true;

	internal LinkedBlob(ShapeCollection2 shapes) : base(shapes, ShapeKind4.RadioButton, shapes)
	{
		TextFrame = new StyledText(shapes.GetSheet(), this);
	}

	/// <summary>
	/// A value on this button wins. Otherwise the first non-null bytes found in scanning order are
	/// returned: from the parent block's radio buttons, or from the owner's radio buttons outside
	/// any block. Null means no button in the scope has any.
	/// </summary>
	internal override byte[] GetImageData()
	{
		if (ImageBytes != null)
		{
			return ImageBytes;
		}
		BlockGroup group = GetParentBlock();
		if (group != null)
		{
			foreach (CellData item in group.bgro())
			{
				if (item.GetKind() == ShapeKind4.RadioButton && item.ImageBytes != null)
				{
					return item.ImageBytes;
				}
			}
		}
		else
		{
			foreach (CellData item2 in Owner)
			{
				if (item2.GetKind() == ShapeKind4.RadioButton && item2.FindOverlappingItem() == null && item2.ImageBytes != null)
				{
					return item2.ImageBytes;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Assigns the same array reference, not a copy, to each radio button in the scope, so a later
	/// change to the array is seen by all of them.
	/// </summary>
	internal override void SetImageData(byte[] data)
	{
		// With the special kind the scope is the parent block or the block-free buttons. Without
		// it, every radio button in the owner is written, whether it sits in a block or not.
		if (GetOwner().HasSpecialKind())
		{
			BlockGroup group = GetParentBlock();
			if (group != null)
			{
				foreach (CellData item in group.bgro())
				{
					if (item.GetKind() == ShapeKind4.RadioButton)
					{
						item.ImageBytes = data;
					}
				}
			}
			else
			{
				foreach (CellData item2 in Owner)
				{
					if (item2.GetKind() == ShapeKind4.RadioButton && item2.FindOverlappingItem() == null)
					{
						item2.ImageBytes = data;
					}
				}
			}
		}
		else
		{
			foreach (CellData item3 in Owner)
			{
				if (item3.GetKind() == ShapeKind4.RadioButton)
				{
					item3.ImageBytes = data;
				}
			}
		}
	}

	public bool GetSelectedFlag()
	{
		return IsSelected;
	}

	/// <summary>
	/// Setting to the current value does nothing.
	/// </summary>
	public void SetSelectedFlag(bool selected)
	{
		if (IsSelected != selected)
		{
			int num = -1;
			byte[] array = null;
			if (selected)
			{
				// Clearing runs before IsSelected is assigned below, so clearing the whole scope,
				// this button included, cannot undo the new value.
				object[] array2 = CollectGroupInfo(clearSelection: true);
				num = (int)array2[0];
				array = (byte[])array2[1];
			}
			// This button's own bytes override the scope's bytes found by CollectGroupInfo.
			if (ImageBytes != null)
			{
				array = ImageBytes;
			}
			IsSelected = selected;
			// The flag is already stored at this point. The record is only written when
			// deselecting, or when selecting and this button was found in its scope (num != -1).
			if (!selected || num != -1)
			{
				if (array == null)
				{
					return;
				}
				CellEditor editor = ReadImageRecord(true, array);
				if (editor != null)
				{
					if (selected)
					{
						// num is the 1-based position in the scope. For example, with three
						// buttons where this is the second, the record gets 2; deselecting writes
						// 0.
						editor.SetInteger(num);
					}
					else
					{
						editor.SetInteger(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the same 1-based position without changing any selection, or -1 when this button is
	/// not in its own scope.
	/// </summary>
	public int GetIndex2()
	{
		return (int)CollectGroupInfo(clearSelection: false)[0];
	}

	/// <summary>
	/// Returns object[2]: [0] is the boxed 1-based position of this button, or -1; [1] is the last
	/// non-null ImageBytes met, so later buttons win over earlier ones. num only advances on radio
	/// buttons that pass the scope test, so positions have no gaps.
	/// </summary>
	private object[] CollectGroupInfo(bool clearSelection)
	{
		int result = -1;
		int num = 1;
		byte[] imageBytes = null;
		if (GetOwner().HasSpecialKind())
		{
			BlockGroup group = GetParentBlock();
			if (group != null)
			{
				foreach (CellData item in group.bgro())
				{
					if (item.GetKind() != ShapeKind4.RadioButton)
					{
						continue;
					}
					if (item.ImageBytes != null)
					{
						imageBytes = item.ImageBytes;
					}
					if (clearSelection)
					{
						((LinkedBlob)item).IsSelected = false;
					}
					if (item == this)
					{
						result = num;
					}
					num++;
				}
			}
			else
			{
				foreach (CellData item2 in Owner)
				{
					if (item2.GetKind() == ShapeKind4.RadioButton && item2.FindOverlappingItem() == null)
					{
						if (clearSelection)
						{
							((LinkedBlob)item2).IsSelected = false;
						}
						if (item2.ImageBytes != null)
						{
							imageBytes = item2.ImageBytes;
						}
						if (item2 == this)
						{
							result = num;
						}
						num++;
					}
				}
			}
		}
		else
		{
			foreach (CellData item3 in Owner)
			{
				if (item3.GetKind() != ShapeKind4.RadioButton)
				{
					continue;
				}
				if (clearSelection)
				{
					((LinkedBlob)item3).IsSelected = false;
				}
				if (item3.ImageBytes != null)
				{
					imageBytes = item3.ImageBytes;
				}
				if (item3 == this)
				{
					result = num;
				}
				num++;
			}
		}
		return new object[2] { result, imageBytes };
	}

	public bool IsAttached2()
	{
		return IsEffectEnabled();
	}

	public void SetAttached(bool attached)
	{
		SetEffectEnabled(attached);
	}

	/// <summary>
	/// ImageBytes is shared by reference with the source. These fields are set before the base copy
	/// runs.
	/// </summary>
	internal void CopyFrom(LinkedBlob source, CopyContext context)
	{
		ImageBytes = source.ImageBytes;
		IsSelected = source.IsSelected;
		base.CopyFrom(source, context);
	}

	/// <summary>
	/// A null result makes every group method fall back to scanning Owner.
	/// </summary>
	public BlockGroup GetParentBlock()
	{
		return FindOverlappingItem();
	}
}

/// <summary>
/// Record with a 6-byte body. Bytes 0-1 take the first two bytes of BitConverter.GetBytes(aeqi()),
/// bytes 2-3 come from bnli, byte 4 holds flag bits and byte 5 stays zero.
/// </summary>
internal sealed class PacketHeader9 : RecordBase3
{
	internal PacketHeader9(SourceInfo2 source, bool skipIds)
	{
		typeCode = 534;
		bodyBytes = new byte[6];
		// With skipIds set, bytes 0-3 stay zero, but the flag bits below are still written.
		if (!skipIds)
		{
			Array.Copy(BitConverter.GetBytes(source.aeqi()), 0, bodyBytes, 0, 2);
			if (source.aeqe != null && source.aeqf.bnli != null)
			{
				// Array.Copy throws if bnli holds fewer than two bytes. When the guard fails,
				// bytes 2-3 stay zero.
				Array.Copy(source.aeqf.bnli, 0, bodyBytes, 2, 2);
			}
		}
		// Bit values: aeqa is 1, aepz is 2 and aeqb is 4, so all three set give byte 4 = 7.
		if (source.aeqa)
		{
			bodyBytes[4] |= 1;
		}
		if (source.aepz)
		{
			bodyBytes[4] |= 2;
		}
		if (source.aeqb)
		{
			bodyBytes[4] |= 4;
		}
	}
}

/// <summary>
/// Holds three ints and two strings as plain get/set pairs with no checks.
/// </summary>
internal sealed class FileMetadata2
{
	private int width;

	private int height;

	private int depth;

	private string title;

	private string caption;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetCaption()
	{
		return caption;
	}

	public void SetCaption(string value)
	{
		caption = value;
	}

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}
}

/// <summary>
/// Immutable value type. Its four fields are set only by the constructor and hidden from the
/// debugger's variable view.
/// </summary>
internal struct CurveSegment
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float weight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float tension;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PointF startPoint;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PointF endPoint;

	public CurveSegment(float weight, float tension, PointF startPoint, PointF endPoint)
	{
		this.weight = weight;
		this.tension = tension;
		this.startPoint = startPoint;
		this.endPoint = endPoint;
	}

	public float GetWeight()
	{
		return weight;
	}

	public float GetTension()
	{
		return tension;
	}

	public PointF GetStartPoint()
	{
		return startPoint;
	}

	public PointF GetEndPoint()
	{
		return endPoint;
	}
}

/// <summary>
/// Three static lookups filled once in the static constructor: name to key, key to
/// CurveParameters2, and key to name. Adding an entry means touching all three, or GetHandlerByName
/// and GetName stop agreeing.
/// </summary>
internal sealed class KeywordTable
{
	internal static readonly IDictionary KeyByName;

	internal static readonly IDictionary HandlerByKey;

	internal static readonly IDictionary NameByKey;

	/// <summary>
	/// Each block builds a ShapeNode from five numbers, derives a point from it through
	/// CreatePoint, and stores a CurveParameters2 built from the node, the point, the node's fourth
	/// number and a BigNumber2 constant.
	/// </summary>
	static KeywordTable()
	{
		KeyByName = StreamUtil.CreateDictionary();
		HandlerByKey = StreamUtil.CreateDictionary();
		NameByKey = StreamUtil.CreateDictionary();

		BigNumber2 first = new BigNumber2(StringPool.Lookup(-188234267));
		BigNumber2 second = new BigNumber2(StringPool.Lookup(-188234320));
		FieldContext field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188234673)), new BigNumber2(StringPool.Lookup(-188234726)), second, BigNumber2.anva));
		IPoint point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-187720485)), new BigNumber2(StringPool.Lookup(-188234516)));
		HandlerByKey[ByteTokens.byxk] = new CurveParameters2(field, point, second, BigNumber2.anva);

		// Same lookups as the block above, but fresh objects are built, so the byxk and byxn
		// handlers are separate instances.
		first = new BigNumber2(StringPool.Lookup(-188234267));
		second = new BigNumber2(StringPool.Lookup(-188234320));
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188234673)), new BigNumber2(StringPool.Lookup(-188234726)), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-187720485)), new BigNumber2(StringPool.Lookup(-188234516)));
		HandlerByKey[ByteTokens.byxn] = new CurveParameters2(field, point, second, BigNumber2.anva);

		first = new BigNumber2(StringPool.Lookup(-188234568));
		second = new BigNumber2(StringPool.Lookup(-188233900));
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188233760)), new BigNumber2(StringPool.Lookup(-188233796)), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-187720485)), new BigNumber2(StringPool.Lookup(-188234168)));
		HandlerByKey[ByteTokens.byxl] = new CurveParameters2(field, point, second, BigNumber2.anva);

		first = new BigNumber2(StringPool.Lookup(-188234012));
		second = new BigNumber2(StringPool.Lookup(-188234064));
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188229300)), new BigNumber2(StringPool.Lookup(-188229352)), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-187721598)), new BigNumber2(StringPool.Lookup(-188229140)));
		HandlerByKey[ByteTokens.byxo] = new CurveParameters2(field, point, second, BigNumber2.anva);

		first = new BigNumber2(StringPool.Lookup(-188234012));
		second = new BigNumber2(StringPool.Lookup(-188234064));
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188229300)), new BigNumber2(StringPool.Lookup(-188229352)), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-187721598)), new BigNumber2(StringPool.Lookup(-188229140)));
		HandlerByKey[ByteTokens.byxm] = new CurveParameters2(field, point, second, BigNumber2.anva);

		// These numbers are built with the extra argument 16, and the last constant is anvd
		// instead of anva; the next entries mix both forms.
		first = new BigNumber2(StringPool.Lookup(-188229192), 16);
		second = new BigNumber2(StringPool.Lookup(-188229567), 16);
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188229618), 16), new BigNumber2(StringPool.Lookup(-188229417), 16), second, BigNumber2.anvd));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-188229476), 16), new BigNumber2(StringPool.Lookup(-188228827), 16));
		HandlerByKey[NodeKeys.SectionChildKey] = new CurveParameters2(field, point, second, BigNumber2.anvd);

		first = new BigNumber2(StringPool.Lookup(-188228638), 16);
		second = new BigNumber2(StringPool.Lookup(-188228673), 16);
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188229036), 16), new BigNumber2(StringPool.Lookup(-188228895), 16), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-188228242)), new BigNumber2(StringPool.Lookup(-188228293), 16));
		HandlerByKey[NodeKeys.ContainerChildKeyA] = new CurveParameters2(field, point, second, BigNumber2.anva);

		first = new BigNumber2(StringPool.Lookup(-188228224), 16);
		second = new BigNumber2(StringPool.Lookup(-188228515), 16);
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188228364), 16), new BigNumber2(StringPool.Lookup(-188228479), 16), second, BigNumber2.anva));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-188227826)), new BigNumber2(StringPool.Lookup(-188227621), 16));
		HandlerByKey[NodeKeys.abik] = new CurveParameters2(field, point, second, BigNumber2.anva);

		first = new BigNumber2(StringPool.Lookup(-188228638), 16);
		second = new BigNumber2(StringPool.Lookup(-188228064), 16);
		field = Wrap(new ShapeNode(first, new BigNumber2(StringPool.Lookup(-188227848), 16), new BigNumber2(StringPool.Lookup(-188231359), 16), second, BigNumber2.anvd));
		point = CreatePoint(field, new BigNumber2(StringPool.Lookup(-188231218), 16), new BigNumber2(StringPool.Lookup(-188231593), 16));
		HandlerByKey[NodeKeys.abil] = new CurveParameters2(field, point, second, BigNumber2.anvd);

		// KeyByName and NameByKey use the same nine name/key pairs and must stay exact inverses.
		KeyByName[StringPool.Lookup(-188231460)] = ByteTokens.byxk;
		KeyByName[StringPool.Lookup(-188231489)] = ByteTokens.byxl;
		KeyByName[StringPool.Lookup(-188231522)] = ByteTokens.byxm;
		KeyByName[StringPool.Lookup(-188230791)] = ByteTokens.byxn;
		KeyByName[StringPool.Lookup(-188230875)] = ByteTokens.byxo;
		KeyByName[StringPool.Lookup(-188230911)] = NodeKeys.SectionChildKey;
		KeyByName[StringPool.Lookup(-188230673)] = NodeKeys.ContainerChildKeyA;
		KeyByName[StringPool.Lookup(-188230699)] = NodeKeys.abik;
		KeyByName[StringPool.Lookup(-188230733)] = NodeKeys.abil;
		NameByKey[ByteTokens.byxk] = StringPool.Lookup(-188231460);
		NameByKey[ByteTokens.byxl] = StringPool.Lookup(-188231489);
		NameByKey[ByteTokens.byxm] = StringPool.Lookup(-188231522);
		NameByKey[ByteTokens.byxn] = StringPool.Lookup(-188230791);
		NameByKey[ByteTokens.byxo] = StringPool.Lookup(-188230875);
		NameByKey[NodeKeys.SectionChildKey] = StringPool.Lookup(-188230911);
		NameByKey[NodeKeys.ContainerChildKeyA] = StringPool.Lookup(-188230673);
		NameByKey[NodeKeys.abik] = StringPool.Lookup(-188230699);
		NameByKey[NodeKeys.abil] = StringPool.Lookup(-188230733);
	}

	/// <summary>
	/// The point from lty is passed to BigMath.kve before it is returned and stored in a handler.
	/// </summary>
	private static IPoint CreatePoint(FieldContext field, BigNumber2 x, BigNumber2 y)
	{
		IPoint point = field.lty(x, y);
		BigMath.kve(point);
		return point;
	}

	/// <summary>
	/// Returns its argument itself, so the ShapeNode is stored directly as the FieldContext.
	/// </summary>
	private static FieldContext Wrap(FieldContext field)
	{
		return field;
	}

	public static CurveParameters2 GetHandler(ObjectIdentifier key)
	{
		return (CurveParameters2)HandlerByKey[key];
	}

	public static IEnumerable GetAllNames()
	{
		return new EnumerableWrapper2(NameByKey.Values);
	}

	/// <summary>
	/// When the name maps to no key, null is returned without reading HandlerByKey.
	/// </summary>
	public static CurveParameters2 GetHandlerByName(string name)
	{
		ObjectIdentifier key = (ObjectIdentifier)KeyByName[name];
		if (key != null)
		{
			return (CurveParameters2)HandlerByKey[key];
		}
		return null;
	}

	public static string GetName(ObjectIdentifier key)
	{
		return (string)NameByKey[key];
	}

	public static ObjectIdentifier GetKey(string name)
	{
		return (ObjectIdentifier)KeyByName[name];
	}
}

/// <summary>
/// Combo-box cell. Its list items come from a cached Items array or, failing that, from decoding
/// SecondaryImageBytes. The selection is kept as a ushort index plus a flag.
/// </summary>
internal sealed class DocumentNode : CellData
{
	private object tag;

	/// <summary>
	/// Cached list. Both image setters reset it to null so item reads fall back to decoding.
	/// </summary>
	internal string[] Items;

	/// <summary>
	/// Only meaningful while hasSelection is true; "no selection" is reported as -1 by
	/// GetSelectedIndex.
	/// </summary>
	private ushort selectedIndex;

	private bool hasSelection;

	private ushort spacing = 8;

	internal int Capacity = 15;

	internal DocumentNode(ShapeCollection2 shapes)
		: base(shapes, ShapeKind4.ComboBox, shapes)
	{
		spacing = 8;
		hasSelection = false;
	}

	/// <summary>
	/// Unlike the other constructor, this one does not reassign spacing or hasSelection, so both
	/// keep their initial values (8 and false).
	/// </summary>
	internal DocumentNode(ShapeCollection2 shapes, object tag)
		: base(shapes, ShapeKind4.ComboBox, shapes)
	{
		this.tag = tag;
		GetDrawingContext().agaj().ayru(true);
	}

	internal object GetTag()
	{
		return tag;
	}

	internal override byte[] GetImageData()
	{
		return ImageBytes;
	}

	internal override void SetImageData(byte[] data)
	{
		ImageBytes = data;
		Items = null;
	}

	internal override byte[] GetSecondaryImage()
	{
		return SecondaryImageBytes;
	}

	internal override void SetSecondaryImage(byte[] data)
	{
		SecondaryImageBytes = data;
		Items = null;
	}

	/// <summary>
	/// Order of sources: cached Items, then the width of the decoded secondary data. It returns 0
	/// when there are no bytes or decoding yields null.
	/// </summary>
	internal int GetItemCount()
	{
		if (Items != null)
		{
			return Items.Length;
		}
		if (SecondaryImageBytes == null)
		{
			return 0;
		}
		CellRange4 range = GetDecodedData();
		if (range == null)
		{
			return 0;
		}
		return range.Width();
	}

	public int GetSelectedIndex()
	{
		if (hasSelection)
		{
			return selectedIndex;
		}
		return -1;
	}

	/// <summary>
	/// The editor record is written before the range checks run. An index i is stored as i + 1 (0
	/// becomes 1), and any negative index clears the record's text.
	/// </summary>
	public void SetSelectedIndex(int index)
	{
		CellEditor editor = GetImageRecord(true);
		if (editor != null)
		{
			if (index >= 0)
			{
				editor.SetInteger(index + 1);
			}
			else
			{
				editor.SetText(null);
			}
		}
		// -1 clears the selection. Other negatives or values above 65535 throw, and so does an
		// index at or past the item count: with 3 items, index 3 throws.
		if (index == -1)
		{
			hasSelection = false;
		}
		else
		{
			if (index < 0 || index > 65535)
			{
				throw new ArgumentException(StringPool.Lookup(-187711440));
			}
			if (index >= GetItemCount())
			{
				throw new ArgumentException(StringPool.Lookup(-187711440));
			}
			selectedIndex = (ushort)index;
			hasSelection = true;
		}
	}

	/// <summary>
	/// Sets the selection with no range check and no record update. The ushort cast wraps large
	/// values, for example 65536 becomes 0.
	/// </summary>
	internal void SelectIndex(int index)
	{
		selectedIndex = (ushort)index;
		hasSelection = true;
	}

	/// <summary>
	/// Cached Items are used first. Otherwise the text comes from the decoded cell for the
	/// selection, and it falls back to an empty string when neither yields anything.
	/// </summary>
	public string GetSelectedText()
	{
		if (Items != null && hasSelection && selectedIndex < Items.Length)
		{
			return Items[selectedIndex];
		}
		CellEditor editor = GetSelectedRun();
		if (editor != null)
		{
			return editor.GetRawText();
		}
		return string.Empty;
	}

	/// <summary>
	/// Decodes SecondaryImageBytes on every call and bounds the index by range.Width(), the same
	/// measure GetItemCount uses. It returns null when there are no bytes, no selection, decoding
	/// fails or the index is past the width.
	/// </summary>
	public CellEditor GetSelectedRun()
	{
		if (SecondaryImageBytes == null || !hasSelection)
		{
			return null;
		}
		CellRange4 range = DecodeImageData(SecondaryImageBytes);
		if (range == null)
		{
			return null;
		}
		if (selectedIndex < 0 || selectedIndex >= range.Width())
		{
			return null;
		}
		return range.armg(selectedIndex, 0);
	}

	public bool IsAttached3()
	{
		return IsEffectEnabled();
	}

	public void SetAttached(bool attached)
	{
		SetEffectEnabled(attached);
	}

	public int GetSpacing()
	{
		return spacing;
	}

	/// <summary>
	/// The ushort cast wraps: -1 becomes 65535 and 70000 becomes 4464.
	/// </summary>
	public void SetSpacing(int value)
	{
		spacing = (ushort)value;
	}

	/// <summary>
	/// The base copy runs first. Secondary bytes go through Buffer2.azrt with the context, and
	/// Items is shared by reference only when the source has it; otherwise this node's Items is
	/// left unchanged.
	/// </summary>
	internal void CopyFrom(DocumentNode source, CopyContext context)
	{
		base.CopyFrom(source, context);
		spacing = source.spacing;
		SecondaryImageBytes = Buffer2.azrt(source.SecondaryImageBytes, 0, context);
		selectedIndex = source.selectedIndex;
		hasSelection = source.hasSelection;
		if (source.Items != null)
		{
			Items = source.Items;
		}
	}
}

/// <summary>
/// Record with a 31-byte body built once, from the value item and workbook, in the constructor.
/// </summary>
internal sealed class ExtendedHeader : RecordBase3
{
	[TrackedAttribute]
	private Workbook workbook;

	[TrackedAttribute]
	private ValueItem valueItem;

	internal ExtendedHeader(ValueItem valueItem, Workbook workbook)
	{
		typeCode = 405;
		this.valueItem = valueItem;
		this.workbook = workbook;
		BuildData();
	}

	/// <summary>
	/// The writer fills the body from offset 0 and returns the next free offset. That byte becomes
	/// 1 for long form and stays 0 otherwise, and the range follows it. For example, if xex returns
	/// 10, the flag sits at 10 and the range starts at 11. Everything must fit in 31 bytes.
	/// </summary>
	private void BuildData()
	{
		bodyBytes = new byte[31];
		HeaderWriter4 writer = new HeaderWriter4(valueItem, false);
		int num = writer.xex(bodyBytes);
		if (valueItem.UseLongForm)
		{
			bodyBytes[num] = 1;
		}
		num++;
		ChunkWriter.bwvs(valueItem.Range, bodyBytes, num);
	}
}

/// <summary>
/// PictureBox that first draws the overlapping parts of sibling OverlappingPictureBox images into
/// its own surface, then runs the normal paint on top.
/// </summary>
internal sealed class OverlappingPictureBox : PictureBox
{
	protected override void OnPaint(PaintEventArgs pe)
	{
		Graphics graphics = pe.Graphics;
		Control.ControlCollection controls = Parent.Controls;
		// With one control there are no siblings, so compositing is skipped.
		if (controls.Count > 1)
		{
			bool flag = false;
			// Walks from the highest index down. Since WinForms treats index 0 as the front,
			// controls behind this one are drawn in first. This control also reaches
			// PaintOverlappingSiblings before the flag flips, and every control in front is
			// invalidated so it repaints over the result.
			for (int num = controls.Count - 1; num >= 0; num--)
			{
				Control control = controls[num];
				if (flag)
				{
					control.Invalidate();
				}
				else if (control is OverlappingPictureBox sibling)
				{
					PaintOverlappingSiblings(graphics, sibling);
				}
				flag |= control == this;
			}
		}
		base.OnPaint(pe);
	}

	/// <summary>
	/// Works in parent coordinates. The source rectangle is the intersection shifted by the
	/// sibling's location, and the destination is the intersection shifted by this control's
	/// location. Example: this at (10,10) and the sibling at (50,30), both 100x100, intersect at
	/// (50,30,60,80), giving source (0,0,60,80) and destination (40,20,60,80).
	/// </summary>
	protected void PaintOverlappingSiblings(Graphics graphics, OverlappingPictureBox sibling)
	{
		if (sibling.Image == null)
		{
			return;
		}
		Point location = base.Location;
		Rectangle rectangle = new Rectangle(location.X, location.Y, base.Width, base.Height);
		Point location2 = sibling.Location;
		location = sibling.Location;
		Rectangle rectangle2 = new Rectangle(location2.X, location.Y, sibling.Width, sibling.Height);
		if (rectangle.IntersectsWith(rectangle2))
		{
			Rectangle rectangle3 = Rectangle.Intersect(rectangle, rectangle2);
			if (!rectangle3.IsEmpty)
			{
				location = rectangle3.Location;
				int x = location.X;
				location = sibling.Location;
				int x2 = x - location.X;
				location = rectangle3.Location;
				int y = location.Y;
				location = sibling.Location;
				Rectangle srcRect = new Rectangle(x2, y - location.Y, rectangle3.Width, rectangle3.Height);
				location = base.Location;
				int num = location.X;
				location = rectangle3.Location;
				int num2 = Math.Abs(num - location.X);
				location = base.Location;
				int num3 = location.Y;
				location = rectangle3.Location;
				Rectangle destRect = new Rectangle(num2, Math.Abs(num3 - location.Y), rectangle3.Width, rectangle3.Height);
				// The control offset is used directly as the pixel offset into sibling.Image.
				graphics.DrawImage(sibling.Image, destRect, srcRect, GraphicsUnit.Pixel);
			}
		}
	}
}
