/*
 * Builds a chain of primes from a seeded sequence and returns a prime p, a companion prime q, a
 * generator and the seeds used. Configure must run first. It sets the prime length (512 or 1024),
 * the procedure (1 selects the int overloads, which work in steps of 16, and any other value
 * selects the long overloads, which work in steps of 32) and the random source. GenerateKeyPair
 * normalizes the seeds, calls GeneratePrime for 512 or GeneratePrimePair for 1024, and then calls
 * FindGenerator. GeneratePrime halves the target length down to a base size and then climbs back
 * up, deriving each level's prime from the level above.
 */
using System;

/// <summary>
/// Generates primes from a seeded sequence and builds key pairs from them.
/// </summary>
internal sealed class RsaKeyGenerator
{
	private int primeLength;

	private int procedure;

	private RandomSource random;

	/// <summary>
	/// Leaves random null and primeLength zero, so GenerateKeyPair fails until Configure has run.
	/// </summary>
	public RsaKeyGenerator()
	{
	}

	public void Configure(int primeLength, int procedure, RandomSource random)
	{
		this.primeLength = primeLength;
		this.procedure = procedure;
		this.random = random;
	}

	/// <summary>
	/// Returns the final sequence state so a caller can continue the same stream. result receives
	/// primes[0] and primes[1], the two lowest levels of the chain.
	/// </summary>
	private int GeneratePrime(int seed, int increment, BigNumber2[] result, int bitLength)
	{
		// An out-of-range seed or increment is redrawn from random. An even increment is also
		// redrawn.
		while (seed < 0 || seed > 65536)
		{
			seed = random.bcoz() / 32768;
		}
		while (increment < 0 || increment > 65536 || increment % 2 == 0)
		{
			increment = random.bcoz() / 32768 + 1;
		}
		BigNumber2 addend = BigNumber2.eugn(increment);
		BigNumber2 multiplier = BigNumber2.eugn(19381);
		BigNumber2[] sequence = new BigNumber2[1]
		{
			BigNumber2.eugn(seed)
		};
		int[] lengths = new int[1]
		{
			bitLength
		};
		int count = 0;
		// Halves the length until it drops below 17, growing lengths by one slot on each pass. For
		// bitLength 512 the lengths are 512, 256, 128, 64, 32 and 16, so count is 5 and the work
		// starts at level 4.
		for (int i = 0; lengths[i] >= 17; i++)
		{
			int[] extended = new int[lengths.Length + 1];
			Array.Copy(lengths, 0, extended, 0, lengths.Length);
			lengths = new int[extended.Length];
			Array.Copy(extended, 0, lengths, 0, extended.Length);
			lengths[i + 1] = lengths[i] / 2;
			count = i + 1;
		}
		BigNumber2[] primes = new BigNumber2[count + 1];
		// The top of the chain is a fixed value, and every lower level is derived from the prime
		// above it.
		primes[count] = new BigNumber2("65537", 16);
		int level = count - 1;
		for (int step = 0; step < count; step++)
		{
			// At level 4 of the 512 example, lengths[4] is 32, which gives 2 blocks.
			int blocks = lengths[level] / 16;
			bool found = false;
			while (!found)
			{
				BigNumber2[] previous = new BigNumber2[sequence.Length];
				Array.Copy(sequence, 0, previous, 0, sequence.Length);
				// The array is regrown to blocks + 1 entries while keeping the earlier values, so
				// element 0 still holds the state carried from the last pass.
				sequence = new BigNumber2[blocks + 1];
				Array.Copy(previous, 0, sequence, 0, previous.Length);
				for (int k = 0; k < blocks; k++)
				{
					sequence[k + 1] = sequence[k].euha(multiplier).eugl(addend).eugp(BigNumber2.eufr.eugy(16));
				}
				BigNumber2 sum = BigNumber2.eufp;
				for (int k = 0; k < blocks; k++)
				{
					sum = sum.eugl(sequence[k].eugv(16 * k));
				}
				// The last generated value becomes the next starting state, so retries and the
				// next level continue the stream instead of repeating it.
				sequence[0] = sequence[blocks];
				BigNumber2 factor = BigNumber2.eufq.eugv(lengths[level] - 1).eugs(primes[level + 1]).eugl(sum.eugv(lengths[level] - 1)
					.eugs(primes[level + 1].eugv(16 * blocks)));
				if (factor.eugr(0))
				{
					factor = factor.eugl(BigNumber2.eufq);
				}
				// factor is stepped by eufr until a candidate passes both eugn checks. Once
				// candidate.eugp() exceeds the level length, this loop ends and a fresh sum is
				// drawn.
				while (true)
				{
					BigNumber2 candidate = factor.euha(primes[level + 1]);
					if (candidate.eugp() > lengths[level])
					{
						break;
					}
					primes[level] = candidate.eugl(BigNumber2.eufq);
					if (BigNumber2.eufr.eugn(candidate, primes[level]).CompareTo(BigNumber2.eufq) == 0 && BigNumber2.eufr.eugn(factor, primes[level]).CompareTo(BigNumber2.eufq) != 0)
					{
						found = true;
						break;
					}
					factor = factor.eugl(BigNumber2.eufr);
				}
			}
			level--;
			// After level 0 is found, the two lowest primes go to result. The return after the
			// loop is reached only when count is 0, that is for bitLength below 17, and result is
			// then left untouched.
			if (level < 0)
			{
				result[0] = primes[0];
				result[1] = primes[1];
				return sequence[0].eugv();
			}
		}
		return sequence[0].eugv();
	}

