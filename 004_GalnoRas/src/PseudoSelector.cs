using System;
using System.Diagnostics;

/// <summary>
/// Represents the CSS pseudo-classes.
/// Pseudo-classes match an element based on some information outside the document tree
/// that cannot be gleaned from examining it or its attributes.
/// </summary>
internal sealed partial class PseudoSelector : IdentifierBase, IEquatable<PseudoSelector>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PseudoKind kind;

	/// <summary>
	/// Private constructor: the only instances are the static fields below, one for each kind.
	/// </summary>
	private PseudoSelector(PseudoKind kind)
	{
		this.kind = kind;
	}

	/// <summary>
	/// Shared, fixed instances; compare them by value through the operators rather than relying on
	/// reference identity.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector RootSelector = new PseudoSelector(PseudoKind.Root);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector EmptySelector = new PseudoSelector(PseudoKind.Empty);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector FirstChildSelector = new PseudoSelector(PseudoKind.FirstChild);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector LastChildSelector = new PseudoSelector(PseudoKind.LastChild);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector OnlyChildSelector = new PseudoSelector(PseudoKind.OnlyChild);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector FirstOfTypeSelector = new PseudoSelector(PseudoKind.FirstOfType);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector LastOfTypeSelector = new PseudoSelector(PseudoKind.LastOfType);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PseudoSelector OnlyOfTypeSelector = new PseudoSelector(PseudoKind.OnlyOfType);

	public bool Equals(PseudoSelector other)
	{
		return AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		// A null argument is never equal, and the same reference is always equal, before any kind
		// comparison runs.
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Any object that is not a PseudoSelector is unequal; otherwise the comparison falls to
		// AreEqual.
		return obj is PseudoSelector && Equals((PseudoSelector)obj);
	}

	public static bool operator ==(PseudoSelector a, PseudoSelector b)
	{
		return AreEqual(a, b);
	}

	public static bool operator !=(PseudoSelector a, PseudoSelector b)
	{
		return !AreEqual(a, b);
	}

	public override int GetHashCode()
	{
		// The hash is the kind's byte value, 0 to 7, so each of the eight selectors hashes
		// differently.
		return (byte)kind;
	}

	/// <summary>
	/// Renumbering these members changes the hash codes, because GetHashCode returns the numeric
	/// value.
	/// </summary>
	private enum PseudoKind : byte
	{
		/// <summary>
		/// Selects an element that is the root element of the document.
		/// </summary>
		Root = 0,

		/// <summary>
		/// Selects an element that has no element or text children, not even white space.
		/// </summary>
		Empty = 1,

		/// <summary>
		/// Selects an element that is the first child of its parent element.
		/// </summary>
		FirstChild = 2,

		/// <summary>
		/// Selects an element that is the last child of its parent element.
		/// </summary>
		LastChild = 3,

		/// <summary>
		/// Selects an element that is the only child element of its parent.
		/// </summary>
		OnlyChild = 4,

		/// <summary>
		/// Selects an element that is the first sibling of its type in the list of children of its parent element.
		/// </summary>
		FirstOfType = 5,

		/// <summary>
		/// Selects an element that is the last sibling of its type in the list of children of its parent element.
		/// </summary>
		LastOfType = 6,

		/// <summary>
		/// Selects an element that is the only child element of its type in its parent element.
		/// </summary>
		OnlyOfType = 7,
	}
}
