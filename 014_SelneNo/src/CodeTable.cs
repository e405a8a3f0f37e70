/*
 * Keeps a two-way map between string names and integer codes. Register stores a name's code array
 * and adds the name under each of its codes, so one code can carry several names. Unknown keys
 * give 0, a one-element array holding 0, or a decoded fallback name instead of throwing.
 */
using System.Collections.Generic;

internal abstract class CodeTable
{
  private Dictionary<string, int[]> codesByName;
  private Dictionary<int, List<string>> namesByCode;

  public CodeTable()
  {
    this.codesByName = new Dictionary<string, int[]>();
    this.namesByCode = new Dictionary<int, List<string>>();
  }

  public virtual int GetCode(string s)
  {
    return !this.codesByName.ContainsKey(s) ? 0 : this.codesByName[s][0];
  }

  public virtual int[] GetCodes(string s)
  {
    return !this.codesByName.ContainsKey(s) ? new int[1] : this.codesByName[s];
  }

  public virtual string GetName(int i)
  {
    return !this.namesByCode.ContainsKey(i) ? StringDecoder.DecodeString(312640842) : this.namesByCode[i][0];
  }

  public virtual string[] GetNames(int i)
  {
    return !this.namesByCode.ContainsKey(i) ? new string[1]
    {
      StringDecoder.DecodeString(312640842)
    } : this.namesByCode[i].ToArray();
  }

  internal void Register(string s, int[] nums)
  {
    // Registering a name again replaces its code array, but its earlier entries in the per-code
    // lists stay, and the name is appended again under each code.
    this.codesByName[s] = nums;
    foreach (int num in nums)
    {
      if (!this.namesByCode.ContainsKey(num))
        this.namesByCode.Add(num, new List<string>());
      this.namesByCode[num].Add(s);
    }
  }

  internal int[] GetAllCodes()
  {
    int[] array = new int[this.namesByCode.Keys.Count];
    int keysPosInArray = 0;
    foreach (int index in this.namesByCode.Keys)
      array[keysPosInArray++] = index;
    return array;
  }
}
