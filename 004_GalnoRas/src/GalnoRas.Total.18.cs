/// <summary>
/// Builds a large candidate prime p, a smaller candidate prime q that divides p − 1, and an element
/// whose q-th power is 1 mod p when p is prime, drawing every candidate from 16- or 32-bit linear
/// congruential sequences; the file also holds several unrelated helper classes. GenerateKeyPair
/// picks the word size by mode and the prime size by keySize, calls the matching prime builder and
/// then FindGenerator, and packs p, q, the element and the starting seed and increment into a
/// ThreeValueKey. Configure must run first, because it sets the random source. The other classes
/// trim presentation slides to annotation pages or to a page range, map detected formats to save
/// formats, hand out per-document HTML names, label shutter modes, do small triangle math and turn
/// colors in a range transparent.
/// </summary>
internal sealed class RsaKeyGenerator
{
    /// <summary>
    /// Bit size of p; GenerateKeyPair accepts only 512 or 1024 and throws for any other value.
    /// </summary>
    private int keySize;
    /// <summary>
    /// A value of 1 selects the 16-bit sequence builders; any other value selects the 32-bit ones.
    /// </summary>
    private int mode;
    /// <summary>
    /// Supplies random ints and longs for seeds, increments and generator candidates; it is null
    /// until Configure runs, so GenerateKeyPair fails if called first.
    /// </summary>
    private RandomSource2 random;

    /// <summary>
    /// Nothing is validated here; a bad size surfaces later as an exception from GenerateKeyPair.
    /// </summary>
    public void Configure(int keySize, int mode, RandomSource2 random)
    {
        this.keySize = keySize;
        this.mode = mode;
        this.random = random;
    }

    /// <summary>
    /// Builds a chain of primes by repeated size doubling, starting from a fixed value, and returns
    /// the next sequence state so a later call can continue the same stream. On return result[0]
    /// holds a candidate of the requested size and result[1] holds the next smaller link, about
    /// half that size, which divides result[0] − 1. If bits is below 17, no link is built and
    /// result is left untouched.
    /// </summary>
    private int GeneratePrime16(int seed, int increment, BigNumber[] result, int bits)
    {
        // The seed must be a 16-bit state in 0..65536, or it is redrawn; dividing a non-negative
        // int by 32768 scales it into 0..65535, and negative draws go round the loop again.
        while (seed < 0 || seed > 65536)
        {
            seed = this.random.NextInt() / 32768;
        }

        // The increment must be odd and in 1..65535 so that the sequence's additive term is odd;
        // an even, negative or too-large value is replaced by a fresh draw plus one until it
        // passes.
        while (increment < 0 || (increment > 65536 || increment % 2 == 0))
        {
            increment = this.random.NextInt() / 32768 + 1;
        }

        BigNumber sf = BigNumber.ValueOf((long)increment);
        BigNumber add = BigNumber.ValueOf(19381L);
        BigNumber[] s = new BigNumber[] { BigNumber.ValueOf((long)seed) };
        int[] x = new int[] { bits };
        int dp = 0;
        int cp;
        // Halves the target size until it drops below 17. Example: bits 512 gives x = 512, 256,
        // 128, 64, 32, 16 and dp = 5, so five links are built above the fixed start te[5].
        for (cp = 0; x[cp] >= 17; cp++)
        {
            // Grows x by one slot and keeps the earlier sizes.
            int[] l2 = new int[x.Length + 1];
            System.Array.Copy(x, 0, l2, 0, x.Length);
            x = new int[l2.Length];
            System.Array.Copy(l2, 0, x, 0, l2.Length);
            x[cp + 1] = x[cp] / 2;
            dp = cp + 1;
        }

        // te[dp] is the fixed smallest link; each pass below fills te[y] from te[y + 1], working
        // from index dp − 1 down to 0.
        BigNumber[] te = new BigNumber[dp + 1];
        te[dp] = new BigNumber("8003", 16);
        int y = dp - 1;
        int u;
        for (u = 0; u < dp; u++)
        {
            // Number of 16-bit words needed for a random value of x[y] bits; for example, 256 bits
            // needs 16 words.
            int ex = x[y] / 16;
            bool found = false;
            while (!found)
            {
                // Resizes s to ex + 1 slots and keeps s[0], the current sequence state.
                BigNumber[] a1 = new BigNumber[s.Length];
                System.Array.Copy(s, 0, a1, 0, s.Length);
                s = new BigNumber[ex + 1];
                System.Array.Copy(a1, 0, s, 0, a1.Length);
                int id;
                // Each word is the previous word times the multiplier plus the odd increment,
                // taken modulo 2^16.
                for (id = 0; id < ex; id++)
                {
                    s[id + 1] = s[id].Multiply(add).Add(sf).Mod(BigNumber.Two.Pow(16));
                }

                BigNumber on = BigNumber.Zero;
                int i;
                // Packs words s[0]..s[ex − 1] little-endian into one number of 16*ex bits.
                for (i = 0; i < ex; i++)
                {
                    on = on.Add(s[i].ShiftLeft(16 * i));
                }

                // Carries the last word forward as the state, so retries and later links see new
                // values.
                s[0] = s[ex];
                // Sets the starting multiplier so that by * te[y + 1] lands at about 2^(x[y] − 1):
                // the value 2^(x[y] − 1)/t plus a random share of that span, scaled by
                // on/2^(16*ex).
                BigNumber by = BigNumber.One.ShiftLeft(x[y] - 1).Divide(te[y + 1]).Add(on.ShiftLeft(x[y] - 1).Divide(te[y + 1].ShiftLeft(16 * ex)));
                // Forces by to be even, so or = by * te[y + 1] is even and te[y] = or + 1 is odd.
                if (by.TestBit(0))
                {
                    by = by.Add(BigNumber.One);
                }

                while (true)
                {
                    BigNumber or = by.Multiply(te[y + 1]);
                    // If the product is too large for x[y] bits, stepping stops and fresh random
                    // words give a new start.
                    if (or.BitLength() > x[y])
                    {
                        break;
                    }

                    te[y] = or.Add(BigNumber.One);
                    // Accepts te[y] when 2^(te[y] − 1) ≡ 1 and 2^by ≢ 1 modulo te[y]; otherwise
                    // the next even multiplier is tried.
                    if (BigNumber.Two.ModPow(or, te[y]).CompareTo(BigNumber.One) == 0 && BigNumber.Two.ModPow(by, te[y]).CompareTo(BigNumber.One) != 0)
                    {
                        found = true;
                        break;
                    }

                    by = by.Add(BigNumber.Two);
                }
            }

            // Once the link at index 0 is found, y becomes −1, and the two largest links are
            // returned with the current sequence state.
            if ((y = y - 1) < 0)
            {
                result[0] = te[0];
                result[1] = te[1];
                return s[0].IntValue();
            }
        }

        // Reached only when dp is 0, that is when bits < 17, with result unchanged.
        return s[0].IntValue();
    }

