/*
 * Checks whether a short code lies in the inclusive range 1 to 4.
 */
namespace ZenbeMex
{
    internal abstract class CodeRange
    {
        protected CodeRange()
        {
        }
        public static bool IsValid(short code)
        {
            return code >= 1 && code <= 4;
        }
    }
}
