/*
 * Bengali digit set for DigitReplacement. With the native-digit flag on, ReplaceDigits swaps each
 * ASCII digit for the string returned here; with it off, numbers keep ASCII digits.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    /// <summary>
    /// Bengali is left-to-right and reports ReversesText as false, so FormatNumber keeps
    /// its digits in order even when the caller passes v as true.
    /// </summary>
    public class Bengali : DigitReplacement
    {
        /// <summary>
        /// Defaults to false. SetNativeDigits can change it after construction, and the change
        /// applies to every later FormatNumber and ReplaceDigits call on this instance.
        /// </summary>
        private bool _useNativeNumbers = false;

        public Bengali(bool useNativeNumber = false)
        {
            this._useNativeNumbers = useNativeNumber;
        }

        internal override bool GetNativeDigits()
        {
            return _useNativeNumbers;
        }

        internal override void SetNativeDigits(bool a)
        {
            _useNativeNumbers = a;
        }

        internal override string DigitZero()
        {

            return "০";
        }

        /// <summary>
        /// One, four, five and six are resolved through StringResolver.Lookup with keys of their
        /// own; the other digits are literals.
        /// </summary>
        internal override string DigitOne()
        {

            return StringResolver.Lookup(-1098462892);
        }

        internal override string DigitTwo()
        {

            return "২";
        }

        internal override string DigitThree()
        {

            return "৩";
        }

        internal override string DigitFour()
        {

            return StringResolver.Lookup(-1098462807);
        }

        internal override string DigitFive()
        {

            return StringResolver.Lookup(-1098462800);
        }

        internal override string DigitSix()
        {

            return StringResolver.Lookup(-1098462789);
        }

        internal override string DigitNine()
        {

            return "৯";
        }

        internal override string DigitSeven()
        {

            return "৭";
        }

        internal override string DigitEight()
        {

            return "৮";
        }

        /// <summary>
        /// LeftToRight makes the inherited DirectionMark take its first branch.
        /// </summary>
        internal override Directionality  Direction()
        {
            return Directionality.LeftToRight;
        }

        internal override bool ReversesText()
        {
            return false;
        }
    }
}
