/// <summary>
/// Contract that exposes a primary and a secondary name, twenty-one numbered name getters, two
/// formatters and three numbered byte-array getters. Apart from the two formatters, every member is
/// a parameterless getter returning a string or a byte array.
/// </summary>
[Label]
internal interface IColorNames
{
    string GetPrimaryName();
    string GetSecondaryName();
    string GetName01();
    string GetName02();
    string GetName03();
    string GetName04();
    string GetName05();
    string GetName06();
    string GetName07();
    string GetName08();
    string GetName09();
    string GetName10();
    string GetName11();
    string GetName12();
    string GetName13();
    string GetName14();
    string GetName15();
    string GetName16();
    string GetName17();
    string GetName18();
    string GetName19();
    string GetName20();
    string GetName21();
    /// <summary>
    /// These two formatters are the only members that take arguments: one turns a ParagraphProperty
    /// into a key string and the other turns a ValueDescriptor into a value string.
    /// </summary>
    string FormatKey(ParagraphProperty property);
    string FormatValue(ValueDescriptor value);
    byte[] GetBlob01();
    byte[] GetBlob02();
    byte[] GetBlob03();
}
