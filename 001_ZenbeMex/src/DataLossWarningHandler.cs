/// <summary>
/// Handles the keyword codes 256, 257, 258 and 130 by raising a DataLoss warning with a message
/// specific to each code; any other code goes to the base visitor. ResolveNode claims nodes with
/// these codes by returning this handler. ReportDataLossWarning takes the code from bjod's group
/// stack and passes the token only to the base. Flush and the visit start and end hooks do nothing.
/// </summary>
internal sealed class DataLossWarningHandler : NodeVisitorBase3
{
    internal DataLossWarningHandler(RtfReaderContext context)
        : base(context)
    {
    }

    internal override void ReportDataLossWarning(KeywordToken token)
    {
        KeywordCode code = GetCurrentKeywordCode();
        if (code == (KeywordCode)256)
        {
            bjod.RaiseWarning(ZenbeMex.WarningType.DataLoss, jqq.cgza(1247410577));
        }
        else if (code == (KeywordCode)257)
        {
            bjod.RaiseWarning(ZenbeMex.WarningType.DataLoss, jqq.cgza(1247410550));
        }
        else if (code == (KeywordCode)258)
        {
            bjod.RaiseWarning(ZenbeMex.WarningType.DataLoss, jqq.cgza(1247410496));
        }
        else if (code == (KeywordCode)130)
        {
            bjod.RaiseWarning(ZenbeMex.WarningType.DataLoss, jqq.cgza(1247410469));
        }
        else
        {
            base.ReportDataLossWarning(token);
        }
    }

    internal override void Flush()
    {
    }

    internal override void OnVisitEnd(KeywordToken token)
    {
    }

    internal override void OnVisitStart(KeywordToken token)
    {
    }

    internal override NodeResult ResolveNode(NodeItem node)
    {
        KeywordCode code = node.ebmc();
        // The unsigned cast folds the 256–258 range test into one comparison. Code 257 gives 1,
        // while a code below 256, such as 100, wraps to a very large unsigned value and fails.
        if (code == (KeywordCode)130 || (uint)(code - 256) <= 2u)
        {
            return this;
        }
        return base.ResolveNode(node);
    }

    private KeywordCode GetCurrentKeywordCode()
    {
        return bjod.GetGroupStack().emta().dtlw().ebmc();
    }
}
