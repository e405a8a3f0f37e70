/*
 * Holds cipher mode, padding, key and IV, and turns them into encrypt or decrypt transforms.
 * CreateTransform first tries a SymmetricAlgorithm created by reflection from an assembly and type
 * named in resource strings, and the type is cached in a static field. It copies the settings onto
 * that instance when settingsChanged is set or the instance was just created. If no algorithm can
 * be made, this instance falls back permanently to a CfbModeTransform over CipherEngine2, wrapped
 * with padding when needed. The setters only record values; validation happens when a transform is
 * built.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed class SymmetricCrypto : IDisposable
{
    private CipherModeValue cipherMode;
    /// <summary>
    /// Defaults to value 0, which ToPaddingMode and CreatePadding both reject, so padding must be
    /// set to 1 or 2 before a transform is created.
    /// </summary>
    private PaddingKind paddingMode;
    private byte[] key;
    private byte[] iv;
    /// <summary>
    /// Shared by all instances. Null means the lookup has not run, SentinelMarker means it failed,
    /// and any other type is instantiated directly.
    /// </summary>
    private static volatile Type algorithmType = null;
    /// <summary>
    /// Once set, this instance skips the reflection path on every later call.
    /// </summary>
    private bool managedUnavailable;
    private bool settingsChanged;
    private SymmetricAlgorithm algorithm;

    public SymmetricCrypto()
    {
        // Mode 1 is the only value ToCipherMode accepts.
        this.SetCipherMode((CipherModeValue)1);
    }

    public void Dispose()
    {
        // Only the reflected algorithm is disposed. Transforms already handed out are left alone.
        this.algorithm?.Dispose();
    }

    public CipherModeValue GetCipherMode()
    {
        return cipherMode;
    }

    public void SetCipherMode(CipherModeValue mode)
    {
        // Setting the same value leaves settingsChanged untouched. SetKey and SetIV always mark a
        // change, even for the same array.
        if (cipherMode == mode)
        {
            return;
        }

        cipherMode = mode;
        this.settingsChanged = true;
    }

    public PaddingKind GetPaddingMode()
    {
        return paddingMode;
    }

    public void SetPaddingMode(PaddingKind padding)
    {
        if (paddingMode == padding)
        {
            return;
        }

        paddingMode = padding;
        this.settingsChanged = true;
    }

    public byte[] GetKey()
    {
        return this.key;
    }

    public void SetKey(byte[] value)
    {
        this.key = value;
        this.settingsChanged = true;
    }

    public byte[] GetIV()
    {
        return this.iv;
    }

    public void SetIV(byte[] value)
    {
        this.iv = value;
        this.settingsChanged = true;
    }

    /// <summary>
    /// Synchronized on a static method locks the type, so only one thread runs the lookup at a
    /// time. Each cached call still creates a fresh instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    private static SymmetricAlgorithm CreateManagedAlgorithm()
    {
        if (algorithmType != null)
        {
            if (algorithmType == typeof(SentinelMarker))
            {
                return null;
            }

            return Activator.CreateInstance(algorithmType) as SymmetricAlgorithm;
        }

        // The sentinel is stored before loading, so a failed load or lookup is not retried by
        // later calls.
        algorithmType = typeof(SentinelMarker);
        Assembly assembly = null;
        try
        {
            // Load failures are swallowed, and a null assembly leaves the sentinel in place.
            assembly = Assembly.Load(ResourceStrings.GetString(-1405738792));
        }
        catch
        {
        }

        if (assembly == null)
        {
            return null;
        }

        try
        {
            // The first type name is tried, then the second. A type is cached only after its
            // instance is created, so if CreateInstance throws, the next name is tried.
            Type aesType = assembly.GetType(ResourceStrings.GetString(-1405738955));
            if (aesType != null)
            {
                SymmetricAlgorithm aes = Activator.CreateInstance(aesType) as SymmetricAlgorithm;
                algorithmType = aesType;
                return aes;
            }
        }
        catch
        {
        }

        try
        {
            Type rijndaelType = assembly.GetType(ResourceStrings.GetString(-1405738903));
            if (rijndaelType != null)
            {
                SymmetricAlgorithm rijndael = Activator.CreateInstance(rijndaelType) as SymmetricAlgorithm;
                algorithmType = rijndaelType;
                return rijndael;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Only value 1 maps, to CBC. Anything else throws.
    /// </summary>
    private static CipherMode ToCipherMode(CipherModeValue mode)
    {
        if (mode == (CipherModeValue)1)
        {
            return CipherMode.CBC;
        }

        throw new InvalidOperationException(ResourceStrings.GetString(-1405738597));
    }

    private static PaddingMode ToPaddingMode(PaddingKind padding)
    {
        switch (padding)
        {
            case (PaddingKind)1:
                return PaddingMode.None;
            case (PaddingKind)2:
                return PaddingMode.PKCS7;
            default:
                throw new InvalidOperationException(ResourceStrings.GetString(-1405738554));
        }
    }

    public CryptoTransformBase CreateEncryptor()
    {
        return this.CreateTransform(true);
    }

    public CryptoTransformBase CreateDecryptor()
    {
        return this.CreateTransform(false);
    }

    /// <summary>
    /// Takes the reflected path when it is available and falls through to the built-in engine when
    /// it is not.
    /// </summary>
    private CryptoTransformBase CreateTransform(bool encrypt)
    {
        bool changed;
        if (!this.managedUnavailable)
        {
            // Evaluated before any new algorithm is created, so a freshly created instance always
            // receives the settings.
            changed = this.settingsChanged || (this.algorithm == null);
            if (this.algorithm == null)
            {
                this.algorithm = CreateManagedAlgorithm();
                if (this.algorithm == null)
                {
                    this.managedUnavailable = true;
                }
            }

            if (this.algorithm != null)
            {
                if (changed)
                {
                    // SymmetricAlgorithm validates Key and IV lengths in these setters, so a
                    // wrongly sized key or IV throws here.
                    this.algorithm.Key = GetKey();
                    this.algorithm.IV = this.GetIV();
                    this.algorithm.Mode = ToCipherMode(this.GetCipherMode());
                    this.algorithm.Padding = ToPaddingMode(GetPaddingMode());
                }

                return new CryptoTransformWrapper(encrypt ? this.algorithm.CreateEncryptor() : this.algorithm.CreateDecryptor());
            }
        }

        // The fallback builds a new engine on every call. Padding 1 uses a plain
        // BufferedTransform. Any other value wraps the engine in CfbTransform with the result of
        // CreatePadding, which throws for unknown values.
        CfbModeTransform engine = new CfbModeTransform(new CipherEngine2());
        BufferedTransform transform;
        if (GetPaddingMode() != (PaddingKind)1)
        {
            transform = new CfbTransform(engine, CreatePadding(GetPaddingMode()));
        }
        else
        {
            transform = new BufferedTransform(engine);
        }

        // The key is wrapped in a KeyParameter and paired with the IV. vKiFd receives the
        // direction flag together with these parameters.
        ByteSegmentSource parameters = new ByteSegmentSource(new KeyParameter(GetKey()), this.GetIV());
        transform.vKiFd(encrypt, parameters);
        return new TransformWrapper(transform);
    }

    /// <summary>
    /// Mirrors ToPaddingMode for the fallback path. Value 1 needs no padding object.
    /// </summary>
    private static IByteReader CreatePadding(PaddingKind padding)
    {
        switch (padding)
        {
            case (PaddingKind)1:
                return null;
            case (PaddingKind)2:
                return new Pkcs7Padding();
            default:
                throw new InvalidOperationException(ResourceStrings.GetString(-1405738554));
        }
    }

    /// <summary>
    /// Never instantiated. Its type serves only as the failed-lookup value stored in algorithmType.
    /// </summary>
    private sealed class SentinelMarker
    {
    }
}
