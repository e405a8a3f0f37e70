/*
 * Chooses prediction modes for one block of an image encoder and reconstructs the block.
 * EncodeBlock runs one of two paths. The full search scores four whole-block luma modes,
 * optionally ten modes for each of sixteen sub-blocks, then four chroma modes. The fast path
 * compares distortion only and reconstructs afterwards. Each candidate is predicted from offsets
 * into context.blkq(), transformed, quantized (plainly or by TrellisQuantize) and reconstructed
 * into a scratch area. It is scored from distortion, texture, header and coefficient cost under a
 * lambda, and the winner is kept by swapping buffer offsets rather than copying pixels. The
 * context's bljq/bljm arrays hold per-column and per-row non-zero flags, which the cost and
 * trellis methods read and update after bllh() is called.
 */
using System;

internal sealed class BlockEncoder4
{
  /// <summary>
  /// Shared encoder state: pixel buffer, source, prediction and reconstruction offsets, sub-block
  /// index and neighbour flags. Every method here reads and changes it.
  /// </summary>
  private readonly EncoderContext context;

  public BlockEncoder4(EncoderContext context)
  {
    this.context = context;
  }

  /// <summary>
  /// Returns true when the chosen reconstruction has no non-zero coefficients, and passes the same
  /// flag to bllr. A mode above 0 runs the rate-distortion search. Mode 0 picks modes by distortion
  /// alone and then reconstructs. Mode 2 also reconstructs again after the search, with bljd(true).
  /// </summary>
  public bool EncodeBlock(ref ModelState state, PredictionMode mode)
  {
    int method = context.blje().ezzr();
    // Seeds the block score with a large value before any mode is scored.
    state.SetLimit(36028797018963967L);
    BlockEncoder3.EncodeChromaBlock(context);
    BlockEncoder3.EncodeLuma(context);
    if ((int) mode > 0)
    {
      context.bljd((int) mode >= 3);
      PickBestLumaMode(ref state);
      // The sub-block search only runs when the method level is 2 or more. Chroma is always
      // searched.
      if (method >= 2)
        PickBestSubModes(ref state);
      PickBestChromaMode(ref state);
      if (mode == (PredictionMode) 2)
      {
        context.bljd(true);
        ReconstructBlock(state);
      }
    }
    else
    {
      ChooseModesFast(method >= 2);
      ReconstructBlock(state);
    }
    // The mask gathers the non-zero bits from the reconstruct methods: bit 24 for luma DC, low
    // bits for luma blocks and bits from 16 upward for chroma.
    bool isSkipped = state.GetMask() == (byte) 0;
    context.bllr(isSkipped);
    return isSkipped;
  }

  /// <summary>
  /// Rate of coding a level: a per-level table entry plus a context cost whose index is capped at
  /// 67. For example, level 100 reads costs[67].
  /// </summary>
  public static int ComputeCost(int[] costs, int level) => (int) CodecTables.Table49[level] + costs[Math.Min(level, 67)];

  /// <summary>
  /// When tryAll is set or the block is whole-block coded, picks the best of four whole-block modes
  /// by cuad distortion. When tryAll is set or the block is not whole-block coded, picks each
  /// sub-block's best of ten modes. The sub-block modes replace the whole-block choice only if
  /// their total is lower.
  /// </summary>
  private void ChooseModesFast(bool tryAll)
  {
    bool isWholeBlock = context.blje().faal()[context.blky()].__nda69bb989fe488df8f589749() == 1;
    long bestScore = 36028797018963967;
    if (tryAll | isWholeBlock)
    {
      int bestMode = -1;
      for (int mode = 0; mode < 4; ++mode)
      {
        int predictionOffset = context.blkw() + (int) CodecTables.Table40[mode];
        int sourceOffset = context.blkm();
        long score = context.blje().faax().cuad(context.blkq(), sourceOffset, context.blkq(), predictionOffset);
        if (score < bestScore)
        {
          bestMode = mode;
          bestScore = score;
        }
      }
      context.blln((byte) bestMode);
    }
    if (tryAll || !isWholeBlock)
    {
      byte[] modes = new byte[16];
      // The sub-block total starts at 4000 instead of 0, so sub-block modes must beat the
      // whole-block score by that margin. If the whole-block search did not run, bestScore keeps
      // its huge start value and the sub-block modes win.
      long totalScore = 4000;
      context.blls();
      long bestSubScore;
      do
      {
        int bestSubMode = -1;
        bestSubScore = 36028797018963967L;
        int sourceOffset = context.blkm() + (int) CodecTables.Table30[context.bljg()];
        BlockEncoder3.EmitSymbols(context);
        for (int mode = 0; mode < 10; ++mode)
        {
          int predictionOffset = context.blkw() + (int) CodecTables.Table42[mode];
          long score = context.blje().faax().cuaf(context.blkq(), sourceOffset, context.blkq(), predictionOffset);
          if (score < bestSubScore)
          {
            bestSubMode = mode;
            bestSubScore = score;
          }
        }
        modes[context.bljg()] = (byte) bestSubMode;
        totalScore += bestSubScore;
      }
      while (totalScore < bestScore && context.bllk(context.blkm()));
      if (totalScore >= bestScore)
        return;
      context.bllo(modes);
    }
  }

