/*
 * Builds key material from a pair of primes and an exponent. CreateKeyPair draws a seed and an odd
 * step, in int form when mode is 1 and in long form otherwise. It calls GeneratePrime for 512-bit
 * keys or GenerateLargePrimes for 1024-bit keys, passes the two primes to ChooseExponent, and
 * keeps the seed and step in the DimensionKey. The int variants work with 16-bit state words and
 * the long variants with 32-bit words; each search returns its final state so the next can go on
 * from it. Configure must run first to set the size, mode and random source.
 */
using System;

internal sealed class KeyGenerator
{
	public KeyGenerator()
	{
	}

	public void Configure(int keySize, int mode, RandomSource3 random)
	{
		this.keySize = keySize;
		this.mode = mode;
		this.random = random;
	}

	/// <summary>
	/// Builds a chain of primes by halving the target size. It starts from the hex constant at the
	/// smallest size, works upward, and leaves the top two primes in result[0] and result[1]. When
	/// bits is below 17, count stays 0 and the method returns without filling result.
	/// </summary>
	private int GeneratePrime(int seed, int step, BigNumber[] result, int bits)
	{
		while (seed < 0 || seed > 65536)
		{
			seed = this.random.cemg() / 32768;
		}
		// The step must be positive and odd, because step % 2 == 0 rejects even steps. For
		// example, a step of 2 is redrawn.
		while (step < 0 || (step > 65536 || step % 2 == 0))
		{
			step = this.random.cemg() / 32768 + 1;
		}
		BigNumber increment = BigNumber.axja(step);
		BigNumber multiplier = BigNumber.axja(19381);
		BigNumber[] state = new BigNumber[1];
		state[0] = BigNumber.axja(seed);
		int[] sizes = new int[]
		{
			bits
		};
		int count = 0;
		// Sizes halve until one falls below 17. Bits 512 gives 512, 256, 128, 64, 32 and 16, so
		// count is 5 and five passes run, from size 32 up to 512.
		for (int i = 0; sizes[i] >= 17; i++)
		{
			int[] grown = new int[sizes.Length + 1];
			Array.Copy(sizes, 0, grown, 0, sizes.Length);
			sizes = new int[grown.Length];
			Array.Copy(grown, 0, sizes, 0, grown.Length);
			sizes[i + 1] = sizes[i] / 2;
			count = i + 1;
		}
		BigNumber[] primes = new BigNumber[count + 1];
		// The smallest slot, primes[count], is set from the table constant rather than searched,
		// and it anchors the chain.
		primes[count] = new BigNumber(StringTable2.Lookup(-2077763895), 16);
		int index = count - 1;
		for (int pass = 0; pass < count; pass++)
		{
			// Each pass needs one state word per 16 bits of the target size: 2 words for size 32,
			// 32 words for size 512.
			int words = sizes[index] / 16;
			bool found = false;
			while (!found)
			{
				BigNumber[] previous = new BigNumber[state.Length];
				Array.Copy(state, 0, previous, 0, state.Length);
				state = new BigNumber[words + 1];
				Array.Copy(previous, 0, state, 0, previous.Length);
				int j = 0;
				while (j < words)
				{
					// Each state word is derived from the one before through the multiplier and
					// increment, so the sequence depends only on the seed and step.
					state[j + 1] = state[j].axjn(multiplier).axiy(increment).axjc(BigNumber.axie.axjl(16));
					j++;
				}
				BigNumber sum = BigNumber.axic;
				int k = 0;
				while (k < words)
				{
					// The words are combined at 16-bit offsets into one value used to build the
					// candidate.
					sum = sum.axiy(state[k].axji(16 * k));
					k++;
				}
				// The last word becomes the new first word, so a retry or the next pass continues
				// the sequence instead of repeating it.
				state[0] = state[words];
				BigNumber candidate = BigNumber.axid.axji(sizes[index] - 1).axjf(primes[index + 1]).axiy(sum.axji(sizes[index] - 1).axjf(primes[index + 1].axji(16 * words)));
				if (candidate.axje(0))
				{
					candidate = candidate.axiy(BigNumber.axid);
				}
				while (true)
				{
					// The trial value is the candidate times the previous prime in the chain. Once
					// its bit length passes the target size, the loop breaks and new state words
					// are drawn for a fresh candidate.
					BigNumber product = candidate.axjn(primes[index + 1]);
					if (product.axjc() > sizes[index])
					{
						break;
					}
					primes[index] = product.axiy(BigNumber.axid);
					// Both checks against primes[index] must pass for the value to be accepted;
					// otherwise the candidate is advanced by BigNumber.axie and the trial repeats.
					if (BigNumber.axie.axja(product, primes[index]).CompareTo(BigNumber.axid) == 0 && BigNumber.axie.axja(candidate, primes[index]).CompareTo(BigNumber.axid) != 0)
					{
						found = true;
						break;
					}
					candidate = candidate.axiy(BigNumber.axie);
				}
			}
			index--;
			if (index < 0)
			{
				result[0] = primes[0];
				result[1] = primes[1];
				// The remaining state word is returned so a caller can start the next search where
				// this one stopped.
				return state[0].axji();
			}
		}
		return state[0].axji();
	}

