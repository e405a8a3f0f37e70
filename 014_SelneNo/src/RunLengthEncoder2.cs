/// <summary>
/// Turns the int array context.Partitions into a BlockList2 of LzToken items: literal values,
/// cache-index tokens, and copy tokens made of an offset and a length. An optional IntHashTable of
/// earlier values is sized by a cache-bit count. The first override searches greedily through
/// context.csev.cjoh with one step of lookahead, while TryCheckSecondary tries only copies from one
/// element back or from cseq elements back. EncodeWithLengths replays lengths prepared by
/// TraceBackPath. MeasureCost estimates a token list's size in bits from histograms, and the last
/// override rewrites cached literals into index tokens.
/// </summary>
internal sealed class RunLengthEncoder2 : ScaleEncoderBase {
	public RunLengthEncoder2()
		: base() {
	}

	protected override global::System.Boolean __na408babc73b8a4dd01f110c7(ScaleEncoderBase.EncodeContext context, System.Int32 cacheBits, System.Boolean fastMode, BlockList2 tokens) {
		System.Boolean ownsCache = false;
		System.Boolean useCache = cacheBits > 0;
		System.Int32 overhead = EstimateOverhead(context.csex, fastMode);
		System.Int32 scale = ClampScale(context.csex, context.cseq);
		// Sets how many literals are emitted before each search starts emitting two; it is reset
		// to 8 after every accepted match.
		System.Int32 literalBudget = 32;
		IntHashTable cache;
		if (useCache) {
			ownsCache = true;
			cache = new IntHashTable(cacheBits);
		} else {
			cache = new IntHashTable(0);
		}
		tokens.Reset();
		context.csev.cjon();
		System.Int32 position = 0;
		// The loop stops two short of cses; the final loop below emits the remaining positions as
		// literals.
		while (position < context.cses - 2) {
			System.Int32 offset = 0;
			System.Int32 length = 0;
			System.Int32 maxLength = ClampLimit(context.cses - position);
			context.csev.cjoh(position, context.Partitions, maxLength, scale, overhead, out offset, out length);
			// A two-element match is kept only at an offset of 512 or less; shorter matches fall
			// through to the literal path.
			if (length > 2 || length == 2 && offset <= 512) {
				literalBudget = 8;
				context.csev.cjol(context.Partitions, position);
				// Lazy step: when the match is under a quarter of the allowed length, search one
				// position later. If that match is at least two longer, the current element
				// becomes a literal and the later match is used; for example, length 3 here and 5
				// at position+1 gives a literal and then a length-5 copy.
				if (length < maxLength >> 2 && !fastMode) {
					System.Int32 nextOffset = 0;
					System.Int32 nextLength = 0;
					context.csev.cjoh(position + 1, context.Partitions, maxLength - 1, scale, overhead, out nextOffset, out nextLength);
					if (nextLength > length + 1) {
						tokens.AddValue(context.Partitions[position], useCache, cache);
						position++;
						length = nextLength;
						offset = nextOffset;
					}
				}
				tokens.Append(new LzToken(offset, (System.Int16)length));
				if (useCache) {
					System.Int32 k = 0;
					while (k < length) {
						cache.Add(context.Partitions[position + k]);
						k++;
					}
				}
				// Inside the match, cjol runs at every second position up to eight before the end
				// and then at each position. For length 20 that is k = 2, 4, …, 10, then 12 to 19.
				// Offsets below 3 or equal to cseq skip this step.
				if (offset >= 3 && offset != context.cseq) {
					System.Int32 limit = length < context.cses - 1 - position ? length : context.cses - 1 - position;
					System.Int32 k = 2;
					while (k < limit - 8) {
						context.csev.cjol(context.Partitions, position + k);
						k += 2;
					}
					while (k < limit) {
						context.csev.cjol(context.Partitions, position + k);
						k++;
					}
				}
				position += length;
				continue;
			}
			tokens.AddValue(context.Partitions[position], useCache, cache);
			context.csev.cjol(context.Partitions, position);
			++position;
			// Once the budget reaches zero it keeps falling, so each later unmatched search emits
			// two literals. From the start, 31 searches emit one literal each, and from the 32nd
			// on each emits two.
			if (--literalBudget > 0)
				continue;
			tokens.AddValue(context.Partitions[position], useCache, cache);
			context.csev.cjol(context.Partitions, position);
			++position;
		}
		while (position < context.cses) {
			tokens.AddValue(context.Partitions[position], useCache, cache);
			position++;
		}
		if (ownsCache)
			cache.Clear();
		return true;
	}

