/*
 * Abstract root of the object tree. Each object links to its parent container and its document,
 * and carries a loaded flag and an ordinal.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public abstract class CdrObject : DisposableObject
{
	private CdrObjectContainer parent;

	private CdrDocument document;

	private bool isLoaded;

	private int ordinal;

	[Serialized]
	public CdrObjectContainer Parent
	{
		get
		{
			return parent;
		}
		set
		{
			parent = value;
		}
	}

	[Serialized]
	public CdrDocument Document
	{
		get
		{
			return document;
		}
		set
		{
			document = value;
		}
	}

	[Serialized]
	internal bool IsLoaded
	{
		get
		{
			return isLoaded;
		}
		set
		{
			isLoaded = value;
		}
	}

	[Serialized]
	internal int Ordinal
	{
		get
		{
			return ordinal;
		}
		set
		{
			ordinal = value;
		}
	}

	/// <summary>
	/// Walks up the Parent chain starting at obj's parent, so obj itself is never returned, and
	/// yields the first CdrPage found or null at the root.
	/// </summary>
	internal static CdrPage FindPageAncestor(CdrObject obj)
	{
		if (obj.Parent == null)
		{
			return null;
		}
		if (obj.Parent is CdrPage)
		{
			return (CdrPage)obj.Parent;
		}
		return FindPageAncestor(obj.Parent);
	}

	/// <summary>
	/// Does nothing by default; CdrListObjects overrides it.
	/// </summary>
	internal virtual void UpdatePageSize()
	{
	}
}
