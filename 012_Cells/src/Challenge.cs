/*
 * Configures and runs an iterated-hash password key derivation. The fluent setters check salt size
 * (at least 8) and iteration count (at least 100, and no more than a positive maximum), and they
 * also take a parameter set or a random source. Generate uses a supplied parameter set as is;
 * otherwise it draws a fresh salt and builds a set from the two algorithms and the count.
 * DeriveKey then hashes the password and salt together and rehashes the digest.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.ExceptionServices;
internal sealed class Challenge
{
	private Algorithm primaryAlgorithm;
	private Algorithm secondaryAlgorithm;
	private Converter converter;
	private RandomSource3 random;
	private IResourceHost parameterSet;
	private int iterationCount;
	private int saltSize = 20;
	private int maxIterationCount;
	public Challenge(Converter converter, int maxIterationCount)
	{
		this.converter = converter;
		this.maxIterationCount = maxIterationCount;
	}
	private Challenge(Algorithm primaryAlgorithm, int iterationCount, Algorithm secondaryAlgorithm, Converter converter)
	{
		this.iterationCount = iterationCount;
		this.secondaryAlgorithm = secondaryAlgorithm;
		this.primaryAlgorithm = primaryAlgorithm;
		this.converter = converter;
	}
	public Challenge SetSaltSize(int saltSize)
	{
		if (saltSize < 8)
		{
			throw new ArgumentException(StringPool.Lookup(-188294193));
		}
		this.saltSize = saltSize;
		return this;
	}
	public Challenge SetIterationCount(int iterationCount)
	{
		if (iterationCount < 100)
		{
			throw new ArgumentException(StringPool.Lookup(-188294224));
		}
		this.ValidateIterationCount(iterationCount);
		this.iterationCount = iterationCount;
		return this;
	}
	public Challenge SetParameterSet(IResourceHost parameterSet)
	{
		// A supplied parameter set's count is checked only against the maximum, not against the
		// minimum of 100.
		this.ValidateIterationCount(parameterSet.GetPolicyId().abwz());
		this.parameterSet = parameterSet;
		return this;
	}
	public Challenge SetRandom(RandomSource3 random)
	{
		this.random = random;
		return this;
	}
	public ResourceProviderBase Generate(char[] password)
	{
		if (this.parameterSet != null)
		{
			return this.DeriveKey(this.parameterSet, password);
		}
		byte[] salt = new byte[this.saltSize];
		if (this.random == null)
		{
			// The random source is created on first use and kept for later calls.
			this.random = new RandomSource3();
		}
		this.random.NextBytes(salt);
		return this.DeriveKey(new IResourceHost(salt, this.primaryAlgorithm, this.iterationCount, this.secondaryAlgorithm), password);
	}
	private void ValidateIterationCount(int count)
	{
		// A maximum of zero or less disables the upper bound.
		if (this.maxIterationCount <= 0)
		{
			return;
		}
		if (count > this.maxIterationCount)
		{
			throw new ArgumentException(StringPool.Lookup(-188294555) + count.ToString() + StringPool.Lookup(-187773958) + this.maxIterationCount.ToString() + StringPool.Lookup(-187749573));
		}
	}
	private ResourceProviderBase DeriveKey(IResourceHost parameters, char[] password)
	{
		byte[] passwordBytes = Base64Codec.aeer(password);
		byte[] salt = parameters.GetAlgorithmId().bjvb();
		byte[] buffer = new byte[passwordBytes.Length + salt.Length];
		Array.Copy(passwordBytes, 0, buffer, 0, passwordBytes.Length);
		Array.Copy(salt, 0, buffer, passwordBytes.Length, salt.Length);
		BlockCipher digest = this.converter.ConvertToBug(parameters.GetDigest());
		int count = parameters.GetPolicyId().abwz();
		digest.WriteBytes(buffer, 0, buffer.Length);
		// The buffer is replaced by one sized to the digest, so later rounds hash only the
		// previous digest.
		buffer = new byte[digest.Length()];
		digest.CopyTo(buffer, 0);
		// Runs count - 1 more rounds. For example, 1000 iterations give one hash of password and
		// salt plus 999 rehashes; a count of 1 or less keeps only the first hash.
		while ((count = count - 1) > 0)
		{
			digest.WriteBytes(buffer, 0, buffer.Length);
			digest.CopyTo(buffer, 0);
		}
		return new BinaryResourceProvider(buffer, parameters);
	}
}
