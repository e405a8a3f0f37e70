/*
 * Collects mode, padding, key and IV, then builds encrypt or decrypt transforms from them.
 * CreateTransform first tries a platform SymmetricAlgorithm that is found by reflection and reused
 * by this instance. If none can be made, the instance switches for good to a managed CBC cipher
 * with optional padding. The reflected type, or a marker for failure, is cached in a static field
 * that all instances share, so later calls skip the assembly lookup.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

internal sealed class EncryptionSettings : IDisposable
{
	private sealed class DefaultCipherMarker
	{
		public DefaultCipherMarker()
		{
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CipherMode2 mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PaddingKind padding;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] iv;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static volatile Type algorithmType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool useFallback;

	/// <summary>
	/// Set whenever a setter changes a value, and nothing here clears it. Once any setter has run,
	/// each later transform therefore reapplies key, IV, mode and padding.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isDirty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SymmetricAlgorithm algorithm;

	public EncryptionSettings()
	{
		this.SetEncryptionMode(CipherMode2.Cbc);
	}

	public void Dispose()
	{
		SymmetricAlgorithm symmetricAlgorithm = this.algorithm;
		if (symmetricAlgorithm != null)
		{
			symmetricAlgorithm.Dispose();
		}
	}

	public CipherMode2 GetEncryptionMode()
	{
		return this.mode;
	}

	public void SetEncryptionMode(CipherMode2 value)
	{
		if (this.mode != value)
		{
			this.mode = value;
			this.isDirty = true;
		}
	}

	public PaddingKind GetPaddingMode()
	{
		return this.padding;
	}

	public void SetPaddingMode(PaddingKind value)
	{
		if (this.padding != value)
		{
			this.padding = value;
			this.isDirty = true;
		}
	}

	public byte[] GetKey()
	{
		return this.key;
	}

	public void SetKey(byte[] value)
	{
		this.key = value;
		this.isDirty = true;
	}

	public byte[] GetIV()
	{
		return this.iv;
	}

	public void SetIV(byte[] value)
	{
		this.iv = value;
		this.isDirty = true;
	}

	private static SymmetricAlgorithm CreatePlatformAlgorithm()
	{
		if (algorithmType != null)
		{
			if (algorithmType == typeof(DefaultCipherMarker))
			{
				return null;
			}
			// Construction errors are not caught on this cached path. An instance that is not a
			// SymmetricAlgorithm yields null, which sends the caller to the fallback.
			return Activator.CreateInstance(algorithmType) as SymmetricAlgorithm;
		}
		// The marker is stored once the lookup has failed, so a failed lookup is cached and not
		// retried.
		Assembly assembly = null;
		try
		{
			assembly = Assembly.Load(StringTable.GetString(1247082222));
		}
		catch
		{
		}
		if (assembly == null)
		{
			algorithmType = typeof(DefaultCipherMarker);
			return null;
		}
		try
		{
			// The two type names are tried in order. The type is cached even when the created
			// object is not a SymmetricAlgorithm, and in that case null is returned.
			Type type = assembly.GetType(StringTable.GetString(1247082129));
			if (type != null)
			{
				SymmetricAlgorithm created = Activator.CreateInstance(type) as SymmetricAlgorithm;
				algorithmType = type;
				return created;
			}
		}
		catch
		{
		}
		try
		{
			Type type2 = assembly.GetType(StringTable.GetString(1247082077));
			if (type2 != null)
			{
				SymmetricAlgorithm created2 = Activator.CreateInstance(type2) as SymmetricAlgorithm;
				algorithmType = type2;
				return created2;
			}
		}
		catch
		{
		}
		algorithmType = typeof(DefaultCipherMarker);
		return null;
	}

	private static CipherMode ToCipherMode(CipherMode2 value)
	{
		if (value == CipherMode2.Cbc)
		{
			return CipherMode.CBC;
		}
		throw new InvalidOperationException(StringTable.GetString(1247082031));
	}

	private static PaddingMode ToPaddingMode(PaddingKind value)
	{
		switch (value)
		{
		case PaddingKind.None:
			return PaddingMode.None;
		case PaddingKind.Pkcs7:
			return PaddingMode.PKCS7;
		default:
			throw new InvalidOperationException(StringTable.GetString(1247081996));
		}
	}

	public CryptoTransform CreateEncryptor()
	{
		return this.CreateTransform(true);
	}

	public CryptoTransform CreateDecryptor()
	{
		return this.CreateTransform(false);
	}

	private CryptoTransform CreateTransform(bool encrypt)
	{
		if (!this.useFallback)
		{
			// Evaluated before the algorithm is created, so a freshly created algorithm is always
			// configured even if no setter has run.
			bool needsSetup = this.isDirty || this.algorithm == null;
			if (this.algorithm == null)
			{
				this.algorithm = CreatePlatformAlgorithm();
				if (this.algorithm == null)
				{
					// Never reset, so this instance uses the managed cipher for every later
					// transform.
					this.useFallback = true;
				}
			}
			if (this.algorithm != null)
			{
				if (needsSetup)
				{
					SymmetricAlgorithm symmetricAlgorithm = this.algorithm;
					symmetricAlgorithm.Key = this.GetKey();
					symmetricAlgorithm.IV = this.GetIV();
					// Only CBC maps to a platform mode. Any other value throws here, after Key and
					// IV have already been assigned.
					symmetricAlgorithm.Mode = ToCipherMode(this.GetEncryptionMode());
					symmetricAlgorithm.Padding = ToPaddingMode(this.GetPaddingMode());
				}
				return new CryptoTransformAdapter(encrypt ? this.algorithm.CreateEncryptor() : this.algorithm.CreateDecryptor());
			}
		}
		// The fallback cipher is built on each call and always uses CBC; the configured mode is
		// not consulted.
		CbcModeCipher cipher = new CbcModeCipher(new BlockCipherEngine());
		BufferedTransform transform;
		// A padding kind other than None or Pkcs7 makes CreatePadding throw before the cipher is
		// initialised.
		if (this.GetPaddingMode() != PaddingKind.None)
		{
			transform = new PaddedBufferedTransform(cipher, CreatePadding(this.GetPaddingMode()));
		}
		else
		{
			transform = new BufferedTransform(cipher);
		}
		ParametersWithIv parameters = new ParametersWithIv(new KeyParameter(this.GetKey()), this.GetIV());
		transform.SetEntry(encrypt, parameters);
		return new BufferedTransformAdapter(transform);
	}

	private static IPaddingScheme CreatePadding(PaddingKind value)
	{
		switch (value)
		{
		case PaddingKind.None:
			return null;
		case PaddingKind.Pkcs7:
			return new Pkcs7Padding();
		default:
			throw new InvalidOperationException(StringTable.GetString(1247081996));
		}
	}
}
