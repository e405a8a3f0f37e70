namespace GalnoRas.Assembly
{
	/// <summary>
	/// Describes a data source (<see cref="System.Data.DataSet"/> or <see cref="System.Data.DataTable"/> object).
	/// </summary>
	public class DataSourceInfo
	{
		object dataSource;
		string name;

		/// <summary>
		/// Initializes a new <see cref="DataSourceInfo"/> object.
		/// </summary>
		/// <param name="dataSource">The <see cref="System.Data.DataSet"/> or <see cref="System.Data.DataTable"/> object to use as a data source.</param>
		public DataSourceInfo(object dataSource)
		{
			// The data source is not checked, so null is accepted.
			this.dataSource = dataSource;
		}

		/// <summary>
		/// Initializes a new <see cref="DataSourceInfo"/> object.
		/// </summary>
		/// <param name="dataSource">The <see cref="System.Data.DataSet"/> or <see cref="System.Data.DataTable"/> object to use as a data source.</param>
		/// <param name="name">The name of the associated document part (header, footer, or heading part).</param>
		public DataSourceInfo(object dataSource, string name)
			: this(dataSource)
		{
			this.name = name;
		}

		/// <summary>
		/// Returns null for a null array. Otherwise the result has the same length as the input and
		/// a null slot for each null entry, so index i lines up with GetNames.
		/// </summary>
		internal static object[] GetDataSources(DataSourceInfo[] dataSourceInfos)
		{
			if (dataSourceInfos == null)
				return null;
			object[] dataSources = new object[dataSourceInfos.Length];
			for (int i = 0; i < dataSources.Length; i++)
			{
				DataSourceInfo dataSourceInfo = dataSourceInfos[i];
				if (dataSourceInfo != null)
					dataSources[i] = dataSourceInfo.dataSource;
			}
			return dataSources;
		}

		/// <summary>
		/// Stays parallel to GetDataSources by index, with null slots for null entries.
		/// </summary>
		internal static string[] GetNames(DataSourceInfo[] dataSourceInfos)
		{
			if (dataSourceInfos == null)
				return null;
			string[] names = new string[dataSourceInfos.Length];
			for (int i = 0; i < names.Length; i++)
			{
				DataSourceInfo dataSourceInfo = dataSourceInfos[i];
				if (dataSourceInfo != null)
					names[i] = dataSourceInfo.name;
			}
			return names;
		}

		/// <summary>
		/// The <see cref="System.Data.DataSet"/> or <see cref="System.Data.DataTable"/> object to be used as a data source.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// The name of the associated document part (header, footer, or heading part).
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
