/// <summary>
/// Reads a PathList element whose header tokens and oMath children are partly unsupported. Header
/// tokens named in the switch raise a MajorFormattingLoss warning and count as handled. An oMath
/// child is read into one ParagraphMergeList that is added to the element's paths. Every other
/// token returns false, leaving it to the base reader.
/// </summary>
internal sealed class FormatLossElementParser : ElementReaderBase<PathList>
{
    public FormatLossElementParser()
    {
    }

    protected override PathList CreateElement()
    {
        return new PathList();
    }

    protected override bool TryApplyHeaderAttribute(DocumentContext3 context, PathList element, string elementName)
    {
        string text = context.GetCurrentToken().aavj();
        // Returning true tells the base reader the token is consumed; nothing else is read from it
        // here.
        switch (text)
        {
            case "mHmm":
            case "dbPic":
            case "mHmmPr":
            case "numNaryPr":
            case "oMathBody":
            case "oMathParaRPr":
            case "linearMHmmPr":
            case "subSupPr":
            case "borderBoxMHmmPr":
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                return true;
            default:
                return false;
        }
    }

    protected override bool TryApplyChildAttribute(DocumentContext3 context, PathList element)
    {
        if (context.GetCurrentToken().aavj() != "oMath")
        {
            return false;
        }
        FormatLossElementParser.ReadMergeProperties(context, element);
        return true;
    }

    private static void ReadMergeProperties(DocumentContext3 context, PathList element)
    {
        ParagraphMergeList mergeList = new ParagraphMergeList();
        TokenReader4 reader = context.GetCurrentToken();
        // argSz and oMathPara both go to dmln, through aavm and aavr respectively, while ctrlPr
        // goes to dmlo.
        while (reader.aavb())
        {
            string text = reader.aavj();
            if (text == "argSz")
            {
                mergeList.dmln(reader.aavm());
            }
            else if (text == "ctrlPr")
            {
                mergeList.dmlo(reader.aavm());
            }
            else if (text == "oMathPara")
            {
                mergeList.dmln(reader.aavr());
            }
            else if (text == "rPr")
            {
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, "oMath");
            }
            else
            {
                context.czir("oMath", reader.aavj());
            }
        }
        // The list is added even when no child matched.
        element.GetPaths().Add(mergeList);
    }
}
