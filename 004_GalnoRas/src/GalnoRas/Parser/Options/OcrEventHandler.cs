using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Provides data for the event that is raised when receiving warnings.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OcrEventHandler
    {
        /// <summary>
        /// Warnings are kept twice: grouped by page index here, and in arrival order in
        /// allWarnings. OnWarnings adds to both so they stay in step.
        /// </summary>
        private Dictionary<int, List<string>> perPageWarnings = new Dictionary<int, List<string>>();

        /// <summary>
        /// Warnings returns this same list, not a copy.
        /// </summary>
        private List<string> allWarnings = new List<string>();

        /// <summary>
        /// Gets the list of warnings.
        /// </summary>
        public IList<string> Warnings => allWarnings;

        /// <summary>   
        /// Gets a value that indicates whether the list of warnings is not empty.
        /// </summary>
        public bool HasWarnings => Warnings.Count > 0;

        /// <summary>
        /// Gets the list of warnings for specific page.
        /// </summary>
        public IList<string> GetWarnings(int pageIndex) => 
            perPageWarnings.ContainsKey(pageIndex) ? (IList<string>)perPageWarnings[pageIndex] : new string[0];

        /// <summary>
        /// Notifies handler when warnings are appeared.
        /// </summary>
        public virtual void OnWarnings(int pageIndex, IList<string> warnings)
        {
            // The first report for a page creates its list. Later reports for the same page append
            // to it rather than replace it, so duplicates accumulate.
            if (!perPageWarnings.ContainsKey(pageIndex))
            {
                perPageWarnings[pageIndex] = new List<string>();
            }

            // A null warnings list throws here. By then the page entry may already exist, but
            // allWarnings has not been touched.
            perPageWarnings[pageIndex].AddRange(warnings);
            // allWarnings keeps every warning from every page in the order OnWarnings received
            // them.
            allWarnings.AddRange(warnings);
        }
    }
}
