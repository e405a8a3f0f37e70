/*
 * Plans book-fold printing: a splits the pages into booklets, whose size b forces to a multiple of
 * four or ChooseBookletSize picks, and emits two page pairs per folded sheet; d gives the sheet
 * size that holds two of the largest pages side by side.
 */
namespace ZenbeMex.Pages
{
    using ZenbeMex;
    using ZenbeMex.Settings;
    using System.Drawing;

    internal sealed class Wka
    {
        public Wka()
        {
        }

        internal static Xka[] a(int pageCount, int requestedBookletSize, MultiplePagesType type)
        {
            // Example: 10 pages with a requested size of 8 give bookletSize 8, bookletCount 2,
            // sheetCount 3 and sheetsPerBooklet 2.
            int bookletSize = Wka.b(requestedBookletSize, pageCount);
            int bookletCount = pageCount / bookletSize;
            if ((pageCount % bookletSize) > 0)
            {
                bookletCount++;
            }
            int remainder = pageCount % 4;
            int sheetCount = (pageCount / 4) + ((remainder > 0) ? 1 : 0);
            int sheetsPerBooklet = bookletSize / 4;
            int capacity = 2 * sheetCount;
            Xka[] pairs = new Xka[capacity];
            bool isForward = type != MultiplePagesType.BookFoldPrintingReverse;
            int index = 0;
            int sheetsLeft = sheetCount;
            for (int booklet = 0; booklet < bookletCount; booklet++)
            {
                int sheetsInBooklet = (sheetsLeft >= sheetsPerBooklet) ? sheetsPerBooklet : sheetsLeft;
                sheetsLeft -= sheetsInBooklet;
                int firstPage = booklet * bookletSize;
                // In the example booklet 1 spans pages 8 to 11, although only pages 0 to 9 exist,
                // so its single sheet still gets four page slots.
                int lastPage = (firstPage + (sheetsInBooklet * 4)) - 1;
                for (int sheet = 0; sheet < sheetsInBooklet; sheet++)
                {
                    int frontLow = firstPage + (sheet * 2);
                    int frontHigh = lastPage - (sheet * 2);
                    // Forward order in the example gives (7,0), (1,6), (5,2), (3,4) and then
                    // (11,8), (9,10), filling all six slots; reverse printing swaps each pair.
                    pairs[index++] = isForward ? new Xka(frontHigh, frontLow) : new Xka(frontLow, frontHigh);
                    int backLow = frontLow + 1;
                    int backHigh = frontHigh - 1;
                    pairs[index++] = isForward ? new Xka(backLow, backHigh) : new Xka(backHigh, backLow);
                }
            }
            return pairs;
        }

        internal static int b(int requestedSize, int pageCount)
        {
            // Zero or an oversized request yields one booklet holding every page, since 0x7ffffffc
            // is the largest multiple of four that fits in an int.
            if ((requestedSize == 0) || (requestedSize > 0x7ffffffc))
            {
                return 0x7ffffffc;
            }
            if (requestedSize < 0)
            {
                return ChooseBookletSize(pageCount);
            }
            int size = requestedSize;
            // Round up to a multiple of four, so a request of 10 becomes 12.
            if ((size % 4) != 0)
            {
                size += 4 - (size % 4);
            }
            return size;
        }

        private static int ChooseBookletSize(int pageCount)
        {
            int[] candidates = new int[] { 0x18, 0x1c, 0x20, 0x24, 40 };
            int bestRemainder = 0;
            int best = candidates[0];
            // The first candidate that divides the page count exactly wins; otherwise the one with
            // the largest remainder wins, the earliest on ties, so the last booklet is the
            // fullest. For 50 pages the remainders 2, 22, 18, 14 and 10 pick 28.
            foreach (int candidate in candidates)
            {
                int rest = pageCount % candidate;
                if (rest == 0)
                {
                    best = candidate;
                    break;
                }
                if (rest > bestRemainder)
                {
                    bestRemainder = rest;
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>
        /// Uses the largest width and the largest height over all sections, which may come from
        /// different sections, then doubles the width unless the page is wider than tall: 8.5 by 11
        /// becomes 17 by 11, and no sections gives 0 by 0.
        /// </summary>
        internal static SizeF d(Document document)
        {
            float width = 0f;
            float height = 0f;
            foreach (Section section in document.Sections)
            {
                SizeF pageSize = section.PageSetup.z();
                if (width < pageSize.Width)
                {
                    width = pageSize.Width;
                }
                if (height < pageSize.Height)
                {
                    height = pageSize.Height;
                }
            }
            if (width <= height)
            {
                return new SizeF(width * 2f, height);
            }
            return new SizeF(width, 2f * height);
        }
    }
}
