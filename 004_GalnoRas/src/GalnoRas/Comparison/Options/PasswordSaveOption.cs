using System;

namespace GalnoRas.Comparison.Options
{
	/// <summary>
	/// Value that specifies what password to set for the result file.
	/// </summary>
	public enum PasswordSaveOption
	{
		/// <summary>
		/// No password to encrypt the destination file.
		/// </summary>
		None,
		
		/// <summary>
		/// Apply source file password.
		/// </summary>
        Source,
		
		/// <summary>
		/// Apply target file password.
		/// </summary>
        Target,
		
		/// <summary>
		/// Use custom password.
		/// </summary>
        User
	}
}
