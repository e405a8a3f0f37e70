// Stand-in for Aspose.Slides' PresentationFactory: tells an encrypted presentation from its compound-file streams (OpenMcdf).
using System;
using System.IO;
using OpenMcdf;

namespace Aspose.Slides
{
    public class PresentationFactory
    {
        private static readonly PresentationFactory _instance = new PresentationFactory();

        public static PresentationFactory Instance
        {
            get { return _instance; }
        }

        public PresentationInfo GetPresentationInfo(string file)
        {
            return new PresentationInfo(File.ReadAllBytes(file));
        }
    }

    public class PresentationInfo
    {
        private const uint EncryptedHeaderToken = 0xF3D1C4DF;

        internal PresentationInfo(byte[] bytes)
        {
            IsEncrypted = IsEncryptedPackage(bytes);
        }

        public bool IsEncrypted { get; private set; }

        /// <summary>
        /// A password-protected .pptx is a compound file holding an EncryptedPackage stream; a protected .ppt
        /// marks its Current User atom with the encrypted header token. A zip package is never encrypted.
        /// </summary>
        internal static bool IsEncryptedPackage(byte[] bytes)
        {
            if (bytes.Length < 8 || BitConverter.ToUInt64(bytes, 0) != 0xE11AB1A1E011CFD0)
                return false;
            using (RootStorage root = RootStorage.Open(new MemoryStream(bytes, false), StorageModeFlags.None))
            {
                if (root.ContainsEntry("EncryptedPackage"))
                    return true;
                CfbStream user;
                if (!root.TryOpenStream("Current User", out user))
                    return false;
                using (user)
                {
                    byte[] atom = new byte[16];
                    return user.Read(atom, 0, 16) == 16 && BitConverter.ToUInt32(atom, 12) == EncryptedHeaderToken;
                }
            }
        }
    }
}
