/*
 * Runs an in-place edge smoothing filter over the decoder's planes along the boundaries of 4x4
 * units. Each plane with a usable level gets two passes: pass 0 filters vertical edges and pass 1
 * horizontal ones, so every vertical edge is done before any horizontal edge reads it. FilterEdge
 * uses transform size, block size, skip and reference data to decide whether a unit's left or top
 * edge is filtered, and to derive level, limit, blimit and thresh. FilterSample then picks narrow
 * or wide smoothing from masks over up to seven samples per side, writing back in place, so later
 * edges see earlier results.
 */
using System;

internal sealed class ResidualFilter
{
	private readonly BlockDecoder2 decoder;

	public ResidualFilter(BlockDecoder2 decoder)
	{
		this.decoder = decoder;
	}

	/// <summary>
	/// Luma is always visited; a chroma plane is skipped when its FilterLevels entry (index plane +
	/// 1) is not positive. Chroma steps over units by its subsampling, so each chroma edge is
	/// visited once.
	/// </summary>
	public void FilterPlanes(PaddedGrid3D<int> planes, BlockFrame frame, EncoderState state)
	{
		decoder.SetPlanes(planes);
		for (int plane = 0; plane < frame.Format.PlaneCount; plane++)
		{
			if (plane != 0 && state.Tracer.FilterLevels[1 + plane] <= 0)
			{
				continue;
			}
			for (int pass = 0; pass < 2; pass++)
			{
				int rowStep = ((plane == 0) ? 1 : (1 << frame.Format.SubsamplingY));
				int colStep = ((plane == 0) ? 1 : (1 << frame.Format.SubsamplingX));
				for (int row = 0; row < state.ColumnCount; row += rowStep)
				{
					for (int col = 0; col < state.RowCount; col += colStep)
					{
						this.FilterEdge(plane, pass, row, col, frame, state);
					}
				}
			}
		}
	}

	/// <summary>
	/// x and y are the unit's luma pixel position; planeX and planeY give the same position within
	/// the plane.
	/// </summary>
	private void FilterEdge(int plane, int pass, int row, int col, BlockFrame frame, EncoderState state)
	{
		int colShift;
		int rowShift;
		if (plane == 0)
		{
			colShift = (rowShift = 0);
		}
		else
		{
			colShift = frame.Format.SubsamplingX;
			rowShift = frame.Format.SubsamplingY;
		}
		int deltaX;
		int deltaY;
		if (pass == 0)
		{
			deltaX = 1;
			deltaY = 0;
		}
		else
		{
			deltaX = 0;
			deltaY = 1;
		}
		int x = col * 4;
		int y = row * 4;
		// With a shift of 1, the even row and col gain 1, so mode data comes from the second unit
		// of each pair.
		row |= rowShift;
		col |= colShift;
		// Units past the frame, and edges on the frame's left border (pass 0) or top border (pass
		// 1), have no neighbour to filter against.
		if (x >= state.Palette.FrameWidth || y >= state.Palette.FrameHeight || (pass == 0 && x == 0) || (pass == 1 && y == 0))
		{
			return;
		}
		int planeX = x >> colShift;
		int planeY = y >> rowShift;
		// This is the unit across the edge, one unit left in pass 0 or one up in pass 1, scaled by
		// subsampling; e.g. chroma col 5 looks at col 3.
		int prevRow = row - (deltaY << rowShift);
		int prevCol = col - (deltaX << colShift);
		// The step counter must be set before GetPlaneBlockSize reads it back.
		state.SetStepCounter(state.GetMotionMatrix()[row, col]);
		int txSize = state.ColorCube[plane, row >> rowShift, col >> colShift];
		int planeSize = (int)decoder.SizeTable.GetPlaneBlockSize(state.GetStepCounter(), plane);
		int skip = state.GetMaskMatrix()[row, col];
		bool isIntra = state.GetHueMap()[row, col, 0] <= 0;
		int prevTxSize = state.ColorCube[plane, prevRow >> rowShift, prevCol >> colShift];
		int onBlockEdge;
		if (pass == 0 && planeX % BlockGeometry.GetBlockWidths()[planeSize] == 0)
		{
			onBlockEdge = 1;
		}
		else if (pass == 1 && planeY % BlockGeometry.GetBlockHeights()[planeSize] == 0)
		{
			onBlockEdge = 1;
		}
		else
		{
			onBlockEdge = 0;
		}
		int onTxEdge;
		if (pass == 0 && planeX % BlockGeometry.GetTransformWidths()[txSize] == 0)
		{
			onTxEdge = 1;
		}
		else if (pass == 1 && planeY % BlockGeometry.GetTransformHeights()[txSize] == 0)
		{
			onTxEdge = 1;
		}
		else
		{
			onTxEdge = 0;
		}
		// Only transform edges are filtered. An edge that is also a block edge is always filtered;
		// other transform edges are filtered only when the mask entry is 0 or the unit's hue map
		// value is at most 0.
		int applyFilter;
		if (onTxEdge == 0)
		{
			applyFilter = 0;
		}
		else if (onBlockEdge == 1 || skip == 0 || isIntra)
		{
			applyFilter = 1;
		}
		else
		{
			applyFilter = 0;
		}
		int filterSize = this.GetFilterSize(txSize, prevTxSize, pass, plane);
		this.GetFilterLevels(row, col, plane, pass, out int level, out int limit, out int blimit, out int thresh, state);
		// A zero level on this side falls back to the levels of the unit across the edge.
		if (level == 0)
		{
			this.GetFilterLevels(prevRow, prevCol, plane, pass, out level, out limit, out blimit, out thresh, state);
		}
		// Filters the four sample lines that cross the edge: in pass 0 they step down the vertical
		// edge, in pass 1 along the horizontal one.
		for (int i = 0; i < 4; i++)
		{
			if (applyFilter == 1 && level > 0)
			{
				this.FilterSample(planeX + deltaY * i, planeY + deltaX * i, plane, limit, blimit, thresh, deltaX, deltaY, filterSize, frame);
			}
		}
	}