    /// <summary>
    /// Uses the same chain construction as GeneratePrime16, but with 32-bit words, a different
    /// multiplier and fixed start, halving until the size drops below 33, and returning the state
    /// as a long. Example: bits 512 gives sizes 512, 256, 128, 64, 32 and dp = 4.
    /// </summary>
    private long GeneratePrime32(long seed, long increment, BigNumber[] result, int bits)
    {
        while (seed < 0L || seed > 4294967296L)
        {
            // NextInt() * 2 is computed in int arithmetic, so an overflow yields a negative value
            // that the loop redraws.
            seed = this.random.NextInt() * 2;
        }

        while (increment < 0L || (increment > 4294967296L || increment % 2L == 0L))
        {
            // The new value is odd by construction; the loop still rejects negative results caused
            // by int overflow.
            increment = this.random.NextInt() * 2 + 1;
        }

        BigNumber sf = BigNumber.ValueOf(increment);
        BigNumber add = BigNumber.ValueOf(97781173L);
        BigNumber[] s = new BigNumber[] { BigNumber.ValueOf(seed) };
        int[] x = new int[] { bits };
        int dp = 0;
        int cp;
        for (cp = 0; x[cp] >= 33; cp++)
        {
            int[] l2 = new int[x.Length + 1];
            System.Array.Copy(x, 0, l2, 0, x.Length);
            x = new int[l2.Length];
            System.Array.Copy(l2, 0, x, 0, l2.Length);
            x[cp + 1] = x[cp] / 2;
            dp = cp + 1;
        }

        BigNumber[] te = new BigNumber[dp + 1];
        te[dp] = new BigNumber("8000000B", 16);
        int y = dp - 1;
        int u;
        for (u = 0; u < dp; u++)
        {
            // Number of 32-bit words per random value; 256 bits needs 8.
            int ex = x[y] / 32;
            bool found = false;
            while (!found)
            {
                BigNumber[] a1 = new BigNumber[s.Length];
                System.Array.Copy(s, 0, a1, 0, s.Length);
                s = new BigNumber[ex + 1];
                System.Array.Copy(a1, 0, s, 0, a1.Length);
                int id;
                for (id = 0; id < ex; id++)
                {
                    s[id + 1] = s[id].Multiply(add).Add(sf).Mod(BigNumber.Two.Pow(32));
                }

                BigNumber on = BigNumber.Zero;
                int i;
                for (i = 0; i < ex; i++)
                {
                    on = on.Add(s[i].ShiftLeft(32 * i));
                }

                s[0] = s[ex];
                // Uses the same start rule as the 16-bit version, scaled by 2^(32*ex).
                BigNumber by = BigNumber.One.ShiftLeft(x[y] - 1).Divide(te[y + 1]).Add(on.ShiftLeft(x[y] - 1).Divide(te[y + 1].ShiftLeft(32 * ex)));
                if (by.TestBit(0))
                {
                    by = by.Add(BigNumber.One);
                }

                while (true)
                {
                    BigNumber or = by.Multiply(te[y + 1]);
                    if (or.BitLength() > x[y])
                    {
                        break;
                    }

                    te[y] = or.Add(BigNumber.One);
                    if (BigNumber.Two.ModPow(or, te[y]).CompareTo(BigNumber.One) == 0 && BigNumber.Two.ModPow(by, te[y]).CompareTo(BigNumber.One) != 0)
                    {
                        found = true;
                        break;
                    }

                    by = by.Add(BigNumber.Two);
                }
            }

            if ((y = y - 1) < 0)
            {
                result[0] = te[0];
                result[1] = te[1];
                return s[0].LongValue();
            }
        }

        return s[0].LongValue();
    }

