using DOC = PribeVik.Project;

using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a project management document.
    /// </summary>
    [ComVisible(false)]
    public class ProjectManagementDocumentInfo : DocumentInfo
    {
        internal ProjectManagementDocumentInfo(DOC document, FileType ft, long size)
            : base(ft, size)
        {
            // For project files, the page count is the number of views, not printed pages.
            PagesCount = document.Views.Count;
            StartDate = document.Get(PribeVik.Prj.StartDate);
            EndDate = document.Get(PribeVik.Prj.FinishDate);
            // Only direct children of the root task are counted. Nested subtasks are not included.
            TasksCount = document.RootTask.Children.Count;
        }

        /// <summary>
        /// Gets the tasks count of the project.
        /// </summary>
        public int TasksCount { get; private set; }

        /// <summary>
        /// Gets the minimum available date of the project.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the maximum available date of the project.
        /// </summary>
        public DateTime EndDate { get; private set; }
    }
}
