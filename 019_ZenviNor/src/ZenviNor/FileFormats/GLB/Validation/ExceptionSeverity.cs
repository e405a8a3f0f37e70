/*
 * Severities run from Error at 0 to Hint at 3; ValidationMode defaults to Skip, its zero member.
 */
namespace ZenviNor.FileFormats.GLB.Validation
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ExceptionSeverity
    {
        Error = 0,
        Warning = 1,
        Info = 2,
        Hint = 3
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ValidationMode
    {
        Skip = 0,
        TryFix = 1,
        Strict = 2
    }
}