    /// <summary>
    /// Builds a 1024-bit candidate p whose p − 1 is a multiple of the product of a 256-bit and a
    /// 512-bit chain prime. It returns p in result[0] and the 256-bit prime in result[1]. The two
    /// GeneratePrime16 calls share one sequence, with each returned state seeding the next call.
    /// </summary>
    private void GenerateStrongPrime16(int seed, int increment, BigNumber[] result)
    {
        while (seed < 0 || seed > 65536)
        {
            seed = this.random.NextInt() / 32768;
        }

        while (increment < 0 || (increment > 65536 || increment % 2 == 0))
        {
            increment = this.random.NextInt() / 32768 + 1;
        }

        BigNumber sf = BigNumber.ValueOf((long)increment);
        BigNumber add = BigNumber.ValueOf(19381L);
        BigNumber[] tm = new BigNumber[2];
        BigNumber sj = null;
        BigNumber simp = null;
        BigNumber[] s;
        int x;
        int y;
        BigNumber sn, s2, s3, s4, s5;
        // tm[0] is the 256-bit prime; the returned state seeds the 512-bit run.
        seed = this.GeneratePrime16(seed, increment, tm, 256);
        sj = tm[0];
        seed = this.GeneratePrime16(seed, increment, tm, 512);
        simp = tm[0];
        // Sixty-four 16-bit words give a 1024-bit random value for each try.
        s = new BigNumber[65];
        s[0] = BigNumber.ValueOf((long)seed);
        // p − 1 will be a multiple of this product of about 768 bits, which leaves an even
        // cofactor s5 of roughly 256 bits.
        s2 = sj.Multiply(simp);
        while (true)
        {
            for (x = 0; x < 64; x++)
            {
                s[x + 1] = s[x].Multiply(add).Add(sf).Mod(BigNumber.Two.Pow(16));
            }

            s3 = BigNumber.Zero;
            for (y = 0; y < 64; y++)
            {
                s3 = s3.Add(s[y].ShiftLeft(16 * y));
            }

            s[0] = s[64];
            // Starts s5 so that s2 * s5 is at least about 2^1023, offset by the random fraction
            // s3/2^1024.
            s5 = BigNumber.One.ShiftLeft(1023).Divide(s2).Add(s3.ShiftLeft(1023).Divide(s2.ShiftLeft(1024)));
            if (s5.TestBit(0))
            {
                s5 = s5.Add(BigNumber.One);
            }

            while (true)
            {
                s4 = s2.Multiply(s5);
                // Past 1024 bits, new words are drawn and a fresh s5 is started.
                if (s4.BitLength() > 1024)
                {
                    break;
                }

                sn = s4.Add(BigNumber.One);
                // Accepts sn when 2^(sn − 1) ≡ 1 and 2^(sj * s5) ≢ 1 modulo sn; sj * s5 equals (sn
                // − 1)/simp.
                if (BigNumber.Two.ModPow(s4, sn).CompareTo(BigNumber.One) == 0 && BigNumber.Two.ModPow(sj.Multiply(s5), sn).CompareTo(BigNumber.One) != 0)
                {
                    result[0] = sn;
                    result[1] = sj;
                    return;
                }

                s5 = s5.Add(BigNumber.Two);
            }
        }
    }

