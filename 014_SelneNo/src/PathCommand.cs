/// <summary>
/// An immutable value holding a CcittMode command, a byte argument, an int count and a
/// CommandToken. The factories build an end-of-line command, a text-only Null command, or a command
/// decoded from an int array.
/// </summary>
[PackedStructAttribute]
internal struct PathCommand
{
    private readonly CommandToken Token;

    private readonly CcittMode Code;

    private readonly byte Arg1;

    private readonly int Arg2;

    public PathCommand(CcittMode code, byte arg1, int arg2, CommandToken token)
    {
        Code = code;
        Arg1 = arg1;
        Arg2 = arg2;
        Token = token;
    }

    public static PathCommand CreateEndOfLine()
    {
        CommandToken tk;
        tk.IsCommand = true;
        tk.Text = null;
        return new PathCommand(CcittMode.EOL, 0, 0, tk);
    }

    public CommandToken GetRecord() => Token;

    public CcittMode GetCommand() => Code;

    public byte GetFlags() => Arg1;

    public int GetCount() => Arg2;

    public static PathCommand CreateNullText(string text)
    {
        CommandToken tk;
        tk.Text = text;
        tk.IsCommand = false;
        return new PathCommand(CcittMode.Null, 0, 0, tk);
    }

    public static PathCommand FromArray(int[] values, int index)
    {
        // Each command takes three ints, so index 2 reads values[6], values[7] and values[8]; the
        // first two are truncated to their low byte.
        int c = (index * 3);
        byte arg1 = ((byte)(values[c]));
        byte arg2 = ((byte)(values[c + 1]));
        int arg3 = values[c + 2];
        CommandToken tk;
        tk.IsCommand = true;
        tk.Text = null;
        return new PathCommand((CcittMode)arg1, arg2, arg3, tk);
    }

    /// <summary>
    /// The command name is followed directly by the count, giving EOL0 for CreateEndOfLine.
    /// </summary>
    public override string ToString() => GetCommand().ToString() + GetCount().ToString();
}
