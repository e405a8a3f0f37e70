/*
 * Wraps a parsed value as a range. A single value becomes a lower bound, the standard Auto value
 * becomes a wildcard with no bounds, and a pair node supplies lower and upper bounds from its
 * first two entries. Each bound is a BoundValue holding text, a whole number, or a true or false
 * marker, with the kind flag set by its factory method.
 */
using System.Text;

/// <summary>
/// A single bound or a lower/upper pair of bounds, or a wildcard.
/// </summary>
internal sealed partial class RangeValue : ValueNodeBase
{
    private BoundValue _lower;

    private BoundValue _upper;

    private bool _isWildcard;

    /// <summary>
    /// IsPairNode is evaluated after base(value) has run. Auto is matched by reference, so only the
    /// shared catalog instance becomes a wildcard.
    /// </summary>
    private RangeValue(ValueBase value) : base(value)
    {
        if (!IsPairNode())
        {
            if (ReferenceEquals(ValueCatalog.StandardProperties.Auto, value))
            {
                _isWildcard = true;
                return;
            }

            // A single value leaves _upper null.
            _lower = ToBound((LineStyleBase)value);
            return;
        }

        // Only entries 0 and 1 are read; any later entries are ignored.
        OptionList list = value as OptionList;
        _lower = ToBound((LineStyleBase)list[0]);
        _upper = ToBound((LineStyleBase)list[1]);
    }

    internal static RangeValue Create(ValueBase value)
    {
        return new RangeValue(value);
    }

    /// <summary>
    /// When GetCode2 returns 21, the bound keeps the string value. Any other code reads
    /// GetFloatValue(1) and casts it to int, which truncates toward zero, so 2.9 becomes 2 and -2.9
    /// becomes -2.
    /// </summary>
    internal BoundValue ToBound(LineStyleBase value)
    {
        if (value.GetCode2() == 21)
        {
            return BoundValue.FromText(value.GetStringValue());
        }

        return BoundValue.FromNumber((int)value.GetFloatValue(1));
    }

    public bool IsWildcard()
    {
        return _isWildcard;
    }

    public BoundValue GetLower()
    {
        return _lower;
    }

    public BoundValue GetUpper()
    {
        return _upper;
    }

    public sealed partial class BoundValue
    {
        private string _text;

        private int _number;

        private bool _isTrue;

        private bool _isFalse;

        private bool _isText;

        private bool _isNumber;

        private BoundValue(string text)
        {
            _text = text;
            _isText = true;
        }

        private BoundValue(int number)
        {
            _number = number;
            _isNumber = true;
        }

        internal static BoundValue FromText(string text)
        {
            return new BoundValue(text);
        }

        internal static BoundValue FromNumber(int number)
        {
            return new BoundValue(number);
        }

        /// <summary>
        /// Each of these factories sets only its own flag, leaving the text null and the number
        /// zero.
        /// </summary>
        internal static BoundValue CreateTrue()
        {
            BoundValue value = new BoundValue();
            value._isTrue = true;
            return value;
        }

        internal static BoundValue CreateFalse()
        {
            BoundValue value = new BoundValue();
            value._isFalse = true;
            return value;
        }

        public bool IsNumber()
        {
            return _isNumber;
        }

        public bool IsText()
        {
            return _isText;
        }

        public bool IsFalse()
        {
            return _isFalse;
        }

        public bool IsTrue()
        {
            return _isTrue;
        }

        public int GetNumber()
        {
            return _number;
        }

        public string GetText()
        {
            return _text;
        }

        /// <summary>
        /// Kinds are checked in the order number, text, true. Anything else, including the false
        /// marker, appends the last decoded word.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if (IsNumber())
            {
                builder.Append(GetNumber());
            }
            else if (IsText())
            {
                builder.Append(GetText());
            }
            else if (IsTrue())
            {
                builder.Append(StringDecoder.DecodeString(312697388));
            }
            else
            {
                builder.Append(StringDecoder.DecodeString(312697376));
            }

            return builder.ToString();
        }
    }
}