	/// <summary>
	/// Same climb as the int overload, but the base length is below 33 and the steps are 32. For
	/// 512 the lengths are 512, 256, 128, 64 and 32, so count is 4.
	/// </summary>
	private long GeneratePrime(long seed, long increment, BigNumber2[] result, int bitLength)
	{
		while (seed < 0 || seed > 4294967296L)
		{
			seed = random.bcoz() * 2;
		}
		while (increment < 0 || increment > 4294967296L || increment % 2L == 0L)
		{
			increment = random.bcoz() * 2 + 1;
		}
		BigNumber2 addend = BigNumber2.eugl(increment);
		BigNumber2 multiplier = BigNumber2.eugn(97781173);
		BigNumber2[] sequence = new BigNumber2[1]
		{
			BigNumber2.eugl(seed)
		};
		int[] lengths = new int[1]
		{
			bitLength
		};
		int count = 0;
		for (int i = 0; lengths[i] >= 33; i++)
		{
			int[] extended = new int[lengths.Length + 1];
			Array.Copy(lengths, 0, extended, 0, lengths.Length);
			lengths = new int[extended.Length];
			Array.Copy(extended, 0, lengths, 0, extended.Length);
			lengths[i + 1] = lengths[i] / 2;
			count = i + 1;
		}
		BigNumber2[] primes = new BigNumber2[count + 1];
		primes[count] = new BigNumber2("65537", 16);
		int level = count - 1;
		for (int step = 0; step < count; step++)
		{
			int blocks = lengths[level] / 32;
			bool found = false;
			while (!found)
			{
				BigNumber2[] previous = new BigNumber2[sequence.Length];
				Array.Copy(sequence, 0, previous, 0, sequence.Length);
				sequence = new BigNumber2[blocks + 1];
				Array.Copy(previous, 0, sequence, 0, previous.Length);
				for (int k = 0; k < blocks; k++)
				{
					sequence[k + 1] = sequence[k].euha(multiplier).eugl(addend).eugp(BigNumber2.eufr.eugy(32));
				}
				BigNumber2 sum = BigNumber2.eufp;
				for (int k = 0; k < blocks; k++)
				{
					sum = sum.eugl(sequence[k].eugv(32 * k));
				}
				sequence[0] = sequence[blocks];
				BigNumber2 factor = BigNumber2.eufq.eugv(lengths[level] - 1).eugs(primes[level + 1]).eugl(sum.eugv(lengths[level] - 1)
					.eugs(primes[level + 1].eugv(32 * blocks)));
				if (factor.eugr(0))
				{
					factor = factor.eugl(BigNumber2.eufq);
				}
				while (true)
				{
					BigNumber2 candidate = factor.euha(primes[level + 1]);
					if (candidate.eugp() > lengths[level])
					{
						break;
					}
					primes[level] = candidate.eugl(BigNumber2.eufq);
					if (BigNumber2.eufr.eugn(candidate, primes[level]).CompareTo(BigNumber2.eufq) == 0 && BigNumber2.eufr.eugn(factor, primes[level]).CompareTo(BigNumber2.eufq) != 0)
					{
						found = true;
						break;
					}
					factor = factor.eugl(BigNumber2.eufr);
				}
			}
			level--;
			if (level < 0)
			{
				result[0] = primes[0];
				result[1] = primes[1];
				return sequence[0].eugx();
			}
		}
		return sequence[0].eugx();
	}

