/*
 * Builds and reshapes chains of typed value nodes. ChildCollector is the shared base: it links
 * each node to a predecessor (m_parent) and a successor (m_last), and its static factories and
 * parsers turn strings or scanner tokens into nested node kinds such as literals, integers,
 * numbers, dimensions, URLs and operations. Constructing a node with a parent appends it after
 * that parent, so a chain is built by passing each new node the previous one, and GetNext walks
 * back to the first node. SplitChain takes a chain apart into a list and LinkChain joins a list
 * back. IntStack is a separate growable list of ints that keeps a count over a possibly larger
 * buffer. The small classes at the end each hand out a new IFC entity or type object for one
 * schema class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenviNor.FileFormats.Ifc;

internal abstract partial class ChildCollector : IValueAccessor
{
    /// <summary>
    /// Ссылка на родительский узел.
    /// </summary>
    private IValueAccessor m_parent;

    /// <summary>
    /// Ссылка на дочерний узел.
    /// </summary>
    private IValueAccessor m_last;

	/// <summary>
	/// Тип узла.
	/// </summary>
	private short m_type;

	/// <summary>
	/// Конструктор базового узла дерева выражения.
	/// </summary>
	/// <param name="type">Тип узла.</param>
	/// <param name="parent">Родительский элемент.</param>
	protected ChildCollector(short type, IValueAccessor parent)
    {
        m_parent = parent;
        m_type = type;
        // The parent must be a ChildCollector because of the cast. Linking makes this node the
        // parent's successor and replaces any earlier successor, whose own m_parent still points
        // back at the parent.
        if (parent != null)
        {
            ((ChildCollector)parent).m_last = this;
        }
    }

    /// <summary>
    /// Built once, when the type is first used, from a pattern held in ResourceStrings2. ParseUrl
    /// applies it only to text that contains a backslash, and OnLinkEncoding rewrites each match.
    /// </summary>
    private static Regex LinkEncodingReplace = new Regex(ResourceStrings2.GetString(-923582122));

    /// <summary>
    /// Получает тип узла.
    /// </summary>
    public short GetShortValue()
    {
        // The type code is fixed at construction. Most subclasses pass a constant (13 for
        // IntegerValue, 42 for Dimension), while Operation and NumberValue take the code from the
        // caller.
        return m_type;
    }

    /// <summary>
    /// Получает корневой узел цепочки.
    /// </summary>
	public IValueAccessor GetNext()
	{
        // Follows parent links back to the first node of the chain. From the third integer built
        // by ParseHexColor, this yields the first one.
        IValueAccessor first = this;

        while (first.GetParent() != null)
        {
            first = first.GetParent();
        }
        return first;
    }

    /// <summary>
    /// Получает дочерний узел.
    /// </summary>
	public IValueAccessor GetChild()
	{
        // Null for the last node of a chain. SplitChain follows these links forward.
        return m_last;
    }

    /// <summary>
    /// Получает родительский узел.
    /// </summary>
	public IValueAccessor GetParent()
    {
        return m_parent;
    }

    /// <summary>
    /// Получает значение узла как целочисленное.
    /// </summary>
    public virtual int GetIntValue()
    {
        // The base accessors throw InvalidOperationException. Each subclass overrides only the
        // ones its kind of value supports, so callers must check the type code before choosing an
        // accessor.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Получает значение узла как число с плавающей запятой.
    /// </summary>
    public virtual float GetFloatValue()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Возвращает строковое представление.
    /// </summary>
    public virtual string GetLabel()
    {
        // Only codes 14 to 23 and 28 to 34 have labels here, and 14 gives an empty string. Codes
        // 24 to 27 and any other code throw, with the code formatted into the message, unless a
        // subclass overrides this method as Dimension does.
        switch (m_type)
        {
            case 19:
                return ResourceStrings2.GetString(-923276871);
            case 28:
                return ResourceStrings2.GetString(-923524045);
            case 15:
                return ResourceStrings2.GetString(-923524059);
            case 16:
                return ResourceStrings2.GetString(-923300936);
            case 29:
                return ResourceStrings2.GetString(-923524081);
            case 33:
                return ResourceStrings2.GetString(-923524069);
            case 18:
                return ResourceStrings2.GetString(-923276934);
            case 34:
                return ResourceStrings2.GetString(-923523614);
            case 20:
                return ResourceStrings2.GetString(-923276928);
            case 31:
                return ResourceStrings2.GetString(-923524076);
            case 23:
                return ResourceStrings2.GetString(-923332447);
            case 22:
                return ResourceStrings2.GetString(-923457138);
            case 17:
                return ResourceStrings2.GetString(-923524052);
            case 21:
                return ResourceStrings2.GetString(-923457174);
            case 30:
                return ResourceStrings2.GetString(-923524039);
            case 14:
                return string.Empty;
            case 32:
                return ResourceStrings2.GetString(-923338919);
            case 24:
            case 25:
            case 26:
			case 27:
            default:
				throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923582165), m_type));
		}
	}

    /// <summary>
    /// Получает заголовок узла.
    /// </summary>
	public virtual string GetTitle()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Получает связанный узел.
    /// </summary>
	public virtual IValueAccessor GetSibling()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Получает значение.
    /// </summary>
    public virtual string GetDescription()
    {
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Создает новый узел текстового выражения, отбрасывая кавычки.
    /// </summary>
    /// <param name="parent">Родительский элемент.</param>
    /// <param name="value">Значение выражения.</param>
    /// <returns>Новый экземпляр типа <see cref="Literal"/>.</returns>
	public static IValueAccessor CreateLiteral(IValueAccessor parent, string value)
    {
        var start = 0;
        var length = value.Length;
        var lastIndex = length - 1;
        var quoted = false;

        // One leading and one trailing quote are stripped independently, and the two need not
        // match. For 'abc' (length 5), start becomes 1, and the trailing check then sets length to
        // 4 - 1 = 3, giving abc. An empty value is not accepted, because value[0] is read first.
        if (value[0] == '\'' || value[0] == '"')
        {
            start = 1;
            length -= start;
            quoted = true;
        }
        if (value[lastIndex] == '\'' || value[lastIndex] == '"')
        {
            // Math.Max covers a lone quote character: both checks match, start is 1 and lastIndex
            // - start is -1, so length is 0 and the result is an empty string.
            length = Math.Max(0, lastIndex - start);
            quoted = true;
        }
        if (quoted)
        {
            return new Literal(parent, value.Substring(start, length));
        }
        return new Literal(parent, value);
    }

    /// <summary>
    /// Создает новый узел идентификатора выражения.
    /// </summary>
	public static IValueAccessor CreateIdentifier(IValueAccessor parent, string name)
    {
        return new Identifier(parent, name);
    }

    /// <summary>
    /// Создает новый узел целочисленного выражения.
    /// </summary>
    /// <param name="parent">Родительский элемент.</param>
    /// <param name="value">Значение выражения.</param>
    /// <returns>Новый экземпляр типа <see cref="IntegerValue"/>.</returns>
	public static IValueAccessor CreateInteger(IValueAccessor parent, int value)
    {
        return new IntegerValue(parent, value);
    }

    /// <summary>
    /// Создает новый узел оператора.
    /// </summary>
	public static IValueAccessor CreateOperator(IValueAccessor parent, short type)
    {
        return new Selector(type, parent);
    }

    /// <summary>
    /// Создает новый узел оператора с текстом.
    /// </summary>
	public static IValueAccessor CreateOperator(IValueAccessor parent, short type, string text)
    {
        return new Selector(type, text, parent);
    }

    /// <summary>
    /// Создает новый узел выражения с плавающей запятой.
    /// </summary>
    /// <param name="parent">Родительский элемент.</param>
    /// <param name="type">Тип узла.</param>
    /// <param name="value">Значение выражения.</param>
    /// <returns>Новый экземпляр типа <see cref="NumberValue"/>.</returns>
	public static IValueAccessor CreateNumber(IValueAccessor parent, short type, float value)
    {
        return new NumberValue(type, value, parent);
    }

    /// <summary>
    /// Создает новый узел размерного значения с единицей измерения.
    /// </summary>
	public static IValueAccessor CreateDimension(IValueAccessor parent, float value, string unit)
    {
        return new Dimension(parent, value, unit);
    }

    /// <summary>
    /// Создает новый узел присваивания.
    /// </summary>
	public static IValueAccessor CreateAssignment(IValueAccessor parent, string name, IValueAccessor body)
    {
        return new Binding(parent, name, body);
    }

    /// <summary>
    /// Создает новый узел функции.
    /// </summary>
	public static IValueAccessor CreateFunction(IValueAccessor parent, short type, IValueAccessor body)
    {
        // The body is kept as the operation's sibling and is not linked into the chain.
        // ParseHexColor passes the first node of its three-value chain here.
        return new Operation(parent, type, body);
    }

    /// <summary>
    /// Создает узел селектора из токена, отбрасывая первое слово.
    /// </summary>
	public static IValueAccessor CreateSelector(IValueAccessor parent, IDataTable token)
    {
        var str = token.GetLabel();
        // The token text is split on spaces with empty entries dropped. The first word is then
        // removed, and the rest are joined with a separator from ResourceStrings2 into a Selector
        // of type 47. Text with no words makes RemoveAt(0) throw ArgumentOutOfRangeException.
        var methods = new List<string>(str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        methods.RemoveAt(0);
        return new Selector(47, string.Join(ResourceStrings2.GetString(-923334665), methods.ToArray()), parent);
    }

    public static IValueAccessor ParseHexColor(IValueAccessor parent, IDataTable token)
    {
        IValueAccessor result = null;

        var hex = token.GetLabel();
        int i, j, k;

        // hex.Length - 1 is the digit count, because the first character is skipped and never
        // checked. Only 3 or 6 digits are accepted; anything else raises the format error from
        // CharTables.
        switch (hex.Length - 1)
        {
            case 3:
                {
                    var c1 = char.ToLower(hex[1]);
                    var c2 = char.ToLower(hex[2]);
                    var c3 = char.ToLower(hex[3]);

                    if (!CharTables.IsHexDigit(c1) || !CharTables.IsHexDigit(c2) || !CharTables.IsHexDigit(c3))
                    {
                        throw CharTables.CreateFormatError(token);
                    }

                    i = CharTables.HexValue(c1);
                    // In the short form each digit fills both nibbles: a is 10, and 10 | (10 << 4)
                    // is 170.
                    i = i | (i << 4);
                    j = CharTables.HexValue(c2);
                    j = j | (j << 4);
                    k = CharTables.HexValue(c3);
                    k = k | (k << 4);
                    // The three values are chained in order, each appended after the previous one,
                    // so result ends up holding the third node.
                    result = CreateInteger(null, i);
                    result = CreateInteger(result, j);
                    result = CreateInteger(result, k);
                    break;
                }
            case 6:
                {
                    var f1 = char.ToLower(hex[1]);
                    var f2 = char.ToLower(hex[2]);
                    var f3 = char.ToLower(hex[3]);
                    var f4 = char.ToLower(hex[4]);
                    var f5 = char.ToLower(hex[5]);
                    var f6 = char.ToLower(hex[6]);

                    if (!CharTables.IsHexDigit(f1) || !CharTables.IsHexDigit(f2) || !CharTables.IsHexDigit(f3) || !CharTables.IsHexDigit(f4) || !CharTables.IsHexDigit(f5) || !CharTables.IsHexDigit(f6))
                    {
                        throw CharTables.CreateFormatError(token);
                    }

                    // In the long form each pair of digits makes one byte. For 1a2b3c the values
                    // are 26, 43 and 60.
                    i = (CharTables.HexValue(f1) << 4) | CharTables.HexValue(f2);
                    j = (CharTables.HexValue(f3) << 4) | CharTables.HexValue(f4);
                    k = (CharTables.HexValue(f5) << 4) | CharTables.HexValue(f6);
                    result = CreateInteger(null, i);
                    result = CreateInteger(result, j);
                    result = CreateInteger(result, k);
                    break;
                }
            default:
                throw CharTables.CreateFormatError(token);
        }
        // GetNext walks back to the first value, which becomes the body of a type 27 operation.
        // The node returned is that operation, attached after parent.
        return CreateFunction(parent, 27, result.GetNext());
    }

    public static IValueAccessor ParseNumeric(IValueAccessor parent, IDataTable token)
    {
        var scanner = ScannerBase.Wrap(token);
        var sign = (short)1;
        // An optional sign token (1 or 2) is consumed first and turned into a multiplier. The
        // token after it decides how the text is read.
        var type = scanner.ReadToken();

        switch (type)
        {
            case 1: // pos
                sign = 1;
                type = scanner.ReadToken();
                break;
            case 2: // neg
                sign = -1;
                type = scanner.ReadToken();
                break;
        }

        switch (type)
        {
            case 13: // Интовые значения
                var s = 0L;

                // The text is parsed as a long so that values outside the int range are clamped
                // rather than overflowing: 3000000000 gives int.MaxValue and -3000000000 gives
                // int.MinValue. If parsing fails, s stays 0 and the node holds 0.
                if (long.TryParse(scanner.GetTokenText(), out s))
                {
                    s *= sign;
                    if (s < int.MinValue)
                    {
                        return new IntegerValue(parent, int.MinValue);
                    }
                    else if (s > int.MaxValue)
                    {
                        return new IntegerValue(parent, int.MaxValue);
                    }
                }

                return new IntegerValue(parent, (int)s);
            case 42: // Значение с единицей измерения
                // The leading digits and dots form the value, with the sign applied; the rest of
                // the token text is kept as the unit.
                var dimText = scanner.GetTokenText();
                var numEnd = 0;
                while (numEnd < dimText.Length && (char.IsDigit(dimText[numEnd]) || dimText[numEnd] == '.'))
                {
                    numEnd++;
                }
                // For 12.5px the loop stops at index 4, giving the value 12.5 and the unit px.
                // Text with no leading digit or dot leaves an empty number string, which
                // float.Parse rejects with FormatException.
                var dimValue = float.Parse(dimText.Substring(0, numEnd), StyleResolver.Culture) * sign;
                return new Dimension(parent, dimValue, dimText.Substring(numEnd));
        }

        // Числовые значения с плавающей запятой
        var valueFloat = float.Parse(scanner.GetTokenText(), StyleResolver.Culture) * sign;
        // Any other token type is read as a float using the StyleResolver culture, and the
        // scanner's token type becomes the node type.
        return new NumberValue((short)type, valueFloat, parent);
    }

    /// <summary>
    /// Метод для создания ссылочных выражений на базе строк
    /// </summary>
    /// <param name="token"> Токен, который необходимо обработать </param>
    public static IValueAccessor ParseUrl(IValueAccessor parent, IDataTable token)
    {
        // The argument is taken between the first '(' and the final character, which is treated as
        // the closing one. For url(a.png), size becomes 4 and the length is 10 - 1 - 4 = 5, giving
        // a.png. Without a '(' the index is -1, so size is 0 and only the last character is
        // dropped.
        var size = token.GetLabel().IndexOf('(');
        size++;
        var str2 = token.GetLabel().Substring(size, token.GetLabel().Length - 1 - size);

        // Surrounding quotes and whitespace are trimmed before percent decoding, so they never
        // count as part of the address.
        str2 = str2.Trim('\'', '"', '\t', '\n', '\f', '\r', ' ');

        // Each piece after a '%' is decoded when its first two characters are hex: for a%20b, the
        // piece 20b yields character 32 followed by b. The text before the first '%' is kept as it
        // is, and pieces that do not decode go through a separate format string.
        var splitted = str2.Split('%');
        var strBuilder = new StringBuilder(splitted[0]);

        for (int i = 1; i < splitted.Length; i++)
        {
            if (splitted[i].Length >= 2)
            {
                var value = 0;
                if (int.TryParse(splitted[i].Substring(0, 2), System.Globalization.NumberStyles.HexNumber, StyleResolver.Culture, out value))
                {
                    strBuilder.AppendFormat(
                        ResourceStrings2.GetString(-923346521), (char)value, splitted[i].Substring(2));
                }
                else
                {
                    strBuilder.AppendFormat(ResourceStrings2.GetString(-923582190), splitted[i]);
                }
            }
            else
            {
                strBuilder.AppendFormat(ResourceStrings2.GetString(-923582190), splitted[i]);
            }
        }

        str2 = strBuilder.ToString();
        // Regex rewriting runs only when a backslash is present; each match loses its first
        // character through OnLinkEncoding.
        if (str2.IndexOf('\\') != -1)
        {
            str2 = LinkEncodingReplace.Replace(str2, new MatchEvaluator(OnLinkEncoding));
        }
        return new UrlValue(parent, str2);
    }

    /// <summary>
    /// Detaches every node from the given one forward along successor links and returns them in
    /// chain order, each with both links cleared. The given node's predecessor also loses its
    /// successor link, so the chain before it now ends there.
    /// </summary>
    public static IList<IValueAccessor> SplitChain(IValueAccessor last)
    {
        var result = new List<IValueAccessor>();
        do
        {
            // The successor is read before the links are cleared; otherwise the walk would stop
            // after the first node.
            var node = (ChildCollector)last;
            var kids = last.GetChild();
            if (node.m_parent != null)
            {
                ((ChildCollector)node.m_parent).m_last = null;
                node.m_parent = null;
            }

            if (node.m_last != null)
            {
                ((ChildCollector)node.m_last).m_parent = null;
                node.m_last = null;
            }

            result.Add(last);
            last = kids;
        }
        while (last != null);
        return result;
    }

    /// <summary>
    /// Links the nodes in list order, each becoming the successor of the one before it, and returns
    /// the last node, from which GetNext reaches the first. The list is expected to hold at least
    /// one node. The first node's predecessor and the last node's successor are left as they were.
    /// </summary>
    public static IValueAccessor LinkChain(IList<IValueAccessor> exprs)
    {
        var enumerator = exprs.GetEnumerator();
        enumerator.MoveNext();
        var one = (ChildCollector)enumerator.Current;
        while (enumerator.MoveNext())
        {
            var two = (ChildCollector)enumerator.Current;
            two.m_parent = one;
            one.m_last = two;
            one = two;
        }
        return one;
    }

    private static string OnLinkEncoding(Match current)
    {
        // Returns the matched text without its first character.
        return current.ToString().Substring(1);
    }

    internal sealed partial class Selector : ChildCollector
    {
        private string m_text;

        public Selector(short type, string text, IValueAccessor parent) : base(type, parent)
        {
            m_text = text;
        }

        /// <summary>
        /// Returns the stored text; when the text is null, the base implementation throws.
        /// </summary>
        public override string GetDescription()
        {
            if (m_text != null)
            {
                return m_text;
            }
            return base.GetDescription();
        }
    }

    internal sealed class Literal : ChildCollector
    {
        private string m_value;

        /// <summary>
        /// Literal nodes always carry type 36 and keep the text exactly as passed in.
        /// </summary>
        public Literal(IValueAccessor parent, string value) : base(36, parent)
        {
            m_value = value;
        }

        public override string GetDescription()
        {
            return m_value;
        }

        public override string ToString()
        {
            return GetDescription();
        }
    }

    internal sealed class Identifier : ChildCollector
    {
        private string m_name;

        /// <summary>
        /// Identifier nodes always carry type 35 and return the name as their description.
        /// </summary>
        public Identifier(IValueAccessor parent, string name) : base(35, parent)
        {
            m_name = name;
        }

        public override string GetDescription()
        {
            return m_name;
        }

        public override string ToString()
        {
            return GetDescription();
        }
    }

    internal sealed class Dimension : ChildCollector
    {
        private float m_value;
        private string m_unit;

        /// <summary>
        /// Type 42 is the same code ParseNumeric reads for dimension tokens. The unit is exposed
        /// through GetLabel, which replaces the base label table for this class.
        /// </summary>
        public Dimension(IValueAccessor parent, float value, string unit) : base(42, parent)
        {
            m_value = value;
            m_unit = unit;
        }

        public override float GetFloatValue()
        {
            return m_value;
        }

        public override string GetLabel()
        {
            return m_unit;
        }
    }

    internal sealed class IntegerValue : ChildCollector
    {
        private int m_value;

        public IntegerValue(IValueAccessor parent, int value) : base(13, parent)
        {
            m_value = value;
        }

        public override int GetIntValue()
        {
            return m_value;
        }

        /// <summary>
        /// The integer can also be read as a float, so code that calls GetFloatValue works on
        /// IntegerValue, NumberValue and Dimension nodes alike.
        /// </summary>
        public override float GetFloatValue()
        {
            return m_value;
        }

        public override string ToString()
        {
            return GetIntValue().ToString();
        }
    }

    private sealed class Operation : ChildCollector
    {
        private IValueAccessor m_body;

        public Operation(IValueAccessor parent, short type, IValueAccessor body) : base(type, parent)
        {
            m_body = body;
        }

        public override IValueAccessor GetSibling()
        {
            return m_body;
        }

        public override string GetTitle()
        {
            // Only types 27, 25, 26 and 38 have titles; any other type throws from the base.
            switch (GetShortValue())
            {
                case 27:
                    return ResourceStrings2.GetString(-923582056);
                case 25:
                    return ResourceStrings2.GetString(-923582098);
                case 26:
                    return ResourceStrings2.GetString(-923582096);
                case 38:
                    return ResourceStrings2.GetString(-923512369);
                default:
                    return base.GetTitle();
            }
        }

        public override string ToString()
        {
            // Renders the title followed by a fixed suffix from ResourceStrings2; the body is not
            // included.
            var builder = new StringBuilder();
            builder.Append(GetTitle());
            builder.Append(ResourceStrings2.GetString(-923423722));
            return builder.ToString();
        }
    }

    internal sealed class NumberValue : ChildCollector
    {
        private float m_value;

        /// <summary>
        /// The type comes from the caller; ParseNumeric passes the scanner's token type.
        /// </summary>
        public NumberValue(short type, float value, IValueAccessor parent) : base(type, parent)
        {
            m_value = value;
        }

        public override float GetFloatValue()
        {
            return m_value;
        }

        public override string ToString()
        {
            return GetFloatValue().ToString();
        }
    }

    internal sealed class UrlValue : ChildCollector
    {
        private string m_url;

        /// <summary>
        /// Type 24 is one of the codes the base GetLabel rejects, and UrlValue does not override
        /// GetLabel, so its text is available only through GetDescription and ToString.
        /// </summary>
        public UrlValue(IValueAccessor parent, string url) : base(24, parent)
        {
            m_url = url;
        }

        public override string GetDescription()
        {
            return m_url;
        }

        public override string ToString()
        {
            // Wraps the URL between a prefix and a suffix taken from ResourceStrings2.
            return ResourceStrings2.GetString(-923582143) + GetDescription() + ResourceStrings2.GetString(-923333629);
        }
    }

    internal sealed class Binding : ChildCollector
    {
        private string m_name;
        private IValueAccessor m_value;

        /// <summary>
        /// Always type 41. The name serves as the title and the bound value as the sibling, kept
        /// outside the chain like an operation body.
        /// </summary>
        public Binding(IValueAccessor parent, string name, IValueAccessor value) : base(41, parent)
        {
            m_name = name;
            m_value = value;
        }

        public override string GetTitle()
        {
            return m_name;
        }

        public override IValueAccessor GetSibling()
        {
            return m_value;
        }
    }
}

/// <summary>
/// Представляет список целых чисел.
/// </summary>
internal sealed class IntStack
{
    /// <summary>
    /// Размер списка.
    /// </summary>
    private int m_size = 0;

	/// <summary>
	/// Буфер массива элементов.
	/// </summary>
	internal int[] items;

	/// <summary>
	/// Создает новый список типа <see cref="IntStack"/>.
	/// </summary>
	public IntStack()
    {
        // Starts empty, with room for ten items.
        items = new int[10];
    }

    /// <summary>
    /// Создает новый список типа <see cref="IntStack"/> указанного размера.
    /// </summary>
    /// <param name="capacity"></param>
    public IntStack(int capacity)
    {
        // Unlike the default constructor, this one sets the count to the capacity, so the list
        // starts out holding capacity zeros.
        items = new int[capacity];
        m_size = capacity;
    }

    /// <summary>
    /// Получает размер списка.
    /// </summary>
    public int GetCount()
    {
        return m_size;
    }

    /// <summary>
    /// Получает размер буфера массива.
    /// </summary>
    public int Capacity()
    {
        // This is the buffer length, which can be larger than GetCount.
        return items.Length;
    }

    /// <summary>
    /// Увеличивает размер буфера массива в случае необходимости.
    /// </summary>
	/// <param name="capacity">Целевой размер буфера.</param>
	public void SetCapacity(int capacity)
    {
        // The buffer only ever grows; a smaller or equal request leaves it untouched. Growing
        // copies the whole old buffer, including slots past the count.
        if (capacity <= items.Length)
        {
            return;
        }
        var newBuffer = new int[capacity];
        items.CopyTo(newBuffer, 0);
        items = newBuffer;
    }

    /// <summary>
    /// Добавляет элемент в текущий список.
    /// </summary>
    /// <param name="element">Добавляемый элемент.</param>
    public void Add(int element)
    {
        // EnsureSize guarantees the buffer has at least m_size + 1 slots before the write, so
        // items[m_size] is in range.
        EnsureSize(m_size + 1);
        items[m_size++] = element;
    }

	/// <summary>
	/// Добавляет элементы в текущий список.
	/// </summary>
	/// <param name="list">Список элементов.</param>
	public void AddRange(int[] list)
    {
        AddRange(list, list.Length);
    }

    /// <summary>
    /// Добавляет элементы в текущий список.
    /// </summary>
	/// <param name="list">Список элементов типа <see cref="IntStack"/> для добавления.</param>
	public void AddRange(IntStack list)
    {
        // Copies only the other list's counted items, not its whole buffer.
        AddRange(list.items, list.m_size);
    }

    /// <summary>
    /// Добавляет элементы в текущий список.
    /// </summary>
	/// <param name="list">Массив элементов для добавления.</param>
	/// <param name="size">Количество элементов для добавления.</param>
	public void AddRange(int[] list, int size)
    {
        // A zero or negative size adds nothing.
        if (size <= 0)
        {
            return;
        }
        EnsureSize(m_size + size);
        Array.Copy(list, 0, items, m_size, size);
        m_size += size;
    }

    /// <summary>
    /// Очищает содержимое списка.
    /// </summary>
    public void Clear()
    {
        // Only the count is reset. The buffer keeps its length and its old values, which SetCount
        // without a default can expose again.
        m_size = 0;
    }

    /// <summary>
    /// Удаляет элемент из текущего списка по указанному индексу.
    /// </summary>
    /// <param name="index">Индекс удаляемого элемента.</param>
    public void RemoveAt(int index)
    {
        // Removing the last item needs no shift; otherwise the items after index move one place to
        // the left. The index is not checked against the count.
        if (index == m_size - 1)
        {
            m_size = m_size - 1;
            return;
        }
        Array.Copy(items, index + 1, items, index, m_size - index - 1);
        m_size = m_size - 1;
    }

    /// <summary>
    /// Получает или задает элемент, находящийся по указанному индексу.
    /// </summary>
    /// <param name="index">Индекс элемента.</param>
    /// <returns>Элемент, находящийся по указанному индексу.</returns>
	public int this[int index]
    {
        get
        {
            // The index is checked only against the buffer length, not the count, so slots past
            // GetCount can be read and written.
            return items[index];
        }
        set
        {
            items[index] = value;
        }
    }

    /// <summary>
    /// Возвращает последний элемент в списке.
    /// </summary>
    /// <returns>Последний элемент.</returns>
    public int Last()
    {
        // On an empty list this reads items[-1] and throws IndexOutOfRangeException.
        return items[m_size - 1];
    }

    /// <summary>
    /// Удаляет последний элемент в списке.
    /// </summary>
    public void RemoveLast()
    {
        // Removing from an empty list does nothing.
        if (m_size > 0)
        {
            m_size = m_size - 1;
        }
    }

    /// <summary>
    /// Меняет порядок элементов в списке на обратный.
    /// </summary>
    public void Reverse()
    {
        // Only the counted items are reversed; slots past the count stay where they are.
        Array.Reverse(items, 0, m_size);
    }

    /// <summary>
    /// Устанавливает размер списка на указанную величину.
    /// </summary>
    /// <param name="count">Новый размер списка.</param>
	public void SetCount(int count)
    {
        // New slots keep whatever the buffer already holds: zeros in freshly grown space, or
        // values left behind by Clear, RemoveAt or RemoveLast.
        EnsureSize(count);
        m_size = count;
    }

    /// <summary>
    /// Устанавливает размер списка на указанную величину,
	/// предварительно задав значения по умолчанию для каждого нового элемента.
    /// </summary>
	/// <param name="count">Новый размер списка.</param>
	/// <param name="defaultValue">Значение для новых элементов списка.</param>
	public void SetCount(int count, int defaultValue)
    {
        EnsureSize(count);
        // Only the slots from the old count up to the new count are filled; shrinking changes just
        // the count.
        for (int i = m_size; i < count; i++)
        {
            items[i] = defaultValue;
        }
        m_size = count;
    }

    private void EnsureSize(int value)
    {
        // After this call the buffer holds at least value slots. When value equals the length, the
        // loop below runs no steps and SetCapacity leaves the buffer as it is.
        if (value < items.Length)
        {
            return;
        }

        var newCap = items.Length;
        // Each step adds half the current size, and at least one, until value is reached. From 10,
        // asking for 11 gives 15, and asking for 30 goes 15, 22, 33. An empty buffer grows 0, 1,
        // 2, 3, 4, 6.
        for (; newCap < value; newCap += Math.Max(newCap >> 1, 1))
        { }

        SetCapacity(newCap);
    }

    /// <summary>
    /// Создает новый массив на основе текущего списка.
    /// </summary>
    /// <returns>Новый массив, созданный на основе текущего списка.</returns>
    public int[] ToArray()
    {
        // Copies just the counted items into an array of exactly that length.
        var destinationArray = new int[m_size];
        Array.Copy(items, 0, destinationArray, 0, m_size);
        return destinationArray;
    }
}

internal sealed class IfcFillAreaStyleHatching : IEntityProvider2
{
    #region Implementation of IEntityProvider2

    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4X3 entity on every call; nothing is cached, so each caller gets its
        // own instance.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFillAreaStyleHatching4X3();
    }
    #endregion
}

internal sealed class IfcBoundaryEdgeCondition : IEntityProvider2
{
    #region Implementation of IEntityProvider2

    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4X3 boundary edge condition entity on every call.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBoundaryEdgeCondition4X3();
    }
    #endregion
}

internal sealed class SurfaceStyleElementSelectTypeFactory2 : IIfcTypeProvider
{
    #region Implementation of IIfcTypeProvider

    public IIfcType GetIfcType()
    {
        // Supplies an IFC2X3 select type through IIfcTypeProvider rather than IEntityProvider2,
        // again creating a new instance per call.
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSurfaceStyleElementSelect2X3();
    }
    #endregion
}

internal sealed class IfcFurnishingElementType : IEntityProvider2
{
    #region Implementation of IEntityProvider2

    public IIfcEntity GetEntity()
    {
        // Returns a new IFC2X3 entity on every call.
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFurnishingElementType2X3();
    }
    #endregion
}

internal sealed class IfcDoorPanelProperties : IEntityProvider2
{
    #region Implementation of IEntityProvider2

    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 entity on every call.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDoorPanelProperties4();
    }
    #endregion
}

internal sealed class IfcBooleanClippingResult : IEntityProvider2
{
    #region Implementation of IEntityProvider2

    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 boolean clipping result entity on every call.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBooleanClippingResult4();
    }
    #endregion
}
