/// <summary>
/// Compiles a formula by chaining TextCursor, PatternParser, LinkedNodeCursor and GrammarParser,
/// then turns the token from ParseFilters into a node with ParseToken. ParseToken maps the token's
/// rank to a string, quoted or number operand. It throws TextStyle2 for rank 0 and an ErrorFactory
/// error for other unlisted ranks. CompileFormula maps the node's depth to a NumericValue. Depth 13
/// uses the node's index with 1. Depths 14 to 23 use its weight with a second argument from 1 to 10
/// in a fixed, non-sequential order; for example, 18 gives 8 and 23 gives 2. Other depths throw.
/// </summary>
internal sealed class FormulaCompiler
{
    public ValueCodeBase CompileFormula(string formula)
    {
        GrammarParser parser = new GrammarParser(new LinkedNodeCursor(new PatternParser(new TextCursor(formula))));
        IVariantArray token = parser.ParseFilters();
        INodeTree node = ParseToken(token);
        switch (node.GetDepth())
        {
            case 23:
                return new NumericValue(node.GetWeight(), 2);

            case 15:
                return new NumericValue(node.GetWeight(), 3);

            case 16:
                return new NumericValue(node.GetWeight(), 4);

            case 17:
                return new NumericValue(node.GetWeight(), 5);

            case 19:
                return new NumericValue(node.GetWeight(), 6);

            case 20:
                return new NumericValue(node.GetWeight(), 7);

            case 18:
                return new NumericValue(node.GetWeight(), 8);

            case 21:
                return new NumericValue(node.GetWeight(), 9);

            case 22:
                return new NumericValue(node.GetWeight(), 10);

            case 14:
                return new NumericValue(node.GetWeight(), 1);

            case 13:
                return new NumericValue(node.GetIndex(), 1);
        }

        throw ErrorFactory.UnexpectedDepth(node.GetDepth());
    }

    internal INodeTree ParseToken(IVariantArray token)
    {
        INodeTree node = null;

        switch (token.GetRank())
        {
            case 45:
                node = OperandBase.CreateString(null, token.GetKey());
                break;

            case 105:
                node = OperandBase.CreateQuoted(null, token.GetKey());
                break;

            case 31:
            case 79:
            case 87:
                node = OperandBase.ParseNumber(null, token);
                break;

            case 0:
                throw new TextStyle2(token.GetKey());

            default:
                throw ErrorFactory.UnexpectedRank(token.GetRank(), token.GetKey());
        }

        return node;
    }
}
