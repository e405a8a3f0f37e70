/*
 * Supplies the tables and hooks a NumberWordsBase subclass needs to spell numbers: ones, tens,
 * hundreds, ordinal and thousand entries, plus connector and separator strings. AppendCardinal
 * splits a value into tens and units and joins table entries, while AppendOrdinal picks one entry
 * from a short or long table by index.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class NumeralSpeller
    : NumberWordsBase
{

  public NumeralSpeller()
    : base()
  {
  }

  /// <summary>
  /// Nineteen entries, indexes 0 to 18.
  /// </summary>
  private static readonly string[] OnesWords =
  {
      "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
      "10", "11", "12", "13", "14", "15", "16", "17", "18"
  };

  private static readonly string[] OrdinalOnesWords =
  {
    "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
    "10", "11", "12", "13", "14", "15", "16", "17", "18"
  };

  private static readonly string[] HundredsWords = { "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC" };
  private static readonly string[] CompactTensWords = { "21", "22", "23", "24", "25", "26", "27", "28", "29" };
  private static readonly string[] OrdinalTensWords = { "20", "30", "40", "50", "60", "70", "80", "90" };
  private static readonly string[] ShortOrdinalWords = { "0", "1", "2", "3", "4", "5", "6", "7", "8" };
  private static readonly string[] OrdinalWords = { "00", "01", "02", "03", "04", "05", "06", "07", "08" };
  private static readonly string[] ThousandWords = { "1st", "2nd", "3rd" };

  internal override void AppendOrdinal(StringBuilder builder, int index, bool useShortForm, bool flag2, bool flag3, bool flag4, bool flag5, List<int> parts, int position)
  {
    // index is one-based, so index 1 reads element 0; both tables have nine entries, so only 1 to
    // 9 are valid.
    this.AppendWord(builder, useShortForm ? ShortOrdinalWords[index - 1] : OrdinalWords[index - 1], true);
  }

  protected override bool CanAppend(int num)
  {
    // This speller accepts every number.
    return true;
  }

  protected override string LanguageName
  {
    get { return "Nt6_"; }
  }

  internal override bool UsesSpaceSeparator
  {
    get { return false; }
  }

  internal override void AppendCardinal(StringBuilder builder, int num, int arg, bool compact, bool flag2, bool flag3, bool flag4, List<int> parts, int position)
  {
    if (num < 20)
    {
      // Zero appends nothing in this method.
      if (num > 0)
        this.AppendWord(builder, this.GetUnitWord(num, compact), true);
    }
    else if (num > 20 && num < 30)
    {
      int units = num - 20;

      // For 23 in compact mode, units is 3 and CompactTensWords[2] is appended; otherwise the tens
      // word for 2, the tens connector and the unit word are joined.
      if (compact)
        this.AppendWord(builder, CompactTensWords[units - 1], true);
      else
        this.AppendWord(builder, GetTensWord(2, false) + GetTensConnector + this.GetUnitWord(units, false), true);
    }
    else
    {
      // General case: 47 gives tens 4 and units 7, joined by the plain connector in compact mode
      // or by the tens connector otherwise; 40 gives the tens word alone.
      int tens = num / 10;
      num -= 10 * tens;

      if (num == 0)
        this.AppendWord(builder, GetTensWord(tens, compact), true);
      else
        this.AppendWord(builder, GetTensWord(tens, compact) + (compact ? GetConnector : GetTensConnector) + this.GetUnitWord(num, compact), true);
    }
  }

  protected override string GetConnector
  {
    get { return "NvpfD"; }
  }

  internal override string GetSeparator
  {
    get { return "bQjp's"; }
  }

  internal override string GetZeroWord(bool upperCase)
  {
    return "y77k";
  }

  protected override string[] GetOnesWords
  {
    get { return OnesWords; }
  }

  protected override string[] GetHundredsWords
  {
    get { return HundredsWords; }
  }

  internal override string GetThousandWord(int index, bool flag, int arg, List<int> parts)
  {
    // index is one-based into a three-entry table, so only 1 to 3 are valid.
    return ThousandWords[index - 1];
  }

  protected override string[] GetOrdinalOnesWords
  {
    get { return OrdinalOnesWords; }
  }

  protected override string[] GetOrdinalTensWords
  {
    get { return OrdinalTensWords; }
  }
}