  /// <summary>
  /// Coefficient cost of whole-block luma. The DC row is costed first with context bljq[8] +
  /// bljm[8]. Then the sixteen AC blocks follow in raster order, each with the left-plus-top flag
  /// sum as context. After each block, both flags are set to 1 when model.eole is non-negative, so
  /// the next block sees it.
  /// </summary>
  private int GetLumaCost(ModelState state)
  {
    int cost = 0;
    context.bllh();
    ContextModel2 model = new ContextModel2(0, 1, context.blje());
    model.SetCoefficients(state.GetRow());
    cost += model.GetCost(context.bljq()[8] + context.bljm()[8]);
    model.SelectTables(1, 0, context.blje());
    for (int y = 0; y < 4; ++y)
    {
      for (int x = 0; x < 4; ++x)
      {
        int neighbourContext = context.bljq()[x] + context.bljm()[y];
        model.SetCoefficients(state.GetTableB()[x + y * 4]);
        cost += model.GetCost(neighbourContext);
        int nonZero = Convert.ToInt32(model.eole >= 0);
        context.bljm()[y] = nonZero;
        context.bljq()[x] = nonZero;
      }
    }
    return cost;
  }

  /// <summary>
  /// Costs one sub-block's levels with table type 3. The sub-block index splits into column index
  /// &amp; 3 and row index &gt;&gt; 2; for example, index 6 gives x = 2, y = 1.
  /// </summary>
  private int GetSubBlockCost(short[] levels)
  {
    int x = context.bljg() & 3;
    int y = context.bljg() >> 2;
    ContextModel2 model = new ContextModel2(0, 3, context.blje());
    int neighbourContext = context.bljq()[x] + context.bljm()[y];
    model.SetCoefficients(levels);
    return model.GetCost(neighbourContext);
  }

  /// <summary>
  /// Looks up the mode costs for the current sub-block from the modes of its left and top
  /// neighbours. At the left or top edge, the neighbour mode comes from the stored mode map faan at
  /// blla, one column left or one stride up. Inside the block it comes from modes[i - 1] or modes[i
  /// - 4]; index 5, for example, reads modes[4] and modes[1].
  /// </summary>
  private short[] GetSubModeCosts(byte[] modes)
  {
    int stride = context.blje().faah();
    int x = context.bljg() & 3;
    int y = context.bljg() >> 2;
    int left = x == 0 ? (int) context.blje().faan()[context.blla() + y * stride - 1] : (int) modes[context.bljg() - 1];
    int top = y == 0 ? (int) context.blje().faan()[context.blla() - stride + x] : (int) modes[context.bljg() - 4];
    return CodecTables.Table52[top][left];
  }

  /// <summary>
  /// Costs both chroma channels, 2×2 blocks each, with type 2 tables. Channel offsets 0 and 2 put
  /// their flags at indices 4–5 and 6–7 of the neighbour arrays. TableA indices run 0–3 for the
  /// first channel and 4–7 for the second.
  /// </summary>
  private int GetChromaCost(ModelState state)
  {
    int cost = 0;
    context.bllh();
    ContextModel2 model = new ContextModel2(0, 2, context.blje());
    for (int channel = 0; channel <= 2; channel += 2)
    {
      for (int y = 0; y < 2; ++y)
      {
        for (int x = 0; x < 2; ++x)
        {
          int neighbourContext = context.bljq()[4 + channel + x] + context.bljm()[4 + channel + y];
          model.SetCoefficients(state.GetTableA()[channel * 2 + x + y * 2]);
          cost += model.GetCost(neighbourContext);
          int nonZero = Convert.ToInt32(model.eole >= 0);
          context.bljm()[4 + channel + y] = nonZero;
          context.bljq()[4 + channel + x] = nonZero;
        }
      }
    }
    return cost;
  }

