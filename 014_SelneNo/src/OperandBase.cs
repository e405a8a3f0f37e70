/// <summary>
/// Builds and reads value nodes for parsed style values. Each node holds a kind code and sits in a
/// doubly linked chain: a node's constructor links itself after the node passed as previous, so
/// factories are called in order, each taking the prior result. The parse methods turn scanner
/// tokens into nodes: numbers, hex digit tokens (as three int nodes under an operator) and URLs
/// (with percent decoding). Nested subclasses override only the accessors that fit their kind, and
/// the rest throw. DetachChain and LinkChain break a chain into loose nodes and rejoin them in a
/// new order.
/// </summary>
internal abstract class OperandBase : INodeTree {
    /// <summary>
    /// Link toward the chain's start. GetLastChild returns it, so repeated GetLastChild calls move
    /// toward the first node.
    /// </summary>
    private INodeTree previous;

    /// <summary>
    /// Link toward the chain's end. It is set by the following node's constructor and returned by
    /// GetFirstChild.
    /// </summary>
    private INodeTree next;

    /// <summary>
    /// Kind code fixed by each subclass or factory. GetDepth returns it, and GetName and
    /// OperatorNode.GetPath switch on it.
    /// </summary>
    private short kind;

    /// <summary>
    /// Compiled once. ParseUrl uses it only when the decoded URL still holds a backslash.
    /// </summary>
    private static System.Text.RegularExpressions.Regex escapeRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522999390));

    protected OperandBase(short kind, INodeTree previous) {
        this.previous = previous;
        this.kind = kind;
        // previous must be null or an OperandBase because of the cast. Any earlier forward link of
        // previous is overwritten, so two nodes built on the same previous leave only the later
        // one reachable going forward.
        if (previous != null) {
            ((OperandBase)previous).next = this;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetDepth() {
        return kind;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public INodeTree GetParent() {
        // Follows previous links until one is null, so the result is the chain's first node. For a
        // red, green, blue chain called on blue it returns red; a lone node returns itself.
        INodeTree node;
        node = this;
        for (; node.GetLastChild() != null; node = node.GetLastChild()) {
        }
        return node;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public INodeTree GetFirstChild() {
        return next;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public INodeTree GetLastChild() {
        return previous;
    }

    /// <summary>
    /// This and the other throwing accessors are defaults. Only subclasses whose kind carries that
    /// data override them, so callers must know the kind before calling.
    /// </summary>
    public virtual int GetIndex() {
        throw new System.InvalidOperationException();
    }

    public virtual float GetWeight() {
        throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Maps fixed kind codes to string-table names, with kind 14 as an empty name. Any other code
    /// throws with the kind in the message; that includes the kinds of int, string and URL nodes.
    /// DimensionNode replaces this method with its unit.
    /// </summary>
    public virtual string GetName() {
        switch (kind) {
            case 19:
            return StringTable.GetString(1522925908);
            case 28:
            return StringTable.GetString(1522925883);
            case 15:
            return StringTable.GetString(1522925939);
            case 16:
            return StringTable.GetString(1522925946);
            case 29:
            return StringTable.GetString(1522925847);
            case 33:
            return StringTable.GetString(1522925835);
            case 18:
            return StringTable.GetString(1522925894);
            case 34:
            return StringTable.GetString(1522926066);
            case 20:
            return StringTable.GetString(1522925919);
            case 31:
            return StringTable.GetString(1522925848);
            case 23:
            return StringTable.GetString(1522929370);
            case 22:
            return StringTable.GetString(1522925872);
            case 17:
            return StringTable.GetString(1522925933);
            case 21:
            return StringTable.GetString(1522925897);
            case 30:
            return StringTable.GetString(1522925869);
            case 14:
            return string.Empty;
            case 32:
            return StringTable.GetString(1522925827);
            default:
            throw new System.InvalidOperationException(string.Format(StringTable.GetString(1522999347), kind));
        }
    }

    public virtual string GetPath() {
        throw new System.InvalidOperationException();
    }

    public virtual INodeTree GetNext() {
        throw new System.InvalidOperationException();
    }

    public virtual string GetLabel() {
        throw new System.InvalidOperationException();
    }

    public static INodeTree CreateQuoted(INodeTree previous, string text) {
        int start;
        start = 0;
        int length;
        length = text.Length;
        int last;
        last = length - 1;
        bool quoted;
        quoted = false;
        // A one-character text made of just a quote matches both ends; length is kept at 0, so
        // the result is empty.
        if (text[0] == '\'' || text[0] == '"') {
            start = 1;
            length = length - 1;
            quoted = true;
        }
        // Each end is checked on its own, so mismatched quotes are stripped too. For 'abc' (length
        // 5), start is 1 and length becomes Max(0, 4 - 1) = 3, giving abc. For abc' alone, length
        // is 3 - 0 = 3. text must be non-empty because text[0] is read first.
        if (text[last] == '\'' || text[last] == '"') {
            length = System.Math.Max(0, last - start);
            quoted = true;
        }
        if (quoted) {
            return new OperandBase.QuotedStringNode(previous, text.Substring(start, length));
        }
        // Unquoted text is kept whole but still becomes a kind-36 quoted-string node.
        return new OperandBase.QuotedStringNode(previous, text);
    }

    public static INodeTree CreateString(INodeTree previous, string text) {
        return new OperandBase.StringNode(previous, text);
    }

    public static INodeTree CreateInt(INodeTree previous, int value) {
        return new OperandBase.IntNode(previous, value);
    }

    public static INodeTree CreateFunction(INodeTree previous, short kind) {
        return new OperandBase.FunctionNode(kind, previous);
    }

    public static INodeTree CreateFunction(INodeTree previous, short kind, string label) {
        return new OperandBase.FunctionNode(kind, label, previous);
    }

    public static INodeTree CreateFloat(INodeTree previous, short kind, float value) {
        return new OperandBase.FloatNode(kind, value, previous);
    }

    public static INodeTree CreateDimension(INodeTree previous, float value, string unit) {
        return new OperandBase.DimensionNode(previous, value, unit);
    }

    public static INodeTree CreateBinary(INodeTree previous, string path, INodeTree operand) {
        return new OperandBase.BinaryNode(previous, path, operand);
    }

    public static INodeTree CreateOperator(INodeTree previous, short kind, INodeTree operand) {
        return new OperandBase.OperatorNode(previous, kind, operand);
    }

    public static INodeTree CreateListFunction(INodeTree previous, IVariantArray token) {
        System.Collections.Generic.List<string> parts;
        // Splits the key on spaces, drops the first word and joins the rest with a string-table
        // separator into the label of a kind-47 function node. A key with no words makes RemoveAt
        // throw.
        parts = new System.Collections.Generic.List<string>(token.GetKey().Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries));
        parts.RemoveAt(0);
        return new OperandBase.FunctionNode((short)47, string.Join(StringTable.GetString(1522931482), parts.ToArray()), previous);
    }

    public static INodeTree ParseHexColor(INodeTree previous, IVariantArray token) {
        INodeTree result;
        result = null;
        string text;
        text = token.GetKey();
        int red;
        int green;
        int blue;
        int digitCount;
        // The first character is skipped, so only the characters after it are counted. Three or
        // six digits are accepted; any other count throws the error built by ErrorFactory.azba.
        digitCount = text.Length - 1;
        switch (digitCount) {
            case 3:
            char redChar;
            redChar = char.ToLower(text[1]);
            char greenChar;
            greenChar = char.ToLower(text[2]);
            char blueChar;
            blueChar = char.ToLower(text[3]);
            if (!ErrorFactory.azav(redChar) || !ErrorFactory.azav(greenChar) || !ErrorFactory.azav(blueChar)) {
                throw ErrorFactory.azba(token);
            }
            red = ErrorFactory.azaw(redChar);
            // Repeats the digit in both nibbles, so a becomes 10 | 160 = 170, the same value as
            // the six-digit form aa.
            red |= red << 4;
            green = ErrorFactory.azaw(greenChar);
            green |= green << 4;
            blue = ErrorFactory.azaw(blueChar);
            blue |= blue << 4;
            result = CreateInt(null, red);
            result = CreateInt(result, green);
            result = CreateInt(result, blue);
            break;
            case 6:
            char redHigh;
            redHigh = char.ToLower(text[1]);
            char redLow;
            redLow = char.ToLower(text[2]);
            char greenHigh;
            greenHigh = char.ToLower(text[3]);
            char greenLow;
            greenLow = char.ToLower(text[4]);
            char blueHigh;
            blueHigh = char.ToLower(text[5]);
            char blueLow;
            blueLow = char.ToLower(text[6]);
            if (!ErrorFactory.azav(redHigh) || !ErrorFactory.azav(redLow) || !ErrorFactory.azav(greenHigh) || !ErrorFactory.azav(greenLow) || !ErrorFactory.azav(blueHigh) || !ErrorFactory.azav(blueLow)) {
                throw ErrorFactory.azba(token);
            }
            int fullRed;
            // The high digit fills the upper four bits: for f0, 15 << 4 | 0 = 240.
            fullRed = ErrorFactory.azaw(redHigh) << 4 | ErrorFactory.azaw(redLow);
            int fullGreen;
            fullGreen = ErrorFactory.azaw(greenHigh) << 4 | ErrorFactory.azaw(greenLow);
            int fullBlue;
            fullBlue = ErrorFactory.azaw(blueHigh) << 4 | ErrorFactory.azaw(blueLow);
            result = CreateInt(null, fullRed);
            result = CreateInt(result, fullGreen);
            result = CreateInt(result, fullBlue);
            break;
            default:
            throw ErrorFactory.azba(token);
        }
        // The three int nodes form a chain ending at blue. GetParent walks back to the red node,
        // which becomes the operand of a kind-27 operator node chained after previous.
        return CreateOperator(previous, 27, result.GetParent());
    }

    /// <summary>
    /// Reads an optional sign, then a number token. Integers become int nodes, clamped to the int
    /// range. Kind 42 becomes a dimension: the leading digits and dots, signed, are its value and
    /// the rest of the text its unit. Other codes become float nodes that keep the scanned code as
    /// their kind.
    /// </summary>
    public static INodeTree ParseNumber(INodeTree previous, IVariantArray token) {
        TextScanner scanner;
        scanner = TextScanner.Create(token);
        short sign;
        sign = 1;
        int code;
        // Codes 1 and 2 are a leading plus or minus sign. Either one is consumed and the next
        // token scanned; otherwise the first code is the number itself.
        code = scanner.Scan();
        switch (code) {
            case 1:
            sign = 1;
            code = scanner.Scan();
            break;
            case 2:
            sign = -1;
            code = scanner.Scan();
            break;
        }
        long value;
        switch (code) {
            case 13:
            value = 0;
            // If the text does not parse, TryParse leaves value at 0 and an int node of 0 results.
            // Out-of-range values clamp: 3000000000 becomes int.MaxValue, and -3000000000 becomes
            // int.MinValue.
            if (long.TryParse(scanner.GetTokenText(), out value)) {
                value *= sign;
                if (value < -2147483648L) {
                    return new OperandBase.IntNode(previous, int.MinValue);
                } else if (value > 2147483647L) {
                    return new OperandBase.IntNode(previous, int.MaxValue);
                }
            }
            return new OperandBase.IntNode(previous, (int)value);
            case 14:
            // Code 14 leaves the switch and is parsed below as a float node of kind 14.
            break;
            default:
            if (code == 42) {
                string dimText;
                dimText = scanner.GetTokenText();
                int numEnd;
                numEnd = 0;
                // Takes the leading run of digits and dots as the number, so 12.5px splits into
                // 12.5 and unit px, or -12.5 after a minus sign. Text that starts with neither
                // gives an empty number, and float.Parse throws FormatException.
                while (numEnd < dimText.Length && (char.IsDigit(dimText[numEnd]) || dimText[numEnd] == '.')) {
                    numEnd++;
                }
                return new OperandBase.DimensionNode(previous, float.Parse(dimText.Substring(0, numEnd), StyleResolver.couj) * sign, dimText.Substring(numEnd));
            }
            break;
        }
        float number;
        // Uses the StyleResolver.couj format provider. The scanned code, not a fixed kind, becomes
        // the node's kind.
        number = float.Parse(scanner.GetTokenText(), StyleResolver.couj) * sign;
        return new OperandBase.FloatNode((short)code, number, previous);
    }

    public static INodeTree ParseUrl(INodeTree previous, IVariantArray token) {
        string url;
        int i;
        string[] parts;
        int start;
        // Slices from just after the first opening parenthesis up to, but not including, the key's
        // last character. For url( 'a%20b' ) that is index 4 with length 14 - 1 - 4 = 9, and
        // trimming quotes and whitespace then leaves a%20b. With no parenthesis, start becomes 0.
        start = token.GetKey().IndexOf('(');
        start++;
        url = token.GetKey().Substring(start, token.GetKey().Length - 1 - start);
        url = url.Trim(new char[] {'\'', '"', '\t', '\n', '\f', '\r', ' '});
        // A piece after a percent sign whose first two characters parse as hex is rebuilt from
        // that character code and its remainder through one string-table format. Shorter or
        // non-hex pieces go through another format. For a%20b the second piece gives code 32 and
        // remainder b.
        parts = url.Split(new char[] {'%'});
        System.Text.StringBuilder builder;
        builder = new System.Text.StringBuilder(parts[0]);
        for (i = 1; i < parts.Length; i++) {
            if (parts[i].Length >= 2) {
                int code;
                if (int.TryParse(parts[i].Substring(0, 2), System.Globalization.NumberStyles.HexNumber, StyleResolver.couj, out code)) {
                    builder.AppendFormat(StringTable.GetString(1522999654), (char)code, parts[i].Substring(2));
                } else {
                    builder.AppendFormat(StringTable.GetString(1522999322), parts[i]);
                }
            } else {
                builder.AppendFormat(StringTable.GetString(1522999322), parts[i]);
            }
        }
        url = builder.ToString();
        // Backslash handling runs after percent decoding, so a backslash produced by decoding is
        // also matched.
        if (url.IndexOf('\\') != -1) {
            url = escapeRegex.Replace(url, Unescape);
        }
        return new OperandBase.UrlNode(previous, url);
    }

    /// <summary>
    /// Walks forward from chain, cuts both links of every node and returns the nodes in order. The
    /// following node is read before the cuts because they clear next. The start node's
    /// predecessor, if any, loses its forward link but is not added. chain must not be null.
    /// </summary>
    public static System.Collections.Generic.IList<INodeTree> DetachChain(INodeTree chain) {
        System.Collections.Generic.List<INodeTree> list;
        list = new System.Collections.Generic.List<INodeTree>();
        do {
            OperandBase node;
            node = (OperandBase)chain;
            INodeTree following;
            following = chain.GetFirstChild();
            if (node.previous != null) {
                ((OperandBase)node.previous).next = null;
                node.previous = null;
            }
            if (node.next != null) {
                ((OperandBase)node.next).previous = null;
                node.next = null;
            }
            list.Add(chain);
            chain = following;
        } while (chain != null);
        return list;
    }

    /// <summary>
    /// Relinks the nodes in list order and returns the last one; GetParent on the result reaches
    /// the first. The first node's previous and the last node's next are left as they were, so
    /// nodes from DetachChain rejoin into a standalone chain. At least one node is expected.
    /// </summary>
    public static INodeTree LinkChain(System.Collections.Generic.IList<INodeTree> nodes) {
        System.Collections.Generic.IEnumerator<INodeTree> enumerator;
        enumerator = nodes.GetEnumerator();
        enumerator.MoveNext();
        OperandBase last;
        last = (OperandBase)enumerator.Current;
        while (enumerator.MoveNext()) {
            OperandBase node;
            node = (OperandBase)enumerator.Current;
            node.previous = last;
            last.next = node;
            last = node;
        }
        return last;
    }

    private static string Unescape(System.Text.RegularExpressions.Match match) {
        // Keeps every character of the match after the first.
        return match.ToString().Substring(1);
    }

    /// <summary>
    /// Kind-41 node carrying a path string and a separate operand. GetNext returns that operand,
    /// not the chain's next link.
    /// </summary>
    internal sealed class BinaryNode : OperandBase {
        private string path;

        private INodeTree operand;

        public BinaryNode(INodeTree previous, string path, INodeTree operand) : base(41, previous) {
            this.path = path;
            this.operand = operand;
        }

        public override string GetPath() {
            return path;
        }

        public override INodeTree GetNext() {
            return operand;
        }
    }

    /// <summary>
    /// Kind 13. GetWeight converts the int to float, so values above 2^24 can round: 16777217 reads
    /// back as 16777216.
    /// </summary>
    internal sealed class IntNode : OperandBase {
        private int value;

        public IntNode(INodeTree previous, int value) : base(13, previous) {
            this.value = value;
        }

        public override int GetIndex() {
            return value;
        }

        public override float GetWeight() {
            return value;
        }

        public override string ToString() {
            return GetIndex().ToString();
        }
    }

    /// <summary>
    /// The kind comes from the caller (in ParseNumber, the scanned code), so GetName works only for
    /// codes listed in the base switch.
    /// </summary>
    internal sealed class FloatNode : OperandBase {
        private float value;

        public FloatNode(short kind, float value, INodeTree previous) : base(kind, previous) {
            this.value = value;
        }

        public override float GetWeight() {
            return value;
        }

        public override string ToString() {
            return GetWeight().ToString();
        }
    }

    /// <summary>
    /// Kind 36, produced by CreateQuoted whether or not quotes were stripped.
    /// </summary>
    internal sealed class QuotedStringNode : OperandBase {
        private string text;

        public QuotedStringNode(INodeTree previous, string text) : base(36, previous) {
            this.text = text;
        }

        public override string GetLabel() {
            return text;
        }

        public override string ToString() {
            return GetLabel();
        }
    }

    /// <summary>
    /// Kind 35. Its text is stored as given, with no quote handling.
    /// </summary>
    internal sealed class StringNode : OperandBase {
        private string text;

        public StringNode(INodeTree previous, string text) : base(35, previous) {
            this.text = text;
        }

        public override string GetLabel() {
            return text;
        }

        public override string ToString() {
            return GetLabel();
        }
    }

    /// <summary>
    /// Kind 24. The label holds the decoded URL, and ToString wraps it between two string-table
    /// pieces.
    /// </summary>
    internal sealed class UrlNode : OperandBase {
        private string url;

        public UrlNode(INodeTree previous, string url) : base(24, previous) {
            this.url = url;
        }

        public override string GetLabel() {
            return url;
        }

        public override string ToString() {
            return StringTable.GetString(1522999381) + GetLabel() + StringTable.GetString(1522931795);
        }
    }

    /// <summary>
    /// Without a label, GetLabel falls back to the throwing base accessor.
    /// </summary>
    internal sealed class FunctionNode : OperandBase {
        private string label;

        public FunctionNode(short kind, INodeTree previous) : base(kind, previous) {
        }

        public FunctionNode(short kind, string label, INodeTree previous) : base(kind, previous) {
            this.label = label;
        }

        public override string GetLabel() {
            if (label != null) {
                return label;
            }
            return base.GetLabel();
        }
    }

    /// <summary>
    /// The kind is supplied by the caller. GetPath maps kinds 27, 38, 25 and 26 to fixed strings
    /// and throws for any other kind, and ToString passes that exception up.
    /// </summary>
    private sealed class OperatorNode : OperandBase {
        private INodeTree operand;

        public OperatorNode(INodeTree previous, short kind, INodeTree operand) : base(kind, previous) {
            this.operand = operand;
        }

        public override INodeTree GetNext() {
            return operand;
        }

        public override string GetPath() {
            switch (GetDepth()) {
                case 27:
                return StringTable.GetString(1522999685);
                case 38:
                return StringTable.GetString(1522948059);
                case 25:
                return StringTable.GetString(1522999695);
                case 26:
                return StringTable.GetString(1522999421);
                default:
                return base.GetPath();
            }
        }

        public override string ToString() {
            System.Text.StringBuilder builder;
            builder = new System.Text.StringBuilder();
            builder.Append(GetPath());
            builder.Append(StringTable.GetString(1522999394));
            return builder.ToString();
        }
    }

    /// <summary>
    /// Kind 42. GetName returns the unit instead of using the shared kind table, so it does not
    /// throw.
    /// </summary>
    internal sealed class DimensionNode : OperandBase {
        private float value;

        private string unit;

        public DimensionNode(INodeTree previous, float value, string unit) : base(42, previous) {
            this.value = value;
            this.unit = unit;
        }

        public override float GetWeight() {
            return value;
        }

        public override string GetName() {
            return unit;
        }
    }
}
