/*
 * Holds several unrelated internal helpers: a status exception that maps numeric codes and names
 * to table strings, a record that reads a flags word and a counted list of values, a converter
 * between border-collapse values and text, a filter that picks indexed children, an image
 * exception, process-wide and per-thread settings backed by script calls, image rectangle helpers,
 * and a list of disposables. StatusException fills in whichever of code, name and message the
 * caller did not give. ImageBounds methods build on GetFrameBounds. DisposableBag's Detach is
 * Clone followed by Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelneNo;

internal sealed class StatusException : System.Exception
{
	private ushort errorCode;
	private string errorName;
	private string message;
	/// <summary>
	/// When a code has no table entry, errorName and message stay null.
	/// </summary>
	public StatusException(ushort code)
	{
		this.errorCode = code;
		this.InitializeFromCode((int)code);
	}
	public StatusException(string name)
	{
		this.errorName = name;
		this.InitializeFromName(name);
	}
	/// <summary>
	/// The table message is set first and then replaced by the caller's message, so the caller's
	/// text wins.
	/// </summary>
	public StatusException(ushort code, string message)
	{
		this.errorCode = code;
		this.InitializeFromCode((int)code);
		this.message = message;
	}
	public StatusException(string name, string message)
	{
		this.errorName = name;
		this.InitializeFromName(name);
		this.message = message;
	}
	public ushort GetErrorCode()
	{
		return this.errorCode;
	}
	public string GetErrorName()
	{
		return this.errorName;
	}
	/// <summary>
	/// Returns only the stored field, so it is null when neither the table nor the caller supplied
	/// a message.
	/// </summary>
	public override string Message
	{
		get
		{
			return this.message;
		}
	}
	/// <summary>
	/// Codes with no case, such as 0, 2, 6, 10, 16, 17 or anything above 25, fall into default and
	/// leave name and message unset.
	/// </summary>
	internal void InitializeFromCode(int code)
	{
		switch (code)
		{
		default:
			return;
		case 1:
			this.errorName = StringTable.GetString(1522888747);
			this.message = StringTable.GetString(1522888710);
			return;
		case 3:
			this.errorName = StringTable.GetString(1522888917);
			this.message = StringTable.GetString(1522888905);
			return;
		case 4:
			this.errorName = StringTable.GetString(1522888833);
			this.message = StringTable.GetString(1522889592);
			return;
		case 5:
			this.errorName = StringTable.GetString(1522889549);
			this.message = StringTable.GetString(1522889505);
			return;
		case 7:
			this.errorName = StringTable.GetString(1522889719);
			this.message = StringTable.GetString(1522889686);
			return;
		case 8:
			this.errorName = StringTable.GetString(1522889660);
			this.message = StringTable.GetString(1522889640);
			return;
		case 9:
			this.errorName = StringTable.GetString(1522889328);
			this.message = StringTable.GetString(1522889320);
			return;
		case 11:
			this.errorName = StringTable.GetString(1522889270);
			this.message = StringTable.GetString(1522889262);
			return;
		case 12:
			this.errorName = StringTable.GetString(1522889457);
			this.message = StringTable.GetString(1522889443);
			return;
		case 13:
			this.errorName = StringTable.GetString(1522889406);
			this.message = StringTable.GetString(1522889375);
			return;
		case 14:
			this.errorName = StringTable.GetString(1522888041);
			this.message = StringTable.GetString(1522888004);
			return;
		case 15:
			this.errorName = StringTable.GetString(1522887967);
			this.message = StringTable.GetString(1522888182);
			return;
		case 18:
			this.errorName = StringTable.GetString(1522888117);
			this.message = StringTable.GetString(1522888097);
			return;
		case 19:
			this.errorName = StringTable.GetString(1522888064);
			this.message = StringTable.GetString(1522887805);
			return;
		case 20:
			this.errorName = StringTable.GetString(1522887773);
			this.message = StringTable.GetString(1522887756);
			return;
		case 21:
			this.errorName = StringTable.GetString(1522887727);
			this.message = StringTable.GetString(1522887684);
			return;
		case 22:
			this.errorName = StringTable.GetString(1522887892);
			this.message = StringTable.GetString(1522887887);
			return;
		case 23:
			this.errorName = StringTable.GetString(1522887848);
			this.message = StringTable.GetString(1522887813);
			return;
		case 24:
			this.errorName = StringTable.GetString(1522888570);
			this.message = StringTable.GetString(1522888543);
			return;
		case 25:
			this.errorName = StringTable.GetString(1522888458);
			this.message = StringTable.GetString(1522888673);
			return;
		}
	}
	/// <summary>
	/// Each name is matched by length first, then by first character, then by a full string
	/// compare, which is the reverse of the code switch. An unmatched name leaves errorCode at 0
	/// and message null.
	/// </summary>
	internal void InitializeFromName(string name)
	{
		if (name == null)
		{
			return;
		}
		int length = name.Length;
		switch (length)
		{
		case 10:
			if (name == StringTable.GetString(1522887773))
			{
				this.errorCode = 20;
				this.message = StringTable.GetString(1522887756);
			}
			break;
		case 11:
			if (name == StringTable.GetString(1522889457))
			{
				this.errorCode = 12;
				this.message = StringTable.GetString(1522889443);
			}
			break;
		case 12:
			switch (name[0])
			{
			case 'N':
				if (name == StringTable.GetString(1522888064))
				{
					this.errorCode = 19;
					this.message = StringTable.GetString(1522887805);
					return;
				}
				break;
			case 'T':
				if (name == StringTable.GetString(1522887848))
				{
					this.errorCode = 23;
					this.message = StringTable.GetString(1522887813);
					return;
				}
				break;
			}
			break;
		case 13:
			switch (name[0])
			{
			// This branch and the length-16 'N' branch set only the message; errorCode keeps its
			// default of 0.
			case 'E':
				if (name == StringTable.GetString(1522888653))
				{
					this.message = StringTable.GetString(1522888598);
					return;
				}
				break;
			case 'N':
				if (name == StringTable.GetString(1522889660))
				{
					this.errorCode = 8;
					this.message = StringTable.GetString(1522889640);
					return;
				}
				break;
			case 'S':
				if (name == StringTable.GetString(1522888117))
				{
					this.errorCode = 18;
					this.message = StringTable.GetString(1522888097);
					return;
				}
				break;
			}
			break;
		case 14:
			switch (name[0])
			{
			case 'D':
				if (name == StringTable.GetString(1522888458))
				{
					this.errorCode = 25;
					this.message = StringTable.GetString(1522888673);
					return;
				}
				break;
			case 'I':
				if (name == StringTable.GetString(1522888747))
				{
					this.errorCode = 1;
					this.message = StringTable.GetString(1522888710);
					return;
				}
				break;
			case 'N':
				if (name == StringTable.GetString(1522888041))
				{
					this.errorCode = 14;
					this.message = StringTable.GetString(1522888004);
					return;
				}
				break;
			}
			break;
		case 16:
			switch (name[0])
			{
			case 'N':
				if (name == StringTable.GetString(1522888633))
				{
					this.message = StringTable.GetString(1522888272);
					return;
				}
				break;
			case 'U':
				if (name == StringTable.GetString(1522887727))
				{
					this.errorCode = 21;
					this.message = StringTable.GetString(1522887684);
					return;
				}
				break;
			}
			break;
		case 17:
			switch (name[0])
			{
			case 'I':
				if (name == StringTable.GetString(1522889270))
				{
					this.errorCode = 11;
					this.message = StringTable.GetString(1522889262);
					return;
				}
				break;
			case 'N':
				if (name == StringTable.GetString(1522889328))
				{
					this.errorCode = 9;
					this.message = StringTable.GetString(1522889320);
					return;
				}
				break;
			}
			break;
		case 18:
			switch (name[0])
			{
			case 'I':
				if (name == StringTable.GetString(1522887967))
				{
					this.errorCode = 15;
					this.message = StringTable.GetString(1522888182);
					return;
				}
				break;
			case 'Q':
				if (name == StringTable.GetString(1522887892))
				{
					this.errorCode = 22;
					this.message = StringTable.GetString(1522887887);
					return;
				}
				break;
			case 'W':
				if (name == StringTable.GetString(1522888833))
				{
					this.errorCode = 4;
					this.message = StringTable.GetString(1522889592);
					return;
				}
				break;
			}
			break;
		case 20:
			if (name == StringTable.GetString(1522888570))
			{
				this.errorCode = 24;
				this.message = StringTable.GetString(1522888543);
			}
			break;
		case 21:
			switch (name[0])
			{
			case 'H':
				if (name == StringTable.GetString(1522888917))
				{
					this.errorCode = 3;
					this.message = StringTable.GetString(1522888905);
					return;
				}
				break;
			case 'I':
				if (name == StringTable.GetString(1522889549))
				{
					this.errorCode = 5;
					this.message = StringTable.GetString(1522889505);
					return;
				}
				break;
			}
			break;
		case 24:
			if (name == StringTable.GetString(1522889406))
			{
				this.errorCode = 13;
				this.message = StringTable.GetString(1522889375);
			}
			break;
		case 26:
			if (name == StringTable.GetString(1522889719))
			{
				this.errorCode = 7;
				this.message = StringTable.GetString(1522889686);
			}
			break;
		}
	}
}
internal sealed class RecordWithValues : LabeledItem
{
	private ushort flags;
	private List<ushort> values;
	/// <summary>
	/// The list starts empty, so GetValues returns an empty array until ReadBody runs.
	/// </summary>
	internal RecordWithValues(long offset, string label) : base(offset, label)
	{
		this.values = new List<ushort>();
	}
	public ushort GetFlags()
	{
		return this.flags;
	}
	/// <summary>
	/// Returns a copy, so callers cannot change the stored list.
	/// </summary>
	public ushort[] GetValues()
	{
		return this.values.ToArray();
	}
	/// <summary>
	/// Positions the reader at the size inherited from the base, skips one 16-bit word, then reads
	/// flags, a count and that many 16-bit values. For example, a count of 3 means 12 bytes are
	/// read after the seek.
	/// </summary>
	internal override void ReadBody(BigEndianReader5 reader)
	{
		reader.Seek(this.size);
		reader.ReadUInt16();
		this.flags = reader.ReadUInt16();
		ushort count = reader.ReadUInt16();
		// Clearing first means a second read replaces the earlier values instead of adding to
		// them.
		this.values.Clear();
		this.values.Capacity = (int)count;
		for (int i = 0; i < (int)count; i++)
		{
			this.values.Add(reader.ReadUInt16());
		}
	}
}
internal sealed class ValidationException3 : Exception
{
	public ValidationException3(string message) : base(message)
	{
	}
}
internal sealed class BorderCollapseConverter : EnumConverterBase<Aspose.Css.Model.Type.BorderCollapse>
{
	public BorderCollapseConverter()
	{
	}
	/// <summary>
	/// Only Collapse and Separate map to text; any other value, including an undefined cast
	/// integer, throws ArgumentException.
	/// </summary>
	public override string ToString(Aspose.Css.Model.Type.BorderCollapse value)
	{
		Aspose.Css.Model.Type.BorderCollapse borderCollapse = value;
		if (borderCollapse != Aspose.Css.Model.Type.BorderCollapse.Collapse)
		{
			if (borderCollapse != Aspose.Css.Model.Type.BorderCollapse.Separate)
			{
				throw new ArgumentException(StringTable.GetString(1522930929));
			}
			return StringTable.GetString(1522927392);
		}
		else
		{
			return StringTable.GetString(1522927411);
		}
	}
	/// <summary>
	/// Lower-casing before the compare makes matching case-insensitive, using the current culture.
	/// Unknown text throws ArgumentException instead of returning false, so callers should not rely
	/// on a false result. A null text fails at ToLower.
	/// </summary>
	public override bool TryParse(string text, out Aspose.Css.Model.Type.BorderCollapse result)
	{
		string lowered = text.ToLower();
		if (lowered != StringTable.GetString(1522927411))
		{
			if (lowered == StringTable.GetString(1522927392))
			{
				result = Aspose.Css.Model.Type.BorderCollapse.Separate;
				return true;
			}
		}
		else
		{
			result = Aspose.Css.Model.Type.BorderCollapse.Collapse;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
internal sealed class IndexedSequenceFilter : FilterBase
{
	/// <summary>
	/// The list reference passed in is kept, not copied, so later changes to it affect the results
	/// of later enumerations.
	/// </summary>
	internal List<int> indices;
	public IndexedSequenceFilter(List<int> indices)
	{
		this.indices = indices;
	}
	/// <summary>
	/// Output is lazy and ordered by input node, then by index order. A duplicated index yields the
	/// same child twice, and indices with no child (null) are skipped.
	/// </summary>
	public override IEnumerable<Node> Apply(Node context, IEnumerable<Node> nodes, FlagHolder2 flags)
	{
		foreach (Node node in nodes)
		{
			foreach (int index in this.indices)
			{
				Node child = FilterBase.GetChildAt(node, flags, index);
				if (child != null)
				{
					yield return child;
				}
			}
		}
	}
}
/// <summary>
/// Only forwards each constructor to ImageException2.
/// </summary>
internal sealed class ProcessingException7 : ImageException2
{
	public ProcessingException7()
	{
	}
	public ProcessingException7(string message) : base(message)
	{
	}
	public ProcessingException7(string message, Exception innerException) : base(message, innerException)
	{
	}
	/// <summary>
	/// This constructor is the one used when the exception is deserialized.
	/// </summary>
	public ProcessingException7(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
internal sealed class RuntimeSettings
{
	/// <summary>
	/// The three plain static fields are shared by all threads without locking.
	/// </summary>
	private static int currentLevel;
	private static bool isEnabled;
	private static bool isStrict;
	/// <summary>
	/// ThreadStatic gives each thread its own copy, starting at 0 on every thread.
	/// </summary>
	[ThreadStatic]
	private static int threadDepth;
	/// <summary>
	/// Runs a script entry from the resource stream on the shared engine once, the first time the
	/// type is used.
	/// </summary>
	static RuntimeSettings()
	{
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), ".)a!?`5Ta_", null);
	}
	public RuntimeSettings()
	{
	}
	internal static int GetCurrentLevel()
	{
		return RuntimeSettings.currentLevel;
	}
	internal static void SetCurrentLevel(int value)
	{
		RuntimeSettings.currentLevel = value;
	}
	internal static bool GetIsEnabled()
	{
		return RuntimeSettings.isEnabled;
	}
	internal static void SetIsEnabled(bool value)
	{
		RuntimeSettings.isEnabled = value;
	}
	internal static bool GetIsStrict()
	{
		return RuntimeSettings.isStrict;
	}
	internal static void SetIsStrict(bool value)
	{
		RuntimeSettings.isStrict = value;
	}
	internal static int GetThreadDepth()
	{
		return RuntimeSettings.threadDepth;
	}
	internal static void SetThreadDepth(int value)
	{
		RuntimeSettings.threadDepth = value;
	}
	/// <summary>
	/// Reset and ReadCount also delegate to the shared engine with their own entry keys; neither
	/// touches the static fields above.
	/// </summary>
	internal static void Reset()
	{
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "Gf7J:`5Ta]", null);
	}
	internal static int ReadCount()
	{
		return (int)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "s2;dl`5Ta\\", null);
	}
}
[SingleUse]
internal static class ImageBounds
{
	[SingleUse]
	public static Rectangle GetImageBounds(Image image)
	{
		Rectangle rectangle = ImageBounds.GetFrameBounds(image);
		IMultipageImage multipageImage = image as IMultipageImage;
		if (multipageImage != null)
		{
			Image[] pages = multipageImage.Pages;
			if (pages != null)
			{
				Image[] array = pages;
				for (int i = 0; i < array.Length; i++)
				{
					Image page = array[i];
					rectangle = Rectangle.Union(rectangle, ImageBounds.GetFrameBounds(page));
				}
			}
		}
		return rectangle;
	}
	[SingleUse]
	public static Rectangle IntersectBounds(Rectangle bounds, Rectangle area)
	{
		Rectangle result = area;
		result.Intersect(bounds);
		result.Offset(-bounds.X, -bounds.Y);
		return result;
	}
	[SingleUse]
	public static Rectangle IntersectBoundsForImage(Image image, Rectangle area)
	{
		return ImageBounds.IntersectBounds(ImageBounds.GetFrameBounds(image), area);
	}
	[SingleUse]
	public static Rectangle GetFrameBounds(Image image)
	{
		Rectangle bounds = image.Bounds;
		IAnimationFrame animationFrame = image as IAnimationFrame;
		if (animationFrame != null)
		{
			bounds.Location = new Point(animationFrame.FrameLeft, animationFrame.FrameTop);
		}
		return bounds;
	}
}
internal sealed class DisposableBag
{
	/// <summary>
	/// The field is readonly, but the list itself is public and can be changed by any caller.
	/// </summary>
	public readonly List<IDisposable> Items = new List<IDisposable>();
	public DisposableBag()
	{
	}
	/// <summary>
	/// Only drops the references; no item is disposed here.
	/// </summary>
	public void Clear()
	{
		this.Items.Clear();
	}
	/// <summary>
	/// Makes a shallow copy: both bags hold the same IDisposable objects.
	/// </summary>
	public DisposableBag Clone()
	{
		DisposableBag copy = new DisposableBag();
		copy.Items.AddRange(this.Items);
		return copy;
	}
	/// <summary>
	/// Moves every item into a new bag and leaves this one empty, so whoever owns the returned bag
	/// becomes responsible for the items.
	/// </summary>
	public DisposableBag Detach()
	{
		DisposableBag result = this.Clone();
		this.Clear();
		return result;
	}
}
