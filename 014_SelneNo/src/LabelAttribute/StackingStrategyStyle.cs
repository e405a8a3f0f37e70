    /// <summary>
    /// Describes one CSS property whose identifier is LineStackingStrategy and whose four keyword
    /// names map to value codes. The map is built once by the static constructor and shared by all
    /// instances. DefaultValue returns the code that the first keyword maps to, and AllowsOverflow
    /// reports false. ValueMap returns the same dictionary object on every call, so any change made
    /// through it is seen by every caller.
    /// </summary>
    internal sealed class StackingStrategyStyle : PropertyBase
    {

        #region Fields

        private static NamedDictionary<ValueCodeBase> values;

        #endregion

        #region Constructor

        static StackingStrategyStyle()
        {
            StackingStrategyStyle.values = new NamedDictionary<ValueCodeBase>();
            StackingStrategyStyle.values.Set(StringTable.GetString(1522940013), CssValues.CssValueSet.aumq);
            StackingStrategyStyle.values.Set(StringTable.GetString(1522939972), CssValues.CssValueSet.aumr);
            StackingStrategyStyle.values.Set(StringTable.GetString(1522939964), CssValues.CssValueSet.aums);
            StackingStrategyStyle.values.Set(StringTable.GetString(1522939951), CssValues.CssValueSet.aumt);
        }

        #endregion

        #region Methods

        public override string DisplayName()
        {
            return StringTable.GetString(1522946923);
        }

        public override CssProperty2 StackingStrategy()
        {
            return CssProperty2.LineStackingStrategy;
        }

        public override bool AllowsOverflow()
        {
            return false;
        }

        public override ValueCodeBase DefaultValue()
        {
            return CssValues.CssValueSet.aumq;
        }

        public override NamedDictionary<ValueCodeBase> ValueMap()
        {
            return StackingStrategyStyle.values;
        }

        #endregion
    }
