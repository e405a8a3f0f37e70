/*
 * Enumerator constructor stores the owner's GetParagraphs result, read once when the enumerator is
 * created.
 */
using System.Collections;

internal sealed partial class ParagraphSource
{
	private sealed partial class ParagraphEnumerable : IEnumerable
	{
		internal sealed partial class ParagraphEnumerator : IEnumerator
		{
			internal ParagraphEnumerator(ParagraphSource owner)
			{
				this.paragraphs = owner.GetParagraphs();
			}
		}
	}
}
