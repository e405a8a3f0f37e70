internal sealed partial class BookmarkRange {
    private readonly global::ZenbeMex.BookmarkStart start;
    private global::ZenbeMex.BookmarkEnd end;
    private readonly global::ZenbeMex.StoryType storyType;

    internal BookmarkRange(global::ZenbeMex.BookmarkStart start, global::ZenbeMex.StoryType storyType) {
        this.start = start;
        this.storyType = storyType;
    }

    /// <summary>
    /// Yields true only while no end has been recorded through SetEnd and the start node still has
    /// a parent. A detached start or an end already set both give false.
    /// </summary>
    internal bool IsComplete() {
        if (GetEnd() != null) {
            return false;
        }
        if (GetStart().ParentNode == null) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Outside a glossary document the plain name is returned. Inside one, the hash code of the
    /// enclosing building block becomes a prefix, joined to the name through a looked-up format
    /// string. The cast to Node throws InvalidCastException for an INamed2 that is not a Node.
    /// </summary>
    internal static string GetQualifiedName(INamed2 named) {
        global::ZenbeMex.Node node = (global::ZenbeMex.Node)named;
        if (!(node.Document is global::ZenbeMex.BuildingBlocks.GlossaryDocument)) {
            return named.Name;
        }
        global::ZenbeMex.CompositeNode buildingBlock = node.GetAncestor(global::ZenbeMex.NodeType.BuildingBlock);
        // With no BuildingBlock ancestor the prefix is empty. The unprefixed name is returned
        // whenever StringHelper.IsValid rejects the prefix.
        string prefix = buildingBlock == null ? string.Empty : buildingBlock.GetHashCode().ToString();
        if (!StringHelper.IsValid(prefix)) {
            return named.Name;
        }
        return string.Format(StringTable2.Lookup(-2076688433), prefix, named.Name);
    }

    internal global::ZenbeMex.BookmarkStart GetStart() {
        return start;
    }

    internal global::ZenbeMex.BookmarkEnd GetEnd() {
        return end;
    }

    internal void SetEnd(global::ZenbeMex.BookmarkEnd end) {
        this.end = end;
    }

    internal global::ZenbeMex.StoryType GetStory() {
        return storyType;
    }
}
