/*
 * Maps a pair of integer chroma subsampling factors to a "YCbCr4:x:y" label and back, using a
 * dictionary keyed by the two factors packed into one int. The constructor fills the table once,
 * and both conversion methods read it. Either conversion returns null when no entry matches.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Metadata.Common;
internal sealed class ChromaSubsamplingInterpreter : ValueInterpreter, IEnumValueInterpreter {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Dictionary<int, string> valuesByKey;
	internal ChromaSubsamplingInterpreter() {
		valuesByKey = new Dictionary<int, string>();
		AddMapping(new[] { 1, 1 }, "YCbCr4:4:4");
		AddMapping(new[] { 1, 2 }, "YCbCr4:4:0");
		AddMapping(new[] { 1, 4 }, "YCbCr4:4:1");
		AddMapping(new[] { 2, 1 }, "YCbCr4:2:2");
		AddMapping(new[] { 2, 2 }, "YCbCr4:2:0");
		AddMapping(new[] { 2, 4 }, "YCbCr4:2:1");
		AddMapping(new[] { 4, 1 }, "YCbCr4:1:1");
		AddMapping(new[] { 4, 2 }, "YCbCr4:1:0");
	}
	public override MetadataPropertyType InterpretedValueType {
		get { return MetadataPropertyType.String; }
	}
	internal override PropertyValue ConvertToInterpretedValue(PropertyValue value) {
		var factors = value.ToArray<int>();
		if (factors != null) {
			// Both factors must be 1 to 9, so the packed key stays a unique two-digit number; any
			// other array length or range yields null.
			if (factors.Length == 2 && factors[0] <= 9 && factors[1] <= 9 && factors[0] >= 1 && factors[1] >= 1) {
				var key = ToKey(factors);
				if (valuesByKey.ContainsKey(key)) {
					return new PropertyValue(valuesByKey[key]);
				}
			}
		}
		return null;
	}
	internal override PropertyValue ConvertToSourceValue(PropertyValue value) {
		string text;
		var raw = value.RawValue as string;
		text = raw;
		if (text != null) {
			foreach (var pair in valuesByKey) {
				if (text == pair.Value) {
					return new PropertyValue(FromKey(pair.Key));
				}
			}
		}
		return null;
	}
	private int ToKey(int[] factors) {
		// Packs the first factor into the tens digit: {2, 1} gives 21, and FromKey(21) splits it
		// back into {2, 1}.
		return factors[0] * 10 + factors[1];
	}
	private int[] FromKey(int key) {
		return new int[] { key / 10, key % 10 };
	}
	private void AddMapping(int[] factors, string label) {
		valuesByKey.Add(ToKey(factors), label);
	}
}
