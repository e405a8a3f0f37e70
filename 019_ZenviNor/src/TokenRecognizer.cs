/*
 * Reads one byte and, by its range, sets the job handle's next step, carrying the line and column
 * along. TryRead always returns false.
 */
using System.IO;

internal sealed class TokenRecognizer : CodecBase3
{
    #region Fields

    private int line;
    private int column;

    #endregion

    #region Constructors

    internal TokenRecognizer(RenderJob job, int line, int column)
        : base(job)
    {
        this.line = line;
        this.column = column;
    }

    #endregion

    #region Methods

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        int value = stream.ReadByte();

        // 48 to 57 are the digits 0 to 9, which join '+', '-' and '.' for CharTokenizer. 64 to 94
        // ('A' = 65) go to ControlCodeStep, and 96 to 126 ('a' = 97) go to CodeLookupState.
        // Anything else, including 63, 95 and -1 at end of stream, yields a FailureResponse.
        if ((value > 47 && value < 58) || value == '+' || value == '-' || value == '.')
        {
            GetHandle().SetOutput(new CharTokenizer(GetHandle(), value, column, line, string.Empty));
            return;
        }

        if (value > 63 && value < 95)
        {
            GetHandle().SetOutput(new ControlCodeStep(GetHandle(), value, column, line, string.Empty));
            return;
        }

        if (value > 95 && value < 127)
        {
            GetHandle().SetOutput(new CodeLookupState(GetHandle(), value, column, line, string.Empty));
            return;
        }

        GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
    }

    #endregion
}
