/*
 * Reads key-value lines from a StreamReader until a line whose trimmed text equals the terminator
 * string. It keeps two integers picked out by their keys. Lines with other keys are skipped.
 */
using System;
using System.IO;

[Label]
internal sealed class SectionHeaderReader
{
    private int startIndex;
    private int endIndex;

    public SectionHeaderReader(StreamReader sr)
    {
        // The terminator must appear, since ReadLine returns null at end of stream and line.Trim()
        // then throws. int.Parse throws FormatException on a bad value, and a repeated key keeps
        // its last value.
        while (true)
        {
            string line = sr.ReadLine();
            if (!string.Equals(line.Trim(), StringTable.GetString(1522944722)))
            {
                string[] parts = line.Split(new string[1]{ StringTable.GetString(1522673545) }, StringSplitOptions.RemoveEmptyEntries);
                string key = parts[0].Trim();
                if (!(key == StringTable.GetString(1522673265)))
                {
                    if (!(key == StringTable.GetString(1522939190)))
                        continue;
                    startIndex = int.Parse(parts[1]);
                }
                else
                    endIndex = int.Parse(parts[1]);
            }
            else
                break;
        }
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }
}
