/*
 * Builds and holds the terms of a parsed expression as a doubly linked chain of nodes, each
 * carrying a short kind code that selects its behaviour. The static Create and Parse methods turn
 * tree nodes or raw values into the matching nested subclass and append it after the given
 * previous term. The base value accessors throw InvalidOperationException, and each subclass
 * overrides only the ones that fit its kind. Detach splits a chain into loose nodes, Link rejoins
 * a list of them and returns the tail, and GetRoot walks back to the head.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

internal abstract partial class ExpressionNode : Context2
{
    /// <summary>
    /// Link to the term before this one; null marks the head of the chain, which GetRoot relies on
    /// to stop.
    /// </summary>
    private Context2 previous;
    /// <summary>
    /// Link to the term after this one; it is set by the following node's constructor or by Link,
    /// and cleared by Detach.
    /// </summary>
    private Context2 next;
    /// <summary>
    /// Kind code chosen by each subclass constructor, for example 13 for IntegerLiteral and 24 for
    /// TextLiteral; OperatorName and UnaryOperator.GetSymbol switch on it.
    /// </summary>
    private short kind;

    /// <summary>
    /// parentTerm is the previous term in the chain, not a tree parent, and must be an
    /// ExpressionNode or null, because it is cast to reach its next field.
    /// </summary>
    protected ExpressionNode(short kind, Context2 parentTerm)
    {
        this.previous = parentTerm;
        this.kind = kind;
        // Appending overwrites whatever next link the previous term held, while its former
        // follower keeps its own previous link.
        if (parentTerm != null)
        {
            ((ExpressionNode)parentTerm).next = this;
        }
    }

    /// <summary>
    /// ParseEscapedString uses this when the text holds a backslash, and UnescapeMatch replaces
    /// each match with itself minus its first character.
    /// </summary>
    private static readonly Regex escapePattern = new Regex(StringDecoder.DecodeString(312638769));

    public short Kind()
    {
        return this.kind;
    }

    /// <summary>
    /// Follows previous links back to the head, so for three chained CreateInteger calls it returns
    /// the first value created.
    /// </summary>
    public Context2 GetRoot()
    {
        Context2 sibling = this;

        while (sibling.Previous() != null)
        {
            sibling = sibling.Previous();
        }

        return sibling;
    }

    public Context2 Next()
    {
        return this.next;
    }

    public Context2 Previous()
    {
        return this.previous;
    }

    /// <summary>
    /// The base value accessors throw InvalidOperationException; IntegerLiteral, DecimalLiteral and
    /// ScaledText override the numeric ones for their kinds.
    /// </summary>
    public virtual int ToInteger()
    {
        throw new InvalidOperationException();
    }

    public virtual float ToDecimal()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Maps the kind code to a decoded name. Kind 14 yields an empty string, and any unlisted kind
    /// throws with the kind in the message. ScaledText overrides this to return its unit text
    /// instead.
    /// </summary>
    public virtual string OperatorName()
    {
        switch (this.kind)
        {
            case 19:
                return StringDecoder.DecodeString(312695355);

            case 28:
                return StringDecoder.DecodeString(312696300);

            case 15:
                return StringDecoder.DecodeString(312695316);

            case 16:
                return StringDecoder.DecodeString(312695341);

            case 29:
                return StringDecoder.DecodeString(312696312);

            case 33:
                return StringDecoder.DecodeString(312696220);

            case 18:
                return StringDecoder.DecodeString(312696265);

            case 34:
                return StringDecoder.DecodeString(312696213);

            case 20:
                return StringDecoder.DecodeString(312695344);

            case 31:
                return StringDecoder.DecodeString(312696207);

            case 23:
                return StringDecoder.DecodeString(312693312);

            case 22:
                return StringDecoder.DecodeString(312696279);

            case 17:
                return StringDecoder.DecodeString(312695330);

            case 21:
                return StringDecoder.DecodeString(312696286);

            case 30:
                return StringDecoder.DecodeString(312696290);

            case 14:
                return string.Empty;

            case 32:
                return StringDecoder.DecodeString(312696196);

            default:
                throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312638676), this.kind));
        }
    }

    public virtual string GetSymbol()
    {
        throw new InvalidOperationException();
    }

    public virtual Context2 GetOperand()
    {
        throw new InvalidOperationException();
    }

    public virtual string GetText()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Strips one quote character, single or double, from each end independently, and needs a
    /// non-empty string because the first character is read directly. Example: 'ab' has length 4,
    /// giving start 1 and end 3, then end = max(0, 3 - 1) = 2, so Substring(1, 2) yields ab.
    /// </summary>
    public static Context2 CreateText(Context2 parent, string @operator)
    {
        bool hasSymbo = false;

        int start = 0;
        int end = @operator.Length;
        int number = end - 1;

        if (@operator[0] == '\'' || @operator[0] == '"')
        {
            start = 1;
            // With only a leading quote, length minus one characters remain after the start index.
            end -= start;
            hasSymbo = true;
        }

        if (@operator[number] == '\'' || @operator[number] == '"')
        {
            // Math.Max keeps the length at zero when the whole string is one quote character, so a
            // lone quote yields an empty TextToken.
            end = Math.Max(0, number - start);
            hasSymbo = true;
        }

        if (hasSymbo)
        {
            return new TextToken(parent, @operator.Substring(start, end));
        }
        else
        {
            return new TextToken(parent, @operator);
        }
    }

    public static Context2 CreateIdentifier(Context2 parent, string name)
    {
        return new IdentifierLiteral(parent, name);
    }

    public static Context2 CreateInteger(Context2 parent, int number)
    {
        return new IntegerLiteral(parent, number);
    }

    public static Context2 CreateOperator(Context2 parent, short number)
    {
        return new NameReference(number, parent);
    }

    public static Context2 CreateOperator(Context2 parent, short number, string numberR)
    {
        return new NameReference(number, numberR, parent);
    }

    public static Context2 CreateDecimal(Context2 parent, short number, float numberF)
    {
        return new DecimalLiteral(number, numberF, parent);
    }

    public static Context2 CreateScaledText(Context2 parent, float value, string text)
    {
        return new ScaledText(parent, value, text);
    }

    public static Context2 CreateExternalReference(Context2 parent, string name, Context2 underlyingTerm)
    {
        return new ExternalReference(parent, name, underlyingTerm);
    }

    public static Context2 CreateUnary(Context2 parent, short kind, Context2 underlyingTerm)
    {
        return new UnaryOperator(parent, kind, underlyingTerm);
    }

    /// <summary>
    /// Splits the label on spaces, drops the first word and joins the rest with a decoded separator
    /// into a kind 47 NameReference; a label with no words makes RemoveAt throw.
    /// </summary>
    public static Context2 CreateNameReference(Context2 parent, ITreeNode node)
    {
        List<string> parts = new List<string>(node.GetLabel().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        parts.RemoveAt(0);
        return new NameReference(47, string.Join(StringDecoder.DecodeString(312691584), parts.ToArray()), parent);
    }

    /// <summary>
    /// Reads the label after its first character as 3 or 6 hex digits, case-insensitive; any other
    /// length or any non-hex digit throws a located error for the node.
    /// </summary>
    public static Context2 ParseHexLiteral(Context2 parent, ITreeNode node)
    {
        Context2 components;
        string label = node.GetLabel();
        int digitCount = label.Length - 1;

        if (digitCount == 3)
        {
            char r = char.ToLower(label[1]);
            char g = char.ToLower(label[2]);
            char b = char.ToLower(label[3]);
            if (!ErrorFactory.IsHexDigit(r) || !ErrorFactory.IsHexDigit(g) || !ErrorFactory.IsHexDigit(b))
            {
                throw ErrorFactory.CreateLocatedError(node);
            }

            // The short form doubles each digit: a (10) becomes 10 | 160 = 170, the same value as
            // aa.
            int red = ErrorFactory.HexDigitValue(r);
            red |= red << 4;
            int green = ErrorFactory.HexDigitValue(g);
            green |= green << 4;
            int blue = ErrorFactory.HexDigitValue(b);
            blue |= blue << 4;

            components = CreateInteger(null, red);
            components = CreateInteger(components, green);
            components = CreateInteger(components, blue);
        }
        else if (digitCount == 6)
        {
            char r1 = char.ToLower(label[1]);
            char r2 = char.ToLower(label[2]);
            char g1 = char.ToLower(label[3]);
            char g2 = char.ToLower(label[4]);
            char b1 = char.ToLower(label[5]);
            char b2 = char.ToLower(label[6]);
            if (!ErrorFactory.IsHexDigit(r1) || !ErrorFactory.IsHexDigit(r2) || !ErrorFactory.IsHexDigit(g1)
                || !ErrorFactory.IsHexDigit(g2) || !ErrorFactory.IsHexDigit(b1) || !ErrorFactory.IsHexDigit(b2))
            {
                throw ErrorFactory.CreateLocatedError(node);
            }

            // The long form takes the high digit shifted by four, OR the low digit, so 1f gives 16
            // + 15 = 31.
            int red = ErrorFactory.HexDigitValue(r1) << 4 | ErrorFactory.HexDigitValue(r2);
            int green = ErrorFactory.HexDigitValue(g1) << 4 | ErrorFactory.HexDigitValue(g2);
            int blue = ErrorFactory.HexDigitValue(b1) << 4 | ErrorFactory.HexDigitValue(b2);

            components = CreateInteger(null, red);
            components = CreateInteger(components, green);
            components = CreateInteger(components, blue);
        }
        else
        {
            throw ErrorFactory.CreateLocatedError(node);
        }

        // The three IntegerLiterals are chained red, green, blue, and GetRoot hands the red node,
        // the head, to a kind 27 UnaryOperator as its operand.
        return CreateUnary(parent, 27, components.GetRoot());
    }

    /// <summary>
    /// A scanner token of 1 or 2 before the number sets the sign to plus or minus and is skipped;
    /// the kind of the next token picks the node type.
    /// </summary>
    public static Context2 ParseNumberLiteral(Context2 parent, ITreeNode content)
    {
        StringScanner scanner = StringScanner.Create(content);
        short sign = 1;
        int value = scanner.Scan();
        if (value == 1)
        {
            sign = 1;
            value = scanner.Scan();
        }
        else if (value == 2)
        {
            sign = -1;
            value = scanner.Scan();
        }

        switch (value)
        {
            case 13:
                {
                    long lValue = 0L;
                    // A token that long.TryParse rejects leaves lValue at 0, which gives an
                    // IntegerLiteral of 0.
                    if (long.TryParse(scanner.GetTokenText(), out lValue))
                    {
                        lValue *= sign;
                        // Parsing through long lets out-of-range values clamp instead of
                        // overflowing: 3000000000 becomes int.MaxValue, and with a minus sign,
                        // -3000000000 becomes int.MinValue.
                        if (lValue < int.MinValue)
                        {
                            return new IntegerLiteral(parent, int.MinValue);
                        }

                        if (lValue > int.MaxValue)
                        {
                            return new IntegerLiteral(parent, int.MaxValue);
                        }
                    }

                    return new IntegerLiteral(parent, (int)lValue);
                }

            case 42:
                {
                    // Kind 42: the leading digits and dots form the value, with the sign applied;
                    // the rest of the token text is kept as the unit.
                    string dimText = scanner.GetTokenText();
                    int numEnd = 0;
                    while (numEnd < dimText.Length && (char.IsDigit(dimText[numEnd]) || dimText[numEnd] == '.'))
                    {
                        numEnd++;
                    }
                    // Example: the token 2.5ab gives numEnd 3, a value of 2.5 and the unit ab;
                    // with sign -1, the value becomes -2.5.
                    float dimValue = float.Parse(dimText.Substring(0, numEnd), ParseContext.cshd) * sign;
                    return new ScaledText(parent, dimValue, dimText.Substring(numEnd));
                }
        }

        // Every other token kind is parsed as a float and stored as a DecimalLiteral that keeps
        // the scanner's kind code.
        float fValue = float.Parse(scanner.GetTokenText(), ParseContext.cshd) * sign;
        return new DecimalLiteral((short)value, fValue, parent);
    }

    /// <summary>
    /// Takes the text between the first ( and the label's last character, then trims quotes and
    /// whitespace from both ends.
    /// </summary>
    public static Context2 ParseEscapedString(Context2 parent, ITreeNode node)
    {
        string label = node.GetLabel();
        int start = label.IndexOf('(') + 1;
        string text = label.Substring(start, label.Length - 1 - start);
        text = text.Trim('\'', '"', '\t', '\n', '\f', '\r', ' ');

        // Each segment after a % is decoded when its first two characters parse as hex. For
        // example, %41B appends the character with code 0x41 followed by B. Other segments are
        // appended through a second format.
        string[] parts = text.Split('%');
        StringBuilder builder = new StringBuilder(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            int code;
            if (parts[i].Length >= 2
                && int.TryParse(parts[i].Substring(0, 2), NumberStyles.HexNumber, ParseContext.cshd, out code))
            {
                builder.AppendFormat(StringDecoder.DecodeString(312637993), (char)code, parts[i].Substring(2));
            }
            else
            {
                builder.AppendFormat(StringDecoder.DecodeString(312638605), parts[i]);
            }
        }

        text = builder.ToString();
        // Backslash handling runs after % decoding, so a % sequence that produces a backslash is
        // also subject to the regex.
        if (text.IndexOf('\\') != -1)
        {
            text = escapePattern.Replace(text, UnescapeMatch);
        }

        return new TextLiteral(parent, text);
    }

    /// <summary>
    /// Walks forward from obj, clearing both links on every node, and returns the nodes in chain
    /// order. Nodes before obj are cut off from it but keep their links among themselves. obj must
    /// be a non-null ExpressionNode.
    /// </summary>
    public static IList<Context2> Detach(Context2 obj)
    {
        List<Context2> list = new List<Context2>();

        do
        {
            ExpressionNode primitive = (ExpressionNode)obj;
            // Next is read before the links are cleared; otherwise the walk would stop after the
            // first node.
            Context2 objNext = obj.Next();

            if (primitive.previous != null)
            {
                ((ExpressionNode)primitive.previous).next = null;
                primitive.previous = null;
            }

            if (primitive.next != null)
            {
                ((ExpressionNode)primitive.next).previous = null;
                primitive.next = null;
            }

            list.Add(obj);
            obj = objNext;
        } while (obj != null);

        return list;
    }

    /// <summary>
    /// Relinks neighbours in list order and returns the last node, so call GetRoot on the result to
    /// reach the head. The first node's previous link and the last node's next link are left as
    /// they were.
    /// </summary>
    public static Context2 Link(IList<Context2> obj)
    {
        IEnumerator<Context2> enumerator = obj.GetEnumerator();
        enumerator.MoveNext();
        ExpressionNode current = (ExpressionNode)enumerator.Current;
        while (enumerator.MoveNext())
        {
            ExpressionNode next = (ExpressionNode)enumerator.Current;
            next.previous = current;
            current.next = next;
            current = next;
        }
        return current;
    }

    /// <summary>
    /// Drops the first character of each escapePattern match.
    /// </summary>
    private static string UnescapeMatch(Match obj)
    {
        return obj.ToString().Substring(1);
    }

    /// <summary>
    /// Kind 24 string literal produced by ParseEscapedString; ToString wraps the text in two
    /// decoded delimiters.
    /// </summary>
    internal sealed class TextLiteral : ExpressionNode
    {
        private string underlyingValue;

        public TextLiteral(Context2 parent, string value) : base(24, parent)
        {
            this.underlyingValue = value;
        }

        public override string GetText()
        {
            return this.underlyingValue;
        }

        public override string ToString()
        {
            return StringDecoder.DecodeString(312638778) + this.GetText() + StringDecoder.DecodeString(312689988);
        }
    }

    /// <summary>
    /// Kind 41 term that pairs a name with another term, returned by GetSymbol and GetOperand.
    /// </summary>
    internal sealed class ExternalReference : ExpressionNode
    {
        private string symbol;
        private Context2 operand;

        public ExternalReference(Context2 obj, string name, Context2 obj0) : base(41, obj)
        {
            this.symbol = name;
            this.operand = obj0;
        }

        public override string GetSymbol()
        {
            return this.symbol;
        }

        public override Context2 GetOperand()
        {
            return this.operand;
        }
    }

    internal sealed partial class NameReference : ExpressionNode
    {
        /// <summary>
        /// When text is null, GetText falls back to the base, which throws.
        /// </summary>
        private string text;

        public NameReference(short number, string text, Context2 parent) : base(number, parent)
        {
            this.text = text;
        }

        public override string GetText()
        {
            if (this.text != null)
            {
                return this.text;
            }

            return base.GetText();
        }
    }

    /// <summary>
    /// Kind 42 number with a unit: ToDecimal gives the number and OperatorName gives the unit text.
    /// </summary>
    internal sealed class ScaledText : ExpressionNode
    {
        private float value;
        private string text;

        public ScaledText(Context2 parent, float value, string name) : base(42, parent)
        {
            this.value = value;
            this.text = name;
        }

        public override float ToDecimal()
        {
            return this.value;
        }

        public override string OperatorName()
        {
            return this.text;
        }
    }

    /// <summary>
    /// Wraps one operand term under a caller-chosen kind. GetSymbol knows kinds 25, 26, 27 and 38
    /// and throws for any other kind, and ToString inherits that throw.
    /// </summary>
    private sealed class UnaryOperator : ExpressionNode
    {
        private Context2 operand;

        public UnaryOperator(Context2 parent, short kind, Context2 operand) : base(kind, parent)
        {
            this.operand = operand;
        }

        public override Context2 GetOperand()
        {
            return this.operand;
        }

        public override string GetSymbol()
        {
            switch (this.Kind())
            {
                case 27:
                    return StringDecoder.DecodeString(312638730);

                case 25:
                    return StringDecoder.DecodeString(312638720);

                case 26:
                    return StringDecoder.DecodeString(312638738);

                case 38:
                    return StringDecoder.DecodeString(312675148);

                default:
                    return base.GetSymbol();
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this.GetSymbol());
            builder.Append(StringDecoder.DecodeString(312638757));
            return builder.ToString();
        }
    }

    /// <summary>
    /// Kind 13 whole number; ToDecimal widens it to float, so values above 2^24 may lose precision.
    /// </summary>
    internal sealed class IntegerLiteral : ExpressionNode
    {
        private int number;

        public IntegerLiteral(Context2 obj, int number) : base(13, obj)
        {
            this.number = number;
        }

        public override int ToInteger()
        {
            return this.number;
        }

        public override float ToDecimal()
        {
            return this.number;
        }

        public override string ToString()
        {
            return this.ToInteger().ToString();
        }
    }

    /// <summary>
    /// Floating value stored under the scanner's kind code; ToString formats it with the current
    /// culture.
    /// </summary>
    internal sealed class DecimalLiteral : ExpressionNode
    {
        private float value;

        public DecimalLiteral(short number, float value, Context2 parent) : base(number, parent)
        {
            this.value = value;
        }

        public override float ToDecimal()
        {
            return this.value;
        }

        public override string ToString()
        {
            return this.ToDecimal().ToString();
        }
    }

    /// <summary>
    /// Kind 35 name made by CreateIdentifier.
    /// </summary>
    internal sealed class IdentifierLiteral : ExpressionNode
    {
        private string value;

        public IdentifierLiteral(Context2 parent, string name) : base(35, parent)
        {
            this.value = name;
        }

        public override string GetText()
        {
            return this.value;
        }

        public override string ToString()
        {
            return this.GetText();
        }
    }

    /// <summary>
    /// Kind 36 text made by CreateText, with its outer quotes already removed.
    /// </summary>
    internal sealed class TextToken : ExpressionNode
    {
        private string value;

        public TextToken(Context2 parent, string value) : base(36, parent)
        {
            this.value = value;
        }

        public override string GetText()
        {
            return this.value;
        }

        public override string ToString()
        {
            return this.GetText();
        }
    }
}
