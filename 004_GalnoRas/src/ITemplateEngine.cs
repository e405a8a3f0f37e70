/*
 * Engine initialized from a sequence, object and string arrays and two flags, with a settable
 * context object and an IPropertyContainer scope.
 */
using System.Collections;

internal interface ITemplateEngine
{
    [MarkerAttribute2(true)]
    void Initialize(System.Collections.IEnumerable p0, object[] p1, string[] p2, bool p3, bool p4);

    void SetContext(object p0);

    object Context();

    /// <summary>
    /// Parse, ParseMany and ParseScope all read an IFlagReader with a char, returning
    /// IObjectHolder, KeyParameterPair and ContentPair respectively.
    /// </summary>
    [MarkerAttribute2(true)]
    IObjectHolder Parse(IFlagReader p0, char p1);

    [MarkerAttribute2(true)]
    KeyParameterPair ParseMany(IFlagReader p0, char p1);

    void ResetParser();

    [MarkerAttribute2(true)]
    ContentPair ParseScope(IFlagReader p0, char p1);

    IObjectHolder Resolve(IObjectHolder p0);

    IPropertyContainer Scope();
}
