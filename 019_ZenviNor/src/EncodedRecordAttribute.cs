/// <summary>
/// Holds encoded bytes together with a width and height that are 300 each until set. The setters
/// accept any short value without checks, and the kind is passed to the base record.
/// </summary>
internal sealed class EncodedRecordAttribute : EntityRecord4
	{
		private byte[] data;
		private short width = 300;
		private short height = 300;
		public EncodedRecordAttribute(GammaKind kind)
			: base(kind)
		{
		}
		public short GetWidth()
		{
			return width;
		}
		public void SetWidth(short value)
		{
			width = value;
		}
		public short GetHeight()
		{
			return height;
		}
		public void SetHeight(short value)
		{
			height = value;
		}
		public byte[] GetData()
		{
			return data;
		}
		public void SetData(byte[] value)
		{
			data = value;
		}
	}
