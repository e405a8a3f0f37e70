/*
 * Supplies the message for a password-required error, preferring a localized string over built-in
 * text.
 */
using System;
using GalnoRas.Signature.Exceptions;

namespace GalnoRas.Signature
{
    /// <summary>
    /// Exception class for required password.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PasswordRequiredException : GalnoRasSignatureException
    {
        internal static string GetPasswordRequiredMessage()
        {
            string text = Localizer2.GetString("GALNORAS.SIGNATURE.EXCEPTIONS.PASSWORDREQUIRED");
            // A null or empty lookup result falls back to the English text below, so the returned
            // message is never empty.
            if (string.IsNullOrEmpty(text))
            {
                text = "Please specify password to load the document.";
            }
            return text;
        }
    }
}
