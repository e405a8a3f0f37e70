/// <summary>
/// Decompresses a source stream block by block and hands the bytes out through the Stream read
/// methods. Attach wraps the source in an arithmetic decoder and creates 300 adaptive bit contexts,
/// which are kept across blocks. Read calls ReadBlock each time the current block is used up.
/// ReadBlock decodes a 24-bit length, turns each decoded rank into a byte through a weighted
/// move-to-front list, then undoes a Burrows–Wheeler transform in place in data. size and
/// dataOffset track the unread part of data, and isEndReached stays set once a zero-length block is
/// read. Attach must run before the first Read.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ArithmeticBlockStream : System.IO.MemoryStream {
	/// <summary>
	/// Identity table 0..255, filled by the static constructor; each block clones it as its
	/// starting symbol order.
	/// </summary>
	[Newtonsoft.Json.JsonProperty]
	private static sbyte[] initialOrder = new sbyte[256];
	/// <summary>
	/// Largest block length seen so far; data is reallocated only when a block is bigger, so
	/// smaller blocks reuse the buffer.
	/// </summary>
	[Newtonsoft.Json.JsonProperty]
	private int blockSize;
	[Newtonsoft.Json.JsonProperty]
	private int dataOffset;
	[Newtonsoft.Json.JsonProperty]
	private byte[] data;
	[Newtonsoft.Json.JsonProperty]
	private bool isEndReached;
	/// <summary>
	/// Bytes of data still unread from dataOffset on; zero makes Read fetch the next block.
	/// </summary>
	[Newtonsoft.Json.JsonProperty]
	private int size;
	[Newtonsoft.Json.JsonProperty]
	private ArithmeticDecoder4 decoder;

	static ArithmeticBlockStream() {
		for (int i = 0; i < ArithmeticBlockStream.initialOrder.Length; ++i) {
			ArithmeticBlockStream.initialOrder[i] = (sbyte) i;
		}
	}

	/// <summary>
	/// ReadBlock uses indices 0 to 259: 0–5 for ranks 0 and 1, then for each larger size class one
	/// flag context followed by a DecodeBits tree. For example, 132 flags ranks 128–255 and 133–259
	/// hold their seven-bit tree.
	/// </summary>
	[Newtonsoft.Json.JsonProperty]
	private ComparableBox<sbyte>[] contextArray = new ComparableBox<sbyte>[300];

	[Newtonsoft.Json.JsonConstructor]
	public ArithmeticBlockStream() {
	}

	public ArithmeticBlockStream(System.IO.Stream stream) {
		this.Attach(stream);
	}

	/// <summary>
	/// Drops the decoded bytes left in the current block, so the next Read starts a new block.
	/// </summary>
	public override void Flush() {
		this.dataOffset = 0;
		this.size = 0;
	}

	/// <summary>
	/// Replaces every context with a new one, so reattaching restarts the adaptive models; returns
	/// this for chaining.
	/// </summary>
	public ArithmeticBlockStream Attach(System.IO.Stream stream) {
		this.decoder = new ArithmeticDecoder4().cnqb(stream);

		for (int i = 0; i < this.contextArray.Length; ++i) {
			this.contextArray[i] = new ComparableBox<sbyte>();
		}

		return this;
	}

	public override int Read(byte[] buffer, int offset, int count) {
		if (this.isEndReached) {
			return 0;
		} else {
			int total = 0;
			while (count > 0 && !this.isEndReached) {
				// ReadBlock returns a length that includes the one marker slot, so size is
				// decremented once to count only real output bytes. At the end, size is first set
				// to 1 so that the same decrement leaves 0.
				if (this.size == 0) {
					this.dataOffset = 0;
					if (this.ReadBlock() == 0) {
						this.size = 1;
						this.isEndReached = true;
					}

					--this.size;
				}

				// Copies as much as both the rest of the block and the caller's count allow; a
				// request can span several blocks.
				int copied = this.size > count ? count : this.size;
				if (copied > 0) {
					System.Array.Copy(this.data, this.dataOffset, buffer, offset, copied);
					offset += copied;
				}

				this.size -= copied;
				this.dataOffset += copied;
				count -= copied;
				total += copied;
			}

			return total;
		}
	}

	public override int ReadByte() {
		byte[] buffer = new byte[1];
		// Returns -1 when no byte could be read, otherwise the byte as 0–255.
		return this.Read(buffer, 0, buffer.Length) != 1 ? -1 : 255 & buffer[0];
	}

	/// <summary>
	/// Reads bitCount bits, most significant first, through a tree of contexts that starts at index
	/// context; value starts at 1 and selects context-1+value. With bitCount 2 at context 9, the
	/// first bit uses 9, the second uses 10 or 11, and the result is value-4, in 0..3.
	/// </summary>
	private int DecodeBits(int context, int bitCount) {
		int value = 1;
		int limit = 1 << bitCount;

		for (--context; value < limit; value = value << 1 | this.decoder.cnpz(this.contextArray[context + value])) {
		}

		return value - limit;
	}

	private int ReadBlock() {
		// A length of zero ends the stream; lengths above 4194304 are rejected.
		this.size = this.ReadBits(24);
		if (this.size == 0) {
			return 0;
		} else if (this.size > 4194304) {
			throw new System.IO.IOException(StringDecoder.DecodeString(312515485));
		} else {
			if (this.blockSize < this.size) {
				this.blockSize = this.size;
				this.data = new byte[this.blockSize];
			} else if (this.data == null) {
				this.data = new byte[this.blockSize];
			}

			// The adaptation speed is coded in unary with up to two bits. Shift 0, 1 or 2 makes
			// increment grow by ×2, ×1.5 or ×1.25 per symbol.
			int shift = 0;
			if (this.decoder.cnpz() != 0) {
				++shift;
				if (this.decoder.cnpz() != 0) {
					++shift;
				}
			}

			int context;
			int index;
			int position;
			int contextOffset;
			byte[] order = (byte[]) ArithmeticBlockStream.initialOrder.Clone();
			int[] weights = new int[4];
			int increment = 4;
			int symbol = 3;
			int markerPosition = -1;

			for (position = 0; position < this.size; ++position) {
				// The decisions for ranks 0 and 1 depend on the previous rank clamped to 2; the
				// starting value 3 therefore uses offset 2.
				contextOffset = 2;
				if (contextOffset > symbol) {
					contextOffset = symbol;
				}

				context = 0;
				if (this.decoder.cnpz(this.contextArray[context + contextOffset]) != 0) {
					symbol = 0;
					this.data[position] = order[symbol];
				} else {
					context += 3;
					if (this.decoder.cnpz(this.contextArray[context + contextOffset]) != 0) {
						symbol = 1;
						this.data[position] = order[symbol];
					} else {
						context += 3;
						if (this.decoder.cnpz(this.contextArray[context]) != 0) {
							symbol = 2 + this.DecodeBits(context + 1, 1);
							this.data[position] = order[symbol];
						} else {
							context += 2;
							if (this.decoder.cnpz(this.contextArray[context]) != 0) {
								symbol = 4 + this.DecodeBits(context + 1, 2);
								this.data[position] = order[symbol];
							} else {
								context += 4;
								if (this.decoder.cnpz(this.contextArray[context]) != 0) {
									symbol = 8 + this.DecodeBits(context + 1, 3);
									this.data[position] = order[symbol];
								} else {
									context += 8;
									if (this.decoder.cnpz(this.contextArray[context]) != 0) {
										symbol = 16 + this.DecodeBits(context + 1, 4);
										this.data[position] = order[symbol];
									} else {
										context += 16;
										if (this.decoder.cnpz(this.contextArray[context]) != 0) {
											symbol = 32 + this.DecodeBits(context + 1, 5);
											this.data[position] = order[symbol];
										} else {
											context += 32;
											if (this.decoder.cnpz(this.contextArray[context]) != 0) {
												symbol = 64 + this.DecodeBits(context + 1, 6);
												this.data[position] = order[symbol];
											} else {
												context += 64;
												if (this.decoder.cnpz(this.contextArray[context]) != 0) {
													symbol = 128 + this.DecodeBits(context + 1, 7);
													this.data[position] = order[symbol];
												} else {
													// All flags are clear, so this is the end marker.
													// Its slot holds 0, its position is kept as the
													// transform's start index, and the ranking update is
													// skipped.
													symbol = 256;
													this.data[position] = 0;
													markerPosition = position;
													continue;
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Once increment passes 2^28, it and all weights are shifted right by 24 to stay
				// within int range.
				increment += increment >> shift;
				if (increment > 268435456) {
					increment >>= 24;
					weights[0] >>= 24;
					weights[1] >>= 24;
					weights[2] >>= 24;
					weights[3] >>= 24;
					index = 4;
					for (; index < weights.Length; ++index) {
						weights[index] >>= 24;
					}
				}

				// Only the top four ranks keep weights, and a reused rank among them adds its old
				// weight. A rank of 4 or more first moves to rank 3, with entries 3 up to rank-1
				// each shifted down one; the entry pushed out of rank 3 loses its weight. The byte
				// then climbs past every entry whose weight is not larger.
				int weight = increment;
				if (symbol < 4) {
					weight += weights[symbol];
				}

				index = symbol;
				for (; index >= 4; --index) {
					order[index] = order[index - 1];
				}

				for (; index > 0 && (-1 & weight) >= (-1 & weights[index - 1]); --index) {
					order[index] = order[index - 1];
					weights[index] = weights[index - 1];
				}

				order[index] = this.data[position];
				weights[index] = weight;
			}

			// The marker must be present and must not be at position 0.
			if (markerPosition < 1 || markerPosition >= this.size) {
				throw new System.IO.IOException(StringDecoder.DecodeString(312515485));
			} else {
				// Each link packs the byte into the top 8 bits and that byte's count so far into
				// the low 24 bits; the count fits because size is at most 4194304. The marker
				// position is skipped.
				int[] links = new int[this.size];
				int[] counts = new int[256];

				int i;
				sbyte value;
				for (i = 0; i < markerPosition; ++i) {
					value = (sbyte) this.data[i];
					links[i] = value << 24 | counts[255 & value] & 16777215;
					++counts[255 & value];
				}

				for (i = markerPosition + 1; i < this.size; ++i) {
					value = (sbyte) this.data[i];
					links[i] = value << 24 | counts[255 & value] & 16777215;
					++counts[255 & value];
				}

				// Turns counts into starting rows, beginning at 1 because row 0 belongs to the
				// marker. If only byte 5 (twice) and byte 9 (once) occur, counts[5] becomes 1 and
				// counts[9] becomes 3.
				int total = 1;

				int count;
				for (index = 0; index < 256; total += count) {
					count = counts[index];
					counts[index] = total;
					++index;
				}

				index = 0;

				// Follows the links from row 0 and writes bytes backwards from data[size-2] down
				// to data[0]. After size-1 steps the walk must land on the marker position, or the
				// block is rejected.
				for (position = this.size - 1; position > 0; this.data[position] = (byte) value) {
					count = links[index];
					--position;
					value = (sbyte) (links[index] >> 24);
					index = counts[255 & value] + (count & 16777215);
				}

				return index != markerPosition ? throw new System.IO.IOException(StringDecoder.DecodeString(312515485)) : this.size;
			}
		}
	}

	/// <summary>
	/// Same bit loop as DecodeBits but without contexts; ReadBits(24) yields 0..16777215.
	/// </summary>
	private int ReadBits(int bitCount) {
		int value = 1;

		for (int limit = 1 << bitCount; value < limit; value = value << 1 | this.decoder.cnpz()) {
		}

		return value - (1 << bitCount);
	}
}
