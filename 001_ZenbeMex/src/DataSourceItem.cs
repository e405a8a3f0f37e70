/// <summary>
/// Passes either a UCt source or a byte array straight to the ACt base; both static factories only
/// call the matching constructor.
/// </summary>
internal sealed class DataSourceItem : ACt
	{
		protected internal DataSourceItem(UCt source)
			: base(source)
		{
		}

		protected internal DataSourceItem(byte[] data)
			: base(data)
		{
		}

		public	static DataSourceItem FromSource(UCt source)
		{
			return new DataSourceItem(source);
		}

		public static DataSourceItem FromBytes(byte[] data)
		{
			return new DataSourceItem(data);
		}
	}
