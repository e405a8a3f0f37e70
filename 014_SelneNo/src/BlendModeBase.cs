/// <summary>
/// Turns a parsed node into a property value by its GetDepth code. Code 12 gives a fixed CSS value,
/// and 24 or 36 give the label as a string literal. Code 35 looks up the lower-cased label and
/// throws if it is unknown; any other code throws.
/// </summary>
internal abstract class BlendModeBase : PropertyBase {
    public override ValueCodeBase Resolve(INodeTree a, StyleResolver b) {
        switch (a.GetDepth()) {
        case 12:
            return CssValues.CssValueSet.atzb;
        case 24:
        case 36:
            return new StringLiteral(a.GetLabel());
        case 35: {
            var value = GetStyleMap().czgv(a.GetLabel().ToLowerInvariant());
            if (value == null) {
                throw CreateName(a.GetLabel());
            }
            return value;
        }
        default:
            throw ErrorFactory.CreateShortValueError(a.GetDepth());
        }
    }
}
