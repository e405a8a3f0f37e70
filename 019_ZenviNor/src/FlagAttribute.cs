/*
 * Reads a boolean WHIP attribute whose value is given by the case of its tag letter. After the
 * base read, ReadValue requires token kind 0, maps a leading 'V' to true and 'v' to false, and
 * throws on anything else. Only a successful read marks the attribute materialized.
 */
using System;

internal sealed class FlagAttribute : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipAttribute
{
    private bool flag;

    public bool GetFlag()
    {
        return flag;
    }

    private void SetFlag(bool value)
    {
        flag = value;
    }

    internal override void ReadValue(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadValue(reader, dataReader);
        if (reader.GetTokenKind() != 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923369019));
        }

        switch (reader.GetTag()[0])
        {
            case 'V':
                SetFlag(true);
                break;
            case 'v':
                SetFlag(false);
                break;
            default:
                throw new Exception(ResourceStrings2.GetString(-923369019));
        }

        IsMaterialized = true;
    }
}
