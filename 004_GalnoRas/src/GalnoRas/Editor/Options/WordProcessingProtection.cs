using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Contains document protection settings.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class WordProcessingProtection
    {
        /// <summary>
        /// Initializes new instance of <see cref="WordProcessingProtection"/> class.
        /// </summary>
        /// <param name="protectionType">The type of protection to apply.</param>
        /// <param name="password">The protection password.</param>
        public WordProcessingProtection(WordProcessingProtectionType protectionType, string password)
        {
            // Neither argument is validated here. The password may be null, and the protection
            // type is only checked when it is mapped.
            this.ProtectionType = protectionType;
            this.Password = password;
        }

        /// <summary>
        /// The type of protection to apply. The default value is <see cref="WordProcessingProtectionType.NoProtection"/>.
        /// </summary>
        public WordProcessingProtectionType ProtectionType { get; set; }

        /// <summary>
        /// The protection password.
        /// </summary>
        public string Password { get; set; }

        internal static ZenbeMex.ProtectionType ToAsposeProtectionType(WordProcessingProtectionType value)
        {
            // Maps each member by name to the matching ZenbeMex value. A new
            // WordProcessingProtectionType member needs its own case here, or mapping it throws.
            switch (value)
            {
                case WordProcessingProtectionType.NoProtection:
                    return ZenbeMex.ProtectionType.NoProtection;

                case WordProcessingProtectionType.AllowOnlyComments:
                    return ZenbeMex.ProtectionType.AllowOnlyComments;

                case WordProcessingProtectionType.AllowOnlyFormFields:
                    return ZenbeMex.ProtectionType.AllowOnlyFormFields;

                case WordProcessingProtectionType.AllowOnlyRevisions:
                    return ZenbeMex.ProtectionType.AllowOnlyRevisions;

                case WordProcessingProtectionType.ReadOnly:
                    return ZenbeMex.ProtectionType.ReadOnly;

                default:
                    // Gives both the name and the integer, so an unnamed cast such as
                    // (WordProcessingProtectionType)42 appears as '42' ('42').
                    throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the WordProcessingProtectionType enumeration", value, (int)value));
            }
        }
    }
}
