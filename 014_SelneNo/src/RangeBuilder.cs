/*
 * Provides the start index and step for walking a count of items in a direction, plus two nested
 * matchers that each test whether a snapshot's Green() collection contains their Id.
 */
using System;

internal sealed class RangeBuilder {
    public RangeBuilder() {
    }
    /// <summary>
    /// Forward gives (0, 1) and any other direction gives (count - 1, -1); count 5 starts at 4 and
    /// steps down.
    /// </summary>
    private static Pair<int, int> GetStartAndStep(Direction3 direction, int count) {
        int start;
        int step;
        if (direction == Direction3.Forward) {
            start = 0;
            step = 1;
        }
        else {
            start = count - 1;
            step = -1;
        }

        return new Pair<int, int>(start, step);
    }

    private sealed class IdMatcher {
        public int Id;
        public IdMatcher() {
        }

        internal bool Matches(ChannelSnapshot snapshot) {
            return snapshot.Green().Contains(this.Id);
        }
    }

    private sealed class IdFilter {
        public int Id;
        public Selector<ChannelSnapshot, bool> Predicate;
        public IdFilter() {
        }

        internal bool Matches(ChannelSnapshot snapshot) {
            return snapshot.Green().Contains(this.Id);
        }
    }
}
