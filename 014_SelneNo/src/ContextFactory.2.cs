/// <summary>
/// Returns a new DictionaryVariableEntity on each GetPage call, as an IPageSource.
/// </summary>
[Label]
internal sealed class ContextFactory :  IPageSource
	{
		public ContextFactory()
		{
		}

		public CadEntity8 GetPage()
		{
			return new DictionaryVariableEntity();
		}
	}
