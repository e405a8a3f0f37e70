/// <summary>
/// Reads a dictionary's cloning flag as a short and then its hard-owner flag as a byte, and writes
/// them back in that order.
/// </summary>
internal class DictionaryHandler : CadDictionaryObject {
	
	protected override void WriteTrailingFields() {
		dictionary.CloningFlag = ReadShort();
		dictionary.HardOwnerFlag = ReadByteValue();
	}
	
	
	protected override void WriteSoftOwnerFields() {
		reader.WriteSmallInt(GetDictionary().CloningFlag);
		reader.WriteByte((byte)(GetDictionary().HardOwnerFlag));
	}
}
