using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Specifies the method to use for digit substitution.
    /// </summary>
    [ComVisible(false)]
    public enum StringDigitSubstitute
    {
        /// <summary>
        /// Specifies user settings for digit substitution. The user settings are based on the locale setting of the system.
        /// </summary>
        User,
        /// <summary>
        /// Specifies that no digit substitution, that is, use the code points for European digits (U+0030 - U+0039).
        /// </summary>
        None,
        /// <summary>
        /// Specifies that substitutes be disabled when the string language is the same as the script language, including European numbers.
        /// </summary>
        National,
        /// <summary>
        /// Specifies that substitutes be based on the language passed in.
        /// </summary>
        Traditional
    }
}
