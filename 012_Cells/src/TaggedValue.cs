/*
 * Pairs a kind byte with a value and moves it on a stream as that byte followed by the payload.
 * Kind 1 holding a bid is the only pairing accepted, so every other tag throws during
 * construction, reading or writing.
 */
using System;
using System.IO;

internal sealed class TaggedValue {
	protected readonly byte kind;
	protected readonly object value;

	public TaggedValue(byte kind, object value) {
		{
			// IsValidPair throws for unknown tags itself, so this branch is reached only for tag 1
			// with a value that is not a bid.
			if (!IsValidPair(kind, value)) {
				{
					throw new ArgumentException(StringPool.Lookup(-188382171), StringPool.Lookup(-188382193));
				}
			}
			this.kind = kind;
			this.value = value;
		}
	}

	public byte GetKind() {
		return this.kind;
	}

	public object GetValue() {
		return this.value;
	}

	public bid GetBid() {
		{
			if (IsValidPair(1, value)) {
				return (bid)value;
			}
			throw new InvalidOperationException(StringPool.Lookup(-188382192));
		}
	}

	public void WriteTo(Stream stream) {
		{
			StreamIO.azdz(this.kind, stream);
			if (this.kind == 1) {
				StreamIO.azeb(((bid)this.value).arxd(StringPool.Lookup(-188219456)), stream);
				return;
			}
			// Kind 1 returns above; any other kind has its byte written before this exception.
			throw new ProtocolException2(80);
		}
	}

	public static TaggedValue ReadFrom(Stream stream) {
		{
			object result;
			byte tag = StreamIO.azdz(stream);
			if (tag == 1) {
				bid color = bid.zpd(StreamIO.azee(StreamIO.azeh(stream)));
				result = color;
			} else {
				// Any tag but 1 raises ProtocolException2 after the tag byte has already been
				// consumed from the stream.
				throw new ProtocolException2(50);
			}
			return new TaggedValue(tag, result);
		}
	}

	protected static bool IsValidPair(byte tag, object candidate) {
		{
			switch (tag) {
					default:
						{
							throw new ArgumentException(StringPool.Lookup(-188381960), StringPool.Lookup(-188382048));
						}

					case 1: {return candidate is bid;}
				}
		}
	}
}
