using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Class representing a list counter style. List counter styles describe how to generate a marker
/// representation for a counter.
/// </summary>
internal sealed class CounterStyleDefinition
{
    #region Fields
    private List<WeightedSymbol> additiveSymbols;
    private IPropertyMap styles;
    private string extendsName;
    private int startValue;
    private List<string> symbols;
    private string prefix;
    private float rangeLower, rangeUpper;

    /// <summary>
    /// The counter-style-name.
    /// </summary>
    private readonly string name;
    private string suffix;
    private CounterStyleType kind;

    private readonly static Regex hexRegex = new Regex(@"\\(?<hex>[a-fA-F0-9]+)", RegexOptions.Compiled);

    public CounterStyleDefinition(string name)
    {
        this.name = name;
        this.startValue = 1;
        this.symbols = new List<string>();
        this.rangeLower = float.NegativeInfinity;
        this.rangeUpper = float.PositiveInfinity;
        this.additiveSymbols = new List<WeightedSymbol>();
    }
    #endregion

    #region Accessors

    /// <summary>
    /// Gets the name of the counter style in this instance.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    internal IPropertyMap GetStyles()
    {
        return styles;
    }

    public CounterStyleType GetKind()
    {
        return kind;
    }

    public void SetKind(CounterStyleType value)
    {
        kind = value;
    }

    /// <summary>
    /// Gets the start-value signed integer descriptor
    /// </summary>
    public int GetStartValue()
    {
        return this.startValue;
    }

    public void SetStartValue(int value)
    {
        this.startValue = value;
    }

    /// <summary>
    /// Gets the symbol strings of this instance.
    /// </summary>
    public List<string> GetSymbols()
    {
        return this.symbols;
    }

    /// <summary>
    /// Gets the unicode string representing the counter descriptor to be placed at the end of list marker
    /// </summary>
    /// <returns>The unicode suffix string</returns>
    public string GetSuffix()
    {
        return this.suffix;
    }

    public void SetSuffix(string value)
    {
        this.suffix = value;
    }

    /// <summary>
    /// Gets the unicode string representing the counter descriptor to be placed at the start of list marker
    /// </summary>
    /// <returns>The unicode prefix string</returns>
    public string GetPrefix()
    {
        return this.prefix;
    }

    public void SetPrefix(string value)
    {
        this.prefix = value;
    }

    public float GetRangeLower()
    {
        return this.rangeLower;
    }

    public void SetRangeLower(float value)
    {
        this.rangeLower = value;
    }

    public float GetRangeUpper()
    {
        return this.rangeUpper;
    }

    public void SetRangeUpper(float value)
    {
        this.rangeUpper = value;
    }

    /// <summary>
    /// Gets the weighted symbol values in this instance
    /// </summary>
    public List<WeightedSymbol> GetAdditiveSymbols()
    {
        return this.additiveSymbols;
    }

    public string GetExtendsName()
    {
        return this.extendsName;
    }

    public void SetExtendsName(string value)
    {
        this.extendsName = value;
    }
    #endregion

    #region Methods

    public CounterFormatter Build()
    {
        return CounterFormatter.Create(this);
    }

    public CounterFormatter ResolveStyle()
    {
        if (string.IsNullOrEmpty(extendsName))
        {
            return styles[StringTable.GetString(1522940121)].Build();
        }
        return styles[extendsName].Build();
    }

    internal void SetStyles(IPropertyMap value)
    {
        styles = value;
    }

    /// <summary>
    /// Adds the symbols given as string values.
    /// </summary>
    /// <param name="parameters">Array of string values</param>
    internal void AddSymbols(string[] parameters)
    {
        foreach (string param in parameters)
        {
            symbols.Add(Convert(param));
        }
    }

    private string Convert(string value)
    {
        StringBuilder builder = new StringBuilder();

        foreach (Match m in hexRegex.Matches(value))
        {
            builder.Append((char)int.Parse(m.Value.Substring(1), NumberStyles.HexNumber));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Adds the weighted symbols given as pairs of weight and symbol.
    /// </summary>
    /// <param name="parameters">Array of weight and symbol values</param>
    internal void AddAdditiveSymbols(object[] parameters)
    {
        System.Collections.IEnumerator enumerator = parameters.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int index = (int)enumerator.Current;
            enumerator.MoveNext();
            string value = Convert((string)enumerator.Current);

            additiveSymbols.Add(new WeightedSymbol(index, value));
        }
    }
    #endregion

    /// <summary>
    /// A symbol with its weight.
    /// </summary>
    public sealed class WeightedSymbol
    {
        private string symbol;
        private int weight;

        public WeightedSymbol(int weight, string symbol)
        {
            this.weight = weight;
            this.symbol = symbol;
        }

        public int GetWeight()
        {
            return weight;
        }

        public string GetSymbol()
        {
            return symbol;
        }
    }

    /// <summary>
    /// Describes predefined marker styles
    /// </summary>
    public enum CounterStyleType
    {
        /// <summary>
        /// Repeating
        /// </summary>
        Repeating,
        /// <summary>
        /// 0,  1,  2,  3,  ...
        /// </summary>
        Numeric,
        /// <summary>
        /// a, b, ..z,  aa, ab,  .. az, ba,  bb, .. zz, aaa, aab, ...
        /// </summary>
        Alphabetic,
        /// <summary>
        /// *,  \dag,  \ddag,  \S,  \P
        /// </summary>
        Symbolic,
        /// <summary>
        /// Additive
        /// </summary>
        Additive,
        /// <summary>
        /// NonRepeating
        /// </summary>
        NonRepeating,
        /// <summary>
        /// Override
        /// </summary>
        Override
    }
}
