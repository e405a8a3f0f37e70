/// <summary>
/// Holds a story's start node, story type and end node, plus a Parent link; SetState resets an
/// instance in place, and Clone copies the three story values into a new one.
/// </summary>
internal sealed class StoryNodeState {
    internal BlockParent Parent;
    private LayoutEntity startNode;
    private ZenbeMex.StoryType storyType;
    private LayoutEntity endNode;
    internal StoryNodeState(LayoutEntity startNode, ZenbeMex.StoryType storyType, LayoutEntity endNode) {
        SetState(startNode, storyType, endNode);
    }
    internal void SetState(LayoutEntity startNode, ZenbeMex.StoryType storyType, LayoutEntity endNode) {
        this.startNode = startNode;
        this.storyType = storyType;
        this.endNode = endNode;
        // Each reset clears Parent, so a reused instance never keeps a stale parent link.
        Parent = null;
    }
    internal LayoutEntity GetStartNode() {
        return startNode;
    }
    internal ZenbeMex.StoryType GetStoryType() {
        return storyType;
    }
    internal LayoutEntity GetEndNode() {
        return endNode;
    }
    internal StoryNodeState Clone() {
        // Only the three story values are copied, so the clone's Parent starts null.
        return new StoryNodeState(startNode, storyType, endNode);
    }
}
