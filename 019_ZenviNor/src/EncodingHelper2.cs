using System;
using System.Text;

///<summary>
/// Provides encoding helpers which are extensions to .Net Framework core 
///</summary>
internal static class EncodingHelper2
{
    /// <summary>
    /// Set only by Initialize; it stays false while RuntimeHelper.GetPlatform returns 0.
    /// </summary>
    private static bool isNonDefaultPlatform = false;
    /// <summary>
    /// Initializes static members of the <see cref="EncodingHelper2"/> class.
    /// </summary>
    static EncodingHelper2()
    {
        Initialize();
    }  // static constructor

    /// <summary>
    /// Public so callers can run the platform check again; it can only turn the flag on, never back
    /// off.
    /// </summary>
    public static void Initialize()
    {
        if (RuntimeHelper.GetPlatform() != 0)
        {
            isNonDefaultPlatform = true;
        }
    }
    /// <summary>
    /// Encoding.Default is the process's system code page on .NET Framework, so the result depends
    /// on the machine.
    /// </summary>
    public static System.Text.Encoding GetDefaultEncoding()
    {
        return Encoding.Default;
    }

    public static System.Text.Encoding GetEncoding(String name)
    {
        return Encoding.GetEncoding(name);
    }

    public static System.Text.Encoding GetEncoding(int codePage)
    {
        return Encoding.GetEncoding(codePage);
    }
}
