/*
 * Arabic writing system for number text. It supplies ten native digit strings to DigitReplacement,
 * which swaps ASCII digits for them only while the native-digit flag is set. It reports
 * right-to-left direction with ReversesText true, so reversal happens when the caller asks for it.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    public class Arabic : DigitReplacement
    {
        /// <summary>
        /// Off by default, so output keeps ASCII digits unless the constructor or SetNativeDigits
        /// turns it on.
        /// </summary>
        private bool _useNativeNumbers = false;

        public Arabic(bool useNativeNumber = false)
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
        /// Digits one, four, five and six come from StringResolver.Lookup instead of literals. The
        /// key for one is the same as in Persian and Urdu.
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

            return StringResolver.Lookup(-1098462953);
        }

        internal override string DigitFive()
        {

            return StringResolver.Lookup(-1098462946);
        }

        internal override string DigitSix()
        {

            return StringResolver.Lookup(-1098462879);
        }

        internal override string DigitNine()
        {

            return "۹";
        }

        internal override string DigitSeven()
        {

            return "۷";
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
