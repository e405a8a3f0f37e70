// Stand-in for the PDFNet library's start-up: no licence key exists, so Initialize refuses every key as the library does with an invalid one.
using System;

namespace pdftron
{
    public static class PDFNet
    {
        public static void Initialize(string licenseKey)
        {
            if (string.IsNullOrEmpty(licenseKey))
                throw new ArgumentException("A licence key is required.", "licenseKey");
            throw new Common.PDFNetException("The licence key is not valid: it cannot be verified.");
        }
    }
}

namespace pdftron.Common
{
    /// <summary>
    /// An error of the library.
    /// </summary>
    public class PDFNetException : Exception
    {
        public PDFNetException(string message)
            : base(message)
        {
        }
    }
}

namespace pdftron.Filters
{
    /// <summary>
    /// Callers import this namespace without calling into it; a type keeps the namespace in the assembly.
    /// </summary>
    internal static class FilterNames
    {
    }
}

namespace pdftron.SDF
{
    public static class SDFDoc
    {
        [Flags]
        public enum SaveOptions
        {
            e_none = 0
        }
    }
}
