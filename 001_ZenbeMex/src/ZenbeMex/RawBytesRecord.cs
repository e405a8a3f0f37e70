/*
 * Keeps a record's payload as an uninterpreted byte array, read whole and written back unchanged.
 */
namespace ZenbeMex
{
	internal sealed class RawBytesRecord : wza
	{
		internal RawBytesRecord(int recordType, int length) : base(recordType, length)
		{
		}

		internal RawBytesRecord(int recordType, byte[] data) : base(recordType, data.Length)
		{
			this.data = data;
		}

		internal override void wza1RIc(System.IO.BinaryReader reader)
		{
			// At end of stream ReadBytes returns fewer bytes than requested rather than throwing.
			this.data = reader.ReadBytes(base.b());
		}

		internal override void wza1RId(System.IO.BinaryWriter writer)
		{
			writer.Write(this.data);
		}

		internal byte[] GetData()
		{
			return this.data;
		}

		private byte[] data;
	}
}
