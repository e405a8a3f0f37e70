/*
 * Parses command-line style arguments against a static table of thirteen option definitions, each
 * with one or more alias prefixes. The table is built once, on first use, under a lock.
 * TryParseOption scans the definitions in table order, and the first one whose alias prefixes the
 * argument wins. That definition supplies the kind, and the text after the alias becomes the
 * value. Arguments that do not start with '-', or that match no alias, return false with the whole
 * argument as the value.
 */
using System.Collections.Generic;

internal sealed class OptionParser
{
    private static IList<OptionDefinition> optionTable;
    private static object syncRoot = new object();

    internal static IList<OptionDefinition> GetOptionTable()
    {
        // Double-checked locking. The list is assigned to the field only after it is fully built,
        // so other threads never see a partly filled table.
        if (optionTable == null)
        {
            lock (syncRoot)
            {
                if (optionTable == null)
                {
                    var table = new List<OptionDefinition>();
                    table.Add(new OptionDefinition(OptionKind.Option1, StringDecoder.DecodeString(312638943), StringDecoder.DecodeString(312638930)));
                    table.Add(new OptionDefinition(OptionKind.Option2, StringDecoder.DecodeString(312638953)));
                    table.Add(new OptionDefinition(OptionKind.Option3, StringDecoder.DecodeString(312638973), StringDecoder.DecodeString(312638963)));
                    table.Add(new OptionDefinition(OptionKind.Option4, StringDecoder.DecodeString(312638854)));
                    table.Add(new OptionDefinition(OptionKind.Option5, StringDecoder.DecodeString(312638875)));
                    table.Add(new OptionDefinition(OptionKind.Option6, StringDecoder.DecodeString(312638895)));
                    table.Add(new OptionDefinition(OptionKind.Option7, StringDecoder.DecodeString(312638881)));
                    table.Add(new OptionDefinition(OptionKind.Option8, StringDecoder.DecodeString(312638896)));
                    table.Add(new OptionDefinition(OptionKind.Option9, StringDecoder.DecodeString(312638786)));
                    table.Add(new OptionDefinition(OptionKind.Option10, StringDecoder.DecodeString(312638809)));
                    table.Add(new OptionDefinition(OptionKind.Option11, StringDecoder.DecodeString(312638828)));
                    table.Add(new OptionDefinition(OptionKind.Option12, StringDecoder.DecodeString(312638819)));
                    table.Add(new OptionDefinition(OptionKind.Option13, StringDecoder.DecodeString(312638839)));
                    optionTable = table;
                }
            }
        }

        return optionTable;
    }

    public static bool TryParseOption(string argument, out OptionKind kind, out string value)
    {
        // An empty string throws IndexOutOfRangeException here, and a null argument throws
        // NullReferenceException.
        if (argument[0] != '-')
        {
            value = argument;
            kind = OptionKind.None;
            return false;
        }

        // Matching is by prefix, so an alias that is a prefix of a later alias captures every
        // argument meant for the later one.
        foreach (OptionDefinition option in GetOptionTable())
        {
            if (option.TryStripAlias(argument, out value))
            {
                kind = option.GetKind();
                return true;
            }
        }

        // No alias matched, so the caller gets the whole argument back with kind None.
        value = argument;
        kind = OptionKind.None;
        return false;
    }

    internal sealed class OptionDefinition
    {
        private OptionKind kind;
        private string[] aliases;

        /// <summary>
        /// The params array lets one definition accept several alternative aliases.
        /// </summary>
        public OptionDefinition(OptionKind kind, params string[] aliases)
        {
            this.kind = kind;
            this.aliases = aliases;
        }

        public OptionKind GetKind()
        {
            return this.kind;
        }

        public bool TryStripAlias(string argument, out string value)
        {
            if (argument[0] != '-')
            {
                value = argument;
                this.kind = OptionKind.None;
                return false;
            }

            // Aliases are tried in the order given, and the first prefix match wins.
            foreach (string alias in this.aliases)
            {
                if (argument.StartsWith(alias))
                {
                    // With alias "-x", the argument "-x5" yields "5". An argument equal to the
                    // alias yields an empty string.
                    value = argument.Substring(alias.Length);
                    return true;
                }
            }

            // A null value here never reaches callers of TryParseOption, because a failed match
            // lets its loop move on and the final fallback sets the value again.
            value = null;
            return false;
        }
    }
}