	/// <summary>
	/// The same search as the int overload, but with 32-bit state words, its own multiplier and a
	/// halving floor of 33.
	/// </summary>
	private long GeneratePrime(long seed, long step, BigNumber[] result, int bits)
	{
		while (seed < 0L || seed > 4294967296L)
		{
			seed = this.random.cemg() * 2;
		}
		while (step < 0L || (step > 4294967296L || step % 2L == 0L))
		{
			step = this.random.cemg() * 2 + 1;
		}
		BigNumber increment = BigNumber.axiy(step);
		BigNumber multiplier = BigNumber.axja(97781173);
		BigNumber[] state = new BigNumber[1];
		state[0] = BigNumber.axiy(seed);
		int[] sizes = new int[]
		{
			bits
		};
		int count = 0;
		// With bits 512 the sizes run 512, 256, 128, 64 and 32, which gives four passes from size
		// 32 upward.
		for (int i = 0; sizes[i] >= 33; i++)
		{
			int[] grown = new int[sizes.Length + 1];
			Array.Copy(sizes, 0, grown, 0, sizes.Length);
			sizes = new int[grown.Length];
			Array.Copy(grown, 0, sizes, 0, grown.Length);
			sizes[i + 1] = sizes[i] / 2;
			count = i + 1;
		}
		BigNumber[] primes = new BigNumber[count + 1];
		primes[count] = new BigNumber(StringTable2.Lookup(-2077763898), 16);
		int index = count - 1;
		for (int pass = 0; pass < count; pass++)
		{
			// One word per 32 bits of size: 1 word for size 32, 16 for size 512.
			int words = sizes[index] / 32;
			bool found = false;
			while (!found)
			{
				BigNumber[] previous = new BigNumber[state.Length];
				Array.Copy(state, 0, previous, 0, state.Length);
				state = new BigNumber[words + 1];
				Array.Copy(previous, 0, state, 0, previous.Length);
				int j = 0;
				while (j < words)
				{
					state[j + 1] = state[j].axjn(multiplier).axiy(increment).axjc(BigNumber.axie.axjl(32));
					j++;
				}
				BigNumber sum = BigNumber.axic;
				int k = 0;
				while (k < words)
				{
					sum = sum.axiy(state[k].axji(32 * k));
					k++;
				}
				state[0] = state[words];
				BigNumber candidate = BigNumber.axid.axji(sizes[index] - 1).axjf(primes[index + 1]).axiy(sum.axji(sizes[index] - 1).axjf(primes[index + 1].axji(32 * words)));
				if (candidate.axje(0))
				{
					candidate = candidate.axiy(BigNumber.axid);
				}
				while (true)
				{
					BigNumber product = candidate.axjn(primes[index + 1]);
					if (product.axjc() > sizes[index])
					{
						break;
					}
					primes[index] = product.axiy(BigNumber.axid);
					if (BigNumber.axie.axja(product, primes[index]).CompareTo(BigNumber.axid) == 0 && BigNumber.axie.axja(candidate, primes[index]).CompareTo(BigNumber.axid) != 0)
					{
						found = true;
						break;
					}
					candidate = candidate.axiy(BigNumber.axie);
				}
			}
			index--;
			if (index < 0)
			{
				result[0] = primes[0];
				result[1] = primes[1];
				return state[0].axjk();
			}
		}
		return state[0].axjk();
	}

