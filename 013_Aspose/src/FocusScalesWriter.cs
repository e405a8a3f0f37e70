using System.IO;


/// <summary>
/// Writes a record's values to a binary stream.
/// </summary>
sealed class FocusScalesWriter : ComponentSerializer
{
	public FocusScalesWriter() {
	}

	internal override void WriteRecord(RecordBase  record, System.IO.BinaryWriter  writer) {
		// A record that is not a DataRecord2 throws InvalidCastException. The values are written
		// in the order below.
		DataRecord2	tn = (DataRecord2) record;

		writer.Write(tn.ktb());
		writer.Write(tn.d());
		writer.Write(tn.v());
	}
}
