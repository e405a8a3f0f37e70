/*
 * Pairs a named header with a byte buffer and patches fixed-size values into that buffer at given
 * offsets through one writer built over the same array. The header stores the name and the buffer
 * length.
 */
namespace ZenviNor
{
	internal class EntryWriter4
	{
		public VersionInfo2 Header;

		public byte[] Data;

		private BufferWriter writer;

		public EntryWriter4(string name, byte[] data)
		{
			Header = new VersionInfo2();
			Header.dyag = name;
			// Patch takes the buffer length in bytes; a null data array throws here, before any
			// field is set.
			Header.Patch = (uint)data.Length;
			Data = data;
			writer = new BufferWriter(data);
		}

		/// <summary>
		/// Each overload seeks to an absolute offset before writing, so calls need no particular
		/// order and a later call can overwrite an earlier one.
		/// </summary>
		protected void WriteRange(int position, int value)
		{
			writer.SetPosition(position);
			writer.Write(value);
		}

		protected void WriteRange(int position, uint value)
		{
			writer.SetPosition(position);
			writer.Write(value);
		}

		protected void WriteRange(int position, short value)
		{
			writer.SetPosition(position);
			writer.Write(value);
		}

		protected void WriteWideRange(int position, ushort value)
		{
			writer.SetPosition(position);
			writer.Write(value);
		}

		protected void WriteRange(int position, byte value)
		{
			writer.SetPosition(position);
			writer.Write(value);
		}
	}
}