	/// <summary>
	/// The smaller transform dimension across the edge sets the filter size, capped at 16 for luma
	/// and 8 for chroma; e.g. widths 32 and 8 give 8.
	/// </summary>
	private int GetFilterSize(int txSize, int prevTxSize, int pass, int plane)
	{
		int size = ((pass == 0) ? Math.Min(BlockGeometry.GetTransformWidths()[prevTxSize], BlockGeometry.GetTransformWidths()[txSize]) : Math.Min(BlockGeometry.GetTransformHeights()[prevTxSize], BlockGeometry.GetTransformHeights()[txSize]));
		return Math.Min((plane == 0) ? 16 : 8, size);
	}

	private void GetFilterLevels(int row, int col, int plane, int pass, out int level, out int limit, out int blimit, out int thresh, EncoderState state)
	{
		level = 0;
		limit = 0;
		blimit = 0;
		thresh = 0;
		int segment = state.GetGammaMap()[row, col];
		int refFrame = state.GetHueMap()[row, col, 0];
		int yMode = state.GetErrorMatrix()[row, col];
		// Groups the listed yMode values as type 0 and all others as type 1 for the ModeDeltas
		// lookup.
		int modeType = ((yMode < 14 || yMode == 16 || yMode == 24) ? 0 : 1);
		// With DeltaMulti the base level has a slot per luma pass (0, 1) and per chroma plane (2,
		// 3); otherwise slot 0 serves all.
		int baseLevel = ((!state.Transformer.DeltaMulti) ? state.GetEdgeCube()[row, col, 0] : state.GetEdgeCube()[row, col, (plane == 0) ? pass : (plane + 1)]);
		level = this.GetLevel(segment, refFrame, modeType, baseLevel, plane, pass, state);
		int shift;
		if (state.Tracer.Sharpness > 4)
		{
			shift = 2;
		}
		else if (state.Tracer.Sharpness > 0)
		{
			shift = 1;
		}
		else
		{
			shift = 0;
		}
		// Example: level 32 with sharpness 3 gives shift 1 and a limit of 16 clamped into [1, 6],
		// so 6. That makes blimit 2*34 + 6 = 74 and thresh 2.
		limit = ((state.Tracer.Sharpness > 0) ? IntMath2.Clamp(1, 9 - state.Tracer.Sharpness, level >> shift) : Math.Max(1, level >> shift));
		blimit = 2 * (level + 2) + limit;
		thresh = level >> 4;
	}

