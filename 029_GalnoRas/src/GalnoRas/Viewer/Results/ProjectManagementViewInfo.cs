using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Project management file view information.
    /// </summary>
    [Serializable]
    public class ProjectManagementViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectManagementViewInfo"/> class.
        /// </summary>
        public ProjectManagementViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectManagementViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's pages.</param>
        /// <param name="startDate">Start date of project.</param>
        /// <param name="endDate">End date of project.</param>
        public ProjectManagementViewInfo(FileType fileType, List<Page> pages, DateTime startDate, DateTime endDate) : base(fileType, pages)
        {
            // Dates are stored as given. An end date before the start date is accepted. The
            // parameterless constructor leaves both at DateTime.MinValue.
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// Gets or sets start date.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets end date.
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
