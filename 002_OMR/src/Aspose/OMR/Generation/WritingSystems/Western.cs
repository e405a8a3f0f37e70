/*
 * Western keeps numbers in ASCII digits: FormatNumber is int.ToString, ReplaceDigits returns its
 * input, and the reverse flags are ignored.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.WritingSystems
{
    public class Western : WritingSystem
    {
        internal override Directionality Direction()
        {
            return Directionality.LeftToRight;
        }

        internal override bool ReversesText()
        {
            return false;
        }

        /// <summary>
        /// Returns an empty string, unlike the other scripts, which return a mark character.
        /// </summary>
        internal override string DirectionMark()
        {
            return string.Empty;
        }

        internal override string FormatNumber(int number, bool reverse = false)
        {
            return number.ToString();
        }

        internal override string ReplaceDigits(string strInput, bool reverse = false)
        {
            return strInput;
        }
    }
}
