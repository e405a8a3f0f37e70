/*
 * Recognizes lines opened with the '>' character and marks the blocks it adopts with the Quote
 * kind. UCfiFM accepts a line only when the base check passes, base.x() is non-empty and base.B3()
 * is at most 3. UCfiFK hands each block to base.c, swapping blank lines for a new SCf. The three
 * other text overrides return empty strings.
 */
using System;

namespace ZenbeMex.Markdown
{
    internal sealed class QuoteBlockParser : XCf
    {
        public QuoteBlockParser()
        {
        }

        internal override bool UCfiFM(string line, int start)
        {
            if (!base.T(line, start))
            {
                return false;
            }
            if (base.x().Length == 0)
            {
                return false;
            }
            if (base.B3() > 3)
            {
                return false;
            }
            return true;
        }

        internal override bool UCfiFK(UCf block)
        {
            if (block.UCfiFP() == fCf.SetextHeading)
            {
                // A setext heading is cast to lCc and kept only if its U() list is non-empty, yet
                // true is returned either way, so empty ones are dropped.
                if (((lCc)block).U().Count > 0)
                {
                    base.c(block);
                }
                return true;
            }
            UCf child = block.UCfiFP() == fCf.BlankLine ? new SCf() : block;
            base.c(child).F(fCf.Quote);
            return true;
        }

        protected override string UCfiFf(string line, int start)
        {
            string marker = base.UCfiFf(line, start);
            if (marker.Length > 0)
            {
                // The bounds check below stops a read past the end when the marker closes the
                // line.
                int next = start + marker.Length;
                if (next < line.Length)
                {
                    char following = line[next];
                    if (char.IsWhiteSpace(following))
                    {
                        // Only a whitespace character right after the marker is joined to it.
                        marker = string.Format(YFP.O(-745843447), (object)marker, (object)following);
                    }
                }
            }
            return marker;
        }

        protected override string UCfiFa(string line, int start, int end)
        {
            return string.Empty;
        }

        protected override string UCfiFQ(string line, int start, int end)
        {
            return string.Empty;
        }

        protected override string UCfiFi(string line, int start)
        {
            return string.Empty;
        }

        protected override bool UCfiFw(char ch)
        {
            return ch == '>';
        }

        internal override fCf UCfiFP()
        {
            return fCf.Quote;
        }

        internal override ACc UCfiFE()
        {
            return ACc.Single;
        }

        protected override int UCfiFu3()
        {
            return 1;
        }
    }
}
