/*
 * Returns a new CmxAttributeSet from each GetTransformer call.
 */
#pragma warning disable

[TagAttribute]
sealed class AlternateProductProvider : IHasTransformer
	{
	public StyledElement GetTransformer()
		{
		return new CmxAttributeSet();
		}
	}
