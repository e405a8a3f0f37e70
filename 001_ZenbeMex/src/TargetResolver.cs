/// <summary>
/// Resolves the node list against the theme color map on first use, caches the result, and hands
/// out three parts of it.
/// </summary>
internal sealed class TargetResolver
{
	private ResolvedTarget resolvedTarget;

	private readonly NodeList nodeList;

	private readonly IThemeColorMap themeColorMap;

	internal TargetResolver(NodeList nodeList, IThemeColorMap themeColorMap)
	{
		this.nodeList = nodeList;
		this.themeColorMap = themeColorMap;
	}

	private ResolvedTarget GetResolvedTarget()
	{
		// The result is cached once it is non-null. A null nodeList or a null result makes every
		// getter return null, and a null result is retried on the next call.
		if (resolvedTarget == null && nodeList != null)
		{
			resolvedTarget = nodeList.Resolve(themeColorMap);
		}
		return resolvedTarget;
	}

	public FirstResult GetFirstResult()
	{
		if (GetResolvedTarget() != null)
		{
			return GetResolvedTarget().GetFirst();
		}
		return null;
	}

	public SecondResult GetSecondResult()
	{
		if (GetResolvedTarget() != null)
		{
			return GetResolvedTarget().GetSecond();
		}
		return null;
	}

	public ItemCollection3 GetThirdResult()
	{
		if (GetResolvedTarget() != null)
		{
			return GetResolvedTarget().GetThird();
		}
		return null;
	}
}
