/// <summary>
/// Creates three objects in the constructor and keeps them for its lifetime, since the setters are
/// private: a LetterCodeGenerator, a StringTable4 and a ContainerNode2 named by a resource string.
/// BuildToken passes the table and node to TextBuilder.BuildClause and returns the resulting text.
/// </summary>
internal sealed class ReportBuilder2
{
	private LetterCodeGenerator options;

	private StringTable4 cache;

	private ContainerNode2 encoder;

	public ReportBuilder2()
	{
		SetOptions(new LetterCodeGenerator());
		SetCache(new StringTable4());
		SetEncoder(new ContainerNode2(ResourceStrings2.GetString(-923678360)));
	}

	public LetterCodeGenerator GetOptions()
	{
		return options;
	}

	private void SetOptions(LetterCodeGenerator value)
	{
		options = value;
	}

	public StringTable4 GetCache()
	{
		return cache;
	}

	private void SetCache(StringTable4 value)
	{
		cache = value;
	}

	public ContainerNode2 GetEncoder()
	{
		return encoder;
	}

	private void SetEncoder(ContainerNode2 value)
	{
		encoder = value;
	}

	public string BuildToken()
	{
		StringTable4 table = GetCache();
		ContainerNode2 node = GetEncoder();
		return TextBuilder.BuildClause(table, node);
	}
}
