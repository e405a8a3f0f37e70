using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Represents settings specific to project management document type.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ProjectManagementQuavaLioptions : QuavaLioptions<ProjectManagementFileType>
    {
        /// <summary>
        /// Convert Options for Project Management
        /// </summary>
        public ProjectManagementQuavaLioptions()
        {
            // Mpp is the output format unless Format is set.
            Format = ProjectManagementFileType.Mpp;
        }

        /// <summary>
        /// Provides inherited enumerator for equality components
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only Format takes part in equality, so two instances with the same format compare
            // equal whatever else they hold.
            yield return Format;
        }
    }
}
