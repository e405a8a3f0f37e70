using System.IO;

/// <summary>
/// Represents methods and properties of Metered licenses.
/// </summary>
internal sealed class SignatureLoader
{
    private bool isLoaded;
    private static readonly object syncRoot = new object();

    public SignatureLoader()
    {
    }

    /// <summary>
    /// Gets a value indicating whether the license was loaded.
    /// </summary>
    public bool IsLoaded()
    {
        return isLoaded;
    }

    private void SetLoaded(bool value)
    {
        isLoaded = value;
    }

    /// <summary>
    /// Load <see cref="Metered" /> from file.
    /// </summary>
    /// <param name="filePath">The path of license file.</param>
    /// <param name="config">License settings.</param>
    public void LoadFromFile(string filePath, LicenseInfoBase config)
    {
        // The lock covers only file loading. Direct calls to LoadFromStream are not serialized.
        lock (syncRoot)
        {
            // FileMode.Open throws if the file is missing. That exception is not caught here.
            using (FileStream licensePath = new FileStream(filePath, System.IO.FileMode.Open))
            {
                LoadFromStream(new ReadOnlyStream(licensePath), config);
            }
        }
    }

    /// <summary>Loads license from stream object.</summary>
    /// <param name="streamLicense">The stream that contains the license.</param>
    /// <param name="config">License settings.</param>
    public void LoadFromStream(ReadOnlyStream streamLicense, LicenseInfoBase config)
    {
        Metered metered = new Metered();
        // Any exception from Consume leaves IsLoaded false.
        try
        {
            SetLoaded(metered.Consume(streamLicense, config));
        }
        catch
        {
            SetLoaded(false);
        }
    }

    /// <summary>
    /// IsLoaded becomes true only after Consume returns. An exception leaves the flag unchanged.
    /// </summary>
    public void Initialize()
    {
        Metered metered = new Metered();
        metered.Consume();
        SetLoaded(true);
    }

    /// <param name="config">License settings.</param>
    public void LoadWithOptions(LicenseInfoBase config)
    {
        Metered metered = new Metered();
        metered.Consume(config);
        SetLoaded(true);
    }
}