    /// <summary>
    /// The 32-bit-word counterpart of GenerateStrongPrime16: two chained GeneratePrime32 runs give
    /// the 256-bit and 512-bit primes, and thirty-two 32-bit words give each 1024-bit random value.
    /// </summary>
    private void GenerateStrongPrime32(long seed, long increment, BigNumber[] result)
    {
        while (seed < 0L || seed > 4294967296L)
        {
            seed = this.random.NextInt() * 2;
        }

        while (increment < 0L || (increment > 4294967296L || increment % 2L == 0L))
        {
            increment = this.random.NextInt() * 2 + 1;
        }

        BigNumber sf = BigNumber.ValueOf(increment);
        BigNumber add = BigNumber.ValueOf(97781173L);
        BigNumber[] tm = new BigNumber[2];
        BigNumber sj = null;
        BigNumber simp = null;
        BigNumber[] s;
        int x;
        int y;
        BigNumber sn, s2, s3, s4, s5;
        seed = this.GeneratePrime32(seed, increment, tm, 256);
        sj = tm[0];
        seed = this.GeneratePrime32(seed, increment, tm, 512);
        simp = tm[0];
        s = new BigNumber[33];
        s[0] = BigNumber.ValueOf(seed);
        s2 = sj.Multiply(simp);
        while (true)
        {
            for (x = 0; x < 32; x++)
            {
                s[x + 1] = s[x].Multiply(add).Add(sf).Mod(BigNumber.Two.Pow(32));
            }

            s3 = BigNumber.Zero;
            for (y = 0; y < 32; y++)
            {
                s3 = s3.Add(s[y].ShiftLeft(32 * y));
            }

            s[0] = s[32];
            s5 = BigNumber.One.ShiftLeft(1023).Divide(s2).Add(s3.ShiftLeft(1023).Divide(s2.ShiftLeft(1024)));
            if (s5.TestBit(0))
            {
                s5 = s5.Add(BigNumber.One);
            }

            while (true)
            {
                s4 = s2.Multiply(s5);
                if (s4.BitLength() > 1024)
                {
                    break;
                }

                sn = s4.Add(BigNumber.One);
                if (BigNumber.Two.ModPow(s4, sn).CompareTo(BigNumber.One) == 0 && BigNumber.Two.ModPow(sj.Multiply(s5), sn).CompareTo(BigNumber.One) != 0)
                {
                    result[0] = sn;
                    result[1] = sj;
                    return;
                }

                s5 = s5.Add(BigNumber.Two);
            }
        }
    }

    /// <summary>
    /// Draws a random r with 1 &lt; r &lt; prime − 1 and returns r^((prime − 1)/order) mod prime,
    /// retrying while that power is 1. Because order divides prime − 1 by construction, raising the
    /// result to order gives r^(prime − 1), which is 1 when prime is prime.
    /// </summary>
    private BigNumber FindGenerator(BigNumber prime, BigNumber order)
    {
        BigNumber bj = prime.Subtract(BigNumber.One);
        BigNumber n = bj.Divide(order);
        BigNumber r;
        BigNumber q;
        while (true)
        {
            // Candidates are built from prime's bit length and the random source; values outside
            // 2..prime − 2 are redrawn.
            r = new BigNumber(prime.BitLength(), this.random);
            if (r.CompareTo(BigNumber.One) > 0)
            {
                if (r.CompareTo(bj) < 0)
                {
                    q = r.ModPow(n, prime);
                    if (q.CompareTo(BigNumber.One) != 0)
                    {
                        break;
                    }
                }
            }
        }

        return q;
    }

