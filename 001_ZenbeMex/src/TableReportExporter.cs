/*
 * Writes the session's runs as a delimited text report. A header row of twelve column names comes
 * first. Each run then gets one row with its id, level, name, count, duration and tags, plus six
 * memory columns when memory info exists. The file is created or overwritten as UTF-8, and its
 * path is logged once the writer is closed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class TableReportExporter : ContextHolderBase
{
    public TableReportExporter(ReportSession session) : base(session)
    {
    }

    /// <summary>
    /// Column separator used for the header and for every row.
    /// </summary>
    private static readonly string Separator = StringTable2.Lookup(-2076897284);

    internal void Export(string path)
    {
        path = ResolvePath(path);
        using (TextWriter writer = new StreamWriter(path, false, Encoding.UTF8))
        {
            writer.WriteLine(GetHeader());
            foreach (IRunInfo info in GetContext().GetRuns())
            {
                // Tags are joined with their own separator, and null tags give an empty field.
                string tags = info.Tags != null ? string.Join(StringTable2.Lookup(-2076897292), info.Tags.ToArray()) : string.Empty;

                List<string> values = new List<string>();
                values.Add(info.GetId().ToString());
                values.Add(info.Level.ToString());
                values.Add(info.Name.ToString());
                values.Add(info.GetCount().ToString());
                // Duration uses the invariant culture, so its decimal separator does not depend on
                // the machine.
                values.Add(info.Duration.ToString(CultureInfo.InvariantCulture));
                values.Add(tags);

                // Rows without memory info have only six fields, fewer than the header has.
                if (info.GetMemoryInfo() != null)
                {
                    values.Add(info.GetMemoryInfo().Before.ToString());
                    values.Add(info.GetMemoryInfo().GetAfter().ToString());
                    values.Add(info.GetMemoryInfo().Peak.ToString());
                    values.Add(info.GetMemoryInfo().GetGen0().ToString());
                    values.Add(info.GetMemoryInfo().GetGen1().ToString());
                    values.Add(info.GetMemoryInfo().GetGen2().ToString());
                }

                writer.WriteLine(string.Join(Separator, values.ToArray()));
            }
        }

        // Logged after the using block, so the file is already flushed and closed.
        LogMessage(path);
    }

    /// <summary>
    /// A null or empty path uses a default name, and relative paths are made absolute.
    /// </summary>
    private static string ResolvePath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            path = StringTable2.Lookup(-2076897300);
        }

        if (!Path.IsPathRooted(path))
        {
            path = PathUtil.ToAbsolutePath(path);
        }

        return path;
    }

    private static string GetHeader()
    {
        string[] columns = new string[]
        {
            StringTable2.Lookup(-2076897764), StringTable2.Lookup(-2076897781), StringTable2.Lookup(-2076897788),
            StringTable2.Lookup(-2076897740), StringTable2.Lookup(-2076897755), StringTable2.Lookup(-2076897705),
            StringTable2.Lookup(-2076897728), StringTable2.Lookup(-2076897675), StringTable2.Lookup(-2076897637),
            StringTable2.Lookup(-2076897654), StringTable2.Lookup(-2076897603), StringTable2.Lookup(-2076897632)
        };
        return string.Join(Separator, columns);
    }
}
