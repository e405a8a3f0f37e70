// Licence class of the CAD API: no licence key exists, so SetLicense refuses every licence and the library stays unlicensed.
namespace ZenviNor
{
    using System;
    using System.IO;

    public class License
    {
        /// <summary>
        /// Refuses the licence as the library does with an invalid one: no key exists to verify it.
        /// </summary>
        public void SetLicense(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream", "The licence stream is null.");
            throw new InvalidOperationException("The licence is not valid: it cannot be verified.");
        }
    }
}
