/*
 * Loads EPS images: Load matches the stream's leading bytes against two prefix tables, picks the
 * Binary or Interchange loader, then copies DataRecoveryMode from the options and passes dqvr to
 * uqd. MatchesSignature moves the stream to position 0 on every call, so each check, including
 * both in HasEpsSignature, compares from the start.
 */
using SelneNo;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Consts;
using System;

internal sealed class EpsImageLoader : IImageLoader
{
    public EpsImageLoader()
    {
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        EpsType type;
        if ((MatchesSignature(stream, PrefixTable.acha)))
        {
            type = EpsType.Binary;
        }
        else if (MatchesSignature(stream, PrefixTable.achb))
        {
            type = EpsType.Interchange;
        }
        else
        {
            throw new NotSupportedException(StringTable.GetString(1522793630));
        }

        EpsImage image = EpsLoader.Create(type).Load(stream.Stream);
        // With null options the loaded image is returned untouched.
        if (loadOptions != null)
        {
            image.dqut = loadOptions.DataRecoveryMode;
            image.uqd(loadOptions.dqvr);
        }

        return image;
    }

    internal static bool HasEpsSignature(StreamContainer stream)
    {
        return MatchesSignature(stream, PrefixTable.acha) || MatchesSignature(stream, PrefixTable.achb);
    }

    internal static bool MatchesSignature(StreamContainer stream, byte[] signature)
    {
        stream.Position = 0L;
        var matches = false;
        int i;
        var length = signature.Length;
        // A stream shorter than the signature returns false without reading; an empty signature
        // also returns false, because matches starts false and the loop never runs.
        if (stream.Length >= length)
        {
            for (i = 0; i < length; i++)
            {
                matches = stream.ReadByte() == signature[i];
                if (!matches)
                {
                    break;
                }
            }
        }

        return matches;
    }
}
