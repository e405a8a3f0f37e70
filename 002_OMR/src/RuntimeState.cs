/// <summary>
/// Process-wide static settings shared by every caller.
/// </summary>
internal sealed class RuntimeState
{
    private static int level;

    private static bool strict;

    private static bool flag;

    private static int lastError;

    static RuntimeState()
    {
        Reset();
    }

    internal static void Reset()
    {
        level = 48;
        strict = true;
        lastError = 0;
    }

    internal static int GetBufferSize()
    {
        // The small buffer is used only at level 128 with strict mode off.
        return level == 128 && !strict ? 256 : 4096;
    }

    internal static int GetLastError() => lastError;

    internal static void SetLastError(int value) => lastError = value;

    internal static int GetLevel() => level;

    internal static void SetLevel(int value) => level = value;
    
    internal static bool IsStrict() => strict;
    
    internal static void SetStrict(bool value) => strict = value;

    internal static bool GetFlag() => flag;

    internal static void SetFlag(bool value) => flag = value; 
}
