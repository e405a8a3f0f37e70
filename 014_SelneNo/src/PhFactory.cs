/// <summary>
/// Builder provider whose GetBuilder returns a new DictionaryObject on every call.
/// </summary>
[TagAttribute]internal sealed class PhFactory : IBuilderProvider
	{
		public EntityWithChildren GetBuilder()
		{
			return new DictionaryObject();
		}
	}
