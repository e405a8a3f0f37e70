using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Options
{
	/// <summary>
	/// Allows to control access to the content of the worksheet through usage of the passwords
	/// </summary>
	[ComVisible(false)]
    public sealed class WorksheetProtection
    {
        #region Fields
        
        private WorksheetProtectionType protectionType;
        
        private string password;
        #endregion

        /// <summary>
        /// Create instance of the <see cref="WorksheetProtection"/>
        /// </summary>
        /// <param name="protectionType">The <see cref="WorksheetProtectionType"/> value of the document.</param>
        /// <param name="password"> Protection password</param>
        public WorksheetProtection(WorksheetProtectionType protectionType,string password)
        {
            // Neither argument is checked, so a null password is stored as given. Both values can
            // still be changed afterwards through the public setters.
            ProtectionType = protectionType;
            Password = password;
        }

        /// <summary>
        /// Gets protection type of the protection operation.
        /// </summary>
        public WorksheetProtectionType ProtectionType
        {
            get => this.protectionType;
            set => this.protectionType = value;
        }

        /// <summary>
        /// Gets a protection password.
        /// </summary>
        public string Password
        {
            get => this.password;
            set => this.password = value;
        }
    }
}
