// Stand-in for the DraneZo PDF library's License: no licence key exists, so SetLicense fails as with an invalid licence and the classes work unlicensed.
using System;
using System.IO;

namespace DraneZo
{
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
            if (stream == null)
                throw new ArgumentNullException("stream");
            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }
}
