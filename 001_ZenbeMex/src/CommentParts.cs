/*
 * Holds up to three CommentStory parts for one comment, with each slot filled at most once, plus
 * the comment they belong to. CreatePart creates a part owned by this object and stores it in the
 * slot for the given kind. GetPartKind maps a part back to its slot.
 */
using System;

internal sealed class CommentParts
{
    [ZenbeMex.XAttr.LinkAttribute]
    private CommentStory firstPart;
    [ZenbeMex.XAttr.LinkAttribute]
    private CommentStory secondPart;
    [ZenbeMex.XAttr.LinkAttribute]
    private CommentStory thirdPart;
    private ZenbeMex.Comment comment;

    /// <summary>
    /// Throws InvalidOperationException when the slot for that kind is already filled or the kind
    /// is not one of the three; a failed call leaves every slot unchanged.
    /// </summary>
    internal CommentStory CreatePart(FieldState kind)
    {
        CommentStory part = new CommentStory(this);
        switch (kind)
        {
            case FieldState.Second:
                if (secondPart != null)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076977978));
                }
                secondPart = part;
                break;
            case FieldState.Third:
                if (thirdPart != null)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076977377));
                }
                thirdPart = part;
                break;
            case FieldState.First:
                if (firstPart != null)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076977358));
                }
                firstPart = part;
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076977334));
        }
        return part;
    }

    internal CommentStory GetFirstPart()
    {
        return firstPart;
    }

    internal CommentStory GetSecondPart()
    {
        return secondPart;
    }

    internal CommentStory GetThirdPart()
    {
        return thirdPart;
    }

    /// <summary>
    /// Requires SetComment to have been called first, since it reads the comment's initial.
    /// </summary>
    internal string GetAuthorInitial()
    {
        return GetComment().Initial;
    }

    internal ZenbeMex.Comment GetComment()
    {
        return comment;
    }

    internal void SetComment(ZenbeMex.Comment value)
    {
        comment = value;
    }

    /// <summary>
    /// Compares by reference. A part not held returns None, but a null argument matches the first
    /// slot that is still empty, checked in the order first, second, third.
    /// </summary>
    internal FieldState GetPartKind(CommentStory part)
    {
        if ((object)part == firstPart)
        {
            return FieldState.First;
        }
        if ((object)part == secondPart)
        {
            return FieldState.Second;
        }
        if ((object)part == thirdPart)
        {
            return FieldState.Third;
        }
        return FieldState.None;
    }
}
