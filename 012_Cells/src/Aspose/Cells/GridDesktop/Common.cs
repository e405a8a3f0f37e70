/*
 * Finds a model stored in a workbook's defined names and loads it into a Context4. ReadModel
 * checks each entry for a byte payload whose first character is '<' and, on a matching token,
 * decodes a base64 string into a blob. ReadSections splits that blob into length-prefixed byte
 * sections on the context, then LoadPackage opens the first section as a package and hands one
 * entry to ParseText. ParseText scans that text line by line into TemplateNode and
 * PropertyDefinition entries on an ItemList2, which LoadPackage must create first. ReadFormulas
 * and its helpers walk another section as a token stream and attach ChildEntry lists. The file
 * also holds a sliced point source, a stream filter factory, a seven-sided path builder and a
 * serializable pair of date values.
 */
namespace Aspose.Cells.GridDesktop
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Text;

    internal sealed class ModelLoader
    {
        [Tracked]
        private Workbook workbook;
        /// <summary>
        /// Created in ReadModel when a matching entry is found; every later read method takes its
        /// byte sections from it or stores its results on it.
        /// </summary>
        private Context4 context;
        /// <summary>
        /// Set in LoadPackage to the same ItemList2 stored on the context as nic, and filled by
        /// ParseText through this field.
        /// </summary>
        private ItemList2 items;

        internal ModelLoader(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>
        /// Returns the Context4 built from the first matching defined-name entry. Returns null when
        /// there are no names, no entry has a payload, or none matches. Reading stops at the first
        /// match, so any later matching entries are not read.
        /// </summary>
        internal Context4 ReadModel()
        {
            DefinedNameCollection names = this.workbook.DefinedNames;
            if (names == null)
            {
                return null;
            }
            for (int i = 0; i < names.Count; i++)
            {
                ResourceEntry item = names[i];
                byte[] pfInfo = item.bken();
                if (pfInfo != null)
                {
                    MemoryStream ms = new MemoryStream(pfInfo);
                    try
                    {
                        TokenReader reader = new TokenReader(ms);
                        // A payload whose first character is not '<' is skipped; the continue
                        // still runs the finally block, so the stream is disposed.
                        if (reader.ajhd[0] != '<')
                        {
                            continue;
                        }
                        reader.ajic();
                        if (reader.ajii() == StringPool.Lookup(-188022323))
                        {
                            string base64 = reader.ajia();
                            // The entry is flagged through bkei before decoding, so the flag stays
                            // set even if a later step throws.
                            item.bkei = true;
                            this.context = new Context4();
                            // ReadSections has to run before LoadPackage, because LoadPackage
                            // opens the nhw section that ReadSections fills.
                            this.ReadSections(System.Convert.FromBase64String(base64));
                            this.LoadPackage();
                            return this.context;
                        }
                    }
                    finally
                    {
                        ms.Dispose();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the nhy section as a token stream. After ajic and two ajhq calls, each item that
        /// ReadToElement stops on is passed to ReadFormula when its ajii string matches one token;
        /// every other item is passed over with ajhx.
        /// </summary>
        private void ReadFormulas()
        {
            MemoryStream fs = new MemoryStream(this.context.nhy);
            try
            {
                TokenReader reader = new TokenReader(fs);
                reader.ajic();
                reader.ajhq();
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup(-188008541))
                    {
                        this.ReadFormula(reader);
                    }
                    else
                    {
                        reader.ajhx();
                    }
                }
            }
            finally
            {
                fs.Dispose();
            }
        }

        /// <summary>
        /// Gathers two strings through ReadView and a ChildEntry list through ReadSheets, then
        /// decides where the list goes. If the first string matches a fixed token, the list becomes
        /// context.nib. Otherwise the second string is split on '/', and its second part selects a
        /// TemplateNode by GetSource. When there is a third part, it must also match a name yielded
        /// by the node's Writer. Example: "a/b/c" gives the parts a, b and c, so the list goes only
        /// to a node whose source is b and that has an entry named c. If nothing matches, the list
        /// is not stored.
        /// </summary>
        private void ReadFormula(TokenReader reader)
        {
            String[] strArray = new String[2];
            List<ChildEntry> list = new List<ChildEntry>();
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-188022770))
                {
                    this.ReadView(reader, strArray);
                }
                else if (name == StringPool.Lookup(-188022535))
                {
                    this.ReadSheets(reader, list);
                }
                else
                {
                    reader.ajhx();
                }
            }
            if (strArray[0] == StringPool.Lookup(-188022740))
            {
                this.context.nib = list;
                return;
            }
            String[] strArray2 = strArray[1].Split(new char[] { '/' });
            for (int num2 = 0; num2 < this.context.nif().Count; num2++)
            {
                TemplateNode item = this.context.nif()[num2];
                if (item.GetSource() == strArray2[1])
                {
                    if (strArray2.Length == 2)
                    {
                        item.Fragments = list;
                        return;
                    }
                    foreach (object current in item.Writer())
                    {
                        if (((NamedEntry)current).GetName() == strArray2[2])
                        {
                            item.Fragments = list;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one ChildEntry for each matching item, even an item with no attributes. While ajie
        /// returns true, the values under two names are read with ajiq into bban and bbao, and
        /// values under other names are left alone.
        /// </summary>
        private void ReadSheets(TokenReader reader, List<ChildEntry> entries)
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if (reader.ajii() == StringPool.Lookup(-188022571))
                {
                    ChildEntry item = new ChildEntry();
                    if (reader.ajif())
                    {
                        while (reader.ajie())
                        {
                            string text2 = reader.ajii();
                            if (text2 == StringPool.Lookup(-187698699))
                            {
                                item.bban = reader.ajiq();
                            }
                            else if (text2 == StringPool.Lookup(-187917993))
                            {
                                item.bbao = reader.ajiq();
                            }
                        }
                    }
                    entries.Add(item);
                }
                else
                {
                    reader.ajhx();
                }
            }
        }

        /// <summary>
        /// Fills values[0] and values[1] from two matching items. For the second item, when ajig is
        /// true the item is skipped with ajhx and values[1] keeps whatever it held before.
        /// </summary>
        private void ReadView(TokenReader reader, String[] values)
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                string text2 = reader.ajii();
                if (text2 == StringPool.Lookup(-188022757))
                {
                    values[0] = reader.ajia();
                }
                else if (text2 == StringPool.Lookup(-188022552))
                {
                    if (reader.ajig())
                    {
                        reader.ajhx();
                        continue;
                    }
                    values[1] = reader.ajia();
                }
                else
                {
                    reader.ajhx();
                }
            }
        }

        /// <summary>
        /// Opens the nhw section as a package and reads two entries with Compressor.nqy. The first
        /// entry is parsed as text into a new ItemList2, and the second is stored unparsed on that
        /// list's data.
        /// </summary>
        private void LoadPackage()
        {
            MemoryStream fs = new MemoryStream(this.context.nhw);
            try
            {
                Package reader = Package.bypn(fs);
                byte[] data = Compressor.nqy(reader, StringPool.Lookup(-188021788), false);
                // items and context.nic refer to the same list. ParseText writes through items, so
                // this assignment has to come before the call.
                this.items = this.context.nic = new ItemList2(this.context);
                this.ParseText(data);
                this.items.data = Compressor.nqy(reader, StringPool.Lookup(-187964000), false);
            }
            finally
            {
                fs.Dispose();
            }
        }

        /// <summary>
        /// The whole text is first stored on items.label, then parsed line by line. Matching uses
        /// the trimmed line, while the untrimmed line goes into builder, which collects the Label
        /// of the current component. A header line that also ends with a given marker starts a
        /// PropertyDefinition, and ReadProperties reads its body. A header without that marker
        /// either records a named entry on context.nid or opens a TemplateNode. Other lines
        /// containing '=' become key/value pairs on the current component's Writer.
        /// </summary>
        internal void ParseText(byte[] bt)
        {
            MemoryStream stream = new MemoryStream(bt);
            try
            {
                StreamReader reader = new StreamReader(stream);
                this.items.label = reader.ReadToEnd();
                // ReadToEnd has consumed the stream, so it is rewound and read by a fresh
                // StreamReader that has no buffered data from the first pass.
                stream.Seek(0L, SeekOrigin.Begin);
                reader = new StreamReader(stream);
                TemplateNode component = null;
                StringBuilder builder = new StringBuilder();
                // flag is raised by a line equal to one marker token and lowered by every header.
                // While it is raised, lines starting with '[' are collected in context.nie, and a
                // line ending in another marker can set the component's Tag.
                bool flag = false;
                while (reader.Peek() != -1)
                {
                    string text2 = reader.ReadLine();
                    string str = text2.Trim();
                    if (str.StartsWith(StringPool.Lookup(-187963974)))
                    {
                        continue;
                    }
                    // Empty lines and lines with one prefix are kept in the label text but are not
                    // parsed further.
                    if (string.IsNullOrEmpty(str) || str.StartsWith(StringPool.Lookup(-187964021)))
                    {
                        builder.Append(text2 + StringPool.Lookup(-187751704));
                        continue;
                    }
                    // When the marker is found, the line is cut to keep the two characters
                    // starting at the match and is joined to the next non-empty line. Blank lines
                    // in between are dropped, and the label receives only the first line.
                    int index = str.IndexOf(StringPool.Lookup(-187964014));
                    if (index != -1)
                    {
                        while (reader.Peek() != -1)
                        {
                            string next = reader.ReadLine().Trim();
                            if (!string.IsNullOrEmpty(next))
                            {
                                str = str.Substring(0, index + 2);
                                str = str + next;
                                break;
                            }
                        }
                    }
                    bool isHeader = str.StartsWith(StringPool.Lookup(-188021918));
                    if (isHeader && str.EndsWith(StringPool.Lookup(-187964313)))
                    {
                        flag = false;
                        if ((component != null) && (builder.Length != 0))
                        {
                            component.Label = builder.ToString();
                        }
                        builder = new StringBuilder();
                        // The split starts at index 7, so the first seven characters of the header
                        // never become part of the name.
                        string[] @out = this.SplitAssignment(str, 7);
                        builder.Append(@out[1] + StringPool.Lookup(-187751704));
                        PropertyDefinition definition = new PropertyDefinition(@out[0]);
                        component = definition;
                        this.ParseHeader(definition, @out[1]);
                        this.ReadProperties(reader, builder, definition);
                        // When the text ends in '\n', the last two characters are removed; then a
                        // trailing ';' is removed before the text becomes the Label.
                        if (builder[builder.Length - 1] == '\n')
                        {
                            builder.Remove(builder.Length - 2, 2);
                        }
                        if (builder[builder.Length - 1] == ';')
                        {
                            builder.Remove(builder.Length - 1, 1);
                        }
                        component.Label = builder.ToString();
                        builder = new StringBuilder();
                        // A property definition is complete once its body is read, so it is added
                        // here and component is cleared. Later '=' lines therefore cannot attach
                        // to it.
                        this.items.AddEntry(component);
                        component = null;
                    }
                    else if (isHeader)
                    {
                        flag = false;
                        // The previous TemplateNode receives the collected text only if it has no
                        // Label yet.
                        if (component != null && component.Label == null)
                        {
                            component.Label = builder.ToString();
                        }
                        builder = new StringBuilder();
                        string[] strArray = this.SplitAssignment(str, 7);
                        // Unless the value equals one fixed token, the header is a named entry.
                        // The value is cut at a marker into two parts, and both parts go to
                        // context.nid, which is created on first use. A value without the marker
                        // raises FormulaException.
                        if (strArray[1] != StringPool.Lookup(-188021965))
                        {
                            int num = strArray[1].IndexOf(StringPool.Lookup(-187964306));
                            if (num != -1)
                            {
                                string @as = strArray[1].Substring(0, num);
                                // The second part runs from the marker to one character before the
                                // end, so the final character is dropped. Example: with the marker
                                // at index 3 in a 10-character value, it covers indexes 3 to 8.
                                string value = strArray[1].Substring(num, strArray[1].Length - num - 1);
                                if (this.context.nid == null)
                                {
                                    this.context.nid = new NamedEntryCollection();
                                }
                                if (@as[0] == '"' && value.IndexOf(StringPool.Lookup(-187964291)) != -1)
                                {
                                    // When the first part starts with '"' and the second contains
                                    // another marker, the first and last characters of the first
                                    // part are removed.
                                    @as = @as.Substring(1, @as.Length - 2);
                                }
                                this.context.nid.AddEntry(strArray[0], @as, value);
                            }
                            else
                            {
                                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964337));
                            }
                        }
                        else
                        {
                            builder.Append(StringPool.Lookup(-187964355));
                            // A header with the fixed value opens a TemplateNode that is added to
                            // the list at once; its Label is filled later from the lines that
                            // follow it.
                            component = new TemplateNode(strArray[0]);
                            this.items.AddEntry(component);
                        }
                    }
                    else if (str == StringPool.Lookup(-187799993))
                    {
                        flag = true;
                        builder.Append(text2 + StringPool.Lookup(-187751704));
                    }
                    else if (flag && str[0] == '[')
                    {
                        if (this.context.nie == null)
                        {
                            this.context.nie = new List<string>();
                        }
                        this.context.nie.Add(str);
                    }
                    else if ((str.IndexOf('=') != -1) && !str.StartsWith(StringPool.Lookup(-187964415)))
                    {
                        builder.Append(text2 + StringPool.Lookup(-187751704));
                        if (!str.EndsWith(StringPool.Lookup(-187725979)))
                        {
                            StringBuilder builder2 = new StringBuilder();
                            builder2.Append(str);
                            builder2.Append(StringPool.Lookup(-187751704));
                            string text3 = this.ReadValue(reader, builder2, ',', builder, str, str.EndsWith(StringPool.Lookup(-187964313)) || str.EndsWith(StringPool.Lookup(-187964387)));
                            str = builder2.ToString();
                            flag = text3 != null;
                        }
                        string[] pair = this.SplitAssignment(str, 0);
                        // Pairs are discarded when no component is open, for example right after a
                        // property definition has been closed.
                        if (component != null)
                        {
                            component.Writer().bkvo(pair[0], pair[1]);
                        }
                    }
                    else if (str.EndsWith(StringPool.Lookup(-187745842)) && flag)
                    {
                        string text4 = text2.TrimEnd(new char[0]);
                        text4 = text4.Substring(0, text4.Length - 1);
                        builder.Append(text4 + StringPool.Lookup(-187751704));
                        if (builder.ToString().IndexOf(StringPool.Lookup(-187964313)) != -1)
                        {
                            text4 = text4.Trim();
                            if (text4[0] == '#')
                            {
                                text4 = text4.Substring(2, text4.Length - 3);
                            }
                            component.Tag = text4.Trim();
                        }
                    }
                    else
                    {
                        builder.Append(text2 + StringPool.Lookup(-187751704));
                    }
                }
                // The last open TemplateNode receives whatever text is left in builder when the
                // input ends.
                if ((component != null) && (component.Label == null))
                {
                    component.Label = builder.ToString();
                }
            }
            finally
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Sets ashn to the header minus its last three characters, and sets asho to an optional
        /// prefix. When the header starts with a given token, it is split from index 4 and the left
        /// side becomes asho. Example: a 20-character remaining header gives a 17-character ashn.
        /// </summary>
        private void ParseHeader(PropertyDefinition definition, string header)
        {
            string prefix = null;
            if (header.StartsWith(StringPool.Lookup(-188021980)))
            {
                string[] parts = this.SplitAssignment(header, 4);
                prefix = parts[0];
                header = parts[1];
            }
            string value = header.Substring(0, header.Length - 3);
            definition.ashn = value;
            definition.asho = prefix;
        }

        /// <summary>
        /// Reads the body that follows a property header. The first line is copied to builder
        /// unparsed, and every later line is copied there as well. Each line is then treated as an
        /// end marker (checked by ReadEndMarker, which can finish the body), a comment block, a
        /// one-line comment, or an assignment added to the definition's Writer. A pending comment
        /// becomes the Label of the next assignment, minus a trailing two-character line break.
        /// </summary>
        private void ReadProperties(StreamReader reader, StringBuilder builder, PropertyDefinition definition)
        {
            StringBuilder comment = new StringBuilder();
            builder.Append(reader.ReadLine());
            builder.Append(StringPool.Lookup(-187751704));
            string previous = null;
            while (reader.Peek() != -1)
            {
                string line = reader.ReadLine();
                builder.Append(line);
                builder.Append(StringPool.Lookup(-187751704));
                string str = line.Trim();
                if (string.IsNullOrEmpty(str))
                {
                    previous = str;
                    continue;
                }
                if (str == StringPool.Lookup(-187799993) || str.StartsWith(StringPool.Lookup(-187799993)))
                {
                    if (this.ReadEndMarker(str, reader, builder, definition))
                    {
                        return;
                    }
                }
                else if (str.StartsWith(StringPool.Lookup(-187848068)))
                {
                    // A blank line before a block comment adds an extra line break, so the gap is
                    // kept in the stored comment.
                    if (string.IsNullOrEmpty(previous))
                    {
                        comment.Append(StringPool.Lookup(-187751704));
                    }
                    comment.Append(line);
                    comment.Append(StringPool.Lookup(-187751704));
                    // If the comment does not close on this line, ReadValue with '*' as separator
                    // reads the following lines into comment.
                    if (!str.EndsWith(StringPool.Lookup(-187711258)))
                    {
                        this.ReadValue(reader, comment, '*', builder, null, false);
                    }
                }
                else if (str.StartsWith(StringPool.Lookup(-187964192)) || str.StartsWith(StringPool.Lookup(-187964021)))
                {
                    comment.Append(line);
                }
                else
                {
                    string rest = null;
                    if (!str.EndsWith(StringPool.Lookup(-187725979)))
                    {
                        StringBuilder builder2 = new StringBuilder();
                        builder2.Append(str);
                        builder2.Append(StringPool.Lookup(-187751704));
                        rest = this.ReadValue(reader, builder2, ',', builder, str, str.EndsWith(StringPool.Lookup(-187964313)));
                        str = builder2.ToString();
                    }
                    string[] pair = this.SplitAssignment(str, 0);
                    // The value returned by bkvo is used as the position of the new pair in
                    // Writer(), so that pair can receive the pending comment.
                    int index = definition.Writer().bkvo(pair[0], pair[1]);
                    if (comment.Length > 0)
                    {
                        definition.Writer()[index].Label = comment.ToString(0, comment.Length - (comment[comment.Length - 1] == '\n' ? 2 : 0));
                        comment = new StringBuilder();
                    }
                    // If ReadValue stopped on an end line, that line is checked here as well, so a
                    // body can end right after a multi-line value.
                    if (rest != null && this.ReadEndMarker(rest, reader, builder, definition))
                    {
                        break;
                    }
                }
                previous = str;
            }
        }

        /// <summary>
        /// Finds the closing tag of a property body and reports whether the body is done. When the
        /// text is exactly the marker, the tag is the next line, which is also appended to builder.
        /// Otherwise the tag is the second space-separated word. A tag ending in a given character
        /// means the body is done, and that character is removed. The tag becomes the definition's
        /// Tag only if it differs from asho and from the name of the last pair in Writer.
        /// </summary>
        private bool ReadEndMarker(string text, StreamReader reader, StringBuilder builder, PropertyDefinition definition)
        {
            string tag = null;
            if (text == StringPool.Lookup(-187799993))
            {
                string line = reader.ReadLine();
                text = line.Trim();
                tag = text;
                builder.Append(line);
                builder.Append(StringPool.Lookup(-187751704));
            }
            else
            {
                tag = text.Split(new char[] { ' ' })[1];
            }
            bool done = tag.EndsWith(StringPool.Lookup(-187745842));
            if (done)
            {
                tag = tag.Substring(0, tag.Length - 1);
            }
            if (definition.asho == null || definition.asho != tag)
            {
                if (tag != definition.Writer()[definition.Writer().Count - 1].GetName())
                {
                    definition.Tag = tag;
                }
            }
            return done;
        }

        /// <summary>
        /// Reads the rest of a value that may span lines. With readBlock set, lines are first
        /// copied up to and including one whose trimmed text equals the marker. depth counts '('
        /// and '[' against ')' and ']', skips quoted runs and ignores the rest of a line after
        /// '//'. A separator at depth zero ends the value and returns null. A line equal to the
        /// marker, or starting with a given token, ends the read and is returned without being
        /// added to value. Every line read is added to output.
        /// </summary>
        internal string ReadValue(TextReader reader, StringBuilder value, char separator, StringBuilder output, string text, bool readBlock)
        {
            if (readBlock)
            {
                while (reader.Peek() != -1)
                {
                    string line = reader.ReadLine();
                    output.Append(line);
                    output.Append(StringPool.Lookup(-187751704));
                    value.Append(line);
                    value.Append(StringPool.Lookup(-187751704));
                    if (line.Trim() == StringPool.Lookup(-187799993))
                    {
                        break;
                    }
                }
            }
            int depth = 0;
            if (text != null)
            {
                char[] chars = text.ToCharArray();
                for (int k = 0; k < chars.Length; k++)
                {
                    switch (chars[k])
                    {
                        case '(':
                        case '[':
                            depth++;
                            break;
                        case ')':
                        case ']':
                            depth--;
                            break;
                        case '"':
                            k++;
                            while (k < chars.Length && chars[k] != '"')
                            {
                                k++;
                            }
                            break;
                        case '/':
                            if (k + 1 < chars.Length && chars[k + 1] == '/')
                            {
                                k = chars.Length;
                            }
                            break;
                        default:
                            if (depth == 0 && chars[k] == separator)
                            {
                                return null;
                            }
                            break;
                    }
                }
            }
            // depth carries over from the first text. Example: "a = f(1," reaches depth 1, so its
            // ',' does not end the value; a next line "2)," brings depth back to 0, and its final
            // ',' returns null.
            while (reader.Peek() != -1)
            {
                string line = reader.ReadLine();
                output.Append(line);
                output.Append(StringPool.Lookup(-187751704));
                string trimmed = line.Trim();
                if (trimmed == StringPool.Lookup(-187799993) || trimmed.StartsWith(StringPool.Lookup(-187862017)))
                {
                    return line;
                }
                value.Append(line);
                char[] chars = line.ToCharArray();
                for (int k = 0; k < chars.Length; k++)
                {
                    switch (chars[k])
                    {
                        case '(':
                        case '[':
                            depth++;
                            break;
                        case ')':
                        case ']':
                            depth--;
                            break;
                        case '"':
                            k++;
                            while (k < chars.Length && chars[k] != '"')
                            {
                                k++;
                            }
                            break;
                        case '/':
                            if (k + 1 < chars.Length && chars[k + 1] == '/')
                            {
                                k = chars.Length;
                            }
                            break;
                        default:
                            if (depth == 0 && chars[k] == separator)
                            {
                                return null;
                            }
                            break;
                    }
                }
                value.Append(StringPool.Lookup(-187751704));
            }
            return null;
        }

        /// <summary>
        /// Splits a "name = value" text beginning at start. The scan runs from start + 1 to the
        /// first '=' outside double quotes and records the last closing quote. If the character at
        /// start is '#', the name is the text from start + 2 up to that quote; otherwise it is the
        /// trimmed text before '='. The value is the trimmed remainder after '=', without a
        /// trailing ','. Example: "key = 5," with start 0 stops at index 4 and gives "key" and "5".
        /// </summary>
        private string[] SplitAssignment(string text, int start)
        {
            char[] chars = text.ToCharArray();
            int i = start + 1;
            int quoteEnd = -1;
            for (; i < chars.Length; i++)
            {
                if (chars[i] == '"')
                {
                    i++;
                    for (; i < chars.Length; i++)
                    {
                        if (chars[i] == '"')
                        {
                            quoteEnd = i;
                            break;
                        }
                    }
                }
                else if (chars[i] == '=')
                {
                    break;
                }
            }
            string[] result = new string[2];
            if (text[start] == '#')
            {
                result[0] = text.Substring(start + 2, quoteEnd - (start + 2));
            }
            else
            {
                result[0] = text.Substring(start, i - start).Trim();
            }
            if (chars[chars.Length - 1] == ',')
            {
                result[1] = text.Substring(i + 1, chars.Length - 1 - (i + 1)).Trim();
            }
            else
            {
                result[1] = text.Substring(i + 1).Trim();
            }
            return result;
        }

        /// <summary>
        /// Reads five length-prefixed sections in order, passing over the first four bytes and the
        /// eight bytes after the second section. The order of these reads decides which section
        /// lands in which field.
        /// </summary>
        private void ReadSections(byte[] data)
        {
            int offset = 4;
            this.context.nhw = ReadSection(data, ref offset);
            this.context.nhx = ReadSection(data, ref offset);
            offset += 8;
            this.context.nhy = ReadSection(data, ref offset);
            this.context.nhz = ReadSection(data, ref offset);
            this.context.nia = ReadSection(data, ref offset);
        }

        /// <summary>
        /// A section is a 4-byte length read with BitConverter, in the machine's byte order,
        /// followed by that many bytes. InvalidDataException is thrown when the length field does
        /// not fit or the length is negative or runs past the end. Example: at offset 4 with a
        /// length of 10, bytes 8 to 17 are copied and offset becomes 18.
        /// </summary>
        private static byte[] ReadSection(byte[] data, ref int offset)
        {
            if (offset < 0 || data.Length < 4 || offset > data.Length - 4)
            {
                throw new InvalidDataException("Section header is out of range.");
            }
            int length = BitConverter.ToInt32(data, offset);
            offset += 4;
            if (length < 0 || length > data.Length - offset)
            {
                throw new InvalidDataException("Section length is out of range.");
            }
            byte[] section = new byte[length];
            Array.Copy(data, offset, section, 0, length);
            offset += length;
            return section;
        }
    }

    /// <summary>
    /// Copies count entries starting at offset into its own array when constructed, so replacing
    /// entries of the source array later does not affect it. An offset or count that reaches
    /// outside source throws while copying.
    /// </summary>
    internal sealed class ArraySlice : DataSourceBase
    {
        private readonly IPoint[] items;

        public ArraySlice(IPoint[] source, int offset, int count)
        {
            this.items = Slice(source, offset, count);
        }

        private static IPoint[] Slice(IPoint[] source, int offset, int count)
        {
            IPoint[] result = new IPoint[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = source[offset + i];
            }
            return result;
        }

        public override int Count()
        {
            return this.items.Length;
        }

        /// <summary>
        /// Throws NotSupportedException for every index.
        /// </summary>
        public override IPoint GetUnsupported(int index)
        {
            throw new NotSupportedException(StringPool.Lookup(-188351807));
        }

        public override IPoint GetAt(int index)
        {
            return this.items[index];
        }
    }

    /// <summary>
    /// Wraps a given stream in a BinaryDataReader and reports a fixed filter name from the string
    /// pool.
    /// </summary>
    internal sealed class StreamReaderFactory : StreamFilter
    {
        [Toggle(true)]
        protected override FilterOutputStream CreateFilter(Stream data)
        {
            return new BinaryDataReader(data);
        }

        protected override string GetFilterName()
        {
            return StringPool.Lookup(-187831994);
        }
    }

    internal sealed class HeptagonShapeFactory : ShapeBase3
    {
        /// <summary>
        /// Builds the outline from fourteen line segments: for each of seven steps, one line runs
        /// from an outer point to an inner point and a second runs on to the next outer point. num5
        /// is the first avsr value from ShapeSettings.bfno() when there is one, and 35591
        /// otherwise. That value is scaled by the smaller side when the rectangle is wider than
        /// tall, by the larger side otherwise, and divided by 100000.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF rect)
        {
            int num2;
            float x = rect.X;
            float y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;
            float num5 = 0f;
            if (ShapeSettings.bfno() != null)
            {
                if (ShapeSettings.bfno().avsr.Count > 0)
                {
                    if (width > height)
                    {
                        // Example: a 200 by 100 rectangle with an avsr value of 50000 gives 100 *
                        // 50000 / 100000 = 50.
                        num5 = Math.Min(width, height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
                    }
                    else
                    {
                        num5 = Math.Max(width, height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
                    }
                }
                else
                {
                    if (width > height)
                    {
                        num5 = (Math.Min(width, height) * 35591f) / 100000f;
                    }
                    else
                    {
                        num5 = (Math.Max(width, height) * 35591f) / 100000f;
                    }
                }
            }
            else if (width > height)
            {
                num5 = (Math.Min(width, height) * 35591f) / 100000f;
            }
            else
            {
                num5 = (Math.Max(width, height) * 35591f) / 100000f;
            }
            // The height is scaled by 2 / (1 + sin) of 450/7 degrees and the width is divided by
            // cos of 90/7 degrees, with both angles passed through AngleMath2.bunz. x then moves
            // left by half of the width that was added.
            height = (float)(2f * height / (1.0 + Math.Sin(AngleMath2.bunz(64.28571428571429))));
            width = (float)(width / Math.Cos(AngleMath2.bunz(12.857142857142858)));
            // num6 is half the rectangle height minus num5, and innerHeight is the scaled height
            // minus twice num6. num8 scales the width by the same ratio, giving the inner width.
            float num6 = rect.Height / 2f - num5;
            float innerHeight = height - (2f * num6);
            float num8 = (innerHeight * width) / height;
            x = (float)(x - ((width * (1.0 - Math.Cos(AngleMath2.bunz(12.857142857142858)))) / 2.0));
            GraphicsPath path = new GraphicsPath();
            PointF[] rectPTS = new PointF[3];
            for (num2 = 0; num2 < 7; num2++)
            {
                // num2 * 360 / 7 uses integer division, so the steps are 0, 51, 102, 154, 205, 257
                // and 308 degrees, and 360 for the last closing point. Outer points sit 12 below
                // each step and inner points 12 above it. Coordinates are cast to int, so the
                // points fall on whole units.
                rectPTS[0] = new PointF((int)(x + (width / 2f) + (Math.Cos(AngleMath2.bunz(-12 + num2 * 360 / 7)) * width / 2.0)), (int)(y + (height / 2f) - (Math.Sin(AngleMath2.bunz(-12 + num2 * 360 / 7)) * height / 2.0)));
                rectPTS[2] = new PointF((int)(x + (width / 2f) + (Math.Cos(AngleMath2.bunz(-12 + (num2 + 1) * 360 / 7)) * width / 2.0)), (int)(y + (height / 2f) - (Math.Sin(AngleMath2.bunz(-12 + (num2 + 1) * 360 / 7)) * height / 2.0)));
                rectPTS[1] = new PointF((int)(x + (width / 2f) + (Math.Cos(AngleMath2.bunz(12 + num2 * 360 / 7)) * num8 / 2.0)), (int)(y + (height / 2f) - (Math.Sin(AngleMath2.bunz(12 + num2 * 360 / 7)) * innerHeight / 2.0)));
                path.AddLine(rectPTS[0], rectPTS[1]);
                path.AddLine(rectPTS[1], rectPTS[2]);
            }
            return path;
        }

        /// <summary>
        /// Uses the same scaling and shift as CreatePath but returns seven outer points as floats,
        /// starting at -38 on each step. The sine term is added to y rather than subtracted, which
        /// mirrors the vertical direction compared with CreatePath.
        /// </summary>
        internal static PointF[] GetHeptagonPoints(RectangleF rect)
        {
            float x = rect.X;
            float y = rect.Y;
            float num7 = rect.Width;
            float num8 = rect.Height;
            num8 = (float)(2f * num8 / (1.0 + Math.Sin(AngleMath2.bunz(64.28571428571429))));
            num7 = (float)(num7 / Math.Cos(AngleMath2.bunz(12.857142857142858)));
            x = (float)(x - ((num7 * (1.0 - Math.Cos(AngleMath2.bunz(12.857142857142858)))) / 2.0));
            PointF[] pointfArray = new PointF[7];
            for (int i = 0; i < pointfArray.Length; i++)
            {
                pointfArray[i] = new PointF((float)((x + (num7 / 2f)) + (Math.Cos(AngleMath2.bunz(-38 + i * 360 / 7)) * num7 / 2.0)), (float)((y + (num8 / 2f)) + (Math.Sin(AngleMath2.bunz(-38 + i * 360 / 7)) * num8 / 2.0)));
            }
            return pointfArray;
        }
    }

    /// <summary>
    /// Holds two IsoDateTimeValue fields that are read from, and written back to, positions 0 and 1
    /// of a sequence.
    /// </summary>
    internal sealed class ValuePair6 : SerializableBase
    {
        private IsoDateTimeValue primaryKey;
        private IsoDateTimeValue secondaryKey;

        /// <summary>
        /// Items are sorted by their GetCount value, 0 or 1; other values are ignored. A missing
        /// item leaves its field null, and a repeated one keeps the value read last.
        /// </summary>
        private ValuePair6(ElementSet set)
        {
            foreach (Source item in set)
            {
                if (item.GetCount() == 0)
                {
                    this.primaryKey = IsoDateTimeValue.FromValue(item, false);
                }
                else if (item.GetCount() == 1)
                {
                    this.secondaryKey = IsoDateTimeValue.FromValue(item, false);
                }
            }
        }

        /// <summary>
        /// Returns an existing ValuePair6 unchanged, builds one from an ElementSet, or unwraps an
        /// EffectEntry through acah and tries again. Any other type raises ArgumentException with
        /// the type name in the message.
        /// </summary>
        public static ValuePair6 From(object B)
        {
            if (B is ValuePair6)
            {
                return (ValuePair6)B;
            }
            if (B is ElementSet)
            {
                return new ValuePair6((ElementSet)B);
            }
            if (B is EffectEntry)
            {
                return From(EffectEntry.acah((EffectEntry)B));
            }
            throw new ArgumentException(StringPool.Lookup(-188308791) + StreamUtil.GetTypeName(B), StringPool.Lookup(-188307936));
        }

        public IsoDateTimeValue GetPrimaryKey()
        {
            return this.primaryKey;
        }

        public IsoDateTimeValue GetSecondaryKey()
        {
            return this.secondaryKey;
        }

        /// <summary>
        /// Both fields are passed to xgz with false and their positions 0 and 1, matching the
        /// GetCount values the constructor reads.
        /// </summary>
        public override Asn1Object GetIdentity()
        {
            ElementCollection B = new ElementCollection();
            B.xgz(false, 0, this.primaryKey);
            B.xgz(false, 1, this.secondaryKey);
            return new DerSequence(B);
        }
    }

}
