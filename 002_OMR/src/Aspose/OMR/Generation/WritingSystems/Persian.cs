/*
 * Persian digit set for DigitReplacement, used only while the native-digit flag is on. Direction
 * is right-to-left with ReversesText true, so FormatNumber reverses the characters when its second
 * argument is true.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    public class Persian : DigitReplacement
    {
        /// <summary>
        /// False by default; SetNativeDigits can switch it later on the same instance.
        /// </summary>
        private bool _useNativeNumbers = false;

        public Persian(bool useNativeNumber = false)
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

            return "۰";
        }

        /// <summary>
        /// One, four, five, six and seven come from StringResolver.Lookup. All these keys match
        /// Urdu's, and the key for one also matches Arabic's, while Arabic uses different keys for
        /// four to six.
        /// </summary>
        internal override string DigitOne()
        {

            return StringResolver.Lookup(-1098462926);
        }

        internal override string DigitTwo()
        {

            return "۲";
        }

        internal override string DigitThree()
        {

            return "۳";
        }

        internal override string DigitFour()
        {

            return StringResolver.Lookup(-1098461370);
        }

        internal override string DigitFive()
        {

            return StringResolver.Lookup(-1098461367);
        }

        internal override string DigitSix()
        {

            return StringResolver.Lookup(-1098461360);
        }

        internal override string DigitSeven()
        {

            return StringResolver.Lookup(-1098461349);
        }

        internal override string DigitNine()
        {

            return "۹";
        }

        internal override string DigitEight()
        {

            return "۸";
        }

        internal override Directionality  Direction()
        {
            return Directionality.RightToLeft;
        }

        internal override bool ReversesText()
        {
            return true;
        }
    }
}
