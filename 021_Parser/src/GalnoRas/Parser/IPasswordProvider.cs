namespace GalnoRas.Parser
{
    /// <summary>
    /// Provides interface for asking password for locked documents
    /// </summary>
    public interface IPasswordProvider
    {
        /// <summary>
        /// Called if document is password protected
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="request">Password request arguments</param>
        void OnPasswordRequest(object sender, PasswordRequest request);
    }
}