	protected override global::System.Boolean TryCheckSecondary(ScaleEncoderBase.EncodeContext context, BlockList2 tokens) {
		System.Boolean useCache = context.GetLevel() > 0;
		IntHashTable cache = new IntHashTable(context.GetLevel());
		tokens.Reset();
		tokens.AddValue(context.Partitions[0], useCache, cache);
		System.Int32 position = 1;
		while (position < context.cses) {
			System.Int32 maxLength = ClampLimit(context.cses - position);
			System.Int32 runLength = 0;
			System.Int32 minLength = 4;
			runLength = MatchLength(context.Partitions, position, context.Partitions, position - 1, 0, maxLength);
			// Copies from cseq back are tried only once that many elements precede position.
			System.Int32 rowLength = position < context.cseq ? 0 : MatchLength(context.Partitions, position, context.Partitions, position - context.cseq, 0, maxLength);
			// A copy needs at least 4 matching elements, and a tie goes to the distance-1 copy.
			// Unlike the cseq branch, this branch adds no values to the cache.
			if (runLength >= rowLength && runLength >= minLength) {
				tokens.Append(new LzToken(1, (System.Int16)runLength));
				position += runLength;
			} else if (rowLength >= minLength) {
				tokens.Append(new LzToken(context.cseq, (System.Int16)rowLength));
				if (useCache) {
					System.Int32 k = 0;
					while (k < rowLength) {
						cache.Add(context.Partitions[position + k]);
						k++;
					}
				}
				position += rowLength;
			} else {
				tokens.AddValue(context.Partitions[position], useCache, cache);
				position++;
			}
		}
		if (useCache)
			cache.Clear();
		return true;
	}

	protected override global::System.Double MeasureCost(ScaleEncoderBase.EncodeContext context, System.Int32 cacheBits, BlockList2 tokens) {
		System.Boolean useCache = cacheBits > 0;
		System.Int32 argb;
		EntropyHistogram histogram = new EntropyHistogram(cacheBits);
		IntHashTable cache;
		if (useCache) {
			cache = new IntHashTable(cacheBits);
		} else {
			cache = new IntHashTable(0);
		}
		LayerEnumerator enumerator = new LayerEnumerator(tokens);
		// Without a cache, each token goes straight to RecordCommand. With a cache, the tokens are
		// replayed against Partitions so that hits and misses are counted in stream order.
		if (!useCache) {
			for (; enumerator.TryAdvance(); enumerator.Advance()) {
				histogram.RecordCommand(enumerator.GetCurrentItem());
			}
		} else {
			System.Int32 position = 0;
			while (enumerator.TryAdvance()) {
				LzToken token = enumerator.GetCurrentItem();
				if (token.IsDirectValue()) {
					argb = context.Partitions[position++];
					System.Int64 index = cache.ComputeIndex(argb);
					if (cache.GetSlot(index) == argb) {
						// A hit is counted in green bin 280 plus the slot index. A miss stores the
						// value in its slot and counts its four bytes, with the lowest byte as
						// blue and the highest as alpha.
						histogram.GreenCounts()[(System.Int32)(280L + index)]++;
					} else {
						cache.SetSlot(index, argb);
						histogram.BlueCounts()[argb & 255]++;
						histogram.GreenCounts()[argb >> 8 & 255]++;
						histogram.RedCounts()[argb >> 16 & 255]++;
						histogram.AlphaCounts()[argb >> 24 & 255]++;
					}
				} else {
					System.Int32 count = token.GetCount();
					System.Int32 code;
					System.Int32 extraBits;
					Jpeg2000Helpers.GetCodePairParts(count, out code, out extraBits);
					// The length code goes into green bin 256 plus code and the offset code into
					// the distance histogram; extra bits are not counted. Every value the copy
					// covers then enters the cache.
					histogram.GreenCounts()[256 + code]++;
					Jpeg2000Helpers.GetCodePairParts(token.GetOffset(), out code, out extraBits);
					histogram.DistanceCounts()[code]++;
					System.Int32 remaining;
					do {
						cache.Add(context.Partitions[position++]);
						remaining = count - 1;
						count = remaining;
					} while (remaining != 0);
				}
				enumerator.Advance();
			}
		}
		// Adds 4 bits per cache bit, for example 40 for cacheBits 10, so a larger cache must save
		// more than that to win.
		return histogram.EstimateBits() + 4.0 * cacheBits;
	}

