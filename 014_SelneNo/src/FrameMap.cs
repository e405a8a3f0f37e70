/*
 * Expands per-layer repeat counts into a flat list that maps a position to a frame index. For
 * example, counts [2,1] give indices [0,0,1]. GetFrame falls back to frame 0 when the index is
 * negative.
 */
using System;
using System.Collections.Generic;

[Label]
internal class FrameMap {
	private List<Int32> frameIndices;
	private List<TextStyleSettings> frames;

	public FrameMap(PageInfoReader content) {
		frameIndices = new List<Int32>();
		frames = new List<TextStyleSettings>();
		Load(content);
	}

	public FrameMap() {
	}

	public virtual TextStyleSettings GetFrame(int color) {
		Int32 index = GetFrameIndex(color);
		if (index < 0) {
			return frames[0];
		}

		return frames[index];
	}

	public virtual Int32 GetFrameIndex(Int32 color) {
		// A position past the expanded list returns -1. The parameterless constructor leaves
		// frames null, so it also returns -1.
		if (frames == null || color >= frameIndices.Count) {
			return -1;
		}

		return frameIndices[color];
	}

	private void Load(PageInfoReader block) {
		Int32 i, j;
		List<Int32> rangeStartEntries = block.GetLayerIndices();
		for (i = 0; i < rangeStartEntries.Count; i++) {
			Int32 repetTimes = rangeStartEntries[i];
			TextStyleSettings entry = block.ReadLayer(i);
			frames.Add(entry);
			for (j = 0; j < repetTimes; j++) {
				frameIndices.Add(i);
			}
		}
	}

}
