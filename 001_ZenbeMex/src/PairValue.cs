/*
 * Holds exactly two Binding values and exposes them as a two-item data handle. Pairs come either
 * from two values given directly, both required non-null, or from a value list. The list must
 * contain exactly two entries, or an ArgumentException reports the actual count. From returns null
 * for null and returns an existing PairValue unchanged.
 */
using System;

internal sealed class PairValue : DocumentHandleBase {
	private readonly Binding first;
	private readonly Binding second;
	private PairValue(ValueList2 values) {
				int count = values.Count;
		if (count != 2) {
			throw new ArgumentException(StringTable.GetString(1246002690) + count, StringTable.GetString(1245999897));
		}
		this.first = Binding.FromObject((object)values[0]);
		this.second = Binding.FromObject((object)values[1]);
	}
	public PairValue(Binding firstValue, Binding secondValue) {
				this.first = firstValue ?? throw new ArgumentNullException(StringTable.GetString(1245999894));
		this.second = secondValue ?? throw new ArgumentNullException(StringTable.GetString(1245999875));
	}
	public static PairValue From(object value) {
				if (value == null)
			return null;
		if (value is PairValue pair)
			return pair;
		return new PairValue(ValueList2.From(value));
	}
	public static PairValue FromHandle(ValueSource2 source, bool flag) {
		return new PairValue(ValueList2.From(source, flag));
	}
	public static PairValue CreateRaw(ValueSource2 source, bool flag) {
		return new PairValue(ValueList2.FromRaw(source, flag));
	}
	public Binding GetFirst() {
				return this.first;
	}
	public Binding GetSecond() {
				return this.second;
	}
	public override Asn1Object GetDataHandle() {
				// A new item list is built on every call, holding the two bindings in order.
				return new ItemList2(this.first, this.second);
	}
}