	/// <summary>
	/// Runs GeneratePrime at 256 and then at 512, passing the returned state on as the next seed. q
	/// comes from the first run, and q.euha of the second run's prime is the base for a search
	/// bounded at 1024 that fills result with p and q.
	/// </summary>
	private void GeneratePrimePair(int seed, int increment, BigNumber2[] result)
	{
		while (seed < 0 || seed > 65536)
		{
			seed = random.bcoz() / 32768;
		}
		while (increment < 0 || increment > 65536 || increment % 2 == 0)
		{
			increment = random.bcoz() / 32768 + 1;
		}
		BigNumber2[] primes = new BigNumber2[2];
		BigNumber2 addend = BigNumber2.eugn(increment);
		BigNumber2 multiplier = BigNumber2.eugn(19381);
		seed = GeneratePrime(seed, increment, primes, 256);
		BigNumber2 q = primes[0];
		seed = GeneratePrime(seed, increment, primes, 512);
		BigNumber2 auxiliary = primes[0];
		BigNumber2[] sequence = new BigNumber2[65];
		sequence[0] = BigNumber2.eugn(seed);
		BigNumber2 product = q.euha(auxiliary);
		while (true)
		{
			for (int i = 0; i < 64; i++)
			{
				sequence[i + 1] = sequence[i].euha(multiplier).eugl(addend).eugp(BigNumber2.eufr.eugy(16));
			}
			BigNumber2 sum = BigNumber2.eufp;
			for (int j = 0; j < 64; j++)
			{
				sum = sum.eugl(sequence[j].eugv(16 * j));
			}
			sequence[0] = sequence[64];
			BigNumber2 factor = BigNumber2.eufq.eugv(1023).eugs(product).eugl(sum.eugv(1023)
				.eugs(product.eugv(1024)));
			if (factor.eugr(0))
			{
				factor = factor.eugl(BigNumber2.eufq);
			}
			while (true)
			{
				BigNumber2 candidate = product.euha(factor);
				if (candidate.eugp() > 1024)
				{
					break;
				}
				BigNumber2 p = candidate.eugl(BigNumber2.eufq);
				// p is accepted only when both eugn checks pass. Otherwise factor steps by eufr,
				// and once candidate.eugp() exceeds 1024 a new sum is drawn from 64 fresh sequence
				// values.
				if (BigNumber2.eufr.eugn(candidate, p).CompareTo(BigNumber2.eufq) == 0 && BigNumber2.eufr.eugn(q.euha(factor), p).CompareTo(BigNumber2.eufq) != 0)
				{
					result[0] = p;
					result[1] = q;
					return;
				}
				factor = factor.eugl(BigNumber2.eufr);
			}
		}
	}

	/// <summary>
	/// Long form of the pair search: 32 values are drawn per pass and the long GeneratePrime is
	/// used.
	/// </summary>
	private void GeneratePrimePair(long seed, long increment, BigNumber2[] result)
	{
		while (seed < 0 || seed > 4294967296L)
		{
			seed = random.bcoz() * 2;
		}
		while (increment < 0 || increment > 4294967296L || increment % 2L == 0L)
		{
			increment = random.bcoz() * 2 + 1;
		}
		BigNumber2[] primes = new BigNumber2[2];
		BigNumber2 addend = BigNumber2.eugl(increment);
		BigNumber2 multiplier = BigNumber2.eugn(97781173);
		seed = GeneratePrime(seed, increment, primes, 256);
		BigNumber2 q = primes[0];
		seed = GeneratePrime(seed, increment, primes, 512);
		BigNumber2 auxiliary = primes[0];
		BigNumber2[] sequence = new BigNumber2[33];
		sequence[0] = BigNumber2.eugl(seed);
		BigNumber2 product = q.euha(auxiliary);
		while (true)
		{
			for (int i = 0; i < 32; i++)
			{
				sequence[i + 1] = sequence[i].euha(multiplier).eugl(addend).eugp(BigNumber2.eufr.eugy(32));
			}
			BigNumber2 sum = BigNumber2.eufp;
			for (int j = 0; j < 32; j++)
			{
				sum = sum.eugl(sequence[j].eugv(32 * j));
			}
			sequence[0] = sequence[32];
			BigNumber2 factor = BigNumber2.eufq.eugv(1023).eugs(product).eugl(sum.eugv(1023)
				.eugs(product.eugv(1024)));
			if (factor.eugr(0))
			{
				factor = factor.eugl(BigNumber2.eufq);
			}
			while (true)
			{
				BigNumber2 candidate = product.euha(factor);
				if (candidate.eugp() > 1024)
				{
					break;
				}
				BigNumber2 p = candidate.eugl(BigNumber2.eufq);
				if (BigNumber2.eufr.eugn(candidate, p).CompareTo(BigNumber2.eufq) == 0 && BigNumber2.eufr.eugn(q.euha(factor), p).CompareTo(BigNumber2.eufq) != 0)
				{
					result[0] = p;
					result[1] = q;
					return;
				}
				factor = factor.eugl(BigNumber2.eufr);
			}
		}
	}

