/// <summary>
/// Holds descriptive fields of an embedded file as settable properties, and only Header does more
/// than store its value.
/// </summary>
internal class EmbeddedFileInfo
{
	public EmbeddedFileInfo()
	{
	}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}
		public string Storage
		{
			get
			{
				return storage;
			}
			set
			{
				storage = value;
			}
		}
		public string Extension
		{
			get
			{
				return extension;
			}
			set
			{
				extension = value;
			}
		}
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		public byte[] Header
		{
			get
			{
				return header;
			}
			set
			{
				// A value longer than 10 bytes is cut to its first 10 in a new array; a null or
				// shorter array is kept as the same reference, so later changes to the caller's
				// array show through.
				byte[] array = new byte[10];
				if (value != null && value.Length > 10)
				{
                    System.Array.ConstrainedCopy(value, 0, array, 0, 10);
					header = array;
					return;
				}
				header = value;
			}
		}
		public long Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}
		
		private byte[] header;
		private string name;
		private string path;
		private string storage;
		private string extension;
		private string type;
		private long size;
}
