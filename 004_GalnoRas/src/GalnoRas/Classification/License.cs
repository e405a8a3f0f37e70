using GalnoRas.Classification.Internal.Services;
using System.IO;
using System.Reflection;

namespace GalnoRas.Classification;

/// <summary>
/// Represents API for setting license
/// </summary>
public class License
{
    /// <summary>
    /// Initializes a new instance of the <see cref="License"/> class.
    /// </summary>
    public License()
    {
        // The constructor checks the license without throwing.
        CheckLicense(false);
    }

    /// <summary>
    /// Sets the component license.
    /// </summary>
    /// <param name="licenseName">The name of the license file.</param>
    public void SetLicense(string licenseName)
    {
        // GetCallingAssembly reports the assembly that called SetLicense. Moving this call into a
        // helper method would change which assembly is passed.
        Service.SetLicense(Assembly.GetCallingAssembly(), licenseName);
    }

    /// <summary>
    /// Sets the component license.
    /// </summary>
    /// <param name="stream">The license stream.</param>
    public void SetLicense(Stream stream)
    {
        Service.SetLicense(stream);
    }

    /// <summary>
    /// Check license, optionally throw exceptions
    /// </summary>
    private void CheckLicense(bool throwException)
    {
        Service.CheckLicense(throwException);
    }
}
