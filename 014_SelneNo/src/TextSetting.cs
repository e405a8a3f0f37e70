/*
 * The default value has IsSet false and Text null, so IsSet marks an assigned string.
 */
using SelneNo;

internal struct TextSetting
{
    public bool IsSet;

    public string Text;
}
