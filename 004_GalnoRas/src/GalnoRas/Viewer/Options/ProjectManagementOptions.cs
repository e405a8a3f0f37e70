using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Project management options
	/// </summary>
	[ComVisible(false)]
	public class ProjectManagementOptions
	{
		#region Fields

		private PageSize pageSize;
		private TimeUnit timeUnit;
		/// <summary>
		/// Unset dates stay at default(DateTime), which is DateTime.MinValue. Nothing here requires
		/// EndDate to be on or after StartDate.
		/// </summary>
		private DateTime startDate;
		private DateTime endDate;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectManagementOptions"/> class.
		/// </summary>
		public ProjectManagementOptions()
		{
			// Unspecified is assigned explicitly rather than left as the enum's zero value.
			PageSize = PageSize.Unspecified;
			TimeUnit = TimeUnit.Unspecified;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the size of the page.
		/// </summary>
		/// <value>
		/// The size of the page.
		/// </value>
		public PageSize PageSize
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return pageSize;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				pageSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the time unit.
		/// </summary>
		/// <value>
		/// The time unit.
		/// </value>
		public TimeUnit TimeUnit
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return timeUnit;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				timeUnit = value;
			}
		}

		/// <summary>
		/// Gets or sets the start date, includes years, months, days.
		/// </summary>
		/// <value>
		/// The start date.
		/// </value>
		public DateTime StartDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return startDate;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				startDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the end date, includes years, months, days.
		/// </summary>
		/// <value>
		/// The end date.
		/// </value>
		public DateTime EndDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return endDate;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				endDate = value;
			}
		}

		#endregion
	}
}
