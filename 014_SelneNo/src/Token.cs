/*
 * An immutable token holding a kind, a flag byte, an offset and a TextSetting. It can be created
 * as an end-of-line marker with no text, built from a text value with kind Null, or decoded from a
 * flat int array that stores three ints per token.
 */
using SelneNo;

internal readonly struct Token
{
    private readonly TextSetting text;
    private readonly ResultKind kind;
    private readonly byte flag;
    private readonly int offset;

    public Token(ResultKind kind, byte flag, int offset, TextSetting text)
    {
        this.kind = kind;
        this.flag = flag;
        this.offset = offset;
        this.text = text;
    }

    public static Token CreateEmpty()
    {
        TextSetting setting;
        setting.IsSet = true;
        setting.Text = null;
        return new(ResultKind.EOL, 0, 0, setting);
    }

    public TextSetting GetHandle()
    {
        return text;
    }

    public ResultKind GetKind()
    {
        return kind;
    }

    public byte GetFlag()
    {
        return flag;
    }

    public int GetOffset()
    {
        return offset;
    }

    public static Token CreateFromText(string value)
    {
        TextSetting setting;
        setting.Text = value;
        setting.IsSet = false;
        return new(ResultKind.Null, 0, 0, setting);
    }

    public static Token Parse(int[] values, int index)
    {
        // Token index 2 reads values[6], values[7] and values[8]. The kind and flag are cut down
        // to their low byte, and the setting is marked as set with no text.
        int start = index * 3;
        byte kindCode = (byte)values[start];
        byte flagValue = (byte)values[start + 1];
        int offsetValue = values[start + 2];
        TextSetting setting = new() { IsSet = true };
        Token token = new((ResultKind)kindCode, flagValue, offsetValue, setting);
        return token;
    }

    /// <summary>
    /// The kind name and offset are joined with no separator, so an empty token prints "EOL0".
    /// </summary>
    public override string ToString()
    {
        ResultKind currentKind = GetKind();
        string kindText = currentKind.ToString();
        int currentOffset = GetOffset();
        string result = kindText + currentOffset.ToString();
        return result;
    }
}