    /// <summary>
    /// Produces p, q and g for the configured mode and size. A size of 512 uses the plain chain (p
    /// of 512 bits, q of 256 bits), and 1024 uses the strong builder (p of 1024 bits, q of 256
    /// bits). The normalized starting seed and increment are stored in the returned key's
    /// RangeBounds.
    /// </summary>
    public ThreeValueKey GenerateKeyPair()
    {
        BigNumber[] tm = new BigNumber[2];
        BigNumber sj = null;
        BigNumber simp = null;
        BigNumber n = null;
        if (this.mode == 1)
        {
            // Draws on the 16-bit path are normalized exactly as in GeneratePrime16, so the stored
            // values are the actual starting state.
            int nw = this.random.NextInt(), na = this.random.NextInt(), ns = this.keySize;
            while (nw < 0 || nw > 65536)
            {
                nw = this.random.NextInt() / 32768;
            }

            while (na < 0 || (na > 65536 || na % 2 == 0))
            {
                na = this.random.NextInt() / 32768 + 1;
            }

            // Any size other than 512 or 1024 throws ArgumentException here, after the random
            // draws have been taken.
            switch (ns)
            {
                case 512:
                    this.GeneratePrime16(nw, na, tm, 512);
                    break;
                case 1024:
                    this.GenerateStrongPrime16(nw, na, tm);
                    break;
                default:
                    throw new System.ArgumentException("Ooops! key size 512 or 1024 bit.");
            }

            sj = tm[0];
            simp = tm[1];
            n = this.FindGenerator(sj, simp);
            return new ThreeValueKey(sj, simp, n, new RangeBounds(nw, na));
        }

        // The 32-bit path normalizes into 0..2^32 with an odd increment, matching GeneratePrime32.
        long nh = this.random.NextLong(), nf = this.random.NextLong();
        while (nh < 0L || nh > 4294967296L)
        {
            nh = this.random.NextInt() * 2;
        }

        while (nf < 0L || (nf > 4294967296L || nf % 2L == 0L))
        {
            nf = this.random.NextInt() * 2 + 1;
        }

        switch (this.keySize)
        {
            case 512:
                this.GeneratePrime32(nh, nf, tm, 512);
                break;
            case 1024:
                this.GenerateStrongPrime32(nh, nf, tm);
                break;
            default:
                // This path reports a bad size as InvalidOperationException, unlike the
                // ArgumentException of mode 1.
                throw new System.InvalidOperationException("Ooops! key size 512 or 1024 bit.");
        }

        sj = tm[0];
        simp = tm[1];
        n = this.FindGenerator(sj, simp);
        return new ThreeValueKey(sj, simp, n, new RangeBounds(nh, nf));
    }
}

/// <summary>
/// Trims a presentation's slides to match annotations or a page range, and maps detected formats to
/// save formats.
/// </summary>
internal sealed class PresentationSlideFilter
{
    /// <summary>
    /// Removes each slide whose zero-based index is absent from the distinct pages PageSorter finds
    /// in the annotations, then passes the same kept list to RenumberPages. Slide indexes are
    /// compared directly with those page values.
    /// </summary>
    internal static void RemoveUnlistedSlides(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations, Aspose.Slides.Presentation presentation)
    {
        PageSorter s = new PageSorter();
        System.Collections.Generic.List<int> x = s.GetDistinctPages(annotations);
        // Walks from the last slide down, so removing a slide never shifts the index of one still
        // to be checked.
        for (int i = ((System.Collections.ICollection)presentation.Slides).Count - 1; i >= 0; i--)
        {
            if (!x.Contains(i))
            {
                presentation.Slides.Remove(presentation.Slides[i]);
            }
        }

        s.RenumberPages(annotations, x);
    }

    /// <summary>
    /// Ppsx and Otp have no case here and, like unknown formats, become Pptx, whereas ToSaveFormat
    /// maps both of them.
    /// </summary>
    internal static Aspose.Slides.Export.SaveFormat DetectSaveFormat(System.IO.Stream stream)
    {
        FileFormatDetector lf = new FileFormatDetector();
        DocumentFormat2 r = lf.Detect(new StreamSource(stream));
        switch (r)
        {
            case DocumentFormat2.Ppt:
                return Aspose.Slides.Export.SaveFormat.Ppt;
            case DocumentFormat2.Pptx:
                return Aspose.Slides.Export.SaveFormat.Pptx;
            case DocumentFormat2.Odp:
                return Aspose.Slides.Export.SaveFormat.Odp;
            case DocumentFormat2.Pptm:
                return Aspose.Slides.Export.SaveFormat.Pptm;
            case DocumentFormat2.Potm:
                return Aspose.Slides.Export.SaveFormat.Potm;
            case DocumentFormat2.Potx:
                return Aspose.Slides.Export.SaveFormat.Potx;
            case DocumentFormat2.Ppsm:
                return Aspose.Slides.Export.SaveFormat.Ppsm;
            default:
                return Aspose.Slides.Export.SaveFormat.Pptx;
        }
    }

