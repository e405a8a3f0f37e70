/*
 * Keeps six story slots, filled on demand, and works out which story a header or footer uses.
 * Lookups walk a document chain until some document's holder returns a story, and inherited
 * stories are copied into a new story attached to the header or footer.
 */
using System;

namespace ZenbeMex
{
    /// <summary>
    /// Holds header and footer stories by story type.
    /// </summary>
    internal sealed class HeaderFooterStories
    {
        /// <summary>
        /// Creates and caches a story only when the slot is empty, a source is given and creation
        /// is requested; otherwise it returns whatever the slot holds, possibly null.
        /// </summary>
        internal rUJ GetStory(lU5 textboxesSource, StoryType type, bool createIfMissing)
        {
            int index = GetIndex(type);

            rUJ res = m_stories[index];
            if ((res == null) && (textboxesSource != null) && createIfMissing)
            {
                res = new rUJ(textboxesSource, type);
                m_stories[index] = res;
            }

            return res;
        }

        /// <summary>
        /// Returns a copy of the story found for the header or footer in the document chain.
        /// </summary>
        internal static rUJ CopyInheritedStory(IUQ headerFooter, bool isHeader)
        {
            StoryType type = GetStoryType(headerFooter, isHeader);

            rUJ info = FindStory(headerFooter.IU5iFn(), type, true);
            if (info == null)
                return null;

            rUJ result = new rUJ(headerFooter.SUZiFt(), type);
            CUi.d(info, result);

            result.B(headerFooter);

            return result;
        }

        internal static rUJ FindStory(nUQ doc, StoryType type, bool createIfMissing)
        {
            rUJ retVal = null;
            for (; doc != null && retVal == null; doc = doc.X())
            {
                // A null source is passed here, so this walk never creates stories even when
                // createIfMissing is true.
                if (doc.a() != null)
                    retVal = doc.a().GetStory(null, type, createIfMissing);
            }

            return retVal;
        }

        private int GetIndex(StoryType type)
        {
            // A type equal to EvenPagesHeader maps to slot 0; any result outside 0 to 5 throws
            // instead of indexing past the array.
            int index = (int)type - (int)StoryType.EvenPagesHeader;
            if (0 > index || index >= m_stories.Length)
                throw (new ArgumentOutOfRangeException(YFP.O(-745698957)));

            return index;
        }

        internal static StoryType GetStoryType(IUQ headerFooter, bool isHeader)
        {
            // The first-page check runs before the even-pages check, so it wins when both hold.
            StoryType retVal = isHeader ? StoryType.PrimaryHeader : StoryType.PrimaryFooter;

            nUQ doc = headerFooter.IU5iFn();
            if (doc.F().D3() && (headerFooter == headerFooter.IU5iFn().T().h()))
            {
                retVal = isHeader ? StoryType.FirstPageHeader : StoryType.FirstPageFooter;
            }
            else if (((SUZ)doc).N().T3() && !headerFooter.V())
            {
                retVal = isHeader ? StoryType.EvenPagesHeader : StoryType.EvenPagesFooter;
            }

            return retVal;
        }

        private readonly rUJ[] m_stories = new rUJ[6];
    }
}
