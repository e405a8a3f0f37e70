/*
 * Finds the first usable MPEG Layer III frame header in the active stream and returns its fields
 * as an MpegAudioPackage. MpegAudio rewinds to the start and asks MpegSyncSearcher for sync
 * candidates. Each candidate goes to ReadFrameHeader, which decodes the four header bytes and
 * returns null for any field combination it does not accept; the scan then resumes one byte later.
 * Null results when no candidate fits.
 */
using System.IO;
using GalnoRas.Metadata.Formats.Mpeg;

internal sealed class MpegFrameScanner : Id3v2Reader, IMpegAudioHolder
{
    public MpegAudioPackage MpegAudio()
    {
        ActiveStream().Seek(0L, SeekOrigin.Begin);
        long position = MpegSyncSearcher.FindFrameSync(ActiveStream(), this);
        // A candidate must leave at least four bytes for the header, so one within the last three
        // bytes ends the scan.
        while (position >= 0L && position <= ActiveStream().Length - 4L)
        {
            MpegAudioPackage package = ReadFrameHeader(position);
            if (package != null)
                return package;

            // Advancing one byte keeps the searcher from finding the same rejected position again.
            ActiveStream().Seek(position + 1L, SeekOrigin.Begin);
            position = MpegSyncSearcher.FindFrameSync(ActiveStream(), this);
        }
        return null;
    }

    private MpegAudioPackage ReadFrameHeader(long position)
    {
        ActiveStream().Seek(position, SeekOrigin.Begin);
        byte[] header = GetConverter().ReadBytes(ActiveStream(), 4);

        MpegAudioVersion version = (MpegAudioVersion)(header[1] >> 3 & 3);
        MpegLayer layer = (MpegLayer)(header[1] >> 1 & 3);
        // Only Layer III headers are decoded, and the stored layer is then the literal 3.
        if (layer != MpegLayer.Layer3)
            return null;

        bool isProtected = GetConverter().IsBitSet(header[1], 1);

        int bitrateIndex = header[2] >> 4;
        // Bitrate index 15, with all four upper bits of the third byte set, is rejected before the
        // table lookup.
        if (bitrateIndex == 15)
            return null;

        int bitrate = MpegBitrateTable.GetBitrate(version, layer, bitrateIndex);

        int frequencyIndex = header[2] >> 2 & 3;
        int frequency = GetFrequency(version, frequencyIndex);
        if (frequency < 0)
            return null;

        int paddingBit = header[2] >> 1 & 1;
        bool privateBit = GetConverter().IsBitSet(header[2], 1);
        MpegChannelMode channelMode = (MpegChannelMode)(header[3] >> 6 & 3);
        int modeExtensionBits = header[3] >> 4 & 3;
        bool copyright = GetConverter().IsBitSet(header[3], 4);
        bool isOriginal = GetConverter().IsBitSet(header[3], 3);

        MpegEmphasis emphasis = (MpegEmphasis)(header[3] & 3);
        if (emphasis == MpegEmphasis.Reserved)
            return null;

        MpegAudioPackage package = new MpegAudioPackage();
        package.SetHeaderPosition(position);
        package.SetMpegAudioVersion(version);
        package.SetLayer(3);
        package.SetIsProtected(isProtected);
        package.SetBitrate(bitrate);
        package.SetFrequency(frequency);
        package.SetPaddingBit(paddingBit);
        package.SetPrivateBit(privateBit);
        package.SetChannelMode(channelMode);
        package.SetModeExtensionBits(modeExtensionBits);
        package.SetCopyright(copyright);
        package.SetIsOriginal(isOriginal);
        package.SetEmphasis(emphasis);
        return package;
    }

    private int GetFrequency(MpegAudioVersion version, int frequencyIndex)
    {
        // The sample rate is a base rate scaled by version. Index 0 gives 11025 times 4, which is
        // 44100, for MPEG-1 and 22050 for MPEG-2, while index 2 under MPEG-2.5 stays 8000. Index
        // 3, or any other version, returns -1 and rejects the header.
        int multiplier;
        switch (version)
        {
            case MpegAudioVersion.Mpeg1:
                multiplier = 4;
                break;
            case MpegAudioVersion.Mpeg2:
                multiplier = 2;
                break;
            case MpegAudioVersion.Mpeg25:
                multiplier = 1;
                break;
            default:
                return -1;
        }

        int baseFrequency;
        if (frequencyIndex == 0)
            baseFrequency = 11025;
        else if (frequencyIndex == 1)
            baseFrequency = 12000;
        else if (frequencyIndex == 2)
            baseFrequency = 8000;
        else
            return -1;

        return baseFrequency * multiplier;
    }
}
