/*
 * Generates a KeyPair through big-number arithmetic on a permuted list of small primes. SetSource
 * must be called first; it supplies the strength, certainty, randomness and prime count.
 * BuildResult then draws random primes until several acceptance tests pass, derives n and phiN,
 * and searches for a value g that passes further tests.
 */
using System.Collections;

internal sealed class SolutionGenerator : BuilderBase
{
    private static readonly int[] smallPrimes;

    private SessionState4 parameters;

    public void SetSource(BitLayout source)
    {
        parameters = (SessionState4)(object)source;
    }

    public KeyPair BuildResult()
    {
        int strength = parameters.ajgr();
        RandomSource3 random = parameters.ajgq();
        int certainty = parameters.cbxo();
        // FindFirstPrimes indexes smallPrimes, so the count from parameters must not exceed that
        // table's length.
        IList primes = FindFirstPrimes(parameters.cbxp());
        primes = PermuteList(primes, random);
        BigNumber2 u = BigNumber2.anva;
        BigNumber2 v = BigNumber2.anva;
        // The first Count/2 primes fold into u and the rest into v, so with an odd count v takes
        // one extra prime.
        for (int i = 0; i < primes.Count / 2; i++)
        {
            u = u.anwk((BigNumber2)primes[i]);
        }
        for (int i = primes.Count / 2; i < primes.Count; i++)
        {
            v = v.anwk((BigNumber2)primes[i]);
        }
        BigNumber2 sigma = u.anwk(v);
        // The bits left after sigma and a 48-bit reserve are split between two primes: strength
        // 768 with a 200-bit sigma leaves 520, so each prime gets 261 bits.
        int remainingStrength = strength - sigma.anwa() - 48;
        BigNumber2 primeA = GeneratePrime(remainingStrength / 2 + 1, certainty, random);
        BigNumber2 primeB = GeneratePrime(remainingStrength / 2 + 1, certainty, random);
        BigNumber2 twoAU = primeA.anwk(u).anwk(1);
        BigNumber2 twoBV = primeB.anwk(v).anwk(1);
        BigNumber2 pPrime;
        BigNumber2 p;
        BigNumber2 qPrime;
        BigNumber2 q;
        // If the final test fails, both p and q are discarded and the search restarts with a new
        // pPrime; the inner loop also rejects any qPrime equal to pPrime.
        while (true)
        {
            pPrime = GeneratePrime(24, certainty, random);
            p = pPrime.anwk(twoAU).anvv(BigNumber2.anva);
            if (p.anvv(certainty, true))
            {
                while (true)
                {
                    qPrime = GeneratePrime(24, certainty, random);
                    if (!pPrime.Equals(qPrime))
                    {
                        q = qPrime.anwk(twoBV).anvv(BigNumber2.anva);
                        if (q.anvv(certainty, true))
                        {
                            break;
                        }
                    }
                }
                if (sigma.anvw(pPrime.anwk(qPrime)).Equals(BigNumber2.anva) && p.anwk(q).anwa() >= strength)
                {
                    break;
                }
            }
        }
        BigNumber2 n = p.anwk(q);
        BigNumber2 phiN = p.anwn(BigNumber2.anva).anwk(q.anwn(BigNumber2.anva));
        IList generators;
        BigNumber2 g;
        bool divides;
        // One candidate per small prime is redrawn until it passes its own test. Their combination
        // is kept only if none of the exponent checks below yields anva; otherwise the whole set
        // is rebuilt.
        do
        {
            generators = StreamUtil.CreateArrayList();
            for (int i = 0; i != primes.Count; i++)
            {
                BigNumber2 exponent = phiN.anwd((BigNumber2)primes[i]);
                do
                {
                    g = GeneratePrime(strength, certainty, random);
                }
                while (g.anvv(exponent, n).Equals(BigNumber2.anva));
                generators.Add(g);
            }
            g = BigNumber2.anva;
            for (int i = 0; i < primes.Count; i++)
            {
                BigNumber2 generator = (BigNumber2)generators[i];
                BigNumber2 prime = (BigNumber2)primes[i];
                g = g.anwk(generator.anvv(sigma.anwd(prime), n)).anwa(n);
            }
            divides = false;
            for (int i = 0; i < primes.Count; i++)
            {
                if (g.anvv(phiN.anwd((BigNumber2)primes[i]), n).Equals(BigNumber2.anva))
                {
                    divides = true;
                    break;
                }
            }
        }
        while (divides
            || g.anvv(phiN.anwl(2), n).Equals(BigNumber2.anva)
            || g.anvv(phiN.anwd(pPrime), n).Equals(BigNumber2.anva)
            || g.anvv(phiN.anwd(qPrime), n).Equals(BigNumber2.anva)
            || g.anvv(phiN.anwd(primeA), n).Equals(BigNumber2.anva)
            || g.anvv(phiN.anwd(primeB), n).Equals(BigNumber2.anva));
        // Both halves share g, n and sigma's anwa value; only the second also carries the permuted
        // primes and phiN.
        return new KeyPair(new ResultRecord(false, g, n, sigma.anwa()), new CandidateSet(g, n, sigma.anwa(), primes, phiN));
    }

    private static BigNumber2 GeneratePrime(int bitLength, int certainty, RandomSource3 random)
    {
        return new BigNumber2(bitLength, certainty, (System.Random)random);
    }

    private static IList PermuteList(IList list, RandomSource3 random)
    {
        IList result = StreamUtil.CreateListWithCapacity(list.Count);
        foreach (object item in list)
        {
            // Each item goes to a random slot up to result.Count, so for 3,5,7 the 7 may land
            // before, between or after the others.
            int index = random.Next(result.Count + 1);
            result.Insert(index, item);
        }
        return result;
    }

    private static IList FindFirstPrimes(int count)
    {
        IList primes = StreamUtil.CreateListWithCapacity(count);
        for (int i = 0; i != count; i++)
        {
            primes.Add(BigNumber2.anvy(smallPrimes[i]));
        }
        return primes;
    }
}
