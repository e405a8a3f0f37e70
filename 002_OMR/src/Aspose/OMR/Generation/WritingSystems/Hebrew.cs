/*
 * Hebrew writes numbers as letter values rather than digits, so it derives from WritingSystem
 * directly. It builds each number by greedy subtraction over a table of letter components, largest
 * value first. FormatNumber is the only way to get number text here, because ReplaceDigits throws.
 * Direction is right-to-left with ReversesText true, yet FormatNumber ignores its flag argument,
 * so the letters come back in the order they were built.
 */
using Aspose.OMR.Exceptions;
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    public class Hebrew : WritingSystem
    {
        /// <summary>
        /// Stored and exposed through GetNativeDigits and SetNativeDigits, which are plain methods
        /// here rather than overrides; FormatNumber does not read it.
        /// </summary>
        private bool _useNativeNumbers = false;

        public Hebrew(bool useNativeNumber = false)
        {
            this._useNativeNumbers = useNativeNumber;
        }

        internal  bool GetNativeDigits()
        {
            return _useNativeNumbers;
        }

        internal  void SetNativeDigits(bool a)
        {
            _useNativeNumbers = a;
        }

        private  string _One()
        {

            return "א";
        }

        private  string _Two()
        {

            return "ב";
        }

        private  string _Three()
        {

            return "ג";
        }

        private  string _Four()
        {

            return "ד";
        }

        private  string _Five()
        {

            return "ה";
        }

        private  string _Six()
        {

            return "ו";
        }

        private  string _Seven()
        {

            return "ז";
        }

        private  string _Eight()
        {

            return "ח";
        }

        private  string _Nine()
        {

            return "ט";
        }

        private  string _Ten()
        {

            return "י";
        }

        private  string _Twenty()
        {

            return "כ";
        }

        private  string _Thirty()
        {

            return "ל";
        }

        private  string _Forty()
        {

            return "מ";
        }

        private  string _Fifty()
        {

            return "נ";
        }

        private  string _Sixty()
        {

            return "ס";
        }

        private  string _Seventy()
        {

            return "ע";
        }

        private  string _Eighty()
        {

            return "פ";
        }

        private  string _Ninety()
        {

            return "צ";
        }

        private  string _Hundred()
        {

            return "ק";
        }

        private  string _DoubleHundred()
        {

            return "ר";

        }

        private  string _TripleHundred()
        {

            return "ש";
        }

        private  string _Quad()
        {

            return "ת";
        }

        /// <summary>
        /// Appended to the thousands entries, so 1000 to 9000 reuse the unit letters followed by
        /// this mark.
        /// </summary>
        private  string _Punctuation()
        {

            return @"'";
        }

        internal override Directionality Direction()
        {
            return Directionality.RightToLeft;
        }

        internal override bool ReversesText()
        {
            return true;
        }

        /// <summary>
        /// Same selection as DigitReplacement.DirectionMark, repeated because Hebrew does not
        /// inherit from that class.
        /// </summary>
        internal override string DirectionMark()
        {
            if (Direction() == Directionality.LeftToRight)
                return '\u200f'.ToString();
            else if (Direction() == Directionality.RightToLeft)
                return '\u200e'.ToString();
            throw new NotImplementedException("Undefined directionality.");
        }

        /// <summary>
        /// Builds a new dictionary on every call. Entries are added from 9000 down to 1, and
        /// FormatNumber walks them in that order. There are no 500 to 900 entries, so those
        /// hundreds are formed by repeating 400 and adding the rest.
        /// </summary>
        private Dictionary<int, string> componentsMap()
        {
            var dictionary = new Dictionary<int, string>();

            dictionary.Add(9000, _Nine() + _Punctuation());
            dictionary.Add(8000, _Eight() + _Punctuation());
            dictionary.Add(7000, _Seven() + _Punctuation());
            dictionary.Add(6000, _Six() + _Punctuation());
            dictionary.Add(5000, _Five() + _Punctuation());
            dictionary.Add(4000, _Four() + _Punctuation());
            dictionary.Add(3000, _Three() + _Punctuation());
            dictionary.Add(2000, _Two() + _Punctuation());
            dictionary.Add(1000, _One() + _Punctuation());

            dictionary.Add(400, _Quad());
            dictionary.Add(300, _TripleHundred());
            dictionary.Add(200, _DoubleHundred());
            dictionary.Add(100, _Hundred());

            dictionary.Add(90, _Ninety());
            dictionary.Add(80, _Eighty());
            dictionary.Add(70, _Seventy());
            dictionary.Add(60, _Sixty());
            dictionary.Add(50, _Fifty());
            dictionary.Add(40, _Forty());
            dictionary.Add(30, _Thirty());
            dictionary.Add(20, _Twenty());
            dictionary.Add(10, _Ten());

            dictionary.Add(9, _Nine());
            dictionary.Add(8, _Eight());
            dictionary.Add(7, _Seven());
            dictionary.Add(6, _Six());
            dictionary.Add(5, _Five());
            dictionary.Add(4, _Four());
            dictionary.Add(3, _Three());
            dictionary.Add(2, _Two());
            dictionary.Add(1, _One());

            return dictionary;
        }

        internal override string FormatNumber(int number, bool v = false)
        {

            // The sign is dropped, so -5 and 5 give the same letters. For int.MinValue, Math.Abs
            // throws OverflowException.
            number = Math.Abs(number);

            var builder = new StringBuilder();

            var dictionary = componentsMap();

            foreach (var kVp in dictionary)
            {
                // Repeats a component while the remainder still covers it. For example, 800 gives
                // Quad twice, and 20000 gives Nine with the mark twice, then Two with the mark.
                for (; number >= kVp.Key && number % kVp.Key >= 0; number -= kVp.Key)
                {
                    builder.Append(kVp.Value);
                }

                // Zero never enters any inner loop and stops here at once, so FormatNumber(0)
                // returns an empty string.
                if (number == 0) 
                    break;
            }

            if (number != 0)      
                throw new InvalidConfigurationException("Unable to create the number component for Hebrew");

            // These rewrites apply to the whole built string. 15 is built as Ten then Five and
            // becomes Nine then Six, and 16 becomes Nine then Seven, also inside larger values
            // such as 115.
            builder.Replace(_Ten() + _Five(), _Nine() + _Six());
            builder.Replace(_Ten() + _Six(), _Nine() + _Seven());

            return builder.ToString();
        }

        /// <summary>
        /// Callers must use FormatNumber for Hebrew; digit-by-digit substitution is not offered.
        /// </summary>
        internal override string ReplaceDigits(string number, bool reverse = false)
        {
            throw new NotSupportedException();
        }
    }
}
