using ZenbeMex.Drawing.Charts;
using System.Collections;

/// <summary>
/// Wraps an ZenbeMex chart with title, caption, description, raw bytes and flags.
/// </summary>
internal interface IChartItem : IChangeGroup, IStyledChange, IEnumerable
{
  string Title();

  byte[] Content();

  bool IsVisible();

  Chart ChartObject();

  bool IsLocked();

  string Caption();

  string Description();

  bool MatchesTitle(IChartItem p0);
}
