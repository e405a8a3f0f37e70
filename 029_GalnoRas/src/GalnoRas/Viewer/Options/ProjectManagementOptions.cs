using System;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents options for project management documents rendering.
    /// </summary>
    public class ProjectManagementOptions
    {
        private PageSize pageSize;
        private TimeUnit timeUnit;
        /// <summary>
        /// The dates are not set by the constructor and stay DateTime.MinValue until assigned.
        /// Nothing here ties EndDate to StartDate.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;

        /// <summary>
        /// Represents the constructor for <c>ProjectManagementOptions</c> object.
        /// </summary>
        public ProjectManagementOptions()
        {
            // Unspecified is set explicitly, so the defaults do not depend on which enum member is
            // zero.
            PageSize = PageSize.Unspecified;
            TimeUnit = TimeUnit.Unspecified;
        }

        /// <summary>
        /// Gets or sets the document pages size.
        /// </summary>
        public PageSize PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Gets or sets time unit.
        /// </summary>
        /// <value>
        /// The time unit.
        /// </value>
        public TimeUnit TimeUnit
        {
            get { return timeUnit; }
            set { timeUnit = value; }
        }

        /// <summary>
        /// Gets or sets project start date.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        /// <summary>
        /// Gets or sets project end date.
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
    }
}
