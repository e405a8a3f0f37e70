using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature
{
    /// <summary>
    /// GalnoRas.Signature exception.
    /// </summary>  
    [Serializable]
    [ComVisible(false)]
    public class GalnoRasSignatureException : Exception
    {
        /// <summary>
        /// When overridden in a derived class, sets the <see cref="System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The <paramref name="info"/> parameter is a null reference (Nothing in Visual Basic).</exception>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // No extra state is written. Any field added to a derived exception has to be added
            // here to survive serialization.
            base.GetObjectData(info, context);
        }
    }

    /// <summary>
    /// The supplied password is invalid.
    /// </summary>    
    [Serializable]
    [ComVisible(false)]
    public class IncorrectPasswordException : GalnoRasSignatureException
    {            
        internal static string LocalizedMessage()
        {
            // If the localized lookup returns null or empty, the message falls back to the
            // built-in English text below.
            string msg = Localizer2.GetString("GALNORAS.SIGNATURE.EXCEPTIONS.INCORRECTPASSWORD");

            if (String.IsNullOrEmpty(msg))
            {
                msg = "Specified password is incorrect.";
            }

            return msg;
        }
    }
}
