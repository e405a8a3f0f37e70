/*
 * Half-open range with Start inclusive and End exclusive, plus SplitWords, which cuts part of a
 * string into spans of consecutive characters that DocumentUtilities.IsWordBoundaryChar rejects.
 */
using System;
using System.Collections.Generic;
internal sealed class WordSpan {
	private int start;
	private int length;
	internal WordSpan(int start,int length) {
		// Only start is validated; a negative length is stored as given.
		if(start < 0) {
			throw new System.ArgumentOutOfRangeException(ResourceStrings.azv(844083207));
		} 
		this.SetStart(start);
		SetLength(length);
	}
	#region Public methods
	public int Start() {
		return start;
	}
	private void SetStart(int value) {
		start = value;
	}
	public int End() {
		return this.Start() + Length();
	}
	public int Length() {
		return length;
	}
	private void SetLength(int value) {
		length = value;
	}
	#endregion
	public static System.Collections.Generic.IList<WordSpan> SplitWords(string text, int start, int count) {
		System.Collections.Generic.IList<WordSpan> spans = new System.Collections.Generic.List<WordSpan>();
		WordSpan current = null;
		int index = start;
		// For "ab cd" with start 0 and count 5, if space is a boundary, this gives spans (0,2) and
		// (3,2); the last span is closed after the loop.
		for (; index < start + count; index++) {
			bool isBoundary = DocumentUtilities.IsWordBoundaryChar(text[index]);
			if (isBoundary && current != null) {
				current.SetLength(index - current.Start());
				spans.Add(current);
				current = null;
			} 
			if (!isBoundary && current == null) {
				current = new WordSpan(index, 0);
			} 
		}
		if (current != null) {
			current.SetLength(index - current.Start());
			spans.Add(current);
		} 
		return spans;
	}
}
