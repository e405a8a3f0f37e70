/// <summary>
/// Reads a number written as radix#digits from the document reader, starting from the optional
/// prefix. Lex collects bytes until end of input, a pending or allowed id byte, or an excluded id
/// byte. It then converts the text with TryParseRadixNumber and, on success, pushes the value
/// before attaching the next source that the ending byte selects. Text that does not parse always
/// attaches a FlaggedPathItem with true.
/// </summary>
internal sealed class BaseNumberLexer
: TokenReaderBase2
{
   private readonly string prefix;
   internal BaseNumberLexer(DocumentReader3 reader, string prefix = null) : base(reader
   )
   {
      this.prefix = prefix;
   }

   [System.Runtime.CompilerServices.SpecialName]
   internal override bool IsComplete()
   {
      return false;
   }
   public
   override void Lex()
   {
      var text = new System.Text.
      StringBuilder(prefix);
      // Only the three stop cases return, so any other byte, '#' included, is added to the text.
      while (true)
      {
         int next = cgbt().ReadNextByte();
         if (next == -1)
         {
            if (TryParseRadixNumber(text.ToString()
            , out int number))
            {
               cgbt().
               PushItem(
               new CloneableWrapper(number));
               cgbt().AttachSource(new FlaggedPathItem(cgbt(), false));
               return;
            }

            cgbt().
            AttachSource(
            new FlaggedPathItem(cgbt(), true));
            return;
         }
         if (cgbt().IsPendingId(next)
         ||
         cgbt().IsAllowedId(next))
         {
            // The id byte that ends the number is not appended to the text.
            if (TryParseRadixNumber(text.ToString(), out int delimitedNumber)){
               cgbt().
               PushItem(new CloneableWrapper(delimitedNumber));
               cgbt().
               AttachSource(
               new FormulaTokenizer(cgbt(), -1));
               return;
            }
            cgbt().AttachSource(
            new FlaggedPathItem(cgbt(), true));
            return;
         }
         if (cgbt().IsExcludedId(next)
         )
         {
            if (TryParseRadixNumber(text.ToString(), out int namedNumber)){
               cgbt()
               .PushItem(new
               CloneableWrapper(namedNumber));
               // The ending byte was consumed here, so it is passed on as a one-character string.
               cgbt().AttachSource(new NamedReferenceLoader(cgbt(), ((char)next).ToString()));
               return
               ;
            }
            cgbt().AttachSource(
            new FlaggedPathItem(cgbt(), true));
            return;
         }
         text.Append
         ((char)next);
      }
   }
   private bool TryParseRadixNumber(string text, out
   int result)
   {
      result = 0;
      if (string.IsNullOrEmpty(text))
      {
         return false;
      }
      // Exactly one '#' is needed: "16" or "2#1#0" give other part counts and fail.
      var parts = text.Split(new char[] { '#' });
      if (parts.Length != 2)
      {
         return false
         ;
      }
      if (!
      int.TryParse(parts[0], out int radix))
      {
         return false;
      }
      if (radix < 2 || radix > 36)
      {
         return false;
      }
      if (string.IsNullOrEmpty(parts[1
      ]) || parts[1].Length == 0)
      {
         return false;
      }
      var digits = new int[parts[1].Length];
      int count
      = 0;
      string digitChars = ResourceStrings2.GetString(-923431408);
      foreach (char symbol
      in parts[1])
      {
         int digit = digitChars.
         IndexOf(symbol);
         if (digit == -1)
         {
            return
            false;
         }
         // Indices above 35 are moved down by 26, so later characters share the values of earlier
         // ones.
         if (digit > 35)
         {
            digit -= 26;
         }
         if (digit + 1 > radix)
         {
            return false
            ;
         }
         digits[count++] = digit;
      }
      // With digit values 1, 0, 1 and radix 2: (0+1)*2=2, then (2+0)*2=4, and the last digit gives
      // 4+1=5.
      for (int i = 0; i < digits.Length - 1; i++)
      {
         result = result
         + digits[i];
         result = result * radix;
      }
      result = result + digits[digits.Length - 1];
      return true;
   }
}
