/*
 * Contract for number text in each script: formatting ints, swapping digits in strings, and
 * reporting direction, reversal and a direction mark.
 */
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    public abstract class WritingSystem
    {
        internal abstract string FormatNumber(int p, bool r);

        internal abstract string ReplaceDigits(string strInput, bool r);

        internal abstract Directionality Direction();

        internal abstract bool ReversesText();

        internal abstract string DirectionMark();
    }
}