    /// <summary>
    /// Does nothing unless the presentation has at least LastPage slides; otherwise it keeps slides
    /// FirstPage..LastPage and passes the annotations through FilterPages. OffsetPageNumbers then
    /// runs only if any annotations remain.
    /// </summary>
    internal static void ApplySaveOptions(Aspose.Slides.Presentation presentation, GalnoRas.Annotation.Options.SaveOptions saveOptions, System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations)
    {
        if (((System.Collections.ICollection)presentation.Slides).Count >= saveOptions.LastPage)
        {
            PageSorter s = new PageSorter();
            PresentationSlideFilter.KeepSlidesInRange(presentation, saveOptions.FirstPage, saveOptions.LastPage);
            s.FilterPages(annotations, saveOptions);
            if (annotations.Count > 0)
            {
                s.OffsetPageNumbers(annotations, saveOptions);
            }
        }
    }

    /// <summary>
    /// Keeps slides whose zero-based index lies in first..last inclusive; for example, 10 slides
    /// with first 2 and last 4 leave the slides at indexes 2, 3 and 4.
    /// </summary>
    internal static void KeepSlidesInRange(Aspose.Slides.Presentation presentation, int first, int last)
    {
        for (int i = ((System.Collections.ICollection)presentation.Slides).Count - 1; i >= 0; i--)
        {
            if (i < first || i > last)
            {
                presentation.Slides.Remove(presentation.Slides[i]);
            }
        }
    }

    /// <summary>
    /// Looks the format up in a table built on each call; a format missing from the table gives
    /// Pptx.
    /// </summary>
    internal static Aspose.Slides.Export.SaveFormat ToSaveFormat(DocumentFormat2 format)
    {
        Aspose.Slides.Export.SaveFormat fa = Aspose.Slides.Export.SaveFormat.Pptx;
        System.Collections.Generic.Dictionary<DocumentFormat2, Aspose.Slides.Export.SaveFormat> pd = new System.Collections.Generic.Dictionary<DocumentFormat2, Aspose.Slides.Export.SaveFormat>();
        pd.Add(DocumentFormat2.Pptx, Aspose.Slides.Export.SaveFormat.Pptx);
        pd.Add(DocumentFormat2.Ppt, Aspose.Slides.Export.SaveFormat.Ppt);
        pd.Add(DocumentFormat2.Odp, Aspose.Slides.Export.SaveFormat.Odp);
        pd.Add(DocumentFormat2.Ppsx, Aspose.Slides.Export.SaveFormat.Ppsx);
        pd.Add(DocumentFormat2.Otp, Aspose.Slides.Export.SaveFormat.Otp);
        pd.Add(DocumentFormat2.Pptm, Aspose.Slides.Export.SaveFormat.Pptm);
        pd.Add(DocumentFormat2.Potx, Aspose.Slides.Export.SaveFormat.Potx);
        pd.Add(DocumentFormat2.Potm, Aspose.Slides.Export.SaveFormat.Potm);
        pd.Add(DocumentFormat2.Ppsm, Aspose.Slides.Export.SaveFormat.Ppsm);
        if (pd.ContainsKey(format))
        {
            fa = pd[format];
        }

        return fa;
    }

    internal static DocumentFormat2 ReadDocumentType(System.IO.Stream stream, string password)
    {
        FileFormatDetector lf = new FileFormatDetector();
        return lf.Detect(new StreamSource(stream));
    }
}

/// <summary>
/// Hands out per-document names: numbered element ids by tag stem, image and style ids, unique
/// style names and two counting sequences.
/// </summary>
internal sealed class HtmlNameGenerator
{
    /// <summary>
    /// Holds one counter per stem from MapTagName, so tags that map to the same stem share a count.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, int> elementCounters = new System.Collections.Generic.Dictionary<string, int>();
    private string prefix = string.Empty;
    private readonly HtmlDom2 document;
    private int imageCounter;
    private int styleCounter;
    private int firstSequence;
    private int secondSequence;
    /// <summary>
    /// Per style name, holds the suffix number to use on the next repeat.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, int> styleNames = new System.Collections.Generic.Dictionary<string, int>();

    private HtmlNameGenerator(HtmlDom2 document)
    {
        this.document = document;
    }

