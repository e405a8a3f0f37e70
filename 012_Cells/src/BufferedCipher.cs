/*
 * Wraps a cipher transform that is built lazily, under a lock, on the first Process call. Unless
 * skipFallback is set, it first tries the transform from CreateFallbackCipher and marks it
 * Faulted. Any exception from that transform makes Process dispose it, install the transform from
 * CreateCipher and retry the same call once. Exceptions from the CreateCipher transform are not
 * caught. Both block sizes come from the bit length that the first parameter reports.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;

internal sealed class BufferedCipher : bad, IDisposable
{
	/// <summary>
	/// The pair is always replaced as a whole object, so a caller that read holder keeps a matching
	/// transform and flag. Faulted true marks a transform that Process may swap out after an
	/// exception.
	/// </summary>
	private sealed class TransformHolder
	{
		public bool Faulted;

		public bad Transform;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ConnectorEnds parameters;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool forEncryption;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool skipFallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int inputBlockSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int outputBlockSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TransformHolder holder;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool initialized;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly object syncRoot = new object();

	public bool Encrypting()
	{
		return forEncryption;
	}

	public int InputBlockSize => inputBlockSize;

	public int OutputBlockSize => outputBlockSize;

	public BufferedCipher(bool forEncryption, ConnectorEnds parameters, bool skipFallback = false)
	{
		this.forEncryption = forEncryption;
		this.parameters = parameters;
		this.skipFallback = skipFallback;
		int bitLength = parameters.GetFirst().bhwr();
		inputBlockSize = GetInputBlockSize(bitLength, forEncryption);
		outputBlockSize = GetOutputBlockSize(bitLength, forEncryption);
	}

	/// <summary>
	/// For 1024 bits, encryption reads (1024 - 1) / 8 = 127 bytes per block and decryption reads
	/// (1024 + 7) / 8 = 128. GetOutputBlockSize returns the mirrored values.
	/// </summary>
	private static int GetInputBlockSize(int bitLength, bool forEncryption)
	{
		if (!forEncryption)
		{
			return (bitLength + 7) / 8;
		}
		return (bitLength - 1) / 8;
	}

	private static int GetOutputBlockSize(int bitLength, bool forEncryption)
	{
		if (forEncryption)
		{
			return (bitLength + 7) / 8;
		}
		return (bitLength - 1) / 8;
	}

	public int Process(byte[] input, int inputOffset, int length, byte[] output, int outputOffset, RandomNumberGenerator random)
	{
		EnsureInitialized();
		TransformHolder current = holder;
		try
		{
			return current.Transform.Process(input, inputOffset, length, output, outputOffset, random);
		}
		catch when (current.Faulted)
		{
			RecoverFromFault();
			current = holder;
			return current.Transform.Process(input, inputOffset, length, output, outputOffset, random);
		}
	}

	private void RecoverFromFault()
	{
		object obj = syncRoot;
		Monitor.Enter(obj);
		try
		{
			// The flag is checked again under the lock, so when several threads fail on the same
			// fallback only the first replaces it. The others return and retry on the new holder.
			TransformHolder current = holder;
			if (!current.Faulted)
			{
				return;
			}
			// Errors from disposing the old transform are swallowed so that the replacement still
			// happens.
			try
			{
				if (current.Transform is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			catch
			{
			}
			bad cipher = CreateCipher(forEncryption, parameters);
			if (cipher == null)
			{
				throw new InvalidOperationException();
			}
			holder = new TransformHolder
			{
				Faulted = false,
				Transform = cipher
			};
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private void EnsureInitialized()
	{
		// This fast path takes no lock. The check is repeated inside the lock so that only one
		// thread builds the transform.
		if (initialized)
		{
			return;
		}
		object obj = syncRoot;
		Monitor.Enter(obj);
		try
		{
			if (initialized)
			{
				return;
			}
			// When the fallback factory returns null, this falls through to the CreateCipher
			// transform.
			if (!skipFallback)
			{
				bad fallback = CreateFallbackCipher(forEncryption, parameters);
				if (fallback != null)
				{
					holder = new TransformHolder
					{
						Faulted = true,
						Transform = fallback
					};
					initialized = true;
					return;
				}
			}
			bad cipher = CreateCipher(forEncryption, parameters);
			if (cipher == null)
			{
				throw new InvalidOperationException();
			}
			holder = new TransformHolder
			{
				Faulted = false,
				Transform = cipher
			};
			initialized = true;
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	protected bad CreateCipher(bool forEncryption, ConnectorEnds parameters)
	{
		return new hab(forEncryption, parameters);
	}

	protected bad CreateFallbackCipher(bool forEncryption, ConnectorEnds parameters)
	{
		return gnq.bgob(forEncryption, parameters);
	}

	public void Dispose()
	{
		// Holder is cleared only when its transform is disposable, and initialized stays true.
		if (holder?.Transform is IDisposable disposable)
		{
			disposable.Dispose();
			holder = null;
		}
	}
}
