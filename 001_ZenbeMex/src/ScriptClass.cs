using System.Linq;

/// <summary>
/// Values 0 to 3 fit in two bits. An unset value reads as Other.
/// </summary>
internal enum ScriptClass
{
    /// <summary>
    /// Any other unicode character ranges that don’t have a well-defined limit like well defined character sets.
    /// </summary>
    Other = 0x0,

    /// <summary>
    /// East Asian scripts are scripts of countries from Eastern Asia like Chinese, Japanese, Korean.
    /// </summary>
    FarEast = 0x1,

    ComplexScript = 0x2,

    Ascii = 0x3
}
