/*
 * Defines a token that never matches text at any position, absorbs any other token it is offered
 * by passing it to c and reporting success, and reports the fixed kinds ItalicInline and
 * TextBoxStart.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenbeMex.Rtf
{
    /// <summary>
    /// Token that marks the start of a text box.
    /// </summary>
    internal sealed class TextBoxStartToken : XCf
    {
        public TextBoxStartToken()
        {
        }

        internal override bool UCfiFM(string text, int position)
        {
            return false;
        }

        internal override bool UCfiFK(UCf other)
        {
            this.c(other);
            return true;
        }

        internal override fCf UCfiFP()
        {
            return fCf.ItalicInline;
        }

        internal override ACc UCfiFE()
        {
            return ACc.TextBoxStart;
        }

        internal override string UCfiFR()
        {
            // Places the base description between two copies of the same string.
            return string.Format(YFP.O(-745990417), YFP.O(-745829628), base.UCfiFR(), YFP.O(-745829628));
        }
    }
}
