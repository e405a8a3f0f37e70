/*
 * Tracks how many items a list level has counted and records which level properties were
 * overridden. Each setter writes through to the wrapped ListLevel, or stores the template, and
 * raises a matching flag that no method clears, so callers can later tell which values were set
 * explicitly. The start value is exposed relative to the count, so reading and writing it depend
 * on how many times Increment ran since the last Reset.
 */
using ZenbeMex.Lists;

internal sealed class ListLevelCounter
{
  private ZenbeMex.Lists.ListLevel listLevel;
  private bool templateFlag;
  private bool numberFormatFlag;
  private bool startAtFlag;
  private bool styleFlag;
  private bool formatCodeFlag;
  private LevelTemplate template;
  /// <summary>
  /// Number of items counted since construction or the last Reset; zero means nothing has been
  /// counted yet.
  /// </summary>
  private int count;

  internal ListLevelCounter(ZenbeMex.Lists.ListLevel rule)
  {
    SetListLevel(rule);
  }

  internal void Increment()
  {
    count++;
  }

  internal void Reset()
  {
    count = 0;
  }

  internal ZenbeMex.Lists.ListLevel GetListLevel()
  {
    return this.listLevel;
  }

  private void SetListLevel(ZenbeMex.Lists.ListLevel value)
  {
    this.listLevel = value;
  }

  internal bool IsCounting()
  {
    return count > 0;
  }

  internal LevelTemplate GetTemplate()
  {
    return template;
  }

  internal void SetTemplate(LevelTemplate value)
  {
    this.template = value;
    SetTemplateFlag(true);
  }

  internal bool GetTemplateFlag()
  {
    return this.templateFlag;
  }

  private void SetTemplateFlag(bool value)
  {
    this.templateFlag = value;
  }

  internal string GetNumberFormat()
  {
    return GetListLevel().NumberFormat;
  }

  internal void SetNumberFormat(string value)
  {
    GetListLevel().SetNumberFormatInternal(value);
    SetNumberFormatFlag(true);
  }

  internal bool GetNumberFormatFlag()
  {
    return this.numberFormatFlag;
  }

  private void SetNumberFormatFlag(bool value)
  {
    this.numberFormatFlag = value;
  }

  internal int GetStart()
  {
    // Gives the number of the latest counted item: StartAt 1 with count 3 gives 3, and count 0
    // gives StartAt - 1.
    return GetListLevel().StartAt + count - 1;
  }

  internal void SetStart(int value)
  {
    // Inverse of GetStart: to make the current item read 10 when count is 3, StartAt becomes 10 -
    // 3 + 1 = 8.
    int start = value - count + 1;

    // An invalid start is ignored silently, and neither StartAt nor the flag changes.
    if (ZenbeMex.Lists.ListLevel.IsValidStartAt(start))
    {
      GetListLevel().StartAt = start;
      SetStartAtFlag(true);
    }
  }

  internal bool GetStartAtFlag()
  {
    return this.startAtFlag;
  }

  private void SetStartAtFlag(bool value)
  {
    this.startAtFlag = value;
  }

  internal ZenbeMex.NumberStyle GetNumberStyle()
  {
    return GetListLevel().NumberStyle;
  }

  internal void SetNumberStyle(ZenbeMex.NumberStyle value)
  {
    GetListLevel().NumberStyle = value;
    SetStyleFlag(true);
  }

  internal bool GetStyleFlag()
  {
    return this.styleFlag;
  }

  private void SetStyleFlag(bool value)
  {
    this.styleFlag = value;
  }

  internal int GetFormatCode()
  {
    return GetListLevel().GetNumberFormatCode();
  }

  internal void SetFormatCode(int value)
  {
    GetListLevel().SetNumberFormatCode(value);
    SetFormatCodeFlag(true);
  }

  internal bool GetFormatCodeFlag()
  {
    return this.formatCodeFlag;
  }

  private void SetFormatCodeFlag(bool value)
  {
    this.formatCodeFlag = value;
  }
}