	/// <summary>
	/// Index is the pass for luma and plane + 1 for chroma; it selects both the frame level and the
	/// segment feature, and each adjustment is clamped to 0..63.
	/// </summary>
	private int GetLevel(int segment, int refFrame, int modeType, int baseLevel, int plane, int pass, EncoderState state)
	{
		int index = ((plane != 0) ? (plane + 1) : pass);
		int level = IntMath2.Clamp(0, 63, baseLevel + state.Tracer.FilterLevels[index]);
		int feature = 1 + index;
		if (state.IsPixelMarked(segment, feature))
		{
			level = state.PixelGrid.FeatureData[segment, feature] + level;
			level = IntMath2.Clamp(0, 63, level);
		}
		if (state.Tracer.DeltaEnabled)
		{
			// Level is at most 63 here, so shift is 0 or 1 and deltas count double once the level
			// reaches 32. For example, level 40 with RefDeltas[1] = -1 and ModeDeltas[0] = 0
			// becomes 38.
			int shift = level >> 5;
			if (refFrame == 0)
			{
				level += state.Tracer.RefDeltas[0] << shift;
			}
			else
			{
				level += (state.Tracer.RefDeltas[refFrame] << shift) + (state.Tracer.ModeDeltas[modeType] << shift);
			}
			level = IntMath2.ClampRange(level, 0, 63);
		}
		return level;
	}

	/// <summary>
	/// Uses the narrow filter when the size is 4 or the samples are not flat, the 8-divisor wide
	/// filter when the size is 8 or only the inner samples are flat, and the 16-divisor one
	/// otherwise. Chroma sizes never exceed 8, so flatMask2 stays 0 for chroma and the last branch
	/// is never taken.
	/// </summary>
	private void FilterSample(int x, int y, int plane, int limit, int blimit, int thresh, int deltaX, int deltaY, int filterSize, BlockFrame frame)
	{
		this.ComputeMasks(x, y, plane, limit, blimit, thresh, deltaX, deltaY, filterSize, out var hevMask, out var filterMask, out var flatMask, out var flatMask2, frame);
		if (filterMask != 0 && (filterSize == 4 || flatMask == 0))
		{
			this.NarrowFilter(hevMask > 0, x, y, plane, deltaX, deltaY, frame);
		}
		else if (filterMask != 0 && (filterSize == 8 || flatMask2 == 0))
		{
			this.WideFilter(x, y, plane, deltaX, deltaY, 3);
		}
		else if (filterMask != 0)
		{
			this.WideFilter(x, y, plane, deltaX, deltaY, 4);
		}
	}

