// Licence of the ZenbeMex API: no licence key exists, so SetLicense fails as with an invalid licence and the classes work unlicensed.
namespace ZenbeMex
{
    using System;
    using System.IO;

    public class License
    {
        public void SetLicense(string licenseName)
        {
            if (!File.Exists(licenseName))
                throw new FileNotFoundException("The license file was not found.", licenseName);
            throw new InvalidOperationException("The license is not valid for this product.");
        }

        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }
}
