/*
 * Shared number formatting for scripts that write numbers digit by digit. Subclasses supply only
 * ten digit strings, a native-digit flag, a direction and a ReversesText flag. This class turns an
 * int into text by ASCII formatting, then optional digit swapping, then optional character
 * reversal.
 */
using System;
using System.Text;

namespace Aspose.OMR.Generation.WritingSystems
{
    public abstract class DigitReplacement : WritingSystem
    {
        internal abstract bool GetNativeDigits();

        internal abstract void SetNativeDigits(bool a);

        internal abstract string DigitZero();

        internal abstract string DigitOne();

        internal abstract string DigitTwo();

        internal abstract string DigitThree();

        internal abstract string DigitFour();

        internal abstract string DigitFive();

        internal abstract string DigitSix();

        internal abstract string DigitSeven();

        internal abstract string DigitEight();

        internal abstract string DigitNine();

        /// <summary>
        /// Picks a mark character from Direction(); any value other than the two handled ones
        /// throws.
        /// </summary>
        internal override string DirectionMark()
        {
            if (Direction() == Config.Enums.Directionality.LeftToRight)
                return '\u200f'.ToString();
            else if (Direction() == Config.Enums.Directionality.RightToLeft)
                return '\u200e'.ToString();
            throw new NotImplementedException("Undefined directionality.");
        }

        internal override string FormatNumber(int number, bool v = false)
        {
            string numberString = number.ToString();
            return ReplaceDigits(numberString, v);
        }

        /// <summary>
        /// Each Replace runs over the whole string, one digit at a time from zero to nine. Reversal
        /// needs both ReversesText and v. With native digits off, Arabic still turns "123" into
        /// "321", and a minus sign moves too, so -12 becomes "21-".
        /// </summary>
        internal override string ReplaceDigits(string strNumber, bool v = false)
        {
            if (GetNativeDigits())
            {
                strNumber = strNumber.Replace("0", DigitZero()).Replace("1", DigitOne()).Replace("2", DigitTwo()).Replace("3", DigitThree()).Replace("4", DigitFour()).Replace("5", DigitFive()).Replace("6", DigitSix()).Replace("7", DigitSeven()).Replace("8", DigitEight()).Replace("9", DigitNine());
            }
            if (ReversesText() && v) //reverse the string
            {
                strNumber = reverseString(strNumber);
            }
            return strNumber;
        }

        private string reverseString(string s)
        {
            StringBuilder builder = new StringBuilder();

            for (int i = s.Length - 1; i >= 0; i--)
                builder.Append(s[i]);

            return builder.ToString();
        }
    }
}
