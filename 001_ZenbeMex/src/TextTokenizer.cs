/*
 * Tokenizer of Text kind whose separator list starts with a single empty-string entry, and whose
 * Reset empties the list after the base reset.
 */
using System.Runtime.CompilerServices;

internal sealed class TextTokenizer : TokenizerBase
{
	public TextTokenizer(IPropertyMap d)
		: base(d)
	{
		Separators.AddRange(new string[] { string.Empty });
	}

	[SpecialName]
	protected override PropertyValue2 Kind()
	{
		return PropertyValue2.Text;
	}

	protected override void Reset()
	{
		base.Reset();
		// The empty-string separator added in the constructor is not restored, so after Reset the
		// list stays empty.
		Separators.Clear();
	}
}
