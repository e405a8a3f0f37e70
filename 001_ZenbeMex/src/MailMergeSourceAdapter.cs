/// <summary>
/// Presents an IMailMergeDataSource through IOptionSet and IActivatable. Table name, lookup by
/// name, advancing and child sources map onto the source, while the index-based members and
/// Activate throw NotSupportedException.
/// </summary>
internal sealed class MailMergeSourceAdapter : IOptionSet, IActivatable
{
	private readonly ZenbeMex.MailMerging.IMailMergeDataSource dataSource;

	string IOptionSet.TableName => this.dataSource.TableName;

	bool IOptionSet.IsSingleValue => false;

	private MailMergeSourceAdapter(ZenbeMex.MailMerging.IMailMergeDataSource dataSource)
	{
		this.dataSource = dataSource;
	}

	internal static IOptionSet Wrap(ZenbeMex.MailMerging.IMailMergeDataSource dataSource)
	{
		if (dataSource != null)
		{
			return new MailMergeSourceAdapter(dataSource);
		}
		return null;
	}

	bool IActivatable.IsReady()
	{
		return false;
	}

	int IOptionSet.duxu()
	{
		throw new System.NotSupportedException();
	}

	void IActivatable.Activate()
	{
		throw new System.NotSupportedException();
	}

	/// <summary>
	/// Each call advances the source with MoveNext, so this is not a read-only check.
	/// </summary>
	bool IActivatable.IsBusy()
	{
		return this.dataSource.MoveNext();
	}

	int IOptionSet.IndexOf(string name)
	{
		throw new System.NotSupportedException();
	}

	bool IOptionSet.TryGetValue(int index, out object value)
	{
		throw new System.NotSupportedException();
	}

	bool IOptionSet.TryGetByName(string name, out object value)
	{
		return this.dataSource.GetValue(name, out value);
	}

	/// <summary>
	/// option is ignored; a missing child source gives null, because Wrap returns null for a null
	/// source.
	/// </summary>
	IOptionSet IOptionSet.WithOption(string name, bool option)
	{
		return MailMergeSourceAdapter.Wrap(this.dataSource.GetChildDataSource(name));
	}
}