    /// <summary>
    /// Holds one generator per document, keyed by the document's instance Guid; an entry stays
    /// until Release removes it.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Guid, HtmlNameGenerator> generators = new System.Collections.Generic.Dictionary<System.Guid, HtmlNameGenerator>();
    /// <summary>
    /// Guards only the registry; a generator's own counters are used without this lock.
    /// </summary>
    private static readonly object syncRoot = new object();
    /// <summary>
    /// Returns the registered generator or creates one, under the lock, so concurrent requests for
    /// the same document get one instance.
    /// </summary>
    internal static HtmlNameGenerator ForDocument(HtmlDom2 targetDocument)
    {
        if (targetDocument == (HtmlDom2)null)
        {
            throw new System.ArgumentNullException("targetDocument");
        }

        lock (HtmlNameGenerator.syncRoot)
        {
            System.Guid dir;
            dir = targetDocument.GetInstanceId();
            if (HtmlNameGenerator.generators.ContainsKey(dir))
            {
                return HtmlNameGenerator.generators[dir];
            }

            HtmlNameGenerator lkp;
            lkp = new HtmlNameGenerator(targetDocument);
            HtmlNameGenerator.generators.Add(dir, lkp);
            return lkp;
        }
    }

    internal static HtmlNameGenerator ForElement(DocumentNode2 targetDocumentElement)
    {
        if (targetDocumentElement == null)
        {
            throw new System.ArgumentNullException("targetDocumentElement");
        }

        return HtmlNameGenerator.ForDocument(targetDocumentElement.GetDocument());
    }

    /// <summary>
    /// Returns false if no generator was registered; a later ForDocument call starts a fresh
    /// generator with all counters at zero.
    /// </summary>
    internal static bool Release(HtmlDom2 targetDocument)
    {
        if (targetDocument == (HtmlDom2)null)
        {
            throw new System.ArgumentNullException("targetDocument");
        }

        lock (HtmlNameGenerator.syncRoot)
        {
            return HtmlNameGenerator.generators.Remove(targetDocument.GetInstanceId());
        }
    }

    internal static string GetElementId(DocumentNode targetElement)
    {
        if (targetElement == null)
        {
            throw new System.ArgumentNullException("targetElement");
        }

        return HtmlNameGenerator.ForElement(targetElement).GenerateElementId(targetElement);
    }

    /// <summary>
    /// The match is case-sensitive, so only lowercase tags are renamed and any other name is kept
    /// as is. p and h1–h6 all become para and share one counter, as ol and ul share list.
    /// </summary>
    private static string MapTagName(string tagName)
    {
        if (TextDirectionAlt.IsNullOrEmpty(tagName))
        {
            throw new System.ArgumentException();
        }

        switch (tagName)
        {
            case "span":
                return "text";
            case "tr":
                return "row";
            case "td":
                return "cell";
            case "ol":
            case "ul":
                return "list";
            case "li":
                return "item";
            case "p":
            case "h1":
            case "h2":
            case "h3":
            case "h4":
            case "h5":
            case "h6":
                return "para";
            default:
                return tagName;
        }
    }

    internal string GetPrefix()
    {
        return this.prefix;
    }

    /// <summary>
    /// Null or empty clears the prefix; otherwise only the first character is checked, and it must
    /// be a letter or an underscore.
    /// </summary>
    internal void SetPrefix(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            this.prefix = string.Empty;
            return;
        }

        char r = value[0];
        if (!char.IsLetter(r) && r != '_')
        {
            throw new System.ArgumentException("Specified prefix is invalid - first character should be a letter or a '_' (underscore)");
        }

