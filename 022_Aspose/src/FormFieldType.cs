/// <summary>
/// Four form field kinds numbered zero through three; Btn is the default value.
/// </summary>
internal enum FormFieldType : int
{
    Btn = 0,
    Tx = 1,
    Ch = 2,
    Sig = 3,
}
