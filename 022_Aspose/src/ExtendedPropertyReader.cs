internal sealed partial class ExtendedPropertyReader : Jpeg2000DecoderBase
{
    public ExtendedPropertyReader()
    {
    }

    public override RenderContext2 CreateState()
    {
      // The new context is first initialized by atxg before being handed back, so callers always
      // get a prepared ReadContext.
      ReadContext state = new ReadContext();
      this.atxg((RenderContext2) state);
      return (RenderContext2) state;
    }

    public override bool TryDecodeTile(RenderContext2 dataProvider, CodestreamReader srcStream, ref ChunkState success, BlockKind options)
    {
      // A null result object fails immediately, before the base decoder runs.
      if (success == null)
        return false;
      // The provider must be a ReadContext, as created by CreateState; any other type throws
      // InvalidCastException.
      ReadContext dp = (ReadContext) dataProvider;
      if (!base.TryDecodeTile((RenderContext2) dp, srcStream, ref success, options))
        return false;
      // The post-processing below runs only when aqro() is false. When it is true, a successful
      // base decode returns true as is.
      if (!dp.aqro())
      {
        if (!this.ValidateResource(success, dp.aqrm()))
          return false;
        // Maps the numeric value from plp() to a color space on the result: 16 is Srgb, 17 is
        // Gray, 18 is Sycc, 24 is Esycc, and any other value is Unknown.
        if (dp.plp() == 16U)
          success.lpk(dnp.Srgb);
        else if (dp.plp() == 17U)
          success.lpk(dnp.Gray);
        else if (dp.plp() == 18U)
          success.lpk(dnp.Sycc);
        else if (dp.plp() == 24U)
          success.lpk(dnp.Esycc);
        else
          success.lpk(dnp.Unknown);
        // The component mapping is applied only when the resource has a source.
        // ApplyComponentMapping then clears that source.
        if (dp.aqrm() != null && dp.aqrm().Source() != null)
          this.ApplyComponentMapping(success, dp.aqrm());
        ChannelData2 layerResource = dp.aqrm();
        if (layerResource != null)
        {
          // If the first channel entry has data, sny processes the channels. Otherwise the channel
          // array is dropped so it is not used later.
          BufferState[] exEffects = layerResource.Channels();
          if (exEffects != null && exEffects.Length > 0)
          {
            if (exEffects[0].GetEntries() != null)
              this.sny(success, dp.aqrm());
            else
              dp.aqrm().Channels((BufferState[]) null);
          }
        }
        // Ownership of the data bytes moves to the result, together with their length. The
        // resource's reference is then cleared, so the bytes are not handed over twice.
        if (dp.aqrm().Data() != null)
        {
           success.lpk(dp.aqrm().Data());
           success.lpp((uint) dp.aqrm().Length());
           dp.aqrm().Data((byte[]) null);
        }
      }
      return true;
    }

    public override bool TryStartDecode(RenderContext2 dataProvider, CodestreamReader srcStream)
    {
      return this.snx(dataProvider, srcStream);
    }

    public override bool TryReadSegment(CodestreamReader srcStream, RenderContext2 dataProvider, ref ChunkState res)
    {
      // The result of snx is not used here; success depends only on ReadMainHeader.
      this.snx(dataProvider, srcStream);
      return this.ReadMainHeader(srcStream, dataProvider, ref res);
    }

    public override bool TryAdvanceTile(RenderContext2 dataProvider, ref uint maskLength, ref uint imageLength, ref int channelsCount, ref int w, ref int h, ref int compression, ref uint totalColumnsCount, ref bool isPixelFormatAllowed, CodestreamReader srcStream, BlockKind options)
    {
      // Passes every argument straight to the base implementation unchanged.
      return base.TryAdvanceTile(dataProvider, ref maskLength, ref imageLength, ref channelsCount, ref w, ref h, ref compression, ref totalColumnsCount, ref isPixelFormatAllowed, srcStream, options);
    }

    /// <summary>
    /// For each of the GetPrecision() entries, the third value selects what happens. A value of 0
    /// or 0xFFFF (a short -1 cast to ushort) sets the second value on the component named by the
    /// first value, if that index is below lpo(). Any other value is a 1-based target: if it
    /// differs from the first, the two components are swapped as twm copies and both entries' third
    /// values are re-pointed. For example, first=0 and third=3 swaps components 0 and 2, then sets
    /// third to 1.
    /// </summary>
    private void ApplyComponentMapping(ChunkState success, ChannelData2 resource)
    {
      ushort num1;
      SignedTriple[] array1 = resource.Source().GetChannels();
      ComponentInfo[] layersComp = success.apvn();
      short num2 = resource.Source().GetPrecision();
      for (num1 = 0; num1 < num2; num1++)
      {
        ushort num4 = (ushort) array1[num1].GetThirdValue();
        if (num4 == 0 || num4 == ushort.MaxValue)
        {
          ushort num5 = (ushort) array1[num1].GetFirstValue();
          if (num5 < success.lpo())
            layersComp[num5].twb((ushort) array1[num1].GetSecondValue());
        }
        else
        {
          ushort num5 = (ushort) array1[num1].GetFirstValue();
          ushort num6 = (ushort) (num4 - 1);
          if (num5 != num6)
          {
            ComponentInfo component = (ComponentInfo) layersComp[num5].twm();
            layersComp[num5] = (ComponentInfo) layersComp[num6].twm();
            layersComp[num6] = component;
            array1[num1].SetThirdValue((short) (num5 + 1));
            array1[num6].SetThirdValue((short) (array1[num6].GetFirstValue() + 1));
          }
          layersComp[num5].twb((ushort) array1[num1].GetSecondValue());
        }
      }
      // Clearing the source keeps the mapping from being applied a second time on this resource.
      resource.Source((ChannelData) null);
    }

    private bool ValidateResource(ChunkState success, ChannelData2 resource)
    {
      // Rejects the resource when any entry's first value is at or above lpo(), or when a third
      // value other than 0 or 0xFFFF points past it. For example, with lpo()=3, a third value of 4
      // gives index 3 and fails.
      if (resource.Source() != null)
      {
        SignedTriple[] array = resource.Source().GetChannels();
        short num1 = resource.Source().GetPrecision();
        for (short num2 = 0; num2 < num1; num2++)
        {
          if ((ushort) array[num2].GetFirstValue() >= (long) (ulong) success.lpo())
            return false;
          if ((ushort) array[num2].GetThirdValue() != 0 && (ushort) array[num2].GetThirdValue() != ushort.MaxValue && (uint) ((ushort) array[num2].GetThirdValue() - 1) >= success.lpo())
            return false;
        }
      }
      // Channel data is validated by the snx overload only when the first channel has entries.
      if (resource.Channels() != null && resource.Channels().Length > 0 && resource.Channels()[0].GetEntries() != null && !this.snx(success, resource))
        return false;
      return true;
    }

    /// <summary>
    /// Reads an 8-byte header: the first 4 bytes go into First and the next 4 into Second. A short
    /// read returns false, leaving the count read in originalSize.
    /// </summary>
    private bool ReadBoxHeader(DimensionTriple srcData, ref uint originalSize, CodestreamReader srcStream)
    {
      byte[] buffer = new byte[8];
      uint bufferOffset = 0U;

      originalSize = ByteReader.ReadBytes(srcStream, buffer, ref bufferOffset, 8U);
      if (originalSize != 8U)
        return false;
      uint dataSize = 0U;
      bufferOffset = 0U;
      ByteReader.ReadUInt32(buffer, bufferOffset, ref dataSize, 4U);
      bufferOffset += 4U;
      srcData.First((int) dataSize);
      dataSize = (uint) srcData.Second();
      ByteReader.ReadUInt32(buffer, bufferOffset, ref dataSize, 4U);
      srcData.Second((int) dataSize);
      // A length of 0 means the box runs to the end of the stream, so the length becomes the
      // remaining bytes plus the header already read.
      if (srcData.First() == 0)
      {
        long num = ByteReader.GetRemainingLength(srcStream);
        srcData.First((int) (num + originalSize));
        return true;
      }
      // Only a length of 1 needs more work: it means an 8-byte extended length follows.
      if (srcData.First() != 1)
        return true;
      uint dataSize1 = 0U;
      bufferOffset = 0U;
      uint num1 = ByteReader.ReadBytes(srcStream, buffer, ref bufferOffset, 8U);
      if (num1 != 8U)
      {
        // A partial extended read adds the bytes consumed to originalSize before failing.
        if (num1 > 0U)
          originalSize += num1;
        return false;
      }
      originalSize = 16U;
      bufferOffset = 0U;
      ByteReader.ReadUInt32(buffer, bufferOffset, ref dataSize1, 4U);
      // The upper 32 bits must be zero, so only lengths that fit in 32 bits are accepted.
      if (dataSize1 != 0U)
        return false;
      dataSize = (uint) srcData.First();
      bufferOffset += 4U;
      ByteReader.ReadUInt32(buffer, bufferOffset, ref dataSize, 4U);
      // For example, an upper half of 0 and a lower half of 256 give First=256 and a header size
      // of 16.
      srcData.First((int) dataSize);
      return true;
    }
}
