/// <summary>
/// Holds one of three CSS parser products: a preserved token, a simple block or a function block,
/// together with a type tag naming which one it is. The private constructor is reached only through
/// the three From factories. Each factory rejects null, sets the one matching field and leaves the
/// other two null. The getters throw InvalidOperationException when asked for a kind the instance
/// does not hold, while Range and ToString dispatch to whichever part is present.
/// </summary>
internal sealed class ComponentValue : ComponentValueBase {
    /// <summary>
    /// Tag that records which of the three fields the factory set, and is reported in error
    /// messages.
    /// </summary>
    private readonly GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType contentType;
    private readonly IShapeProvider token;
    private readonly SimpleBlock2 block;
    private readonly CallExpression function;

    private ComponentValue(IShapeProvider preservedToken, SimpleBlock2 simpleBlock, CallExpression functionBlock,
        GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType type) {
        token = preservedToken;
        block = simpleBlock;
        function = functionBlock;
        contentType = type;
    }

    public static ComponentValue FromPreservedToken(IShapeProvider preservedToken) {
        if (preservedToken == null) {
            throw new System.ArgumentNullException("preservedToken");
        }

        // A non-null token is still refused unless CssTreeBuilder.IsPlainToken accepts its shape.
        if (!CssTreeBuilder.IsPlainToken(preservedToken.Shape)) {
            throw new System.ArgumentException("Only preserved tokens are allowed",
                "preservedToken");
        }

        return new ComponentValue(preservedToken, null, null,
            GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken);
    }

    public static ComponentValue FromSimpleBlock(SimpleBlock2 simpleBlock) {
        if (simpleBlock == null) {
            throw new System.ArgumentNullException("simpleBlock");
        }

        return new ComponentValue(null, simpleBlock, null,
            GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock);
    }

    public static ComponentValue FromFunctionBlock(CallExpression functionBlock) {
        if (functionBlock == null) {
            throw new System.ArgumentNullException("functionBlock");
        }

        return new ComponentValue(null, null, functionBlock,
            GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock);
    }

    public IShapeProvider GetPreservedToken() {
        // The null check decides here, not the tag. Asking a block instance for its token
        // therefore throws, and the message includes the tag's description.
        if (token == null) {
            string message =
                "Cannot get access to the PreservedToken, because current state is " +
                EnumExtensions.GetDescription(contentType);
            throw new System.InvalidOperationException(message);
        }
        return token;
    }

    public SimpleBlock2 GetSimpleBlock() {
        if (block == null) {
            string message =
                "Cannot get access to the SimpleBlock, because current state is " +
                EnumExtensions.GetDescription(contentType);
            throw new System.InvalidOperationException(message);
        }
        return block;
    }

    public CallExpression GetFunctionBlock() {
        if (function == null) {
            string message =
                "Cannot get access to the FunctionBlock, because current state is " +
                EnumExtensions.GetDescription(contentType);
            throw new System.InvalidOperationException(message);
        }
        return function;
    }

    public GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType ReadContentType() {
        return contentType;
    }

    public SubstringView Range {
        get {
            // Checks the fields in the order token, block, function. Because the factories set
            // only one field, this order does not change the result. The final throw is reached
            // only when no field is set.
            if (token != null) {
                return token.Range;
            }
            if (block != null) {
                return block.Range;
            }
            if (function != null) {
                return function.Range;
            }
            throw new System.InvalidOperationException(
                "Internal error - Invalid state of 'ComponentValue' instance - no data inside. Content type of this 'ComponentValue' instance is " +
                EnumExtensions.GetDescription(contentType));
        }
    }

    public bool IsCommaToken() {
        // Blocks and functions never count as commas. For a token instance, the tag guarantees
        // that the token field is non-null.
        if (contentType != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) {
            return false;
        }
        return token.Shape == CssTokenType.CommaToken;
    }

    public override string ToString() {
        // Unlike Range, this dispatches on the tag. A tag value that matches no case falls through
        // to the throw below.
        switch (contentType) {
        default:
            break;
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock:
            return function.ToString();
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken:
            return token.ToString();
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock:
            return block.ToString();
        }
        throw new System.InvalidOperationException("Internal error - Unexpected value of the ComponentValueType enumeration");
    }
}
