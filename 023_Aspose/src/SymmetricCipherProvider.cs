/*
 * Creates encrypting or decrypting transforms from a stored mode, padding, key and IV. It first
 * tries a SymmetricAlgorithm type found by reflection, which is created once per instance and then
 * reused. When no such type can be loaded, it builds a CipherEngine wrapped in a buffered cipher
 * instead. The setters raise settingsChanged, which makes the next transform call copy all
 * settings into the cached algorithm.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;

internal sealed class SymmetricCipherProvider : IDisposable
{
	private CipherModeValue mode;
	private PaddingValue padding;
	private byte[] key;
	private byte[] iv;
	/// <summary>
	/// Shared by all instances: it is null until the first lookup, then holds either the type found
	/// or UnavailableAlgorithmMarker when the lookup failed.
	/// </summary>
	private static volatile Type algorithmType;
	private bool algorithmUnavailable;
	private bool settingsChanged;
	private SymmetricAlgorithm algorithm;
	public SymmetricCipherProvider()
	{
		SetMode(CipherModeValue.Cbc);
	}
	public void Dispose()
	{
		IDisposable disposable = algorithm;
		if (disposable != null)
		{
			disposable.Dispose();
		}
	}
	public CipherModeValue GetMode()
	{
		return mode;
	}
	public void SetMode(CipherModeValue value)
	{
		// Setting the current mode again changes nothing, so no reconfiguration follows; SetKey
		// and SetIV always set the flag, even for the same array.
		if (mode == value)
		{
			return;
		}
		mode = value;
		settingsChanged = true;
	}
	public PaddingValue GetPadding()
	{
		return padding;
	}
	public void SetPadding(PaddingValue value)
	{
		if (padding == value)
		{
			return;
		}
		padding = value;
		settingsChanged = true;
	}
	public byte[] GetKey()
	{
		return key;
	}
	public void SetKey(byte[] value)
	{
		key = value;
		settingsChanged = true;
	}
	public byte[] GetIV()
	{
		return iv;
	}
	public void SetIV(byte[] value)
	{
		iv = value;
		settingsChanged = true;
	}
	private static SymmetricAlgorithm CreatePlatformAlgorithm()
	{
		if (algorithmType != null)
		{
			if (algorithmType == typeof(UnavailableAlgorithmMarker))
			{
				return null;
			}
			return Activator.CreateInstance(algorithmType) as SymmetricAlgorithm;
		}
		// The marker is stored once the lookup has failed, so a failed lookup is not repeated by
		// later calls.
		Assembly assembly = null;
		try
		{
			assembly = Assembly.Load(ResourceCache.Lookup(596696552));
		}
		catch
		{
		}
		if (assembly == null)
		{
			algorithmType = typeof(UnavailableAlgorithmMarker);
			return null;
		}
		try
		{
			// The preferred type is tried first and the alternative second; any exception from
			// getting or creating one just moves on to the next choice.
			Type preferred = assembly.GetType(ResourceCache.Lookup(596696325));
			if (preferred != null)
			{
				SymmetricAlgorithm created = Activator.CreateInstance(preferred) as SymmetricAlgorithm;
				algorithmType = preferred;
				return created;
			}
		}
		catch
		{
		}
		try
		{
			Type alternative = assembly.GetType(ResourceCache.Lookup(596696409));
			if (alternative != null)
			{
				SymmetricAlgorithm created = Activator.CreateInstance(alternative) as SymmetricAlgorithm;
				algorithmType = alternative;
				return created;
			}
		}
		catch
		{
		}
		algorithmType = typeof(UnavailableAlgorithmMarker);
		return null;
	}
	private static CipherMode ToCipherMode(CipherModeValue value)
	{
		if (value == CipherModeValue.Cbc)
		{
			return CipherMode.CBC;
		}
		throw new InvalidOperationException(ResourceCache.Lookup(596696235));
	}
	private static PaddingMode ToPaddingMode(PaddingValue value)
	{
		switch (value)
		{
		case PaddingValue.None:
			return PaddingMode.None;
		case PaddingValue.Pkcs7:
			return PaddingMode.PKCS7;
		default:
			throw new InvalidOperationException(ResourceCache.Lookup(596696310));
		}
	}
	public TableTransform CreateEncryptor()
	{
		return CreateTransform(true);
	}
	public TableTransform CreateDecryptor()
	{
		return CreateTransform(false);
	}
	private TableTransform CreateTransform(bool encrypt)
	{
		bool reconfigure;
		if (!algorithmUnavailable)
		{
			// This is taken before creation, so a freshly created algorithm always receives the
			// settings even if none changed.
			reconfigure = settingsChanged || algorithm == null;
			if (algorithm == null)
			{
				algorithm = CreatePlatformAlgorithm();
				if (algorithm == null)
				{
					// Once this is set, every later call on this instance goes straight to the
					// fallback engine.
					algorithmUnavailable = true;
				}
			}
			if (algorithm != null)
			{
				if (reconfigure)
				{
					algorithm.Key = GetKey();
					algorithm.IV = GetIV();
					algorithm.Mode = ToCipherMode(GetMode());
					algorithm.Padding = ToPaddingMode(GetPadding());
				}
				// Each call returns a new transform over the same cached algorithm.
				return new CryptoTransformWrapper(encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor());
			}
		}
		CipherEngine engine = new CipherEngine(new EngineParameters());
		BufferedCipher cipher;
		// The fallback uses PaddedBufferedCipher with Pkcs7Padding for Pkcs7 and the plain
		// BufferedCipher for None; any other padding value throws in CreatePadding.
		if (GetPadding() != PaddingValue.None)
		{
			cipher = new PaddedBufferedCipher(engine, CreatePadding(GetPadding()));
		}
		else
		{
			cipher = new BufferedCipher(engine);
		}
		ParametersWithIV parameters = new ParametersWithIV(new KeyParameter(GetKey()), GetIV());
		cipher.vKiFd(encrypt, parameters);
		return new TransformWrapper(cipher);
	}
	private static CipherPadding CreatePadding(PaddingValue value)
	{
		switch (value)
		{
		case PaddingValue.None:
			return null;
		case PaddingValue.Pkcs7:
			return new Pkcs7Padding();
		default:
			throw new InvalidOperationException(ResourceCache.Lookup(596696310));
		}
	}
	private sealed class UnavailableAlgorithmMarker
	{
		public UnavailableAlgorithmMarker()
		{
		}
	}
}