	/// <summary>
	/// Finds a 256-bit prime, then a 512-bit prime, and feeds the seed returned by each search into
	/// the next. From these it builds a 1024-bit prime, which goes in result[0], with the 256-bit
	/// prime in result[1].
	/// </summary>
	private void GenerateLargePrimes(int seed, int step, BigNumber[] result)
	{
		while (seed < 0 || seed > 65536)
		{
			seed = this.random.cemg() / 32768;
		}
		while (step < 0 || (step > 65536 || step % 2 == 0))
		{
			step = this.random.cemg() / 32768 + 1;
		}
		BigNumber increment = BigNumber.axja(step);
		BigNumber multiplier = BigNumber.axja(19381);
		BigNumber[] primes = new BigNumber[2];
		seed = this.GeneratePrime(seed, step, primes, 256);
		BigNumber smallPrime = primes[0];
		seed = this.GeneratePrime(seed, step, primes, 512);
		BigNumber largePrime = primes[0];
		// Sixty-four 16-bit words, one per 16 bits of the 1024-bit target, are regenerated for
		// each new candidate.
		BigNumber[] state = new BigNumber[65];
		state[0] = BigNumber.axja(seed);
		BigNumber product = smallPrime.axjn(largePrime);
		while (true)
		{
			for (int i = 0; i < 64; i++)
			{
				state[i + 1] = state[i].axjn(multiplier).axiy(increment).axjc(BigNumber.axie.axjl(16));
			}
			BigNumber sum = BigNumber.axic;
			int j = 0;
			while (j < 64)
			{
				sum = sum.axiy(state[j].axji(16 * j));
				j++;
			}
			state[0] = state[64];
			BigNumber candidate = BigNumber.axid.axji(1023).axjf(product).axiy(sum.axji(1023).axjf(product.axji(1024)));
			if (candidate.axje(0))
			{
				candidate = candidate.axiy(BigNumber.axid);
			}
			while (true)
			{
				// Each trial multiplies the candidate by the product of both earlier primes. Past
				// 1024 bits, fresh words are drawn, and the second acceptance check uses only the
				// 256-bit prime.
				BigNumber value = product.axjn(candidate);
				if (value.axjc() > 1024)
				{
					break;
				}
				BigNumber prime = value.axiy(BigNumber.axid);
				if (BigNumber.axie.axja(value, prime).CompareTo(BigNumber.axid) == 0 && BigNumber.axie.axja(smallPrime.axjn(candidate), prime).CompareTo(BigNumber.axid) != 0)
				{
					result[0] = prime;
					result[1] = smallPrime;
					return;
				}
				candidate = candidate.axiy(BigNumber.axie);
			}
		}
	}

	/// <summary>
	/// The long-seed counterpart, with 32 words of 32 bits.
	/// </summary>
	private void GenerateLargePrimes(long seed, long step, BigNumber[] result)
	{
		while (seed < 0L || seed > 4294967296L)
		{
			seed = this.random.cemg() * 2;
		}
		while (step < 0L || (step > 4294967296L || step % 2L == 0L))
		{
			step = this.random.cemg() * 2 + 1;
		}
		BigNumber increment = BigNumber.axiy(step);
		BigNumber multiplier = BigNumber.axja(97781173);
		BigNumber[] primes = new BigNumber[2];
		seed = this.GeneratePrime(seed, step, primes, 256);
		BigNumber smallPrime = primes[0];
		seed = this.GeneratePrime(seed, step, primes, 512);
		BigNumber largePrime = primes[0];
		BigNumber[] state = new BigNumber[33];
		state[0] = BigNumber.axiy(seed);
		BigNumber product = smallPrime.axjn(largePrime);
		while (true)
		{
			for (int i = 0; i < 32; i++)
			{
				state[i + 1] = state[i].axjn(multiplier).axiy(increment).axjc(BigNumber.axie.axjl(32));
			}
			BigNumber sum = BigNumber.axic;
			int j = 0;
			while (j < 32)
			{
				sum = sum.axiy(state[j].axji(32 * j));
				j++;
			}
			state[0] = state[32];
			BigNumber candidate = BigNumber.axid.axji(1023).axjf(product).axiy(sum.axji(1023).axjf(product.axji(1024)));
			if (candidate.axje(0))
			{
				candidate = candidate.axiy(BigNumber.axid);
			}
			while (true)
			{
				BigNumber value = product.axjn(candidate);
				if (value.axjc() > 1024)
				{
					break;
				}
				BigNumber prime = value.axiy(BigNumber.axid);
				if (BigNumber.axie.axja(value, prime).CompareTo(BigNumber.axid) == 0 && BigNumber.axie.axja(smallPrime.axjn(candidate), prime).CompareTo(BigNumber.axid) != 0)
				{
					result[0] = prime;
					result[1] = smallPrime;
					return;
				}
				candidate = candidate.axiy(BigNumber.axie);
			}
		}
	}

