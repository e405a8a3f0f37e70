/*
 * Writes timing and memory measurements to a semicolon-separated file, one row per ChangeNode
 * taken from a DebugLogger. Each instance counts its own runs: on run 0 the file is overwritten
 * with a header, and every call then appends its rows and increments the run. The WarmUpMode
 * overload only records the mode, which goes into the RunType column of later rows, so it must be
 * called before the logger overload for the mode to appear in them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

[LabelAttribute2("Used in C# with debug class for logging.")]
[LabelAttribute12("Used in C# with debug class for logging.")]
internal sealed class CsvLogSink : ILogSink2
{
  private static readonly string Separator;
  private int run;
  private WarmUpMode runType;
  private readonly string path;
  private readonly string task;

  public CsvLogSink(string path, string task)
  {
    this.path = path;
    this.task = task;
  }

  static CsvLogSink()
  {
    CsvLogSink.Separator = ";";
  }

  public void __n871f277c83d5c45d397fa583(DebugLogger logger)
  {
    this.WriteEntries(logger.arzr());
  }

  public void __n871f277c83d5c45d397fa583(WarmUpMode mode) => this.SetRunType(mode);

  private void WriteEntries(List<ChangeNode> nodes)
  {
    // A new instance starts at run 0, so its first call truncates any existing file at path.
    if (this.GetRun() == 0)
      File.WriteAllText(this.GetPath(), CsvLogSink.GetHeader() + "\n");
    List<string> lines = new List<string>(nodes.Count);
    foreach (ChangeNode node in nodes)
    {
      // Only Latency is formatted with the invariant culture; the run, mode, ticks and operation
      // use the current culture.
      List<string> values = new List<string>(6)
      {
        this.GetRun().ToString(),
        this.GetRunType().ToString(),
        this.GetTask(),
        node.StartTicks().ToString(),
        node.Operation.ToString(),
        node.Latency.ToString((IFormatProvider) CultureInfo.InvariantCulture)
      };
      // A row without a source has six fields, which leaves the seven memory and collection
      // columns empty.
      if (node.Source() != null)
      {
        values.Add(node.Source().csgx.ToString());
        values.Add(node.Source().bbsm().ToString());
        values.Add(node.Source().bbsn().ToString());
        values.Add(node.Source().csgy.ToString());
        values.Add(node.Source().bbsr().ToString());
        values.Add(node.Source().bbsu().ToString());
        values.Add(node.Source().bbsx().ToString());
      }
      lines.Add(string.Join(CsvLogSink.Separator, values.ToArray()));
    }
    using (StreamWriter streamWriter = File.AppendText(this.GetPath()))
    {
      foreach (string line in lines)
        streamWriter.WriteLine(line);
    }
    int currentRun = this.GetRun();
    this.SetRun(currentRun + 1);
  }

  private static string GetHeader()
  {
    string[] columns = new string[13]
    {
      "Run",
      "RunType",
      "Task",
      "Id",
      "Operation",
      "Latency",
      "MemBefore",
      "MemAfter",
      "MemAfterGc",
      "MemUsed",
      "Gen0Collection",
      "Gen1Collection",
      "Gen2Collection"
    };
    string header = string.Join(CsvLogSink.Separator, columns);
    return header;
  }

  private int GetRun() => this.run;

  private void SetRun(int value) => this.run = value;

  private WarmUpMode GetRunType() => this.runType;

  private void SetRunType(WarmUpMode value) => this.runType = value;

  private string GetPath() => this.path;

  private string GetTask() => this.task;
}
