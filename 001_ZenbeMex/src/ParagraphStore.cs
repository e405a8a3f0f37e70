/*
 * Holds an IdSet of paragraphs and a dictionary mapping paragraphs to double weights, both created
 * empty. The setters are private, so callers get the same two instances every time and can only
 * change their contents.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ParagraphStore
{
	private IdSet<Paragraph> paragraphs;

	private Dictionary<Paragraph, double> paragraphWeights;

	internal ParagraphStore()
	{
		SetParagraphs(new IdSet<Paragraph>());
		SetParagraphWeights(new Dictionary<Paragraph, double>());
	}

	internal IdSet<Paragraph> Paragraphs2()
	{
		return paragraphs;
	}

	private void SetParagraphs(IdSet<Paragraph> value)
	{
		paragraphs = value;
	}

	internal Dictionary<Paragraph, double> ParagraphWeights2()
	{
		return paragraphWeights;
	}

	private void SetParagraphWeights(Dictionary<Paragraph, double> value)
	{
		paragraphWeights = value;
	}
}
