/*
 * Holds up to six StoryPart slots, indexed by story type minus 12. AddStory fills a slot only
 * once. GetStoryCopy builds a new StoryPart from the stored one and copies the tree into it with
 * TreeCloner.
 */
using System;

using ZenbeMex.Tables;
using ZenbeMex.Drawing;

internal sealed class StoryContainer2 {
    private readonly StoryPart[] mStories = new StoryPart[6];

    public StoryContainer2() {
    }

    [System.Runtime.CompilerServices.IndexerName("Story")]
    internal StoryPart this[ZenbeMex.StoryType index] {
        get {
            int i = GetIndex(index);
            return mStories[i];
        }
    }

    internal void AddStory(Document4 value, ZenbeMex.StoryType storyType) {
        if (value == null)
            return;

        int i = GetIndex(storyType);
        // The first non-null document added for a type wins; later calls for that type change
        // nothing.
        if (mStories[i] == null)
            mStories[i] = new StoryPart(value, storyType);
    }

    internal StoryPart GetStoryCopy(ZenbeMex.StoryType storyType) {
        StoryPart p = this[storyType];
        if (p == null)
            return null;

        // The copy is a new object built from the stored part's aqwz value and the same type, and
        // then filled by TreeCloner.
        StoryPart proto = new StoryPart(p.aqwz(), storyType);
        TreeCloner.CopyTree(p, proto);
        return proto;
    }

    private int GetIndex(ZenbeMex.StoryType storyType) {
        // Example: type value 12 maps to slot 0 and 17 to slot 5; any value outside 12 to 17
        // throws ArgumentOutOfRangeException.
        int protoIndex = (int)storyType - 12;
        if (0 > protoIndex || protoIndex >= mStories.Length)
            throw new ArgumentOutOfRangeException("index");

        return protoIndex;
    }
}
