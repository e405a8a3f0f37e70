/// <summary>
/// Converts SortOrder to and from text: Ascending and Descending map to two decoded strings, and
/// parsing lowercases its input before comparing it with those same strings. Any other enum value,
/// or any unmatched text, raises ArgumentException instead of returning false.
/// </summary>
internal sealed class ToggleStringConverter2 : ValueConverter<SortClause.SortOrder> {
	public override string Encode(SortClause.SortOrder value) {
		if (value == SortClause.SortOrder.Ascending) {
			return StringDecoder.DecodeString(312699062);
		}
		if (value == SortClause.SortOrder.Descending) {
			return StringDecoder.DecodeString(312695798);
		}
		throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
	}
	public override bool TryParse(string text, out SortClause.SortOrder value) {
		string lowered = text.ToLower();
		if (lowered == StringDecoder.DecodeString(312699062)) {
			value = SortClause.SortOrder.Ascending;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312695798)) {
			value = SortClause.SortOrder.Descending;
			return true;
		}
		throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
