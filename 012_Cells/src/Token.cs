/// <summary>
/// Base for formula tokens that keep a width fixed at construction and a mutable Flags value.
/// Create returns a NumberToken for an int and a TextToken for a string. Width() reports Flags,
/// while GetWidth() reports Width2. ElementAt merges flags in through BitOps2.xxi and Simplify
/// clears them, and both change this instance. Rebind and the parse methods resolve with a null
/// CalendarInfo and hand off to the resolved expression, giving null when Resolve does.
/// </summary>
internal abstract class Token : ExpressionNode4
{
    internal readonly int Width2;
    internal int Flags;

    public abstract bool IsEmpty();

    public abstract int Length();

    public abstract char CharAt(char[] source, int index);

    public abstract string Text(char[] source);

    public abstract string Encode(char[] source);

    public abstract string Substring(char[] source, int start);

    public abstract string Slice(char[] source, int start, int end);

    public abstract void AppendTo(char[] source, System.Text.StringBuilder builder);

    public abstract void AppendRangeTo(
      char[] source,
      int start,
      int end,
      System.Text.StringBuilder builder);

    public abstract int GetBytes(
      char[] source,
      System.Text.Encoding encoding,
      int start,
      int end,
      byte[] buffer,
      int offset);

    public abstract NumericValue Parse(char[] source);

    public abstract long ParseLong(char[] source, FormulaParser parser);

    public abstract Expression2 Resolve(CalendarInfo calendar, char[] source, FormulaParser parser);

    public abstract bool Matches(Token other, char[] source);

    public abstract bool MatchesText(string text, char[] source, int start);

    public abstract int IndexOfChar(char value, char[] source, int start);

    protected Token(int width) => this.Width2 = width;

    public static Token Create(int width, int value) => (Token) new Token.NumberToken(width, value);

    public static Token Create(int width, string text) => (Token) new Token.TextToken(width, text);

    public int GetWidth() => this.Width2;

    /// <summary>
    /// Width2 is used as an end position into source, so it must not exceed source.Length. A width
    /// of 0 returns false without indexing.
    /// </summary>
    public bool EndsWithQuote(char[] source) => this.Width2 > 0 && source[this.Width2 - 1] == '\'';

    public override byte ValueKind() => byte.MaxValue;

    public override CellFlags ValueType() => CellFlags.qda;

    public override int Width() => this.Flags;

    public override Expression2 ElementAt(int flags)
    {
      // A zero argument leaves Flags untouched, and in both cases this same token is returned.
      if (flags != 0)
        this.Flags = BitOps2.xxi(this.Flags, flags);
      return (Expression2) this;
    }

    public override Expression2 Simplify()
    {
      this.Flags = 0;
      return (Expression2) this;
    }

    public override Expression2 Rebind(char[] source, FormulaParser parser) => this.Resolve((CalendarInfo) null, source, parser);

    public override Expression2 ParseWithContext(char[] source, FormulaParser parser, ByteWriter2 writer)
    {
      Expression2 expression = this.Resolve((CalendarInfo) null, source, parser);
      return expression == null ? (Expression2) null : expression.ParseWithContext(source, parser, writer);
    }

    public override Expression2 ParseLenient(char[] source, FormulaParser parser, ByteWriter2 writer)
    {
      Expression2 expression = this.Resolve((CalendarInfo) null, source, parser);
      return expression == null ? (Expression2) null : expression.ParseLenient(source, parser, writer);
    }

    public override Cell2 ParseSimple(char[] source, FormulaParser parser)
    {
      Expression2 expression = this.Resolve((CalendarInfo) null, source, parser);
      return expression == null ? (Cell2) null : expression.ParseSimple(source, parser);
    }

    /// <summary>
    /// Accepts one optional sign followed only by ASCII digits up to end, and any other character
    /// gives null. For "-42" with start 0 and end 3, the sign sets negative, the digits build 4 and
    /// then 42, and the result is -42.
    /// </summary>
    protected NumericValue ParseInteger(char[] source, int start, int end)
    {
      bool negative;
      // source[start] is read before any range check, so start must be a valid index. A lone sign
      // gives 0.
      if (source[start] == '-')
      {
        negative = true;
        ++start;
      }
      else
      {
        negative = false;
        if (source[start] == '+')
          ++start;
      }
      int num = 0;
      // num is never range-checked, so more digits than an int can hold are not rejected.
      for (; start < end; ++start)
      {
        char ch = source[start];
        if (ch >= '0' && ch <= '9')
          num = num * 10 + ((int) ch - 48);
        else
          return (NumericValue) null;
      }
      return NumericValue.FromInt(negative ? -num : num);
    }

    private sealed class TextToken : Token
    {
      private readonly string text;

      internal TextToken(int width, string text)
        : base(width)
      {
        this.text = text;
      }

      public override string ToString()
      {
        // When flags are set, BitOps2.xxh writes them into the builder ahead of the text.
        if (this.Flags == 0)
          return this.text;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        BitOps2.xxh(this.Flags, stringBuilder);
        stringBuilder.Append(this.text);
        return stringBuilder.ToString();
      }
    }

    private sealed class NumberToken : Token
    {
      /// <summary>
      /// Holds the int passed to Create(int, int).
      /// </summary>
      private readonly int value;

      internal NumberToken(int width, int value)
        : base(width)
      {
        this.value = value;
      }
    }
}
