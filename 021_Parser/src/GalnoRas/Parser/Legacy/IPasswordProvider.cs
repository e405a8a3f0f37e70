using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Password provider
    /// </summary>
    [Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IPasswordProvider
    {
        /// <summary>
        /// Invokes when password requested.
        /// </summary>
        void OnPasswordRequest(object sender, PasswordRequest request);
    }
}
