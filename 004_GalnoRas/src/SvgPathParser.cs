/*
 * Turns an SVG-like path string into a list of points. CollectSegments normalises the spacing,
 * splits the text at command letters, rewrites each segment into one "x,y" pair and collects the
 * pairs. ParsePoints parses them with en-US number rules and makes each point the running sum of
 * every pair so far. For example, "M10,20L5,5" gives the pairs "10,20" and "5,5" and the points
 * (10,20) and (15,25).
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using GalnoRas.Annotation.Models;

internal static class SvgPathParser
{
    /// <summary>
    /// Command letters beside which a space is deleted rather than turned into a comma.
    /// </summary>
    private static List<char> spaceStrippedCommands = new List<char>()
    {
        'l', 'v', 'h'
    };

    public static List<Point> ParsePoints(string path)
    {
        CultureInfo culture = new CultureInfo("en-US");
        int n;
        List<string> pointResult = new List<string>();
        CollectSegments(pointResult, path);

        List<Point> points = new List<Point>();
        int pointCount = pointResult.Count;

        float canvasTranX = 0, canvasTranY = 0;
        for (n = 0; n < pointCount; n++)
        {
            // Each pair needs a comma; since the sums start at zero, the first point equals its
            // own pair and later pairs act as offsets.
            string[] temp = pointResult[n].Split(',');
            float x = float.Parse(temp[0], culture.NumberFormat);
            float y = float.Parse(temp[1], culture.NumberFormat);
            canvasTranX += x;
            canvasTranY += y;
            points.Add(n == 0 ? new Point(x, y) : new Point(canvasTranX, canvasTranY));
        }

        return points;
    }

    public static void CollectSegments(List<string> result, string path)
    {
        List<string> segments;
        // The lookahead keeps each command letter at the start of its part. Trimming first means
        // no space sits at either end when ReplaceSpaces reads its neighbours.
        string[] parts = Regex.Split(NormalizePath(path.Trim(' ')), "(?=[MZLHVCSQTAmzlhvcsqta])");
        List<string> nonEmpty = new List<string>();
        segments = nonEmpty;

        foreach (var part in parts)
        {
            if (!string.IsNullOrEmpty(part))
            {
                segments.Add(part);
            }
        }

        foreach (var segment in segments)
        {
            string expanded = ExpandSegment(segment, segments);
            string[] values = expanded.Substring(0, expanded.Length).Split(new char[] { 'l', 'L', 'M', 'm', 'h', 'H', 'V', 'v', 'Z', 'z', 'C', 'c', 'S', 's', 'Q', 'q', 'T', 't', 'A', 'a' });
            // values[1] is the text after the command letter; anything after a second letter in
            // the same expanded segment is dropped.
            result.Add(values[1]);
        }
        // Iterates over a copy so that empty pairs can be removed from result inside the loop.
        foreach (string check in result.GetRange(0, result.Count))
        {
            if (string.IsNullOrEmpty(check))
            {
                result.Remove(check);
            }
        }

    }

    private static string NormalizePath(string path)
    {
        // Spaces are rewritten only when the path lacks a lowercase or an uppercase l; the rewrite
        // lowercases the path and puts m in front if no move command leads.
        if (path.Contains("l") == false || path.Contains("L") == false)
        {
            if (path.Contains(" "))
            {
                StringBuilder builder = new StringBuilder(ReplaceSpaces(path));
                if (builder[0] != 'M' && builder[0] != 'm')
                {
                    builder.Insert(0, "m");
                }
                return builder.ToString();
            }
            else
            {
                return path;
            }
        }
        else
        {
            return path;
        }
    }


    /// <summary>
    /// Gives h and v a full coordinate pair, so "h5" becomes "h5,0" and "v5" becomes "v0,5"; a
    /// close command reuses the first segment's pair.
    /// </summary>
    private static string ExpandSegment(string segment, List<string> segments)
    {
        string result = segment;
        if (segment.Contains("h") || segment.Contains("H"))
        {
            result = segment.Insert(segment.Length, ",0");
        }
        else if (segment.Contains("v") || segment.Contains("V"))
        {
            result = segment.Insert(1, "0,");
        }
        else if (segment.Contains("z") || segment.Contains("Z"))
        {
            result = segments[0];
        }
        return result;
    }

    private static string ReplaceSpaces(string path)
    {
        string temp = path.ToLower();
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] == ' ')
            {
                // A space after m, or next to l, v or h, is removed; any other space becomes a
                // comma separating x from y.
                if (temp[i - 1] == 'm' || spaceStrippedCommands.Contains(temp[i - 1]) || spaceStrippedCommands.Contains(temp[i + 1]))
                {
                    temp = temp.Remove(i, 1);
                }
                else if (temp[i - 1] != 'l' && temp[i + 1] != 'l')
                {
                    StringBuilder builder = new StringBuilder(temp);
                    builder[i] = ',';
                    temp = builder.ToString();
                }
            }
        }
        return temp;
    }
}
