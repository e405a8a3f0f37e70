/*
 * Loads a license and passes it as a stream to a routine reached through ResourceLoader5 and
 * Invoker. The path overload looks for a license in three places and then calls the stream
 * overload.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer
{
    /// <summary>
    /// The License class for GalnoRas.Viewer.
    /// </summary>
    [ComVisible(false)]
    public class License
    {
        /// <summary>
        /// Set license.
        /// </summary>
        /// <param name="licenseStream">Stream of the license file.</param>
        public void SetLicense(Stream licenseStream)
        {
            // The stream overload calls a fixed key string with this instance and the stream as
            // arguments.
            Invoker invoker = ResourceLoader5.GetInvoker();
            invoker.Invoke(ResourceLoader5.GetMethodStream(), "$^dQXR@'JR", new object[] { this, licenseStream });
        }

        /// <summary>
        /// Set license.
        /// </summary>
        /// <param name="licensePath">Path to the license file.</param>
        public void SetLicense(string licensePath)
        {
            if (string.IsNullOrEmpty(licensePath))
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), nameof(licensePath));

            var fileName = Path.GetFileName(licensePath);
            // For example, an assembly named App and the path C:\lic\My.lic give the resource name
            // App.My.lic, because the folder part of the path is dropped.
            var resourcesName = Assembly.GetCallingAssembly().GetName().Name + "." + fileName;
            var isSet = false;
            // GetManifestResourceStream returns null when no resource has that name, and then the
            // later fallbacks run.
            using (var stream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourcesName))
            {
                if (stream != null)
                {
                    isSet = true;

                    using (var reader = new StreamReader(stream))
                    {
                        var text = reader.ReadToEnd();
                        this.SetLicense(reader.BaseStream);
                    }
                }
            }
            // Order: embedded resource first, then a web address from GALNORAS_LIC_PATH, then the
            // file at licensePath.
            if (!isSet)
            {
                string licPathEnvVariable = Environment.GetEnvironmentVariable("GALNORAS_LIC_PATH");
                // The variable is only checked when no file exists at licensePath, so an existing
                // file takes priority.
                if (!string.IsNullOrEmpty(licPathEnvVariable) && !File.Exists(licensePath))
                {
                    // Any value other than an http or https address falls through to opening
                    // licensePath.
                    if (licPathEnvVariable.StartsWith("http://") || licPathEnvVariable.StartsWith("https://"))
                    {
                        using (Stream appStream = LicenseLoader2.LoadResourceStream(licPathEnvVariable))
                        {
                            SetLicense(appStream);
                        }
                        return;
                    }
                }
                // File.OpenRead throws if the file is missing.
                using (var stream = File.OpenRead(licensePath))
                    SetLicense(stream);
            }
        }
    }
}
