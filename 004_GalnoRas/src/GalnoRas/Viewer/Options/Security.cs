using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Security options
	/// </summary>
	[ComVisible(false)]
	public class Security
	{
		#region Fields

		/// <summary>
		/// Both passwords default to null and are stored without validation.
		/// </summary>
		private string documentOpenPassword;
		private string permissionsPassword;
		private Permissions permissions;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Security"/> class.
		/// </summary>
		public Security()
		{
			// A new instance allows everything until Permissions is changed.
			Permissions = Permissions.AllowAll;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets document user open password.
		/// </summary>
		/// <value>
		/// The user password.
		/// </value>
		public string DocumentOpenPassword
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return documentOpenPassword;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				documentOpenPassword = value;
			}
		}

		/// <summary>
		/// Gets or sets the permissions password.
		/// </summary>
		/// <value>
		/// The permissions password.
		/// </value>
		public string PermissionsPassword
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return permissionsPassword;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				permissionsPassword = value;
			}
		}

		/// <summary>
		/// Gets or sets permissions to document presentation.
		/// </summary>
		/// <value>
		/// The permissions.
		/// </value>
		public Permissions Permissions
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return permissions;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				permissions = value;
			}
		}

		#endregion
	}
}
