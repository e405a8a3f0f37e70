using System;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Only fields marked JsonProperty take part in serialization.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class BlendRangeSet
{
    [JsonProperty]
    private SourceDestinationPair compositeBlendRange;
    [JsonProperty]
    private SourceDestinationPair[] channelBlendRanges;

    /// <summary>
    /// Gets the data size.
    /// </summary>
    /// <returns>The size of the blend range data in bytes.</returns>
    public int GetDataSize()
    {
        // Each pair takes 8 bytes, as two 32-bit integers. A composite range plus 4 channels gives
        // 8 + 4 * 8 = 40. The 4-byte length prefix written by WriteTo is not counted.
        int result = 0;
        if (compositeBlendRange != null)
        {
            result += 8;
        }

        if (channelBlendRanges != null)
        {
            result += channelBlendRanges.Length * 8;
        }

        return result;
    }

    /// <summary>
    /// Gets the composite blend range.
    /// </summary>
    /// <returns>
    /// Composite blend range
    /// </returns>
    public SourceDestinationPair GetCompositeBlendRange()
    {
        return compositeBlendRange;
    }

    /// <summary>
    /// Sets the composite blend range.
    /// </summary>
    /// <param name="compositeBlendRange">The value.</param>
    public void SetCompositeBlendRange(SourceDestinationPair compositeBlendRange)
    {
        this.compositeBlendRange = compositeBlendRange;
    }

    /// <summary>
    /// Gets the channel blend ranges.
    /// </summary>
    /// <returns>Channel blend ranges</returns>
    public SourceDestinationPair[] GetChannelBlendRanges()
    {
        return channelBlendRanges;
    }

    /// <summary>
    /// Sets the channel blend ranges.
    /// </summary>
    /// <param name="channelBlendRanges">The value.</param>
    public void SetChannelBlendRanges(SourceDestinationPair[] channelBlendRanges)
    {
        this.channelBlendRanges = channelBlendRanges;
    }

    /// <summary>
    /// Makes a copy of the specified BlendRangeSet object
    /// </summary>
    /// <param name="source">The source object</param>
    /// <returns>BlendRangeSet object</returns>
    internal static BlendRangeSet DeepCopy(BlendRangeSet source)
    {
        // A null source yields null instead of throwing.
        if (source == null)
        {
            return null;
        }

        return source.Clone();
    }

    /// <summary>
    /// Makes a copy of current BlendRangeSet object
    /// </summary>
    /// <returns>BlendRangeSet object</returns>
    internal BlendRangeSet Clone()
    {
        // The composite pair and the channel pairs are copied one by one, so the clone shares none
        // with the original.
        if (channelBlendRanges == null)
        {
            return new BlendRangeSet { compositeBlendRange = CopyPair(compositeBlendRange) };
        }

        int blendRangesCount = channelBlendRanges.Length;
        SourceDestinationPair[] blendRanges = new SourceDestinationPair[blendRangesCount];
        BlendRangeSet result = new BlendRangeSet
        {
            compositeBlendRange = CopyPair(compositeBlendRange),
            channelBlendRanges = blendRanges
        };
        for (int i = 0; i < blendRangesCount; i++)
        {
            // A null element in the channel array throws NullReferenceException here.
            SourceDestinationPair blendRange = channelBlendRanges[i];
            SourceDestinationPair copy = new SourceDestinationPair();
            copy.SetSource(blendRange.GetSource());
            copy.SetDestination(blendRange.GetDestination());
            blendRanges[i] = copy;
        }

        return result;
    }

    private static SourceDestinationPair CopyPair(SourceDestinationPair pair)
    {
        if (pair == null)
        {
            return null;
        }

        SourceDestinationPair copy = new SourceDestinationPair();
        copy.SetSource(pair.GetSource());
        copy.SetDestination(pair.GetDestination());
        return copy;
    }

    /// <summary>
    /// Writes the information part to the specified <see cref="StreamContainer" />
    /// </summary>
    /// <param name="container">The output container.</param>
    internal void WriteTo(StreamContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312977845));
        }

        // Layout: a big-endian size prefix, then the composite pair, then each channel pair,
        // source before destination. The prefix must equal the bytes that follow, so GetDataSize
        // and this method must change together.
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetDataSize()));
        if (compositeBlendRange != null)
        {
            container.Write(ByteOrderConverter.Int32ToBigEndianBytes(compositeBlendRange.GetSource()));
            container.Write(ByteOrderConverter.Int32ToBigEndianBytes(compositeBlendRange.GetDestination()));
        }

        if (channelBlendRanges != null)
        {
            foreach (var channel in channelBlendRanges)
            {
                container.Write(ByteOrderConverter.Int32ToBigEndianBytes(channel.GetSource()));
                container.Write(ByteOrderConverter.Int32ToBigEndianBytes(channel.GetDestination()));
            }
        }
    }
}
