/*
 * Records a story's start node, story type and end node, plus a layout cache that Reset clears.
 */
using ZenbeMex;

internal sealed class StoryLocation
{
	internal DocumentContext2 layoutCache;

	private LayoutNode11 startNode;

	private StoryType storyType;

	private LayoutNode11 endNode;

	internal StoryLocation(LayoutNode11 d, StoryType e, LayoutNode11 x)
	{
		Reset(d, e, x);
	}

	internal void Reset(LayoutNode11 d, StoryType e, LayoutNode11 x)
	{
		startNode = d;
		storyType = e;
		endNode = x;
		layoutCache = null;
	}

	internal LayoutNode11 GetStartNode()
	{
		return startNode;
	}

	internal StoryType GetStoryType()
	{
		return storyType;
	}

	internal LayoutNode11 GetEndNode()
	{
		return endNode;
	}

	internal StoryLocation Clone()
	{
		// The copy shares the nodes but starts with no layout cache.
		return new StoryLocation(startNode, storyType, endNode);
	}
}