	/// <summary>
	/// Rewrites in place each literal whose value is already cached into a token that holds its
	/// cache index. Other literals, and every value a copy covers, are added to the cache in stream
	/// order, with position tracking the index into Partitions.
	/// </summary>
	protected override global::System.Boolean __n76ddacabfeb8b512b6c52de4(ScaleEncoderBase.EncodeContext context, BlockList2 tokens) {
		System.Int32 position = 0;
		IntHashTable cache = new IntHashTable(context.GetLevel());
		LayerEnumerator enumerator = new LayerEnumerator(tokens);
		while (enumerator.TryAdvance()) {
			LzToken token = enumerator.GetCurrentItem();
			if (token.IsDirectValue()) {
				System.Int32 value = token.GetValue();
				if (cache.Contains(value)) {
					System.Int32 index = (System.Int32)cache.ComputeIndex(value);
					enumerator.SetCurrentItem(new LzToken(index));
				} else {
					cache.Add(value);
				}
				position++;
			} else {
				System.Int32 k = 0;
				while (k < token.GetCount()) {
					cache.Add(context.Partitions[position++]);
					k++;
				}
			}
			enumerator.Advance();
		}
		cache.Clear();
		return true;
	}

	/// <summary>
	/// Each length from lengths[start] on is either 1, emitted as a literal or a cache-index token,
	/// or longer, emitted as a copy whose offset cjoj finds for exactly that length.
	/// </summary>
	private global::System.Boolean EncodeWithLengths(ScaleEncoderBase.EncodeContext context, global::System.Int16[] lengths, System.Int32 start, System.Int32 count, BlockList2 tokens) {
		System.Int32 position;
		System.Int32 length;
		IntHashTable cache;
		System.Boolean useCache = context.GetLevel() > 0;
		position = 0;
		LzToken token;
		System.Int32 scale = ClampScale(context.csex, context.cseq);
		cache = null;
		if (useCache) {
			cache = new IntHashTable(context.GetLevel());
		}
		tokens.Reset();
		context.csev.cjon();
		System.Int32 i;
		for (i = 0; i < count; i++) {
			System.Int32 offset = 0;
			length = lengths[start + i];
			if (length != 1) {
				context.csev.cjoj(position, context.Partitions, length, scale, out offset);
				tokens.Append(new LzToken(offset, (System.Int16)length));
				if (useCache) {
					System.Int32 k = 0;
					while (k < length) {
						cache.Add(context.Partitions[position + k]);
						k++;
					}
				}
				System.Int32 limit = length < context.cses - 1 - position ? length : context.cses - 1 - position;
				System.Int32 j = 0;
				while (j < limit) {
					context.csev.cjol(context.Partitions, position + j);
					j++;
				}
				position += length;
			} else {
				if (useCache && cache.Contains(context.Partitions[position])) {
					token = new LzToken((System.Int32)cache.ComputeIndex(context.Partitions[position]));
				} else {
					if (useCache) {
						cache.Add(context.Partitions[position]);
					}
					token = new LzToken((System.Int64)context.Partitions[position]);
				}
				tokens.Append(token);
				if (position + 1 < context.cses) {
					context.csev.cjol(context.Partitions, position);
				}
				position++;
			}
		}
		return true;
	}

	/// <summary>
	/// The offset argument is used only in the first quick comparison; the count always starts at
	/// index 0 and stops at maxLength or the first mismatch. When second is the same array one
	/// element behind, this measures a run: 5,5,5,5,7 at position 1 gives 3.
	/// </summary>
	private global::System.Int32 MatchLength(global::System.Int32[] first, System.Int32 firstStart, global::System.Int32[] second, System.Int32 secondStart, System.Int32 offset, System.Int32 maxLength) {
		System.Int32 length = 0;
		if (first[firstStart + offset] != second[secondStart + offset]) {
			return 0;
		}
		while (length < maxLength && first[firstStart + length] == second[secondStart + length]) {
			length++;
		}
		return length;
	}

	/// <summary>
	/// lengths[i] holds the length of the step that ends at element i. Walking back from the last
	/// element by those lengths packs the chosen steps at the end of the array in forward order.
	/// For size 5 and lengths {1,1,2,1,3}, the steps 3,1,1 give start 2, count 3 and the slice
	/// {1,1,3}. Writes never overtake unread entries, because write drops by one per step while
	/// read drops by the step length.
	/// </summary>
	private void TraceBackPath(global::System.Int16[] lengths, System.Int32 size, out global::System.Int32 start, out global::System.Int32 count) {
		System.Int32 write = size;
		System.Int32 read = size - 1;
		while (read >= 0) {
			System.Int16 length = lengths[read];
			write--;
			lengths[write] = length;
			read -= length;
		}
		start = write;
		count = size - write;
	}
}
