/// <summary>
/// Builder provider whose GetBuilder returns a new PathSection on every call.
/// </summary>
[TagAttribute]internal sealed class EqqFactory : IBuilderProvider
	{
		public EntityWithChildren GetBuilder()
		{
			return new PathSection();
		}
	}
