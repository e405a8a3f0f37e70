/*
 * Converts MarqueeDirection values to and from text. ToString and TryParse use the same
 * StringTable entry for Reverse and another shared entry for Forward, so a written value parses
 * back to the same member.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class MarqueeDirectionConverter : EnumConverterBase<MarqueeDirection>
{
    public override string ToString(MarqueeDirection value)
    {
        MarqueeDirection marqueeDirection = value;
        bool isReverse = marqueeDirection == MarqueeDirection.Reverse;
        string result;
        if (isReverse)
        {
            result = StringTable.GetString(1522927021);
        }
        else
        {
            // Any value other than Reverse or Forward, such as an out-of-range integer cast to the
            // enum, throws ArgumentException.
            bool isNotForward = marqueeDirection != MarqueeDirection.Forward;
            if (isNotForward)
            {
                throw new ArgumentException(StringTable.GetString(1522930929));
            }
            result = StringTable.GetString(1522940607);
        }
        return result;
    }

    public override bool TryParse(string text, out MarqueeDirection result)
    {
        // ToLower uses the current culture and throws NullReferenceException on null text.
        // TryParse never returns false: text it does not recognize raises ArgumentException.
        string lowered = text.ToLower();
        bool isNotReverse = !(lowered == StringTable.GetString(1522927021));
        if (isNotReverse)
        {
            bool isNotForward = lowered != StringTable.GetString(1522940607);
            if (isNotForward)
            {
                throw new ArgumentException(StringTable.GetString(1522928160));
            }
        }
        else
        {
            result = MarqueeDirection.Reverse;
            return true;
        }
        result = MarqueeDirection.Forward;
        return true;
    }
}
