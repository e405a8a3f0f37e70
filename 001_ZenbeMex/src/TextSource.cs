/*
 * Enumerator constructor takes the owner's GetText result once, when it is created.
 */
using System.Collections;

internal sealed partial class TextSource
{
	private sealed partial class TextEnumerable : IEnumerable
	{
		internal sealed partial class TextEnumerator : IEnumerator
		{
			internal TextEnumerator(TextSource owner)
			{
				this.text = owner.GetText();
			}
		}
	}
}
