internal sealed class TextEmphasisColorProperty : CssColorParser
    {
        public TextEmphasisColorProperty() { }
        public override string GetCssName() => StringTable.GetString(1522945523);
        public override CssProperty2 GetDefaultColorKey() => CssProperty2.TextEmphasisColor;
        public override bool IsInherited() => false;
        public override ValueCodeBase GetInitialValue() => CssValues.CssValueSet.CurrentColor;

        /// <summary>
        /// A null value or the currentColor instance resolves to the node's computed Color
        /// property. This check uses reference equality, so only that exact instance takes this
        /// path. All other values go to the base class.
        /// </summary>
        public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
        {
            if (value == null || object.ReferenceEquals(CssValues.CssValueSet.CurrentColor, value))
            {
                return resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.Color));
            }

            return base.ResolveColorDefault(node, resolver, name, scope, value, index);
        }
    }
