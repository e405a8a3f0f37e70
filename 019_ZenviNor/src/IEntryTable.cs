/// <summary>
/// Maps keys to characters: reads a character by key, stores one under a ushort code, and gets,
/// copies or finds entries.
/// </summary>
internal interface IEntryTable {

	char ReadChar(EquatableKey key);

	void SetEntry(ushort code, char value);

	EquatableKey GetEntry(int index);

	EquatableKey GetEntryCopy(int index);

	EquatableKey FindEntry(CharRange range, char value);
}
