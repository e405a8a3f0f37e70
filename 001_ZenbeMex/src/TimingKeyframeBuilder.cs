/*
 * Fluent builder for a KeyframeTrack. ProcessItems walks a collection from msDoc in runs of
 * markers and timings, filling a map from index to scaled value, and LoadScale sets the width from
 * a FrameTiming or a default of 1000. Both values are scaled by 0.001. Build hands the track a
 * copy of the map, so later processing does not change a track already built. ProcessItems and
 * LoadScale need to run before Build, or the track gets an empty map or a zero width.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fonts;
using ZenbeMex.Math;

using M = System.Math;

internal sealed partial class TimingKeyframeBuilder {
	private readonly NamedItemCollection msDoc;
	private readonly DocumentLoader msPageEvaluator;
	/// <summary>
	/// Keys are boxed long indexes and values are boxed floats.
	/// </summary>
	private readonly Hashtable msBorderPosMap;
	private float msBorderWidth;
	
	public TimingKeyframeBuilder(NamedItemCollection doc, DocumentLoader pageEvaluator) {
		msDoc = doc;
		msPageEvaluator = pageEvaluator;
		msBorderPosMap = new Hashtable();
	}

	private bool HasLoader() {
		return (msPageEvaluator != null);
	}

	internal TimingKeyframeBuilder ProcessItems() {
		CollectionProvider borders;
		if (msDoc.TryGetItem<CollectionProvider>(StringTable2.Lookup(-2076887210), out borders)) {
			if (borders != null) {
				int num = 0;
				// The count is read again on each pass, and each step advances by what
				// ProcessItemAt consumed; returning the full count ends the loop.
				while (num < borders.GetCollection().GetCount()) {
					int num2 = ProcessItemAt(borders, num);
					num += num2;
				}
			}
		}
		return this;
	}

	internal TimingKeyframeBuilder LoadScale() {
		FrameTiming msThickness;
		const double k_1000d = 1000d;
		// A missing or null timing uses 1000, which ToPoints turns into roughly 1.
		double ret = (msDoc.TryGetItem<FrameTiming>(StringTable2.Lookup(-2077087204), out msThickness) && msThickness != null) ? msThickness.GetValue() : k_1000d;
		msBorderWidth = (float)ToPoints(ret);
		return this;
	}

	internal KeyframeTrack Build() {
		// Hashtable.Clone is shallow, but the keys and values are boxed immutable numbers, so the
		// copy is independent in effect.
		return new KeyframeTrack((Hashtable)msBorderPosMap.Clone(), msBorderWidth);
	}

	/// <summary>
	/// The float constant 0.001f is widened to double, so 1000 becomes about 1.0000000475 rather
	/// than exactly 1.
	/// </summary>
	private static double ToPoints(double d) {
		const float factor = 0.001f;
		return d * factor;
	}

	/// <returns>Number of borders processed</returns>
	private int ProcessItemAt(CollectionProvider borders, int index) {
		FrameMarker currentPosition = GetItem(borders, index) as FrameMarker;
		BitmapSourceBase next = GetItem(borders, index + 1);

		// Processing stops when the current item is not a marker or the next one cannot be had.
		if (currentPosition == null || next == null)
		{
			return borders.GetCollection().GetCount();
		}

		FrameMarker nextPosition = next as FrameMarker;
		if (nextPosition != null)
		{
			// Two markers in a row consume three slots even when the third is not a timing, in
			// which case nothing is added.
			FrameTiming thickness = this.GetItem(borders, index + 2) as FrameTiming;
			if (thickness != null)
			{
				this.AddRange(currentPosition, nextPosition, thickness);
			}
			return 3;
		}

		// A marker followed by a non-marker consumes two slots.
		this.AddRangeFrom(currentPosition, next);
		return 2;
	}

	/// <summary>
	/// Border2 items are resolved through the loader, and an InvalidOperationException turns into
	/// null, which ends processing if it falls on the current or next slot.
	/// </summary>
	private BitmapSourceBase GetItem(CollectionProvider borders, int index) {
		ItemList<BitmapSourceBase> egn = borders.GetCollection();
		BitmapSourceBase icn = egn[index];
		Border2 cnn = icn as Border2;
		if (cnn != null)
		{
			try {
				return msPageEvaluator.LoadObject(cnn);
			} catch (InvalidOperationException) {
				return null;
			}
		}
		return icn;
	}

	private void AddRange(FrameMarker p1, FrameMarker p2, FrameTiming th)
	{
		long m1 = p1.GetIndex();
		long m2 = p2.GetIndex();
		double converted = ToPoints(th.GetValue());
		// Inclusive on both ends, so markers 2 and 4 fill indexes 2, 3 and 4; if the first index
		// is greater, nothing is added.
		for (long span = m1; span <= m2; ++span)
		{
			this.AddEntry(span, converted);
		}
	}

	/// <summary>
	/// The first value stored for an index wins, and later ranges that cover it are ignored.
	/// </summary>
	private void AddEntry(long span, double th) {
		if (!msBorderPosMap.ContainsKey(span)) {
			msBorderPosMap.Add(span, (float)th);
		}
	}
}
