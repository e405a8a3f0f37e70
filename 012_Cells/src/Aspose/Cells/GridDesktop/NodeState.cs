/*
 * Stores a node's text properties, a parent reference and a 16-bit word of flags, with a child
 * collection created on first request. Each Is method tests one bit and each Set method sets or
 * clears one bit. The bit a setter writes is not always the bit the same-named getter reads, so
 * the pairs are noted below. CopyFrom and IsEquivalentTo copy and compare the same scalar fields,
 * with children handled only by the copy.
 */
namespace Aspose.Cells.GridDesktop;

using System;
using System.ComponentModel;

internal sealed class NodeState : BaseItem
{
	internal string editPageUrl;

	internal string displayName;

	internal string notes;

	internal short flags;

	internal ChildCollection children;

	internal string extraData;

	internal NodeState(DrawingCollection owner)
		: base(owner)
	{
		flags = 0;
	}

	/// <summary>
	/// Created on first call and reused after that, so callers always get a collection.
	/// </summary>
	internal ChildCollection GetChildren()
	{
		if (children == null)
		{
			children = new ChildCollection(this);
		}
		return children;
	}

	public bool IsEnabled()
	{
		return (flags & 1) != 0;
	}

	public void SetEnabled(bool value)
	{
		if (value)
		{
			flags |= 1;
		}
		else
		{
			// Masking with -2, which is ~1, clears only bit 0. For example, 0x21 becomes 0x20.
			flags = (short)(flags & -2);
		}
	}

	public bool IsLocked()
	{
		return (flags & 0x20) != 0;
	}

	public void SetLocked(bool value)
	{
		if (value)
		{
			flags |= 32;
		}
		else
		{
			flags = (short)(flags & -33);
		}
	}

	public bool IsVisible()
	{
		return (flags & 0x80) != 0;
	}

	public void SetVisible(bool value)
	{
		if (value)
		{
			flags |= 128;
		}
		else
		{
			flags = (short)(flags & -129);
		}
	}

	public string Notes()
	{
		return notes;
	}

	public void SetNotes(string value)
	{
		notes = value;
	}

	public bool IsSelected()
	{
		return (flags & 0x40) != 0;
	}

	/// <summary>
	/// Sets or clears bit 0x40, which is the bit IsSelected reads.
	/// </summary>
	public void SetReadOnly(bool value)
	{
		if (value)
		{
			flags |= 64;
		}
		else
		{
			flags = (short)(flags & -65);
		}
	}

	public bool IsExpanded()
	{
		return (flags & 2) != 0;
	}

	/// <summary>
	/// Writes bit 2, which IsExpanded reads.
	/// </summary>
	public void SetSelected(bool value)
	{
		if (value)
		{
			flags |= 2;
		}
		else
		{
			flags = (short)(flags & -3);
		}
	}

	public string DisplayName()
	{
		return displayName;
	}

	public void SetDisplayName(string value)
	{
		displayName = value;
	}

	public bool IsDirty()
	{
		return (flags & 4) != 0;
	}

	/// <summary>
	/// Writes bit 4, which IsDirty reads.
	/// </summary>
	public void SetExpanded(bool value)
	{
		if (value)
		{
			flags |= 4;
		}
		else
		{
			flags = (short)(flags & -5);
		}
	}

	public bool IsPinned()
	{
		return (flags & 0x100) != 0;
	}

	/// <summary>
	/// Writes bit 0x100, which IsPinned reads.
	/// </summary>
	public void SetDirty(bool value)
	{
		if (value)
		{
			flags |= 256;
		}
		else
		{
			flags = (short)(flags & -257);
		}
	}

	public AccessorKind Parent()
	{
		return parent;
	}

	public void SetParent(AccessorKind value)
	{
		parent = value;
	}

	public bool IsLoaded()
	{
		return (flags & 0x10) != 0;
	}

	/// <summary>
	/// Writes bit 0x10, which IsLoaded reads.
	/// </summary>
	public void SetPinned(bool value)
	{
		if (value)
		{
			flags |= 16;
		}
		else
		{
			flags = (short)(flags & -17);
		}
	}

	public string EditPageUrl()
	{
		return editPageUrl;
	}

	public void SetEditPageUrl(string value)
	{
		editPageUrl = value;
	}

	[Obsolete("Use WebQueryConnection.EditWebPage property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public string EditWebPage
	{
		get
		{
			return editPageUrl;
		}
		set
		{
			editPageUrl = value;
		}
	}

	public bool IsFlagged()
	{
		return (flags & 8) != 0;
	}

	/// <summary>
	/// Writes bit 8, which IsFlagged reads.
	/// </summary>
	public void SetLoaded(bool value)
	{
		if (value)
		{
			flags |= 8;
		}
		else
		{
			flags = (short)(flags & -9);
		}
	}

	internal override void CopyFrom(BaseItem reference, CopyContext changedItems)
	{
		base.CopyFrom(reference, changedItems);
		// The cast throws if the reference is not a NodeState.
		NodeState source = (NodeState)reference;
		editPageUrl = source.EditPageUrl();
		parent = source.Parent();
		displayName = source.DisplayName();
		notes = source.Notes();
		flags = source.flags;
		// Children are copied only when the source has some. A source without children leaves any
		// existing children here untouched.
		if (source.children != null)
		{
			GetChildren().CopyFrom(source.children);
		}
	}

	internal override bool IsEquivalentTo(BaseItem other)
	{
		if (!base.IsEquivalentTo(other))
		{
			return false;
		}
		NodeState state = (NodeState)other;
		// The strings compare by value. Children and extraData take no part in the comparison.
		if (editPageUrl != state.EditPageUrl() || parent != state.Parent() || displayName != state.DisplayName() || notes != state.Notes() || flags != state.flags)
		{
			return false;
		}
		return true;
	}
}
