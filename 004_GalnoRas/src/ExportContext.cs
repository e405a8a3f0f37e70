	/// <summary>
	/// Mutable holder for an export's options, size and name; options start as a new
	/// ExportOptions5, size as 0 and name as null until set.
	/// </summary>
	internal sealed class ExportContext
	{
		private ExportOptions5 options;

		private long size;

		private string name;

		public ExportContext()
		{
			this.options = new ExportOptions5();
		}

		public ExportOptions5 Options()
		{
			return this.options;
		}

		public void SetOptions(ExportOptions5 value)
		{
			this.options = value;
		}

		public long Size()
		{
			return this.size;
		}

		public void SetSize(long value)
		{
			this.size = value;
		}

		public string Name()
		{
			return this.name;
		}

		public void SetName(string value)
		{
			this.name = value;
		}
	}