	/// <summary>
	/// Draws random values with the modulus's bit length until one lies strictly between
	/// BigNumber.axid and limit, and the value derived from it with power and modulus is not
	/// BigNumber.axid. That derived value is returned, not the drawn one.
	/// </summary>
	private BigNumber ChooseExponent(BigNumber modulus, BigNumber factor)
	{
		BigNumber limit = modulus.axjp(BigNumber.axid);
		BigNumber power = limit.axjf(factor);
		BigNumber candidate;
		BigNumber result;
		do
		{
			candidate = new BigNumber(modulus.axjc(), this.random);
		}
		while (candidate.CompareTo(BigNumber.axid) <= 0 || candidate.CompareTo(limit) >= 0 || (result = candidate.axja(power, modulus)).CompareTo(BigNumber.axid) == 0);
		return result;
	}

	public KeyPair CreateKeyPair()
	{
		BigNumber[] primes = new BigNumber[2];
		BigNumber first;
		BigNumber second;
		BigNumber exponent;
		if (this.mode == 1)
		{
			int seed = this.random.cemg();
			int step = this.random.cemg();
			// Out-of-range draws are replaced by draws divided by 32768, and the step is redrawn
			// until it is odd and within range.
			while (seed < 0 || seed > 65536)
			{
				seed = this.random.cemg() / 32768;
			}
			while (step < 0 || (step > 65536 || step % 2 == 0))
			{
				step = this.random.cemg() / 32768 + 1;
			}
			// Only sizes 512 and 1024 are supported and any other size throws. For 512 the
			// returned seed goes unused because no further search follows.
			switch (this.keySize)
			{
			case 512:
				this.GeneratePrime(seed, step, primes, 512);
				break;
			case 1024:
				this.GenerateLargePrimes(seed, step, primes);
				break;
			default:
				throw new ArgumentException(StringTable2.Lookup(-2077763849));
			}
			first = primes[0];
			second = primes[1];
			exponent = this.ChooseExponent(first, second);
			// The seed and step are kept with the key. Once they are in range, the prime searches
			// draw nothing more from the random source, so these two values alone fix the primes.
			return new KeyPair(first, second, exponent, new DimensionKey(seed, step));
		}
		// Any mode other than 1 takes this long path, which throws InvalidOperationException
		// rather than ArgumentException for an unsupported size.
		long longSeed = this.random.cemh();
		long longStep = this.random.cemh();
		while (longSeed < 0L || longSeed > 4294967296L)
		{
			longSeed = this.random.cemg() * 2;
		}
		while (longStep < 0L || (longStep > 4294967296L || longStep % 2L == 0L))
		{
			longStep = this.random.cemg() * 2 + 1;
		}
		switch (this.keySize)
		{
		case 512:
			this.GeneratePrime(longSeed, longStep, primes, 512);
			break;
		case 1024:
			this.GenerateLargePrimes(longSeed, longStep, primes);
			break;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2077763849));
		}
		first = primes[0];
		second = primes[1];
		exponent = this.ChooseExponent(first, second);
		return new KeyPair(first, second, exponent, new DimensionKey(longSeed, longStep));
	}

	private int keySize;

	private int mode;

	private RandomSource3 random;
}
