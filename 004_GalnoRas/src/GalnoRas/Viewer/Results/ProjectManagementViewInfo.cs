using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// View information for Microsoft Project file.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ProjectManagementViewInfo : ViewInfo
	{
		DateTime startDate;
		DateTime endDate;

		/// <summary>
		/// Create new instance of <see cref="ProjectManagementViewInfo"/> class.
		/// </summary>
		/// <param name="fileType">Type of file for which view information was created.</param>
		/// <param name="pages">List of pages.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		public ProjectManagementViewInfo(FileType fileType, List<Page> pages, DateTime startDate, DateTime endDate) : base(fileType, pages)
		{
			// Dates are stored as passed. Nothing checks that startDate precedes endDate, and
			// DateTime.Kind is kept unchanged. The base constructor has already null-checked
			// fileType and pages.
			StartDate = startDate;
			EndDate = endDate;
		}

		/// <summary>
		/// Gets the start date.
		/// </summary>
		/// <value>
		/// The start date.
		/// </value>
		public DateTime StartDate
		{
			get
			{
				return startDate;
			}
			set
			{
				startDate = value;
			}
		}

		/// <summary>
		/// Gets the end date.
		/// </summary>
		/// <value>
		/// The end date.
		/// </value>
		public DateTime EndDate
		{
			get
			{
				return endDate;
			}
			set
			{
				endDate = value;
			}
		}
	}
}
