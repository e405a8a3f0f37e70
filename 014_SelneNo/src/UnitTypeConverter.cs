using System;
#if NET10_0_OR_GREATER
#nullable enable
#endif

internal sealed class UnitTypeConverter : ValueConverter<UnitKind>
{
    /// <inheritdoc />
    public override string Encode(UnitKind t)
    {
        switch (t)
        {
            case UnitKind.Normal:
                return StringDecoder.DecodeString(312694298);

            case UnitKind.AlphaBlending:
                return StringDecoder.DecodeString(312695488);

            case UnitKind.AlphaHardness:
                return StringDecoder.DecodeString(312695509);

            case UnitKind.Brightness:
                return StringDecoder.DecodeString(312694368);

            case UnitKind.Color:
                return StringDecoder.DecodeString(312694391);

            case UnitKind.Invert:
                return StringDecoder.DecodeString(312695529);

            case UnitKind.Posterization:
                return StringDecoder.DecodeString(312695548);

            case UnitKind.Solarize:
                return StringDecoder.DecodeString(312695537);

            case UnitKind.User:
                return StringDecoder.DecodeString(312695454);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <inheritdoc />
    public override bool TryParse(string str, out UnitKind t)
    {
        var value = str.ToLower();
        switch (value.Length)
        {
            case 4:
                if (value[0] == 'a')
                    if (value == StringDecoder.DecodeString(312694298))
                    {
                        t = UnitKind.Normal;
                        return true;
                    }

                if (value[0] == 'l')
                    if (value == StringDecoder.DecodeString(312694368))
                    {
                        t = UnitKind.Brightness;
                        return true;
                    }

                if (value[0] == 'p')
                    if (value == StringDecoder.DecodeString(312695529))
                    {
                        t = UnitKind.Invert;
                        return true;
                    }

                break;
            case 5:
                if (value[0] == 'a')
                    if (value == StringDecoder.DecodeString(312695509))
                    {
                        t = UnitKind.AlphaHardness;
                        return true;
                    }

                if (value[0] == 'r')
                    if (value == StringDecoder.DecodeString(312694391))
                    {
                        t = UnitKind.Color;
                        return true;
                    }

                break;
            case 6:
                if (value[0] == 'a')
                    if (value == StringDecoder.DecodeString(312695488))
                    {
                        t = UnitKind.AlphaBlending;
                        return true;
                    }

                if (value[0] == 'c')
                    if (value == StringDecoder.DecodeString(312695548))
                    {
                        t = UnitKind.Posterization;
                        return true;
                    }

                break;
            case 10:
                if (value == StringDecoder.DecodeString(312695537))
                {
                    t = UnitKind.Solarize;
                    return true;
                }

                break;
            case 12:
                if (value == StringDecoder.DecodeString(312695454))
                {
                    t = UnitKind.User;
                    return true;
                }

                break;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