  /// <summary>
  /// Counts non-zero AC levels (indices 1–15, skipping DC) across blockCount consecutive 16-level
  /// blocks. It returns false as soon as the count exceeds the threshold. With threshold 3, a
  /// fourth non-zero level anywhere makes it false.
  /// </summary>
  private static bool IsFlat(short[] levels, int offset, int blockCount, long threshold)
  {
    long count = 0;
    while (blockCount-- > 0)
    {
      for (int index = 1; index < 16; ++index)
      {
        count += (long) Convert.ToInt32(levels[offset + index] != (short) 0);
        if (count > threshold)
          return false;
      }
      offset += 16;
    }
    return true;
  }

  /// <summary>
  /// Multiplies and divides by 256 with rounding: factor 300 and value 100 give (30000 + 128)
  /// &gt;&gt; 8 = 117.
  /// </summary>
  private static int MultiplyScaled(int factor, int value) => factor * value + 128 >> 8;

  /// <summary>
  /// Tries four whole-block luma modes. Each candidate is reconstructed at blks and scored from
  /// distortion (SumA), scaled texture distortion (SumB), mode header cost (SumC) and coefficient
  /// cost (SumD) under the search lambda. The winner stays in best, and its pixels are kept by
  /// swapping the blks and blku offsets.
  /// </summary>
  private void PickBestLumaMode(ref ModelState state)
  {
    DrawingState5 settings = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()];
    int lambda = settings.bxqb();
    int textureLambda = settings.bxpt();
    int sourceOffset = context.blkm();
    ModelState candidate = new ModelState();
    ModelState best = state;
    state.SetFlags(-1);
    for (int mode = 0; mode < 4; ++mode)
    {
      int predictionOffset = context.blks();
      candidate.SetFlags(mode);
      candidate.SetMask(ReconstructLuma(candidate, context.blkq(), predictionOffset, mode));
      candidate.SetSumA(context.blje().faax().cuad(context.blkq(), sourceOffset, context.blkq(), predictionOffset));
      candidate.SetSumB(textureLambda != 0 ? MultiplyScaled(textureLambda, context.blje().faax().cuaa(context.blkq(), sourceOffset, context.blkq(), predictionOffset, CodecTables.Table53, 0)) : 0L);
      candidate.SetSumC((long) CodecTables.Table50[mode]);
      candidate.SetSumD((long) GetLumaCost(candidate));
      // Modes other than 0 pay a 2240 penalty when all sixteen blocks together hold at most 10
      // non-zero AC levels.
      if (mode > 0 && IsFlat(candidate.FlattenTableB(), 0, 16, 10L))
        candidate.SetSumD(candidate.GetSumD() + 2240L);
      candidate.UpdateLimit(lambda);
      // Mode 0 is always accepted, so best always holds a scored candidate. Later modes replace it
      // only on a strictly lower score, so ties keep the earlier mode.
      if (mode == 0 || candidate.GetLimit() < best.GetLimit())
      {
        SwapStates(ref candidate, ref best);
        // After the swap the winner's pixels sit at blku, and the next candidate overwrites the
        // loser's area at blks.
        SwapReconstructionBuffers();
      }
    }
    if (!best.Equals((object) state))
      state = best;
    // Rescores the winner with the bxpp lambda, so the total is comparable with the sub-block and
    // chroma scores that follow, and records the chosen mode.
    state.UpdateLimit(settings.bxpp());
    context.blln((byte) state.GetFlags());
    // UpdateMaxEdge only runs when none of the low 16 mask bits are set and SumA exceeds bxpl.
    if (((int) state.GetMask() & (int) ushort.MaxValue) != 0 || state.GetSumA() <= settings.bxpl())
      return;
    UpdateMaxEdge(settings, state.GetRow());
  }

  /// <summary>
  /// Searches ten modes for each of the sixteen sub-blocks and returns 1 when they together beat
  /// the whole-block result in state. It returns 0 and drops the sub-block choice when fabb() is 0,
  /// as soon as the running total reaches state's score, or once the summed header cost exceeds
  /// fabb(). Modes already written into state's bytes stay there.
  /// </summary>
  private int PickBestSubModes(ref ModelState state)
  {
    DrawingState5 settings = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()];
    int lambda = settings.bxqd();
    int textureLambda = settings.bxpt();
    int sourceOffset = context.blkm();
    int reconOffset = context.blks();
    int totalHeaderBits = 0;
    ModelState total = new ModelState();
    ModelState best = new ModelState();
    ModelState candidate = new ModelState();
    if (context.blje().fabb() == 0)
      return 0;
    // The total starts with a header cost of 211 before any sub-block is added.
    total.SetSumC(211L);
    total.UpdateLimit(settings.bxpp());
    context.blls();
    do
    {
      best.Reset();
      int bestMode = -1;
      int blockSource = sourceOffset + (int) CodecTables.Table30[context.bljg()];
      short[] modeCosts = GetSubModeCosts(state.GetBytes());
      int bestBlock = reconOffset + (int) CodecTables.Table30[context.bljg()];
      // Candidates are reconstructed into a scratch area 1672 past blkw, which alternates with the
      // kept area through offset swaps.
      int tempBlock = context.blkw() + 1672;
      BlockEncoder3.EmitSymbols(context);
      for (int mode = 0; mode < 10; ++mode)
      {
        candidate.Reset();
        short[] levels = new short[16];
        candidate.SetMask(ReconstructSubBlock(levels, context.blkq(), blockSource, context.blkq(), tempBlock, mode) << context.bljg());
        candidate.SetSumA(context.blje().faax().cuaf(context.blkq(), blockSource, context.blkq(), tempBlock));
        candidate.SetSumB(textureLambda != 0 ? MultiplyScaled(textureLambda, context.blje().faax().cuab(context.blkq(), blockSource, context.blkq(), tempBlock, CodecTables.Table53, 0)) : 0L);
        candidate.SetSumC((long) modeCosts[mode]);
        if (mode > 0 && IsFlat(levels, 0, 1, 3L))
          candidate.SetSumD(140L);
        else
          candidate.SetSumD(0L);
        candidate.UpdateLimit(lambda);
        // Two-stage pruning: a candidate is first compared without its coefficient cost.
        // GetSubBlockCost is called only for candidates that still might win.
        if (bestMode < 0 || candidate.GetLimit() < best.GetLimit())
        {
          candidate.SetSumD(candidate.GetSumD() + (long) GetSubBlockCost(levels));
          candidate.UpdateLimit(lambda);
          if (bestMode < 0 || candidate.GetLimit() < best.GetLimit())
          {
            best.CopyFrom(candidate);
            bestMode = mode;
            // Swapping leaves the winner's pixels at bestBlock and gives its old area to the next
            // candidate. After the first win, tempBlock points at the reconstruction slot, so
            // later candidates write there directly.
            MathUtil3.Swap(ref tempBlock, ref bestBlock);
            Array.Copy((Array) levels, (Array) total.GetTableB()[context.bljg()], total.GetTableB()[context.bljg()].Length);
          }
        }
      }
      best.UpdateLimit(settings.bxpp());
      total.Add(best);
      // Stops the search as soon as the partial total is no better than the whole-block score.
      if (total.GetLimit() >= state.GetLimit())
        return 0;
      totalHeaderBits += (int) best.GetSumC();
      if (totalHeaderBits > context.blje().fabb())
        return 0;
      // A copy is only needed when the final winner was written to the scratch area rather than
      // into the reconstruction slot.
      if (bestBlock != reconOffset + (int) CodecTables.Table30[context.bljg()])
        context.blje().faax().ctzp(context.blkq(), bestBlock, context.blkq(), reconOffset + (int) CodecTables.Table30[context.bljg()]);
      state.GetBytes()[context.bljg()] = (byte) bestMode;
      // Sets this sub-block's column and row flags to 1 if any of its levels are non-zero, so
      // later sub-blocks cost against them.
      context.bljq()[context.bljg() & 3] = context.bljm()[context.bljg() >> 2] = best.GetMask() == (byte) 0 ? 0 : 1;
    }
    while (context.bllk(reconOffset));
    state.CopyFrom(total);
    context.bllo(state.GetBytes());
    // The sub-block reconstruction was written at blks, so swapping makes it the kept
    // reconstruction at blku.
    SwapReconstructionBuffers();
    Array.Copy((Array) total.GetTableB(), (Array) state.GetTableB(), state.GetTableB().Length);
    return 1;
  }

  /// <summary>
  /// Tries four chroma modes over eight blocks, stored 16 bytes past each buffer offset. The
  /// winner's pixels are kept by swapping bestOffset with tempOffset and copied into blku + 16 only
  /// if they are not already there. The chroma score is then added to state.
  /// </summary>
  private void PickBestChromaMode(ref ModelState state)
  {
    int blockCount = 8;
    int lambda = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()].bxpn();
    int sourceOffset = context.blkm() + 16;
    int tempOffset = context.blks() + 16;
    int reconOffset = context.blku() + 16;
    int bestOffset = reconOffset;
    ModelState best = new ModelState();
    state.SetCount(-1);
    for (int mode = 0; mode < 4; ++mode)
    {
      ModelState candidate = new ModelState();
      candidate.SetMask(ReconstructChroma(candidate, context.blkq(), tempOffset, mode));
      candidate.SetSumA(context.blje().faax().cuae(context.blkq(), sourceOffset, context.blkq(), tempOffset));
      candidate.SetSumB(0L);
      candidate.SetSumC((long) CodecTables.Table51[mode]);
      candidate.SetSumD((long) GetChromaCost(candidate));
      // Modes other than 0 pay 140 per block, 1120 in all, when the eight blocks hold at most 2
      // non-zero AC levels.
      if (mode > 0 && IsFlat(candidate.FlattenTableA(), 0, blockCount, 2L))
        candidate.SetSumD(candidate.GetSumD() + (long) (140 * blockCount));
      candidate.UpdateLimit(lambda);
      if (mode == 0 || candidate.GetLimit() < best.GetLimit())
      {
        best.CopyFrom(candidate);
        state.SetCount(mode);
        Array.Copy((Array) candidate.GetTableA(), (Array) state.GetTableA(), state.GetTableA().Length);
        MathUtil3.Swap(ref bestOffset, ref tempOffset);
      }
    }
    context.bllp(state.GetCount());
    state.Add(best);
    if (bestOffset == reconOffset)
      return;
    context.blje().faax().ctzo(context.blkq(), bestOffset, context.blkq(), reconOffset);
  }

  /// <summary>
  /// Fixed-point quantization with 17 fractional bits. For example, value 100, inverse 13107 and
  /// bias 0 give 1310700 &gt;&gt; 17 = 9.
  /// </summary>
  private int QuantizeLevel(int value, int inverse, int bias) => (int) (value * inverse + bias >> 17);

  /// <summary>
  /// Rate-distortion score with distortion weighted by 256. For example, lambda 5, rate 100 and
  /// distortion 10 give 500 + 2560 = 3060.
  /// </summary>
  private long Score(int lambda, long rate, long distortion) => (long) lambda * rate + 256L * distortion;

  /// <summary>
  /// Predicts, transforms, quantizes and reconstructs the whole luma block for one mode. The loops
  /// step by two block indices, so each call covers the 32 coefficients of blocks index and index +
  /// 1. DC values are gathered and quantized separately into the state's row with flag bit 24, then
  /// used again through cuac before the pixels are rebuilt into output.
  /// </summary>
  private int ReconstructLuma(ModelState state, byte[] output, int outputOffset, int mode)
  {
    int predictionOffset = context.blkw() + (int) CodecTables.Table40[mode];
    int sourceOffset = context.blkm();
    DrawingState5 settings = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()];
    int nonZero = 0;
    short[] coefficients = new short[256];
    short[] dcCoefficients = new short[16];
    for (int index = 0; index < 16; index += 2)
      context.blje().faax().ctzx(context.blkq(), sourceOffset + (int) CodecTables.Table30[index], context.blkq(), predictionOffset + (int) CodecTables.Table30[index], coefficients, index * 16);
    context.blje().faax().ctzy(coefficients, 0, dcCoefficients, 0);
    nonZero |= context.blje().faax().ctzv(dcCoefficients, 0, state.GetRow(), 0, settings.bxox()) << 24;
    if (context.bljc())
    {
      context.bllh();
      int block = 0;
      for (int y = 0; y < 4; ++y)
      {
        for (int x = 0; x < 4; ++x)
        {
          int neighbourContext = context.bljq()[x] + context.bljm()[y];
          // In the trellis path each block's DC level is cleared afterwards, because DC is coded
          // in the separate row.
          int blockNonZero = TrellisQuantize(coefficients, block * 16, state.GetTableB()[block], 0, neighbourContext, 0, settings.bxov(), settings.bxpv());
          context.bljm()[y] = blockNonZero;
          context.bljq()[x] = blockNonZero;
          state.GetTableB()[block][0] = (short) 0;
          nonZero |= blockNonZero << block;
          ++block;
        }
      }
    }
    else
    {
      short[] flatLevels = new short[state.GetTableB().Length * state.GetTableB()[0].Length];
      for (int index = 0; index < 16; index += 2)
      {
        // The plain path zeroes both blocks' DC coefficients before quantizing, for the same
        // reason.
        coefficients[index * 16] = coefficients[(index + 1) * 16] = (short) 0;
        nonZero |= context.blje().faax().ctzt(coefficients, index * 16, flatLevels, index * 16, settings.bxov()) << index;
      }
      state.UnflattenTableB(flatLevels);
    }
    context.blje().faax().cuac(dcCoefficients, 0, coefficients, 0);
    for (int index = 0; index < 16; index += 2)
      context.blje().faax().ctzz(context.blkq(), predictionOffset + (int) CodecTables.Table30[index], coefficients, index * 16, output, outputOffset + CodecTables.Table30[index], true);
    return nonZero;
  }

  /// <summary>
  /// Reconstructs one 4×4 sub-block for a given mode. The trellis path uses type 3 with the bxpx
  /// lambda and neighbour context; otherwise ctzu quantizes. Levels go to levels, and the pixels go
  /// to output.
  /// </summary>
  private int ReconstructSubBlock(short[] levels, byte[] source, int sourceOffset, byte[] output, int outputOffset, int mode)
  {
    int predictionOffset = context.blkw() + (int) CodecTables.Table42[mode];
    DrawingState5 settings = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()];
    int nonZero = 0;
    short[] coefficients = new short[16];
    context.blje().faax().ctzw(source, sourceOffset, context.blkq(), predictionOffset, coefficients, 0);
    if (context.bljc())
    {
      int x = context.bljg() & 3;
      int y = context.bljg() >> 2;
      int neighbourContext = context.bljq()[x] + context.bljm()[y];
      nonZero = TrellisQuantize(coefficients, 0, levels, 0, neighbourContext, 3, settings.bxov(), settings.bxpx());
    }
    else
      nonZero = context.blje().faax().ctzu(coefficients, 0, levels, 0, settings.bxov());
    context.blje().faax().ctzz(context.blkq(), predictionOffset, coefficients, 0, output, outputOffset, false);
    return nonZero;
  }

  /// <summary>
  /// Same pairwise transform, quantize and rebuild for the eight chroma blocks, using Table30
  /// entries 16–23. The non-zero bits are shifted up by 16 so they don't collide with the luma
  /// bits.
  /// </summary>
  private int ReconstructChroma(ModelState state, byte[] output, int outputOffset, int mode)
  {
    int predictionOffset = context.blkw() + (int) CodecTables.Table41[mode];
    int sourceOffset = context.blkm() + 16;
    DrawingState5 settings = context.blje().fabe()[(int) context.blje().faal()[context.blky()].__n57967b6ed574e7776e84fbf6()];
    int nonZero = 0;
    short[] coefficients = new short[128];
    int index = 0;
    for (; index < 8; index += 2)
      context.blje().faax().ctzx(context.blkq(), sourceOffset + (int) CodecTables.Table30[16 + index], context.blkq(), predictionOffset + (int) CodecTables.Table30[16 + index], coefficients, index * 16);
    short[] flatLevels = new short[state.GetTableA().Length * state.GetTableA()[0].Length];
    index = 0;
    for (; index < 8; index += 2)
      nonZero |= context.blje().faax().ctzt(coefficients, index * 16, flatLevels, index * 16, settings.bxoz()) << index;
    state.UnflattenTableA(flatLevels);
    index = 0;
    for (; index < 8; index += 2)
      context.blje().faax().ctzz(context.blkq(), predictionOffset + (int) CodecTables.Table30[16 + index], coefficients, index * 16, output, outputOffset + CodecTables.Table30[16 + index], true);
    return nonZero << 16;
  }

  /// <summary>
  /// Reconstructs a block from modes already stored rather than searched. Whole-block luma takes
  /// its mode from faan at blla. Otherwise each sub-block reads its mode at blla + x + y * stride.
  /// Chroma uses the stored chroma mode, and everything is written straight into blku.
  /// </summary>
  private void ReconstructBlock(ModelState state)
  {
    int nonZero;
    if (context.blje().faal()[context.blky()].__nda69bb989fe488df8f589749() == 1)
    {
      nonZero = ReconstructLuma(state, context.blkq(), context.blku(), context.blje().faan()[context.blla()]);
    }
    else
    {
      nonZero = 0;
      context.blls();
      do
      {
        int mode = context.blje().faan()[context.blla() + (context.bljg() & 3) + (context.bljg() >> 2) * context.blje().faah()];
        int sourceOffset = context.blkm() + (int) CodecTables.Table30[context.bljg()];
        int outputOffset = context.blku() + (int) CodecTables.Table30[context.bljg()];
        BlockEncoder3.EmitSymbols(context);
        nonZero |= ReconstructSubBlock(state.GetTableB()[context.bljg()], context.blkq(), sourceOffset, context.blkq(), outputOffset, mode) << context.bljg();
      }
      while (context.bllk(context.blku()));
    }
    nonZero |= ReconstructChroma(state, context.blkq(), context.blku() + 16, context.blje().faal()[context.blky()].__n7bdc4fb22ab150b4f731f431());
    state.SetMask(nonZero);
  }

  /// <summary>
  /// Raises a running edge value in settings to max(min(|dc[1]|, |dc[4]|), |dc[5]|) when that
  /// exceeds bxpj. For example, −7, 3 and 5 give max(3, 5) = 5.
  /// </summary>
  private static void UpdateMaxEdge(DrawingState5 settings, short[] dc)
  {
    int first = Math.Abs((int) dc[1]);
    int second = Math.Abs((int) dc[4]);
    int third = Math.Abs((int) dc[5]);
    int edge = first > second ? second : first;
    int maxEdge = third > edge ? third : edge;
    if (maxEdge <= settings.bxpj())
      return;
    settings.bxpk(maxEdge);
  }

  private static void SwapStates(ref ModelState first, ref ModelState second)
  {
    ModelState temp = first;
    first = second;
    second = temp;
  }

  private void SwapReconstructionBuffers()
  {
    int index = context.blku();
    context.blkv(context.blks());
    context.blkt(index);
  }

  /// <summary>
  /// Trellis quantization by dynamic programming over positions in scan order (Table29). Each
  /// position has two candidate levels, the rounded-down level and one more. Each node stores its
  /// sign, level and which of the previous position's two candidates gave its best cumulative
  /// score. Ending the block after any non-zero level is scored as well. The best end point is
  /// traced back to write signed levels to output by position and dequantized values to
  /// coefficients in natural order. It returns 1 if any level is non-zero. Type 0 starts at
  /// position 1 because DC is coded elsewhere.
  /// </summary>
  private int TrellisQuantize(
    short[] coefficients,
    int coefficientOffset,
    short[] output,
    int outputOffset,
    int neighbourContext,
    int type,
    ResamplerState matrix,
    int lambda)
  {
    TagRecord[][] nodes = new TagRecord[16][];
    byte[][][] probabilities = context.blje().ezzx().fhrn()[type];
    int first = type == 0 ? 1 : 0;
    for (int index = 0; index < 16; ++index)
      nodes[index] = new TagRecord[2];
    IndexedOffset[][] scores = new IndexedOffset[2][];
    for (int index = 0; index < 2; ++index)
      scores[index] = new IndexedOffset[2];
    IndexedOffset[] current = scores[0];
    IndexedOffset[] previous = scores[1];
    int[] bestPath = new int[3]{ -1, -1, -1 };
    byte firstProbability = probabilities[(int) CodecTables.Table47[first]][neighbourContext][0];
    int last = first - 1;
    for (int position = 15; position >= first; --position)
    {
      int zigzag = (int) CodecTables.Table29[position];
      // A coefficient counts as significant when its square exceeds a quarter of the squared first
      // quantizer. With quantizer 20 the limit is 100, so 11 (121) counts and 10 (100) does not.
      if ((double) coefficients[coefficientOffset + zigzag] * (double) coefficients[coefficientOffset + zigzag] > (double) (matrix.GetPrimaryTable()[1] * matrix.GetPrimaryTable()[1] / 4))
      {
        last = position;
        break;
      }
    }
    // One position past the last significant coefficient is also tried, so rounding up there can
    // be considered.
    if (last < 15)
      ++last;
    long skipRate = EndianBitConverter.LookupCoefficient(false, firstProbability);
    // The score for coding nothing at all is the baseline that any end point must beat.
    long bestScore = Score(lambda, skipRate, 0L);
    for (int index = 0; index <= 1; ++index)
    {
      long initialRate = neighbourContext == 0 ? EndianBitConverter.LookupCoefficient(true, firstProbability) : 0L;
      current[index].Offset = Score(lambda, initialRate, 0L);
    }
    for (int position = first; position <= last; ++position)
    {
      int zigzag = (int) CodecTables.Table29[position];
      int quantizer = matrix.GetPrimaryTable()[zigzag];
      int inverse = matrix.GetSecondaryTable()[zigzag];
      int bias = EndianBitConverter.ToQ9(0);
      bool isNegative = coefficients[coefficientOffset + zigzag] < (short) 0;
      int magnitude = (int) (isNegative ? -coefficients[coefficientOffset + zigzag] : coefficients[coefficientOffset + zigzag]) + matrix.GetMaskTable()[zigzag];
      int level0 = QuantizeLevel(magnitude, inverse, bias);
      // Levels are capped at 2047. Level 2048 from the extra delta then fails the range check
      // below, and its node keeps the huge score.
      if (level0 > 2047)
        level0 = 2047;
      // Swapping makes previous hold the scores of the position just finished.
      IndexedOffset[] swap = current;
      current = previous;
      previous = swap;
      for (int delta = 0; delta <= 1; ++delta)
      {
        ref TagRecord node = ref nodes[position][delta];
        int level = level0 + delta;
        int contextLevel = level > 2 ? 2 : level;
        int band = (int) CodecTables.Table47[position + 1];
        long bestNodeScore = 36028797018963967;
        int bestPrevious = 0;
        current[delta].Offset = 36028797018963967L;
        if (level <= 2047 && level >= 0)
        {
          long lastRate = position < 15 ? EndianBitConverter.LookupCoefficient(false, probabilities[band][contextLevel][0]) : 0L;
          long lastScore = Score(lambda, lastRate, 0L);
          int error = magnitude - level * quantizer;
          // Distortion is measured against zeroing the coefficient and is weighted per position.
          // For magnitude 25, quantizer 10 and level 2: error 5, 25 − 625 = −600 times the weight.
          int distortion = (int) CodecTables.Table48[zigzag] * (error * error - magnitude * magnitude);
          long baseScore = Score(lambda, 0L, (long) distortion);
          for (int previousDelta = 0; previousDelta <= 1; ++previousDelta)
          {
            long rate = ComputeCost(previous[previousDelta].Indices, level);
            long score = baseScore + previous[previousDelta].Offset + Score(lambda, rate, 0L);
            if (score < bestNodeScore)
            {
              bestNodeScore = score;
              bestPrevious = previousDelta;
            }
          }
          node.IsValid = isNegative;
          node.fjor = (short) level;
          node.fjos = (sbyte) bestPrevious;
          current[delta].Offset = bestNodeScore;
          // Only a non-zero level can end the block. Its end score adds the cost of signalling the
          // end, which is zero at position 15.
          if (level != 0)
          {
            long totalScore = bestNodeScore + lastScore;
            if (totalScore < bestScore)
            {
              bestScore = totalScore;
              bestPath[0] = position;
              bestPath[1] = delta;
              bestPath[2] = bestPrevious;
            }
          }
        }
      }
    }
    MathUtil3.FillArray<short>(coefficients, (short) 0, false, coefficientOffset + first);
    MathUtil3.FillArray<short>(output, (short) 0, false, outputOffset + first);
    // When no non-zero path beat the skip score, everything stays zero and the result is 0.
    if (bestPath[0] == -1)
      return 0;
    int nonZero = 0;
    int currentDelta = bestPath[1];
    int currentPosition = bestPath[0];
    nodes[currentPosition][currentDelta].fjos = (sbyte) bestPath[2];
    for (int position = currentPosition; position >= first; --position)
    {
      TagRecord node = nodes[position][currentDelta];
      int zigzag = (int) CodecTables.Table29[position];
      output[outputOffset + position] = node.IsValid ? (short) -node.fjor : node.fjor;
      nonZero |= (int) node.fjor;
      coefficients[coefficientOffset + zigzag] = (short) ((int) output[outputOffset + position] * matrix.GetPrimaryTable()[zigzag]);
      // Follows the back-pointer to the candidate chosen at the previous position.
      currentDelta = (int) node.fjos;
    }
    return Convert.ToInt32(nonZero != 0);
  }
}
