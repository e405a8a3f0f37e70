/*
 * Renders a description as a pooled prefix string followed by the text that GetText returns.
 */
using System.Text;

internal sealed class DescriptionText : DescriptorBase2
{
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188346494));
		stringBuilder.Append(this.GetText());
		return stringBuilder.ToString();
	}
}
