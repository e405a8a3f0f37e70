internal sealed partial class ListStyleClassifier
{
    private static readonly ArraySpan<System.Text.RegularExpressions.Regex> bulletPatterns;

    private static readonly ArraySpan<System.Text.RegularExpressions.Regex> numberPatterns;

    private static readonly ArraySpan<ParserBase> numberParsers;

    private static readonly ArraySpan<char> excludedChars;

    private static readonly DimensionEvaluator dimensionEvaluator;

    /// <summary>
    /// Builds the table-driven patterns once for the type: one bullet regex and eleven number
    /// regexes, each made by the PatternHolder.Instance factories, plus four numbering parsers and
    /// the characters that a one-character bullet may not be.
    /// </summary>
    static ListStyleClassifier()
    {
        bulletPatterns = (ArraySpan<System.Text.RegularExpressions.Regex>)System.Linq.Enumerable.ToArray<System.Text.RegularExpressions.Regex>(System.Linq.Enumerable.Select<string, System.Text.RegularExpressions.Regex>(new string[]{StringTable.Get(1246955182)}, new System.Func<string, System.Text.RegularExpressions.Regex>(PatternHolder.Instance.CreateBulletPattern)));
        numberPatterns = (ArraySpan<System.Text.RegularExpressions.Regex>)System.Linq.Enumerable.ToArray<System.Text.RegularExpressions.Regex>(System.Linq.Enumerable.Select<string, System.Text.RegularExpressions.Regex>(new string[]{StringTable.Get(1246955117), StringTable.Get(1246955041), StringTable.Get(1246955016), StringTable.Get(1246954985), StringTable.Get(1246954922), StringTable.Get(1246954859), StringTable.Get(1246954804), StringTable.Get(1246954747), StringTable.Get(1246954725), StringTable.Get(1246954662), StringTable.Get(1246954599)}, new System.Func<string, System.Text.RegularExpressions.Regex>(PatternHolder.Instance.CreateNumberPattern)));
        // Order matters, because CreateListFormat returns the first parser result that is not
        // null.
        numberParsers = (ArraySpan<ParserBase>)new ParserBase[]{new DefaultRule(), new NumberRule(false), new NumberRule(true), new BulletRule()};
        dimensionEvaluator = new DimensionRule();
        excludedChars = ArrayUtils.ToCharSpan(StringTable.Get(1246954528));
    }

    public ListStyleClassifier()
    {
    }

    /// <summary>
    /// Text items are judged by their text and positioned shapes by their geometry; any other item
    /// is never a list item.
    /// </summary>
    internal static bool IsListItem(LayoutItem item)
    {
        Cue cue = (object)item as Cue;
        if (cue != null) {
            return IsListMarker(cue.ToString());
        }
        PositionedShape shape = (object)item as PositionedShape;
        if (shape != null) {
            return IsBulletShape(shape);
        }
        return false;
    }

    internal static bool IsListMarker(string text)
    {
        // Null, empty or whitespace-only text is never a marker.
        if (string.IsNullOrWhiteSpace(text)) {
            return false;
        }
        return MatchesBulletPattern(text) || MatchesNumberPattern(text);
    }

    /// <summary>
    /// Returns null for items that are neither text nor shape; a shape becomes an IdentifierNode
    /// from its image data without the geometry test that IsListItem applies.
    /// </summary>
    internal static CertNode DetectListFormat(LayoutItem item)
    {
        Cue cue = (object)item as Cue;
        if (cue != null) {
            return CreateListFormat(cue.ToString());
        }
        PositionedShape shape = (object)item as PositionedShape;
        if (shape != null) {
            return new IdentifierNode(shape.GetImageData());
        }
        return null;
    }

    internal static CertNode CreateListFormat(string text)
    {
        InternalStep kind = Classify(text);
        switch (kind) {
        case InternalStep.None:
            // Text that matches no pattern gets a plain CertNode rather than null.
            return new CertNode();
        case InternalStep.Bullet:
            BulletListFormat bulletFormat = new BulletListFormat();
            bulletFormat.SetNumberStyle(ZenbeMex.NumberStyle.Bullet);
            bulletFormat.SetText(text);
            return bulletFormat;
        case InternalStep.Numbered:
            ReadOnlyBuffer<ParserBase> parsers = numberParsers.AsReadOnly();
            // Parsers run in the order set in the static constructor; if every one returns null,
            // the method throws NotImplementedException.
            for (int i = 0; i < parsers.GetLength(); i++) {
                NumberFormatRule rule = parsers[i].ParseNumbering(text);
                if (rule != null) {
                    return rule;
                }
            }
            throw new System.NotImplementedException(StringTable.Get(1246954527));
        // Classify returns only the three kinds handled above.
        default:
            throw new System.NotImplementedException(string.Format(StringTable.Get(1247607798), kind));
        }
    }

    /// <summary>
    /// A shape counts as a bullet only if it does not wrap, is less than 1.2 times as wide as it is
    /// high, sits in a FrameSet whose evaluated height is positive, and is less than 1.2 times that
    /// height. For example, a 10 by 10 shape in a frame 12 high gives ratios of 1.0 and about 0.83
    /// and passes, while a 15 by 10 shape fails at 1.5.
    /// </summary>
    private static bool IsBulletShape(PositionedShape shape)
    {
        if (shape.HasNoWrap()) {
            // A zero shape height makes this ratio infinite or NaN, both of which fail the < test,
            // so the shape is rejected.
            if (shape.GetBounds().Width / shape.GetBounds().Height < 1.2f) {
                FrameSet frame = (object)shape.GetParent() as FrameSet;
                if (frame != null) {
                    System.Drawing.RectangleF frameBounds = dimensionEvaluator.Evaluate(frame);
                    // Keeps the next division away from a zero or negative frame height.
                    if (frameBounds.Height > 0f) {
                        if (shape.GetBounds().Height / frameBounds.Height < 1.2f) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private static bool MatchesNumberPattern(string text)
    {
        ReadOnlyBuffer<System.Text.RegularExpressions.Regex> patterns = numberPatterns.AsReadOnly();
        for (int i = 0; i < patterns.GetLength(); i++) {
            if (patterns[i].IsMatch(text)) {
                return true;
            }
        }
        return false;
    }

    private static bool MatchesBulletPattern(string text)
    {
        // A lone excluded character is rejected before any regex runs; longer text that contains
        // such a character is still tested.
        if (text.Length == 1 && IsExcludedChar(text[0])) {
            return false;
        }
        ReadOnlyBuffer<System.Text.RegularExpressions.Regex> patterns = bulletPatterns.AsReadOnly();
        for (int i = 0; i < patterns.GetLength(); i++) {
            if (patterns[i].IsMatch(text)) {
                return true;
            }
        }
        return false;
    }

    private static bool IsExcludedChar(char c)
    {
        // IndexOf reports -1 when the character is not in the excluded set.
        return ArrayUtils.IndexOf<char>(excludedChars.AsReadOnly(), c) != -1;
    }

    /// <summary>
    /// Bullet patterns are tested first, so text matching both groups is Bullet, and Numbered needs
    /// a number match with no bullet match.
    /// </summary>
    private static InternalStep Classify(string text)
    {
        if (!MatchesBulletPattern(text)) {
            if (!MatchesNumberPattern(text)) {
                return InternalStep.None;
            }
            return InternalStep.Numbered;
        }
        return InternalStep.Bullet;
    }

    [System.Serializable]
    private sealed partial class PatternHolder
    {
        /// <summary>
        /// Shared instance whose methods serve as the factories passed to Select in the static
        /// constructor.
        /// </summary>
        public static readonly ListStyleClassifier.PatternHolder Instance = new ListStyleClassifier.PatternHolder();

        public PatternHolder()
        {
        }
    }
}