	/// <summary>
	/// q0..q6 lie on the current side starting at (x, y), and p0..p6 on the other side starting one
	/// step back. All fourteen are read whatever the filter size, so those positions must be
	/// addressable in the plane grid.
	/// </summary>
	private void ComputeMasks(int x, int y, int plane, int limit, int blimit, int thresh, int deltaX, int deltaY, int filterSize, out int hevMask, out int filterMask, out int flatMask, out int flatMask2, BlockFrame frame)
	{
		int q0 = decoder.GetPlanes()[plane, y, x];
		int q1 = decoder.GetPlanes()[plane, y + deltaY, x + deltaX];
		int q2 = decoder.GetPlanes()[plane, y + deltaY * 2, x + deltaX * 2];
		int q3 = decoder.GetPlanes()[plane, y + deltaY * 3, x + deltaX * 3];
		int q4 = decoder.GetPlanes()[plane, y + deltaY * 4, x + deltaX * 4];
		int q5 = decoder.GetPlanes()[plane, y + deltaY * 5, x + deltaX * 5];
		int q6 = decoder.GetPlanes()[plane, y + deltaY * 6, x + deltaX * 6];
		int p0 = decoder.GetPlanes()[plane, y - deltaY, x - deltaX];
		int p1 = decoder.GetPlanes()[plane, y - deltaY * 2, x - deltaX * 2];
		int p2 = decoder.GetPlanes()[plane, y - deltaY * 3, x - deltaX * 3];
		int p3 = decoder.GetPlanes()[plane, y - deltaY * 4, x - deltaX * 4];
		int p4 = decoder.GetPlanes()[plane, y - deltaY * 5, x - deltaX * 5];
		int p5 = decoder.GetPlanes()[plane, y - deltaY * 6, x - deltaX * 6];
		int p6 = decoder.GetPlanes()[plane, y - deltaY * 7, x - deltaX * 7];
		hevMask = 0;
		// Thresholds are given for 8-bit samples and shifted up by the bit depth.
		int hevThreshold = thresh << frame.Format.GetBitDepth() - 8;
		hevMask |= ((Math.Abs(p1 - p0) > hevThreshold) ? 1 : 0);
		hevMask |= ((Math.Abs(q1 - q0) > hevThreshold) ? 1 : 0);
		int filterLength;
		if (filterSize == 4)
		{
			filterLength = 4;
		}
		else if (plane != 0)
		{
			filterLength = 6;
		}
		else if (filterSize == 8)
		{
			filterLength = 8;
		}
		else
		{
			filterLength = 16;
		}
		int limitScaled = limit << frame.Format.GetBitDepth() - 8;
		int blimitScaled = blimit << frame.Format.GetBitDepth() - 8;
		int mask = 0;
		mask |= ((Math.Abs(p1 - p0) > limitScaled) ? 1 : 0);
		mask |= ((Math.Abs(q1 - q0) > limitScaled) ? 1 : 0);
		// The step across the edge, 2|p0-q0| + |p1-q1|/2, must stay within blimit; filterMask is 1
		// only when no test exceeds its threshold.
		mask |= ((Math.Abs(p0 - q0) * 2 + Math.Abs(p1 - q1) / 2 > blimitScaled) ? 1 : 0);
		if (filterLength >= 6)
		{
			mask |= ((Math.Abs(p2 - p1) > limitScaled) ? 1 : 0);
			mask |= ((Math.Abs(q2 - q1) > limitScaled) ? 1 : 0);
		}
		if (filterLength >= 8)
		{
			mask |= ((Math.Abs(p3 - p2) > limitScaled) ? 1 : 0);
			mask |= ((Math.Abs(q3 - q2) > limitScaled) ? 1 : 0);
		}
		filterMask = ((mask == 0) ? 1 : 0);
		// Flatness allows a difference of at most 1 at 8 bits (4 at 10 bits) from the sample next
		// to the edge.
		int flatThreshold = 1 << frame.Format.GetBitDepth() - 8;
		flatMask = 0;
		if (filterSize >= 8)
		{
			mask = 0;
			mask |= ((Math.Abs(p1 - p0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(q1 - q0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(p2 - p0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(q2 - q0) > flatThreshold) ? 1 : 0);
			if (filterLength >= 8)
			{
				mask |= ((Math.Abs(p3 - p0) > flatThreshold) ? 1 : 0);
				mask |= ((Math.Abs(q3 - q0) > flatThreshold) ? 1 : 0);
			}
			flatMask = ((mask == 0) ? 1 : 0);
		}
		flatThreshold = 1 << frame.Format.GetBitDepth() - 8;
		flatMask2 = 0;
		if (filterSize >= 16)
		{
			mask = 0;
			mask |= ((Math.Abs(p6 - p0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(q6 - q0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(p5 - p0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(q5 - q0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(p4 - p0) > flatThreshold) ? 1 : 0);
			mask |= ((Math.Abs(q4 - q0) > flatThreshold) ? 1 : 0);
			flatMask2 = ((mask == 0) ? 1 : 0);
		}
	}

	private void NarrowFilter(bool hevMask, int x, int y, int plane, int deltaX, int deltaY, BlockFrame frame)
	{
		int q0 = decoder.GetPlanes()[plane, y, x];
		int q1 = decoder.GetPlanes()[plane, y + deltaY, x + deltaX];
		int p0 = decoder.GetPlanes()[plane, y - deltaY, x - deltaX];
		// Samples are shifted into a signed range around zero so that ClampSigned can saturate the
		// intermediate values.
		int ps1 = decoder.GetPlanes()[plane, y - deltaY * 2, x - deltaX * 2] - (128 << frame.Format.GetBitDepth() - 8);
		int ps0 = p0 - (128 << frame.Format.GetBitDepth() - 8);
		int qs0 = q0 - (128 << frame.Format.GetBitDepth() - 8);
		int qs1 = q1 - (128 << frame.Format.GetBitDepth() - 8);
		int filter = (hevMask ? ClampSigned(ps1 - qs1, frame) : 0);
		filter = ClampSigned(filter + 3 * (qs0 - ps0), frame);
		// The +4 and +3 roundings split the correction between q0 and p0. At 8 bits, p0 = p1 = 100
		// and q0 = q1 = 110 give filter 30, filter1 34>>3 = 4 and filter2 33>>3 = 4, so q0 becomes
		// 106 and p0 104.
		int filter1 = ClampSigned(filter + 4, frame) >> 3;
		int filter2 = ClampSigned(filter + 3, frame) >> 3;
		int newQ0 = ClampSigned(qs0 - filter1, frame) + (128 << frame.Format.GetBitDepth() - 8);
		int newP0 = ClampSigned(ps0 + filter2, frame) + (128 << frame.Format.GetBitDepth() - 8);
		decoder.GetPlanes()[plane, y, x] = newQ0;
		decoder.GetPlanes()[plane, y - deltaY, x - deltaX] = newP0;
		// Without high edge variance, the outer pair p1 and q1 also moves, by filter1 halved
		// through RoundShift.
		if (!hevMask)
		{
			filter = IntMath2.RoundShift(filter1, 1);
			int newQ1 = ClampSigned(qs1 - filter, frame) + (128 << frame.Format.GetBitDepth() - 8);
			int newP1 = ClampSigned(ps1 + filter, frame) + (128 << frame.Format.GetBitDepth() - 8);
			decoder.GetPlanes()[plane, y + deltaY, x + deltaX] = newQ1;
			decoder.GetPlanes()[plane, y - deltaY * 2, x - deltaX * 2] = newP1;
		}
	}

	/// <summary>
	/// Saturates to the signed range of the bit depth, e.g. -128..127 at 8 bits.
	/// </summary>
	private int ClampSigned(int value, BlockFrame frame)
	{
		int min = -(1 << frame.Format.GetBitDepth() - 1);
		int max = (1 << frame.Format.GetBitDepth() - 1) - 1;
		return IntMath2.Clamp(min, max, value);
	}

	/// <summary>
	/// Replaces each sample at positions -taps..taps-1 (-1 is p0, 0 is q0) with a weighted average
	/// over a 2*taps+1 window. Weights of 2 within flatTaps of the centre bring the total to
	/// 2^log2Size; for luma with log2Size 3, seven samples plus one extra weight give 8. Window
	/// positions outside -(taps+1)..taps repeat the end samples.
	/// </summary>
	private void WideFilter(int x, int y, int plane, int deltaX, int deltaY, int log2Size)
	{
		int taps;
		if (log2Size == 4)
		{
			taps = 6;
		}
		else if (plane == 0)
		{
			taps = 3;
		}
		else
		{
			taps = 2;
		}
		int flatTaps;
		if (log2Size == 3 && plane == 0)
		{
			flatTaps = 0;
		}
		else
		{
			flatTaps = 1;
		}
		// Results are buffered, indexed from -taps, so that every output is computed from
		// unfiltered inputs before anything is written back.
		OffsetBuffer<int> filtered = new OffsetBuffer<int>(taps * 2, 2, true);
		for (int i = -taps; i < taps; i++)
		{
			int sum = 0;
			for (int j = -taps; j <= taps; j++)
			{
				int position = IntMath2.Clamp(-(taps + 1), taps, i + j);
				int weight = ((Math.Abs(j) <= flatTaps) ? 2 : 1);
				sum += decoder.GetPlanes()[plane, y + position * deltaY, x + position * deltaX] * weight;
			}
			filtered[i] = IntMath2.RoundShift(sum, log2Size);
		}
		for (int k = -taps; k < taps; k++)
		{
			decoder.GetPlanes()[plane, y + k * deltaY, x + k * deltaX] = filtered[k];
		}
	}
}
