/*
 * Gathers sample rows into one lazily created HistogramTable per colour channel, indexed by
 * colorType, and keeps cursor, frame-start and row-width values for callers. IsComplete checks
 * each of the first channelCount tables against the cursor, so every one of those slots must be
 * filled through AddSamples first.
 */
using System;

internal sealed class ChannelBuffer {
	private readonly int channelCount;

	private readonly HistogramTable[] channels;

	private int cursor;

	private int frameStart;

	private int rowWidth;

	public ChannelBuffer(int rowWidth, int colorChannels) {
		channels = new HistogramTable[colorChannels];
		SetRowWidth(rowWidth);
		channelCount = colorChannels;
	}

	public int GetCursor() {
		return cursor;
	}

	public void SetCursor(int value) {
		cursor = value;
	}

	public int GetFrameStart() {
		return frameStart;
	}

	public void SetFrameStart(int value) {
		frameStart = value;
	}

	public int GetRowWidth() {
		return rowWidth;
	}

	private void SetRowWidth(int value) {
		rowWidth = value;
	}

	public HistogramTable GetChannel(int index) {
		// Only the upper bound is checked here, and a slot not yet filled returns null.
		if (index >= channels.Length) {
			throw new IndexOutOfRangeException(string.Format(ResourceStrings2.GetString(-923674356), index));
		}
		return channels[index];
	}

	public void AddSamples(int colorType, int[] sampleBuffer) {
		if (channels[colorType] == null) {
			channels[colorType] = new HistogramTable(GetRowWidth(), colorType);
		}
		// Copies exactly rowWidth samples, so sampleBuffer must hold at least that many.
		for (int i = 0; i < GetRowWidth(); i++) {
			channels[colorType].SetSample(sampleBuffer[i], i);
		}
	}

	public void AddSamples(int colorType, double[] sampleBuffer) {
		if (channels[colorType] == null) {
			channels[colorType] = new HistogramTable(GetRowWidth(), colorType);
		}
		for (int i = 0; i < GetRowWidth(); i++) {
			channels[colorType].SetSample(sampleBuffer[i], i);
		}
	}

	public void AddSamples(int colorType, double[,] sampleBuffer) {
		if (channels[colorType] == null) {
			channels[colorType] = new HistogramTable(GetRowWidth(), colorType);
		}
		int num = 0;
		int num2 = 0;
		// Walks column by column into consecutive positions; e.g. a 2x3 array fills 0..5 from
		// [0,0],[1,0],[0,1] onwards, whatever rowWidth is.
		while (num < sampleBuffer.GetLength(1)) {
			for (int i = 0; i < sampleBuffer.GetLength(0); i++) {
				channels[colorType].SetSample(sampleBuffer[i, num], num2);
				num2++;
			}
			num++;
		}
	}

	public bool IsComplete() {
		for (int i = 0; i < channelCount; i++) {
			if (!channels[i].MatchesTotal(GetCursor())) {
				return false;
			}
		}
		return true;
	}
}
