/*
 * Keeps up to three BreakNode parts for one comment (primary, secondary and footer) together with
 * the Comment they belong to. AddPart creates each part with this object as its owner and allows
 * each kind only once. GetPartKind maps a node back to its kind by reference identity. The Comment
 * is stored separately through SetComment, so GetInitials works only after it has been set.
 */
using System;

using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class CommentSlots
{
	[xzi]
	private BreakNode primaryPart;
	[xzi]
	private BreakNode secondaryPart;
	[xzi]
	private BreakNode footerPart;
	private Comment comment;

	public CommentSlots()
	{
	}

	/// <summary>
	/// Each slot is filled once. Asking for a kind whose slot is already set, or for any kind other
	/// than the three, throws and leaves the slots unchanged, although the new node has already
	/// been constructed by then.
	/// </summary>
	internal BreakNode AddPart(CommentMarkerKind revisionType)
	{
		var parsedIcon = new BreakNode(this);

		switch (revisionType)
		{
			case CommentMarkerKind.Secondary:
				if (secondaryPart != null)
					throw new InvalidOperationException(StringTable.cgza(1246948073));
				secondaryPart = parsedIcon;
				break;
			case CommentMarkerKind.Footer:
				if (footerPart != null)
					throw new InvalidOperationException(StringTable.cgza(1246948034));
				footerPart = parsedIcon;
				break;
			case CommentMarkerKind.Primary:
				if (primaryPart != null)
					throw new InvalidOperationException(StringTable.cgza(1246948005));
				primaryPart = parsedIcon;
				break;
			default:
				throw new InvalidOperationException(StringTable.cgza(1246947965));
		}

		return parsedIcon;
	}

	internal BreakNode GetPrimaryPart()
	{
		return primaryPart;
	}

	internal BreakNode GetSecondaryPart()
	{
		return secondaryPart;
	}

	internal BreakNode GetFooterPart()
	{
		return footerPart;
	}

	/// <summary>
	/// Reads through the stored Comment, so calling this before SetComment dereferences null and
	/// throws NullReferenceException.
	/// </summary>
	internal string GetInitials()
	{
		return GetComment().Initial;
	}

	internal Comment GetComment()
	{
		return comment;
	}

	internal void SetComment(Comment value)
	{
		comment = value;
	}

	/// <summary>
	/// Compares by reference, not by equality. Passing null while the primary slot is still empty
	/// returns Primary, because ReferenceEquals(null, null) is true.
	/// </summary>
	internal CommentMarkerKind GetPartKind(BreakNode icon)
	{
		if (ReferenceEquals(icon, primaryPart))
			return CommentMarkerKind.Primary;
		if (ReferenceEquals(icon, secondaryPart))
			return CommentMarkerKind.Secondary;
		if (ReferenceEquals(icon, footerPart))
			return CommentMarkerKind.Footer;

		return CommentMarkerKind.None;
	}
}
