/*
 * Abstract base for labelled content items that sort by priority. Subclasses supply Accept, which
 * writes the item to an ArchiveWriter, and may override GetPriority, which returns 50 by default.
 */
using System;
#pragma warning disable CS0626

internal abstract class ContentBase : IComparable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal string label;

	[ToggleAttribute(true)]
	internal abstract void Accept(ArchiveWriter writer);

	internal virtual int GetPriority()
	{
		return 50;
	}

	internal string GetPrefixedLabel()
	{
		string prefixed = (StringPool.Lookup(-187744852) + this.label);
		return prefixed;
	}

	internal string GetNormalizedLabel()
	{
		string fileName = PathUtil.GetFileName(this.label);
		return fileName;
	}

	/// <summary>
	/// Casts obj to ContentBase, so any other type throws. The result is own priority minus the
	/// other's, so 50 against 70 gives -20 and lower priorities sort first.
	/// </summary>
	public int CompareTo(object obj)
	{
		int priority = GetPriority();
		int ownPriority = priority;
		object other = obj;
		int otherPriority = ((ContentBase)other).GetPriority();
		int difference = ownPriority - otherPriority;
		return difference;
	}
}
