/// <summary>
/// Copies tokens from the processor's token table into its writer. WriteRows copies all of them.
/// WriteRowsMasked copies only those in the owner-ordered index list and writes empty entries
/// elsewhere. Each pass ends with EndTokens, the trailer and Finish, in that order. WriteRange
/// re-emits one token's binary range from the reader, remaps the range tokens embedded in
/// structured pieces through MapRangeToken, and pads the output to an even length.
/// </summary>
internal sealed class ImageRowDecoder : TokenRangeProcessor
{
    internal ImageRowDecoder(EndianBinaryReader lexTable, PackageEntry tokensFound, PackageEntry tokensRemoved, bool isConditional, GlyphMetrics2 logger) : base(lexTable, tokensFound, tokensRemoved, isConditional, logger)
    {
    }

    public override void WriteRows()
    {
        for (var i = 0; i < GetTokens().Count(); i++)
        {
            GetWriter().AddToken(GetTokens().GetToken(i));
        }

        GetWriter().EndTokens();
        GetWriter().GetTrailerWriter().Write(GetTokens().GetTrailer());
        GetWriter().Finish();
    }

    public override void WriteRowsMasked(IndexedList2<int> tokensOwnerIndexes)
    {
        IndexedList2<int> tokenIndexesOrderedByOwnerIndexes;

        // Built once before the loop, so each index lookup uses the reordered set.
        tokenIndexesOrderedByOwnerIndexes = OrderByOwner(tokensOwnerIndexes);

        for (var processingIndex = 0; processingIndex < GetTokens().Count(); processingIndex++)
        {
            // Every index still gets an entry, so output positions line up with the source, and
            // unselected tokens become empty entries.
            if (!tokenIndexesOrderedByOwnerIndexes.Contains(processingIndex))
            {
                GetWriter().AddEmpty();
            }
            else
            {
                GetWriter().AddToken(GetTokens().GetToken(processingIndex));
            }
        }

        GetWriter().EndTokens();
        GetWriter().GetTrailerWriter().Write(GetTokens().GetTrailer());
        GetWriter().Finish();
    }

    protected override ShortPair WriteRangeResult(IndexedList2<int> tokensOwnerIndexes, IndexedList2<int> completedByteRangesOrder, int tokenIndex)
    {
        // Writes the range first, then returns the stored result for the same token index.
        WriteRange(tokensOwnerIndexes, completedByteRangesOrder, tokenIndex);

        return GetResults().GetResult(tokenIndex);
    }

    private void WriteRange(IndexedList2<int> tokensOwnerIndexes, IndexedList2<int> completedByteRangesOrder, int tokenIndex)
    {
        // The token is begun before the length check, so a zero-length token still gets an entry
        // with no data.
        GetWriter().BeginToken();
        GetTokens().MoveTo(tokenIndex);

        var textLength = GetTokens().GetLength(tokenIndex);

        if (textLength == 0)
        {
            return;
        }

        // The first Int16 selects the layout: a negative value means a chain of structured pieces;
        // otherwise the range is copied as raw bytes.
        var lastPieceDescriptor = GetReader().ReadInt16();

        if (lastPieceDescriptor < 0)
        {
            GetWriter().GetDataWriter().WriteInt(lastPieceDescriptor);

            // The negative lead value is followed by 8 bytes that are copied unchanged.
            var sprmData = GetReader().ReadBytes(8);

            GetWriter().GetDataWriter().Write(sprmData, 0, sprmData.Length);

            ushort pieceDescriptor;

            do
            {
                // Each piece consists of a uint16 descriptor, a uint16 range token written back
                // after mapping, and descriptor bytes whose length GetDescriptorLength derives
                // from the descriptor.
                pieceDescriptor = GetReader().ReadUInt16();
                GetWriter().GetDataWriter().WriteInt(pieceDescriptor);
                int rangeToken = GetReader().ReadUInt16();
                int mappedRangeToken = TokenRangeProcessor.MapRangeToken(tokensOwnerIndexes, completedByteRangesOrder, rangeToken);
                var sprmDescriptor = GetReader().ReadBytes(TokenRangeProcessor.GetDescriptorLength(pieceDescriptor));

                GetWriter().GetDataWriter().WriteInt(mappedRangeToken);
                GetWriter().GetDataWriter().Write(sprmDescriptor, 0, sprmDescriptor.Length);

                // Bit 32 marks that another piece follows. Only on the last piece does bit 256
                // announce an extra buffer with a uint16 length prefix.
                if ((pieceDescriptor & 32) == 0)
                {
                    if ((pieceDescriptor & 256) != 0)
                    {
                        var dependentBufferCount = GetReader().ReadUInt16();
                        var dependentBuffer = GetReader().ReadBytes(dependentBufferCount);

                        GetWriter().GetDataWriter().WriteInt(dependentBufferCount);
                        GetWriter().GetDataWriter().Write(dependentBuffer, 0, dependentBuffer.Length);
                    }
                }
            }
            while ((pieceDescriptor & 32) != 0);
        }
        else
        {
            // Roll back before last piece
            GetReader().BaseStream.Position -= 2;

            // The Int16 just read belongs to the raw data, which is why the position was moved
            // back, so textLength bytes are copied from the range start.
            var lastPiecesSprm = GetReader().ReadBytes(textLength);

            GetWriter().GetDataWriter().Write(lastPiecesSprm, 0, lastPiecesSprm.Length);
        }

        // Pads the data stream to an even position; for example, after 7 bytes, one zero byte
        // makes 8.
        if (MathUtil.IsOdd(GetWriter().GetDataWriter().GetStream().Position))
        {
            // One null byte after.
            GetWriter().GetDataWriter().WriteByte(0);
        }
    }
}
