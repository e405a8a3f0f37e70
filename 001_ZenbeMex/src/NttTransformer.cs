/// <summary>
/// Runs a layered butterfly transform and element-wise arithmetic over KeyBlock vectors stored in
/// arrays at an offset. A vector of size 2^logSize pairs entry i with entry i + half as the two
/// parts of one element, called real and imaginary below. Every step goes through the single
/// ModularRing in ring: its epuw table supplies root pairs, epux supplies the final scale of
/// InverseTransform, and epvs, epvt, epvu and related methods do the arithmetic. The pair helpers
/// return a new two-element array, real part first, which the vector methods unpack.
/// ForwardTransform and InverseTransform visit the same epuw entries in opposite orders.
/// </summary>
internal sealed class NttTransformer
{
    /// <summary>
    /// The only source of arithmetic and tables, shared by every method. No method checks array
    /// bounds, so vectors shorter than their logSize fail with IndexOutOfRangeException.
    /// </summary>
    private ModularRing ring;
    /// <summary>
    /// Creates its own ModularRing, so the tables come from that type's parameterless constructor.
    /// </summary>
    internal NttTransformer()
    {
        this.ring = new ModularRing();
    }
    /// <summary>
    /// Lets several transformers share one ring instance and its tables.
    /// </summary>
    internal NttTransformer(ModularRing x)
    {
        this.ring = x;
    }
    /// <summary>
    /// Applies epvs part by part, real with real and imaginary with imaginary, without mixing the
    /// parts.
    /// </summary>
    internal KeyBlock[] AddPair(KeyBlock re0, KeyBlock im0, KeyBlock re1, KeyBlock im1)
    {
        KeyBlock re = this.ring.epvs(re0, re1);
        KeyBlock im = this.ring.epvs(im0, im1);
        return new KeyBlock[]
        {
            re,
            im
        };
    }
    /// <summary>
    /// Same as AddPair but with epvt. The first pair is the left operand of each call, so swapping
    /// the pairs changes the result.
    /// </summary>
    internal KeyBlock[] SubtractPair(KeyBlock re0, KeyBlock im0, KeyBlock re1, KeyBlock im1)
    {
        KeyBlock re = this.ring.epvt(re0, re1);
        KeyBlock im = this.ring.epvt(im0, im1);
        return new KeyBlock[]
        {
            re,
            im
        };
    }
    /// <summary>
    /// Computes (epvt(epvu(re0, re1), epvu(im0, im1)), epvs(epvu(re0, im1), epvu(im0, re1))), the
    /// shape of a complex product. Several callers pass an imaginary part through epvv before
    /// calling; that changes only that one input.
    /// </summary>
    internal KeyBlock[] MultiplyButterfly(KeyBlock re0, KeyBlock im0, KeyBlock re1, KeyBlock im1)
    {
        KeyBlock re = this.ring.epvt(this.ring.epvu(re0, re1), this.ring.epvu(im0, im1));
        KeyBlock im = this.ring.epvs(this.ring.epvu(re0, im1), this.ring.epvu(im0, re1));
        return new KeyBlock[]
        {
            re,
            im
        };
    }
    /// <summary>
    /// Reads only re1 and im1. The real part is epvt of each passed through epvy, and the imaginary
    /// part is epvx of their epvu product, the shape of squaring one complex value.
    /// </summary>
    internal KeyBlock[] SquaredSumAndProduct(KeyBlock re0, KeyBlock im0, KeyBlock re1, KeyBlock im1)
    {
        KeyBlock re = this.ring.epvt(this.ring.epvy(re1), this.ring.epvy(im1));
        KeyBlock im = this.ring.epvx(this.ring.epvu(re1, im1));
        return new KeyBlock[]
        {
            re,
            im
        };
    }
    /// <summary>
    /// Forms epvz of the epvs of both parts through epvy. It then scales re, and im through epvv,
    /// by that value, the shape of a complex reciprocal.
    /// </summary>
    internal KeyBlock[] NormalizePair(KeyBlock re, KeyBlock im)
    {
        KeyBlock norm = this.ring.epvs(this.ring.epvy(re), this.ring.epvy(im));
        norm = this.ring.epvz(norm);
        KeyBlock outRe = this.ring.epvu(re, norm);
        KeyBlock outIm = this.ring.epvu(this.ring.epvv(im), norm);
        return new KeyBlock[]
        {
            outRe,
            outIm
        };
    }
    /// <summary>
    /// Runs the NormalizePair steps on the second pair inline and then combines the result with the
    /// first pair in the MultiplyButterfly shape. The result therefore equals
    /// MultiplyButterfly(re0, im0, NormalizePair(re1, im1)).
    /// </summary>
    internal KeyBlock[] InverseButterfly(KeyBlock re0, KeyBlock im0, KeyBlock re1, KeyBlock im1)
    {
        KeyBlock norm = this.ring.epvs(this.ring.epvy(re1), this.ring.epvy(im1));
        norm = this.ring.epvz(norm);
        re1 = this.ring.epvu(re1, norm);
        im1 = this.ring.epvu(this.ring.epvv(im1), norm);
        KeyBlock re = this.ring.epvt(this.ring.epvu(re0, re1), this.ring.epvu(im0, im1));
        KeyBlock im = this.ring.epvs(this.ring.epvu(re0, im1), this.ring.epvu(im0, re1));
        return new KeyBlock[]
        {
            re,
            im
        };
    }
    /// <summary>
    /// Works level by level, starting with span = half. Each group of length span has a top run and
    /// a bottom run of length span/2. The bottom element b is first combined with the group's root;
    /// then a+b goes on top and a−b at the bottom. For logSize 3 (half 4), level 1 has one group
    /// with root epuw[4..5] on j 0..1, paired with j+2. Level 2 uses epuw[8..9] for j 0 and
    /// epuw[10..11] for j 2, each paired with j+1. A logSize of 0 or 1 leaves values unchanged.
    /// </summary>
    internal void ForwardTransform(KeyBlock[] values, int offset, uint logSize)
    {
        // Shifts associate left, so this is (1 << logSize) >> 1: the element count, which is also
        // where imaginary parts begin.
        int half = 1 << (int)logSize >> 1;
        int span = half;
        int rootBase = 2;
        uint level = 1u;
        while (level < logSize)
        {
            int quarter = span >> 1;
            int groups = rootBase >> 1;
            int group = 0;
            int start = 0;
            while (group < groups)
            {
                int end = start + quarter;
                // Parsed as (rootBase + group) << 1, since + binds tighter than <<. Each root
                // takes two slots, real then imaginary.
                KeyBlock rootRe = this.ring.epuw[rootBase + group << 1];
                KeyBlock rootIm = this.ring.epuw[(rootBase + group << 1) + 1];
                for (int j = start; j < end; j++)
                {
                    KeyBlock aRe = values[offset + j];
                    KeyBlock aIm = values[offset + j + half];
                    KeyBlock bRe = values[offset + j + quarter];
                    KeyBlock bIm = values[offset + j + quarter + half];
                    // Both a and b are read before any slot is written. b is combined with the
                    // root before the sum and difference are formed.
                    KeyBlock[] pair = this.MultiplyButterfly(bRe, bIm, rootRe, rootIm);
                    bRe = pair[0];
                    bIm = pair[1];
                    pair = this.AddPair(aRe, aIm, bRe, bIm);
                    values[offset + j] = pair[0];
                    values[offset + j + half] = pair[1];
                    pair = this.SubtractPair(aRe, aIm, bRe, bIm);
                    values[offset + j + quarter] = pair[0];
                    values[offset + j + quarter + half] = pair[1];
                }
                group++;
                // Moves past both runs of the group, skipping the bottom run already written.
                start += span;
            }
            // The next level halves span and doubles rootBase, so it has twice as many groups and
            // uses the next block of roots.
            span = quarter;
            level += 1u;
            rootBase <<= 1;
        }
    }
    /// <summary>
    /// Reverses the forward passes: step grows from 1 while the root base shrinks. Each element
    /// pair gets a+b on top and (a−b) combined with the root at the bottom. For logSize 3, level
    /// one uses epuw[8..9] on pair (0,1) and epuw[10..11] on (2,3). Level two uses epuw[4..5] on
    /// (0,2) and (1,3). Finally all 8 slots are multiplied by epux[3].
    /// </summary>
    internal void InverseTransform(KeyBlock[] values, int offset, uint logSize)
    {
        int size = 1 << (int)logSize;
        int step = 1;
        int span = size;
        int half = size >> 1;
        int level = (int)logSize;
        while (level > 1)
        {
            int rootBase = span >> 1;
            int doubleStep = step << 1;
            int group = 0;
            int start = 0;
            // Stops by position rather than by group count. start jumps by doubleStep, so each
            // group covers its top and bottom runs of length step.
            while (start < half)
            {
                int end = start + step;
                KeyBlock rootRe = this.ring.epuw[rootBase + group << 1];
                // The root's imaginary part passes through epvv here, whereas ForwardTransform
                // uses it as stored.
                KeyBlock rootIm = this.ring.epvv(this.ring.epuw[(rootBase + group << 1) + 1]);
                for (int k = start; k < end; k++)
                {
                    KeyBlock aRe = values[offset + k];
                    KeyBlock aIm = values[offset + k + half];
                    KeyBlock bRe = values[offset + k + step];
                    KeyBlock bIm = values[offset + k + step + half];
                    KeyBlock[] pair = this.AddPair(aRe, aIm, bRe, bIm);
                    values[offset + k] = pair[0];
                    values[offset + k + half] = pair[1];
                    pair = this.SubtractPair(aRe, aIm, bRe, bIm);
                    aRe = pair[0];
                    aIm = pair[1];
                    pair = this.MultiplyButterfly(aRe, aIm, rootRe, rootIm);
                    values[offset + k + step] = pair[0];
                    values[offset + k + step + half] = pair[1];
                }
                group++;
                start += doubleStep;
            }
            step = doubleStep;
            span = rootBase;
            level--;
        }
        // Skipped for logSize 0, where the loop did nothing. Otherwise every slot in both halves
        // is multiplied by the epux entry for this size.
        if (logSize > 0u)
        {
            KeyBlock scale = this.ring.epux[(int)logSize];
            for (int l = 0; l < size; l++)
            {
                values[offset + l] = this.ring.epvu(values[offset + l], scale);
            }
        }
    }
    /// <summary>
    /// Walks all 2^logSize slots, so both halves are combined index by index. target and source can
    /// be different arrays with their own offsets.
    /// </summary>
    internal void AddVectors(KeyBlock[] target, int offset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int size = 1 << (int)logSize;
        for (int i = 0; i < size; i++)
        {
            target[offset + i] = this.ring.epvs(target[offset + i], source[sourceOffset + i]);
        }
    }
    /// <summary>
    /// Uses epvt with target as the left operand, over both halves.
    /// </summary>
    internal void SubtractVectors(KeyBlock[] target, int offset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int size = 1 << (int)logSize;
        for (int i = 0; i < size; i++)
        {
            target[offset + i] = this.ring.epvt(target[offset + i], source[sourceOffset + i]);
        }
    }
    /// <summary>
    /// Passes every slot in both halves through epvv.
    /// </summary>
    internal void ReduceVector(KeyBlock[] values, int offset, uint logSize)
    {
        int size = 1 << (int)logSize;
        for (int i = 0; i < size; i++)
        {
            values[offset + i] = this.ring.epvv(values[offset + i]);
        }
    }
    /// <summary>
    /// Starts at size/2, so only the imaginary half passes through epvv; the real half stays as it
    /// was.
    /// </summary>
    internal void ReduceUpperHalf(KeyBlock[] values, int offset, uint logSize)
    {
        int size = 1 << (int)logSize;
        for (int i = size >> 1; i < size; i++)
        {
            values[offset + i] = this.ring.epvv(values[offset + i]);
        }
    }
    /// <summary>
    /// Replaces each target element with its MultiplyButterfly combination with the matching source
    /// element. The loop visits half indices but covers both halves through i + half; source is
    /// only read.
    /// </summary>
    internal void ForwardLayer(KeyBlock[] target, int offset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = target[offset + i];
            KeyBlock im = target[offset + i + half];
            KeyBlock otherRe = source[sourceOffset + i];
            KeyBlock otherIm = source[sourceOffset + i + half];
            KeyBlock[] pair = this.MultiplyButterfly(re, im, otherRe, otherIm);
            target[offset + i] = pair[0];
            target[offset + i + half] = pair[1];
        }
    }
    /// <summary>
    /// Same as ForwardLayer, except the source imaginary part passes through epvv before the
    /// product. The source array itself is not changed.
    /// </summary>
    internal void ForwardLayerNegated(KeyBlock[] target, int offset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = target[offset + i];
            KeyBlock im = target[offset + i + half];
            KeyBlock otherRe = source[sourceOffset + i];
            KeyBlock otherIm = this.ring.epvv(source[sourceOffset + i + half]);
            KeyBlock[] pair = this.MultiplyButterfly(re, im, otherRe, otherIm);
            target[offset + i] = pair[0];
            target[offset + i + half] = pair[1];
        }
    }
    /// <summary>
    /// Each real slot becomes epvs of both parts through epvy, and each imaginary slot is set to
    /// the ring's epvb value. After this call the imaginary half no longer holds the input data.
    /// </summary>
    internal void HalfSplitCombine(KeyBlock[] values, int offset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = values[offset + i];
            KeyBlock im = values[offset + i + half];
            values[offset + i] = this.ring.epvs(this.ring.epvy(re), this.ring.epvy(im));
            values[offset + i + half] = this.ring.epvb;
        }
    }
    /// <summary>
    /// Multiplies every slot in both halves by the same factor with epvu.
    /// </summary>
    internal void ScaleVector(KeyBlock[] values, int offset, KeyBlock factor, uint logSize)
    {
        int size = 1 << (int)logSize;
        for (int i = 0; i < size; i++)
        {
            values[offset + i] = this.ring.epvu(values[offset + i], factor);
        }
    }
    /// <summary>
    /// Applies InverseButterfly element by element. target is overwritten, and source is only read.
    /// </summary>
    internal void InverseLayer(KeyBlock[] target, int offset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = target[offset + i];
            KeyBlock im = target[offset + i + half];
            KeyBlock otherRe = source[sourceOffset + i];
            KeyBlock otherIm = source[sourceOffset + i + half];
            KeyBlock[] pair = this.InverseButterfly(re, im, otherRe, otherIm);
            target[offset + i] = pair[0];
            target[offset + i + half] = pair[1];
        }
    }
    /// <summary>
    /// Writes only the real half of target. Each value is epvz of the epvs of two
    /// squared-magnitude-shaped terms, one from first and one from second. The imaginary half of
    /// target keeps whatever it held.
    /// </summary>
    internal void CombinePointwise(KeyBlock[] target, int offset, KeyBlock[] first, int firstOffset, KeyBlock[] second, int secondOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock firstRe = first[firstOffset + i];
            KeyBlock firstIm = first[firstOffset + i + half];
            KeyBlock secondRe = second[secondOffset + i];
            KeyBlock secondIm = second[secondOffset + i + half];
            target[offset + i] = this.ring.epvz(this.ring.epvs(this.ring.epvs(this.ring.epvy(firstRe), this.ring.epvy(firstIm)), this.ring.epvs(this.ring.epvy(secondRe), this.ring.epvy(secondIm))));
        }
    }
    /// <summary>
    /// Per element, first is combined with third and second with fourth using MultiplyButterfly,
    /// with the imaginary parts of third and fourth passed through epvv. The two results are summed
    /// with epvs into both halves of target.
    /// </summary>
    internal void CombineDoublePointwise(KeyBlock[] target, int offset, KeyBlock[] first, int firstOffset, KeyBlock[] second, int secondOffset, KeyBlock[] third, int thirdOffset, KeyBlock[] fourth, int fourthOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock firstRe = first[firstOffset + i];
            KeyBlock firstIm = first[firstOffset + i + half];
            KeyBlock secondRe = second[secondOffset + i];
            KeyBlock secondIm = second[secondOffset + i + half];
            KeyBlock thirdRe = third[thirdOffset + i];
            KeyBlock thirdIm = third[thirdOffset + i + half];
            KeyBlock fourthRe = fourth[fourthOffset + i];
            KeyBlock fourthIm = fourth[fourthOffset + i + half];
            KeyBlock[] pair = this.MultiplyButterfly(firstRe, firstIm, thirdRe, this.ring.epvv(thirdIm));
            KeyBlock productRe = pair[0];
            KeyBlock productIm = pair[1];
            pair = this.MultiplyButterfly(secondRe, secondIm, fourthRe, this.ring.epvv(fourthIm));
            KeyBlock otherRe = pair[0];
            KeyBlock otherIm = pair[1];
            target[offset + i] = this.ring.epvs(productRe, otherRe);
            target[offset + i + half] = this.ring.epvs(productIm, otherIm);
        }
    }
    /// <summary>
    /// factors supplies one value per element, read only from its first half. The same factor
    /// scales both the real and the imaginary slot.
    /// </summary>
    internal void MultiplyPairsByFactor(KeyBlock[] target, int offset, KeyBlock[] factors, int factorOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            target[offset + i] = this.ring.epvu(target[offset + i], factors[factorOffset + i]);
            target[offset + i + half] = this.ring.epvu(target[offset + i + half], factors[factorOffset + i]);
        }
    }
    /// <summary>
    /// Same as MultiplyPairsByFactor, except each factor passes through epvz first.
    /// </summary>
    internal void MultiplyByScaledFactor(KeyBlock[] target, int offset, KeyBlock[] factors, int factorOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock factor = this.ring.epvz(factors[factorOffset + i]);
            target[offset + i] = this.ring.epvu(target[offset + i], factor);
            target[offset + i + half] = this.ring.epvu(target[offset + i + half], factor);
        }
    }
    /// <summary>
    /// For each element, q = InverseButterfly(divisor, source). The MultiplyButterfly of q with the
    /// divisor (imaginary part through epvv) is then subtracted from target. Finally, q overwrites
    /// the divisor slots, with its imaginary part through epvv. divisors is therefore both an input
    /// and an output; source is only read.
    /// </summary>
    internal void InverseLayerInPlace(KeyBlock[] source, int offset, KeyBlock[] divisors, int divisorOffset, KeyBlock[] target, int targetOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = source[offset + i];
            KeyBlock im = source[offset + i + half];
            KeyBlock divRe = divisors[divisorOffset + i];
            KeyBlock divIm = divisors[divisorOffset + i + half];
            KeyBlock targetRe = target[targetOffset + i];
            KeyBlock targetIm = target[targetOffset + i + half];
            // q is taken while the original divisor values are still held in divRe and divIm, and
            // those saved values feed the subtraction below.
            KeyBlock[] pair = this.InverseButterfly(divRe, divIm, re, im);
            KeyBlock quotientRe = pair[0];
            KeyBlock quotientIm = pair[1];
            pair = this.MultiplyButterfly(quotientRe, quotientIm, divRe, this.ring.epvv(divIm));
            divRe = pair[0];
            divIm = pair[1];
            pair = this.SubtractPair(targetRe, targetIm, divRe, divIm);
            target[targetOffset + i] = pair[0];
            target[targetOffset + i + half] = pair[1];
            divisors[divisorOffset + i] = quotientRe;
            divisors[divisorOffset + i + half] = this.ring.epvv(quotientIm);
        }
    }
    /// <summary>
    /// Follows the same steps as InverseLayerInPlace, but writes target as minuends minus the
    /// product and stores q in quotients. divisors and minuends are changed only if they share an
    /// array and range with an output.
    /// </summary>
    internal void InverseDoubleLayer(KeyBlock[] target, int offset, KeyBlock[] quotients, int quotientOffset, KeyBlock[] source, int sourceOffset, KeyBlock[] divisors, int divisorOffset, KeyBlock[] minuends, int minuendOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        for (int i = 0; i < half; i++)
        {
            KeyBlock re = source[sourceOffset + i];
            KeyBlock im = source[sourceOffset + i + half];
            KeyBlock divRe = divisors[divisorOffset + i];
            KeyBlock divIm = divisors[divisorOffset + i + half];
            KeyBlock minuendRe = minuends[minuendOffset + i];
            KeyBlock minuendIm = minuends[minuendOffset + i + half];
            KeyBlock[] pair = this.InverseButterfly(divRe, divIm, re, im);
            KeyBlock quotientRe = pair[0];
            KeyBlock quotientIm = pair[1];
            pair = this.MultiplyButterfly(quotientRe, quotientIm, divRe, this.ring.epvv(divIm));
            divRe = pair[0];
            divIm = pair[1];
            pair = this.SubtractPair(minuendRe, minuendIm, divRe, divIm);
            target[offset + i] = pair[0];
            target[offset + i + half] = pair[1];
            quotients[quotientOffset + i] = quotientRe;
            quotients[quotientOffset + i + half] = this.ring.epvv(quotientIm);
        }
    }
    /// <summary>
    /// Splits a vector of size 2^logSize into two of half that size. Elements 2i and 2i+1 give
    /// their sum, through epvw, to evenTarget. Their difference is combined with root epuw[(i +
    /// half) &lt;&lt; 1], imaginary part through epvv, and sent through epvw to oddTarget. Each
    /// output holds quarter real slots followed by quarter imaginary slots.
    /// </summary>
    internal void ForwardSplitLayer(KeyBlock[] evenTarget, int evenOffset, KeyBlock[] oddTarget, int oddOffset, KeyBlock[] source, int sourceOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        int quarter = half >> 1;
        // These copies remain only when quarter is 0 (logSize 1). The loop then does not run, so
        // even receives the source's real slot and odd its imaginary slot. For larger sizes,
        // iteration 0 overwrites both.
        evenTarget[evenOffset] = source[sourceOffset];
        oddTarget[oddOffset] = source[sourceOffset + half];
        for (int i = 0; i < quarter; i++)
        {
            KeyBlock aRe = source[sourceOffset + (i << 1)];
            KeyBlock aIm = source[sourceOffset + (i << 1) + half];
            KeyBlock bRe = source[sourceOffset + (i << 1) + 1];
            KeyBlock bIm = source[sourceOffset + (i << 1) + 1 + half];
            KeyBlock[] pair = this.AddPair(aRe, aIm, bRe, bIm);
            KeyBlock re = pair[0];
            KeyBlock im = pair[1];
            evenTarget[evenOffset + i] = this.ring.epvw(re);
            evenTarget[evenOffset + i + quarter] = this.ring.epvw(im);
            pair = this.SubtractPair(aRe, aIm, bRe, bIm);
            re = pair[0];
            im = pair[1];
            // For logSize 3 (half 4, quarter 2), i 0 uses elements 0 and 1 with roots epuw[8..9],
            // and i 1 uses elements 2 and 3 with epuw[10..11].
            pair = this.MultiplyButterfly(re, im, this.ring.epuw[i + half << 1], this.ring.epvv(this.ring.epuw[(i + half << 1) + 1]));
            re = pair[0];
            im = pair[1];
            oddTarget[oddOffset + i] = this.ring.epvw(re);
            oddTarget[oddOffset + i + quarter] = this.ring.epvw(im);
        }
    }
    /// <summary>
    /// Reverses the layout of ForwardSplitLayer. even[i] combined with odd[i] rotated by epuw[(i +
    /// half) &lt;&lt; 1] gives element 2i as the sum and element 2i+1 as the difference. Here the
    /// root's imaginary part is used as stored, not through epvv.
    /// </summary>
    internal void ForwardMergeLayer(KeyBlock[] target, int offset, KeyBlock[] even, int evenOffset, KeyBlock[] odd, int oddOffset, uint logSize)
    {
        int half = 1 << (int)logSize >> 1;
        int quarter = half >> 1;
        // These copies remain only for logSize 1, where quarter is 0. Otherwise the loop rewrites
        // slots 0 and half on its first pass.
        target[offset] = even[evenOffset];
        target[offset + half] = odd[oddOffset];
        for (int i = 0; i < quarter; i++)
        {
            KeyBlock aRe = even[evenOffset + i];
            KeyBlock aIm = even[evenOffset + i + quarter];
            KeyBlock[] pair = this.MultiplyButterfly(odd[oddOffset + i], odd[oddOffset + i + quarter], this.ring.epuw[i + half << 1], this.ring.epuw[(i + half << 1) + 1]);
            KeyBlock bRe = pair[0];
            KeyBlock bIm = pair[1];
            pair = this.AddPair(aRe, aIm, bRe, bIm);
            target[offset + (i << 1)] = pair[0];
            target[offset + (i << 1) + half] = pair[1];
            pair = this.SubtractPair(aRe, aIm, bRe, bIm);
            target[offset + (i << 1) + 1] = pair[0];
            target[offset + (i << 1) + 1 + half] = pair[1];
        }
    }
}
