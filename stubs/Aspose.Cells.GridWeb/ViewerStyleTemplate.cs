// Stand-in for the web grid's style templates: preset looks and a custom template read from "Part{css}" blocks.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Aspose.Cells.GridWeb
{
    public enum PresetStyle { Standard, Colorful, Professional, Custom }

    public class ViewerStyleTemplate
    {
        // The parts of the grid a style applies to.
        internal static readonly string[] Parts = { "HeaderBar", "Tab", "ActiveTab", "Cell", "ActiveCell" };

        internal static Dictionary<string, string> Preset(PresetStyle preset)
        {
            string[] css;
            switch (preset)
            {
                case PresetStyle.Colorful:
                    css = new[] { "background-color:#6495ed;color:#fff", "background-color:#ffd700", "background-color:#ff8c00;color:#fff", "background-color:#fffff0", "background-color:#ffe4b5" };
                    break;
                case PresetStyle.Professional:
                    css = new[] { "background-color:#2f4f4f;color:#fff", "background-color:#d3d3d3", "background-color:#708090;color:#fff", "", "background-color:#b0c4de" };
                    break;
                default:
                    css = new[] { "background-color:#e0e0e0", "background-color:#f0f0f0", "background-color:#fff;font-weight:bold", "", "background-color:#cce5ff" };
                    break;
            }
            Dictionary<string, string> styles = new Dictionary<string, string>();
            for (int i = 0; i < Parts.Length; i++) styles[Parts[i]] = css[i];
            return styles;
        }

        private readonly Dictionary<string, string> styles = new Dictionary<string, string>();

        public void ParseFromString(string template)
        {
            styles.Clear();
            foreach (Match m in Regex.Matches(template ?? "", @"(\w+)\s*\{([^}]*)\}"))
            {
                if (Array.IndexOf(Parts, m.Groups[1].Value) < 0)
                    throw new FormatException("Unknown style part \"" + m.Groups[1].Value + "\"; parts are " + string.Join(", ", Parts) + ".");
                styles[m.Groups[1].Value] = m.Groups[2].Value.Trim();
            }
        }

        public void SetStylesForControl(GridWeb grid)
        {
            foreach (KeyValuePair<string, string> s in styles) grid.Styles[s.Key] = s.Value;
        }
    }
}
