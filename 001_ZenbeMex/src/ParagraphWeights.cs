/*
 * Pairs a UniqueSet of paragraphs with a paragraph-to-weight Dictionary, both created empty. The
 * getters return the live collections, so callers fill and read them directly; nothing here keeps
 * the set and the dictionary's keys in step.
 */
using ZenbeMex;
using System.Collections.Generic;

/// <summary>
/// Holds a set of paragraphs and a weight per paragraph.
/// </summary>
internal sealed class ParagraphWeights
{
    internal ParagraphWeights()
    {
        SetParagraphs(new UniqueSet<Paragraph>());
        SetWeights(new Dictionary<Paragraph, double>());
    }

    internal UniqueSet<Paragraph> GetParagraphs()
    {
        return this.mParagraphs;
    }

    private void SetParagraphs(UniqueSet<Paragraph> value)
    {
        this.mParagraphs = value;
    }

    internal Dictionary<Paragraph, double> GetWeights()
    {
        return mWeights;
    }

    private void SetWeights(Dictionary<Paragraph, double> value)
    {
        mWeights = value;
    }

    private UniqueSet<Paragraph> mParagraphs;
    private Dictionary<Paragraph, double> mWeights;
}
