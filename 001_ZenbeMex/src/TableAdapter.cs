using System;
using System.Data;

/// <summary>
/// Provides member access for DataSet data sources. This class cannot be inherited.
/// </summary>
internal sealed class TableAdapter : ForwardingWrapper2, ISerializationMapper
{
	/// <summary>
	/// Initializes a TableAdapter instance.
	/// </summary>
	private TableAdapter()
		: base(AccessorCache.SwapCache(typeof(DataSet)))
	{
	}

	/// <summary>
	/// An instance of the <see cref="TableAdapter" /> class that is reusable.
	/// </summary>
	internal static readonly TableAdapter Instance = new TableAdapter();

	/// <summary>
	/// Resolves a table of a DataSet by name.
	/// </summary>
	/// <param name="dataSource">The data source to resolve.</param>
	/// <param name="name">The name of the table.</param>
	/// <returns>A member invoker.</returns>
	internal override MemberInvoker InvokeNamed(object dataSource, string name)
	{
		// A name that is not a table falls back to normal member lookup on the DataSet.
		DataTable dataTable = ((DataSet)dataSource).Tables[name];

		if (dataTable == null)
			return base.InvokeNamed(dataSource, name);

		// The table itself is the target, and DataRowCollection is declared as the member type for
		// templates.
		return new MemberInvoker(this, dataTable, MemberKind2.DataTable, dataTable, typeof(DataRowCollection));
	}

	/// <summary>
	/// Retrieves a value from a resolved object.
	/// </summary>
	/// <param name="invoker">The member invoker.</param>
	/// <param name="dataSource">The original data source.</param>
	/// <param name="scopedDataSource">The scoped data source.</param>
	/// <returns>The rows of the table or the base result.</returns>
	internal override object InvokeOnTarget(MemberInvoker invoker, object dataSource, object scopedDataSource)
	{
		// The scoped source is expected to be the resolved DataTable here, and its rows are handed
		// to the template.
		if (invoker.GetSite() != MemberKind2.DataTable)
			return base.InvokeOnTarget(invoker, dataSource, scopedDataSource);

		return ((DataTable)dataSource).Rows;
	}

	/// <summary>
	/// Returns a value indicating whether the type provided can be used with this adapter.
	/// </summary>
	/// <param name="type">The data type.</param>
	/// <returns>True if the data type is supported.</returns>
	public override bool CanMap(Type type)
	{
		// Accepts DataSet and every type derived from it.
		return typeof(DataSet).IsAssignableFrom(type);
	}

	/// <summary>
	/// DataSets are stored and restored unchanged in both directions.
	/// </summary>
	object ISerializationMapper.ToStorage(object value)
	{
		return value;
	}

	object ISerializationMapper.FromStorage(object value)
	{
		return value;
	}
}
