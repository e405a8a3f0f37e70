/*
 * Builds one WordProcessingSection wrapper per native section, in the native order.
 * FindWordProcessingSection maps a native section back to its wrapper by comparing with ==, and
 * returns null when no wrapper matches.
 */
using ZenbeMex;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    public class WordProcessingSectionCollection :
        ReadOnlyListBase<WordProcessingSection>
    {
        internal WordProcessingSectionCollection(WordProcessingContent content, SectionCollection sections, IWatermarkApplier applier)
        {
            for (int i = 0; i < sections.Count; ++i)
            {
                this.GetItems().Add(new WordProcessingSection(content, applier, sections[i]));
            }
        }

        internal WordProcessingSection FindWordProcessingSection(Section section)
        {
            foreach (var part in this.GetItems())
            {
                if (part.GetNativeSection() == section)
                {
                    return part;
                }
            }

            return null;
        }
    }
}