	/// <summary>
	/// Draws random numbers sized by p.eugp() until one lies strictly between eufq and pMinusOne
	/// and its candidate.eugn(exponent, p) differs from eufq. That eugn result is returned.
	/// </summary>
	private BigNumber2 FindGenerator(BigNumber2 p, BigNumber2 q)
	{
		BigNumber2 pMinusOne = p.euhc(BigNumber2.eufq);
		BigNumber2 exponent = pMinusOne.eugs(q);
		BigNumber2 generator;
		while (true)
		{
			BigNumber2 candidate = new BigNumber2(p.eugp(), random);
			if (candidate.CompareTo(BigNumber2.eufq) > 0)
			{
				if (candidate.CompareTo(pMinusOne) < 0)
				{
					generator = candidate.eugn(exponent, p);
					if (generator.CompareTo(BigNumber2.eufq) != 0)
					{
						break;
					}
				}
			}
		}
		return generator;
	}

	/// <summary>
	/// Generates a key pair using the configured prime length and procedure.
	/// </summary>
	public RsaKeyPair GenerateKeyPair()
	{
		BigNumber2[] primes = new BigNumber2[2];
		BigNumber2 p = null;
		BigNumber2 q = null;
		BigNumber2 generator = null;
		if (procedure == 1)
		{
			int seed = random.bcoz();
			int increment = random.bcoz();
			// Normalizing before the calls means SeedPair stores the values that actually drive
			// generation, since the inner range checks then leave them unchanged.
			while (seed < 0 || seed > 65536)
			{
				seed = random.bcoz() / 32768;
			}
			while (increment < 0 || increment > 65536 || increment % 2 == 0)
			{
				increment = random.bcoz() / 32768 + 1;
			}
			// For 512, primes[0] is p and primes[1] is the prime from the level above it. For
			// 1024, GeneratePrimePair supplies both. Any other length throws ArgumentException on
			// this path.
			switch (primeLength)
			{
			case 512:
				GeneratePrime(seed, increment, primes, 512);
				break;
			case 1024:
				GeneratePrimePair(seed, increment, primes);
				break;
			default:
				throw new ArgumentException("prime len must be 512 or 1024");
			}
			p = primes[0];
			q = primes[1];
			generator = FindGenerator(p, q);
			return new RsaKeyPair(p, q, generator, new SeedPair(seed, increment));
		}
		// Any procedure other than 1, including the default 0, takes this long path. Here an
		// unsupported length throws InvalidOperationException.
		long longSeed = random.bcpa();
		long longIncrement = random.bcpa();
		while (longSeed < 0 || longSeed > 4294967296L)
		{
			longSeed = random.bcoz() * 2;
		}
		while (longIncrement < 0 || longIncrement > 4294967296L || longIncrement % 2L == 0L)
		{
			longIncrement = random.bcoz() * 2 + 1;
		}
		switch (primeLength)
		{
		case 512:
			GeneratePrime(longSeed, longIncrement, primes, 512);
			break;
		case 1024:
			GeneratePrimePair(longSeed, longIncrement, primes);
			break;
		default:
			throw new InvalidOperationException("prime len must be 512 or 1024");
		}
		p = primes[0];
		q = primes[1];
		generator = FindGenerator(p, q);
		return new RsaKeyPair(p, q, generator, new SeedPair(longSeed, longIncrement));
	}
}
