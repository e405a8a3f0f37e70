/*
 * Static helpers for numbers. One tests whether a number begins at a byte index, one normalises
 * decimal separators to the invariant one, and one parses text in the invariant culture after that
 * normalisation.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class NumberParser
{
   public NumberParser()
   { }

   public static bool IsNumericAt(byte[] data, int index)
   {
      // A byte of 45 counts only when a digit follows it. At the last index it yields false.
      if (data[index] == 45)
      {
         if (index + 1 <= data.Length - 1)
         {
            return IsDigitByte(data[index + 1]);
         }
      }
      else
      {
         return IsDigitByte(data[index]);
      }
      return false;
   }

   public static string NormalizeDecimal(string text)
   {
      return text
          .Replace(StringTable.GetString(1522932884), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator)
          .Replace(StringTable.GetString(1522929999), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
   }

   public static double ParseInvariant(string text)
   {
      double result = double.MinValue;
      // On unparsable text, TryParse writes 0 to result, and that value is returned.
      double.TryParse(NormalizeDecimal(text.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
      return result;
   }

   /// <summary>
   /// The byte is decoded as ASCII and accepted when double.TryParse, under the current culture,
   /// parses the one-character string.
   /// </summary>
   private static bool IsDigitByte(byte value)
   {
      string text = Encoding.ASCII.GetString(new byte[] { value });
      double parsed;
      return double.TryParse(text, out parsed);
   }
}
