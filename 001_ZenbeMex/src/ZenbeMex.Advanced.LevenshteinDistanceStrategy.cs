/*
 * Compares two strings by tokens. Each string is split by the tokenizer, and the shared multiset
 * records common and differing tokens. The distance is the summed count mismatch over the tokens
 * that GetCommon returns. GetNormalizedDistance turns that into a ratio using the counts left by
 * the latest comparison, so it relies on GetDistance running first on the same instance.
 */
using System.Collections.ObjectModel;

internal sealed class TokenBasedDistance : ComparerBase
{
  private readonly double weight;
  private readonly IOptionSource tokenizer;
  private readonly Multiset<string> tokens;

  public TokenBasedDistance()
    : this(new WordTokenizer())
  {
  }

  public TokenBasedDistance(IOptionSource tokenizer)
  {
    this.weight = 0.0001340000017080456;
    this.tokenizer = tokenizer;
    this.tokens = new Multiset<string>();
  }

  private double CountDifferences(
    Collection<string> firstToken,
    Collection<string> secondTokens)
  {
    // E.g. tokens a,a,b against a,b,b, with both a and b common, give |2-1| + |1-2| = 2.
    Collection<string> collection = this.tokens.GetCommon(firstToken, secondTokens);
    int num1 = 0;
    foreach (string str in collection)
    {
      int num2 = 0;
      for (int index = 0; index < firstToken.Count; ++index)
      {
        if (firstToken[index].Equals(str))
          ++num2;
      }
      int num3 = 0;
      for (int index = 0; index < secondTokens.Count; ++index)
      {
        if (secondTokens[index].Equals(str))
          ++num3;
      }
      if (num2 > num3)
        num1 += num2 - num3;
      else
        num1 += num3 - num2;
    }
    return (double) num1;
  }

  public override double GetNormalizedDistance(string lineSerif, string firstPage)
  {
    if (lineSerif == null || firstPage == null)
      return 0.0;
    double num1 = this.GetDistance(lineSerif, firstPage);
    // The counts come from the Compare call inside GetDistance; e.g. a total of 4 and a distance
    // of 1 give (4-1)/4 = 0.75, and a zero total gives 0.
    int num2 = this.tokens.GetCommonCount() + this.tokens.GetDifferenceCount();
    return num2 == 0 ? 0.0 : (num2 - num1) / (double) num2;
  }

  public override double GetMaximumDistance(string lineSerif, string firstPage)
  {
    if (lineSerif == null || firstPage == null)
      return 0.0;
    double length1 = (double) lineSerif.Length;
    double length2 = (double) firstPage.Length;
    // E.g. lengths 100 and 200 give 20000 times the weight, about 2.68.
    return length1 * length2 * this.weight;
  }

  public override double GetDistance(string lineSerif, string firstPage)
  {
    Collection<string> collection1 = this.tokenizer.GetOptions(lineSerif);
    Collection<string> collection2 = this.tokenizer.GetOptions(firstPage);
    this.tokens.Compare(collection1, collection2);
    return this.CountDifferences(collection1, collection2);
  }

  public override string Name
  {
    get { return StringTable.Get(1246201122); }
  }

  public override string Description
  {
    get { return StringTable.Get(1246200959); }
  }
}
