/*
 * Adapts a FormulaParser to the Visitor interface. ApplyCommand maps each recognised Context2
 * value to one parser call and returns false for any other value. ProcessInput compiles a formula
 * read from the input bytes into output, and falls back to an invalid-reference error encoding.
 * GetOutput returns the latest result, and GetMachine exposes the parser, which ProcessInput may
 * replace.
 */
using System.Drawing.Drawing2D;

internal sealed class StateMachineHandler : Visitor
{
    private FormulaParser parser;
    private byte[] errorBytes;
    private byte[] output;
    internal StateMachineHandler(FormulaParser parser)
    {
        this.parser = parser;
    }

    public override bool ApplyCommand(Context2 context)
    {
        switch (context)
        {
            case Context2.YPf:
                parser.ResetFormulaState();
                break;
            case Context2.DDf:
                parser.BeginPrefix();
                break;
            case Context2.SDf:
                parser.BeginOperand();
                break;
            case Context2.eEf:
                parser.BeginArgument();
                break;
            case Context2.yEf:
                parser.EndFormulaState();
                break;
            case Context2.opf:
                parser.BeginString();
                break;
            case Context2.rpf:
                parser.BeginError();
                break;
            case Context2.JJf:
                parser.BeginNumber();
                break;
            case Context2.AJf:
                parser.BeginBoolean();
                break;
            case Context2.YJf:
                parser.BeginArray();
                break;
            // Both of these contexts record the chosen value in bkyb before the parser is reset.
            case Context2.gDf:
                parser.bkyb = Context2.gDf;
                parser.ResetToDefault();
                break;
            case Context2.hDf:
                parser.bkyb = Context2.hDf;
                parser.ResetToDefault();
                break;
            default:
                return false;
        }

        return true;
    }

    public override bool ProcessInput(byte[] data, int offset, int length)
    {
        var formula = TextRules.bshd(data);
        var useError = true;
        if (formula != null)
        {
            // The parser is replaced by the result of the second bshd call, so later commands and
            // GetMachine use it.
            parser = TextRules.bshd(data, parser);
            output = parser.CompileFormula(formula);
            if (output != null)
            {
                useError = false;
            }
        }

        if (useError)
        {
            // The error encoding is compiled once and reused for every later failure.
            if (errorBytes == null)
            {
                errorBytes = parser.CompileToBytes(ErrorValue.InvalidReference, null, false);
            }

            output = errorBytes;
        }

        // Returns true on both success and failure; a failed input shows only as the error bytes
        // in output.
        return true;
    }

    public override byte[] GetOutput()
    {
        return output;
    }

    public override bool CanReuse()
    {
        return true;
    }

    public override EvalContext2 GetMachine()
    {
        return parser;
    }
}