        this.prefix = value;
    }

    /// <summary>
    /// Builds prefix + stem + per-stem count padded to three digits. Example: with prefix x, two
    /// span elements and then a p give xtext001, xtext002 and xpara001; a count past 999 prints in
    /// full, as text1000.
    /// </summary>
    private string NextElementId(DocumentNode element)
    {
        string s;
        s = HtmlNameGenerator.MapTagName(element.GetName2());
        if (this.elementCounters.ContainsKey(s))
        {
            this.elementCounters[s] = this.elementCounters[s] + 1;
            int ddx = this.elementCounters[s];
            return this.prefix + s + ddx.ToString("000");
        }

        this.elementCounters.Add(s, 1);
        int dds = 1;
        return this.prefix + s + dds.ToString("000");
    }

    internal string GenerateElementId(DocumentNode targetElement)
    {
        if (targetElement == null)
        {
            throw new System.ArgumentNullException("targetElement");
        }

        // Rejects elements from another document, so counters are never shared across documents.
        if (targetElement.GetDocument() != this.document)
        {
            throw new System.ArgumentException("Specified HTML element cannot be processed by this generator; HtmlDom mismatch", "targetElement");
        }

        return this.NextElementId(targetElement);
    }

    /// <summary>
    /// Creates a throwaway T only to read its tag name, so the count for that stem advances without
    /// any element being added to a document.
    /// </summary>
    internal string CreateElementId<T>() where T : DocumentNode, new()
    {
        T simp = new T();
        return this.NextElementId(simp);
    }

    /// <summary>
    /// Counts per generator from image1 upward, with no padding.
    /// </summary>
    internal string NextImageId()
    {
        this.imageCounter++;
        return "image" + this.imageCounter.ToString();
    }

    /// <summary>
    /// The first use returns the name itself, and repeats add a suffix: "a", "a", "a" gives "a",
    /// "a_1", "a_2".
    /// </summary>
    internal string MakeUniqueStyleName(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new System.ArgumentException();
        }

        string r;
        if (!this.styleNames.ContainsKey(name))
        {
            this.styleNames.Add(name, 1);
            r = name;
        }
        else
        {
            // Names match case-sensitively under the dictionary's default string comparer.
            int q = this.styleNames[name];
            r = string.Format("{0}_{1}", name, q);
            this.styleNames[name] = q + 1;
        }

        return r;
    }

    internal string NextStyleId()
    {
        this.styleCounter++;
        return "style" + this.styleCounter.ToString();
    }

    /// <summary>
    /// Keeps two independent counters in which 0 means not started. The first call on a sequence
    /// returns startNumber; later calls ignore startNumber and return the last value plus one.
    /// Example: NextNumber(5, true) gives 5, then NextNumber(1, true) gives 6, while NextNumber(3,
    /// false) still gives 3.
    /// </summary>
    internal int NextNumber(int startNumber, bool useFirstSequence)
    {
        // Rejecting values below 1 keeps 0 free as the not-started marker.
        if (startNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("startNumber");
        }

        if (useFirstSequence)
        {
            if (this.firstSequence == 0)
            {
                this.firstSequence = startNumber;
                return startNumber;
            }

            return this.firstSequence = this.firstSequence + 1;
        }

        if (this.secondSequence == 0)
        {
            this.secondSequence = startNumber;
            return startNumber;
        }

        return this.secondSequence = this.secondSequence + 1;
    }
}

/// <summary>
/// Maps shutter mode codes 0, 1 and 2 to display labels; the table is hidden from the debugger's
/// variable view.
/// </summary>
internal sealed class ShutterModeLabels : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> Labels = new System.Collections.Generic.Dictionary<int, string>() { { 0, "Mechanical" }, { 1, "Electronic First Curtain" }, { 2, "Electronic" } };
}

internal static class GeometryMath
{
    /// <summary>
    /// Squares directly, so 3 and 4 give 5, but inputs above about 1.3e154 square to infinity.
    /// </summary>
    internal static double Hypotenuse(double a, double b)
    {
        return System.Math.Sqrt(a * a + b * b);
    }

    /// <summary>
    /// The absolute value makes argument order irrelevant: (5, 3) and (3, 5) both give 4.
    /// </summary>
    internal static double AbsDifferenceRoot(double a, double b)
    {
        return System.Math.Sqrt(System.Math.Abs(a * a - b * b));
    }

    /// <summary>
    /// a is the y part and b the x part, and the result lies in −180..180; for example, (1, 1)
    /// gives 45 and (1, −1) gives 135.
    /// </summary>
    internal static double Atan2Degrees(double a, double b)
    {
        return System.Math.Atan2(a, b) * (180 / System.Math.PI);
    }
}

/// <summary>
/// Makes colors inside a given range transparent, both by applying the range to a processor's
/// overlay filter and per color through Transform.
/// </summary>
internal sealed class AnnotationVisitor : DocumentTransformer
{
    private readonly ColorRange2 range;

    public AnnotationVisitor(ColorRange2 range)
    {
        this.range = range;
    }

    public override void ProcessPackage(ImageProcessor processor)
    {
        ColorFilter overlay = processor.GetOverlay();
        overlay.Apply(this.range);
    }

    public override ArgbColor3 Transform(ArgbColor3 color)
    {
        // Colors outside the range pass through unchanged.
        if (this.range.Contains(color))
        {
            return ArgbColor3.Transparent;
        }

        return color;
    }
}
