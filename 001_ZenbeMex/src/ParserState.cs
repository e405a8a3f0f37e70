/// <summary>
/// Parser counters and flags that Reset returns to a starting state.
/// </summary>
internal sealed class ParserState
{
  internal int position;
  internal int offset;
  internal int length;
  internal int count;
  internal int level;
  internal int index;
  internal bool isFirst;
  internal bool canBreak;
  internal bool isClosed;

  /// <summary>
  /// Reset sets canBreak and isFirst to true, whereas a new instance starts with every flag false.
  /// </summary>
  internal void Reset()
  {
    this.position = 0;
    this.offset = 0;
    this.length = 0;
    this.count = 0;
    this.level = 0;
    this.index = 0;
    this.canBreak = true;
    this.isFirst = true;
    this.isClosed = false;
  }
}
