internal sealed class PixelFormatMapper : ValueConverter<CachedObject.FaxMode>
{
    /// <summary>
    /// Values not listed here throw ArgumentException.
    /// </summary>
    public override string Encode(CachedObject.FaxMode value)
    {
        switch (value)
        {
            case CachedObject.FaxMode.FAX4_DECODINGUNCOMPRESSED:
                return StringDecoder.DecodeString(312695477);
            case CachedObject.FaxMode.FAX3_CLASSIC:
                return StringDecoder.DecodeString(312695186);
            case CachedObject.FaxMode.FAX4_ENCODINGUNCOMPRESSED:
                return StringDecoder.DecodeString(312695364);
            case CachedObject.FaxMode.FAX3_2D_UNCOMPRESSED:
                return StringDecoder.DecodeString(312695376);
            case CachedObject.FaxMode.CCITT_RLE_1:
                return StringDecoder.DecodeString(312695394);
            case CachedObject.FaxMode.FAX3_CLASSIC_UNCOMPRESSED:
                return StringDecoder.DecodeString(312695413);
            case CachedObject.FaxMode.Fax4:
                return StringDecoder.DecodeString(312695301);
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string s, out CachedObject.FaxMode value)
    {
        // A null input throws here. ToLower follows the current culture.
        string tmp = s.ToLower();
        if (tmp != null)
        {
            // Candidates are bucketed by length, then by first character, before the full compare.
            // A new name needs a case under its exact length.
            switch (tmp.Length)
            {
                case 8:
                    switch (tmp[0])
                    {
                        case 'a':
                            if (tmp == StringDecoder.DecodeString(312695477))
                            {
                                value = CachedObject.FaxMode.FAX4_DECODINGUNCOMPRESSED;
                                return true;
                            }

                            break;
                        case 'o':
                            if (tmp == StringDecoder.DecodeString(312695394))
                            {
                                value = CachedObject.FaxMode.CCITT_RLE_1;
                                return true;
                            }

                            break;
                        case 's':
                            if (tmp == StringDecoder.DecodeString(312695301))
                            {
                                value = CachedObject.FaxMode.Fax4;
                                return true;
                            }

                            break;
                    }

                    break;
                case 10:
                    if (tmp == StringDecoder.DecodeString(312695186))
                    {
                        value = CachedObject.FaxMode.FAX3_CLASSIC;
                        return true;
                    }

                    break;
                case 13:
                    if (tmp == StringDecoder.DecodeString(312695364))
                    {
                        value = CachedObject.FaxMode.FAX4_ENCODINGUNCOMPRESSED;
                        return true;
                    }

                    break;
                case 7:
                    if (tmp == StringDecoder.DecodeString(312695376))
                    {
                        value = CachedObject.FaxMode.FAX3_2D_UNCOMPRESSED;
                        return true;
                    }

                    break;
                case 9:
                    if (tmp == StringDecoder.DecodeString(312695413))
                    {
                        value = CachedObject.FaxMode.FAX3_CLASSIC_UNCOMPRESSED;
                        return true;
                    }

                    break;
            }
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
