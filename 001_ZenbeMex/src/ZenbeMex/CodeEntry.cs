/*
 * Builds entries from text whose ten characters starting at index 8 parse to a code; the name is a
 * looked-up prefix followed by those digits.
 */
namespace ZenbeMex
{
    internal sealed class CodeEntry : DelimitedElement
    {
        private CodeEntry(string text, string name, int code) : base(code, text, name, code) { }

        internal static CodeEntry CreateFromText(string text)
    {
      // Text shorter than 18 characters makes Substring throw; a parse result of int.MinValue
      // makes the factory return null.
      string digits = text.Substring(8, 10);
      int num = NumberFormatter3.dxhc(digits);
      return num == int.MinValue ? (CodeEntry) null : new CodeEntry(text, StringTable2.Lookup(-2076929819) + digits, num);
    }

        [System.Runtime.CompilerServices.SpecialName]
    internal override int ComputeLength() => 0;
  }
}
