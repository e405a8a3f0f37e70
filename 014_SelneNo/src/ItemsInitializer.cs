/// <summary>
/// Builds one ResourceReferenceResolver per item of cjtf.bffo() and stores it in cjth at the same
/// index. Any item that is not a GroupContainer stops the build with an ArgumentError.
/// </summary>
internal sealed class ItemsInitializer : BaseHandler
{
	protected override void __ndeb5c9479187ebe07eaa5c47()
	{
		GroupContainer group = null;
		cjth = new Binding[cjtf.bffo().Count];
		for (int i = 0; i < cjtf.bffo().Count; i++)
		{
			group = cjtf.bffo()[i] as GroupContainer;
			if (group == null)
			{
				throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
			}
			cjth[i] = new ResourceReferenceResolver(group);
		}
	}
}
