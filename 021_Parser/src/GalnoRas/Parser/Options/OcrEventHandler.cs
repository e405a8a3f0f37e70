using System.Collections.Generic;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// This class handles events during OCR conversion
    /// </summary>
    public class OcrEventHandler
    {
        #region FIELDS

        /// <summary>
        /// Per-page warning lists keyed by page index; a page gets an entry only once OnWarnings is
        /// called for it.
        /// </summary>
        private readonly Dictionary<int, List<string>> warningsDic;
        /// <summary>
        /// Every warning from every page in arrival order, so the same text also sits in the
        /// matching per-page list.
        /// </summary>
        private readonly List<string> fullWarningList;

        #endregion 

        /// <summary>
        /// Instantiates new OcrEventHandler object
        /// </summary>
        public OcrEventHandler()
        {
            warningsDic = new Dictionary<int, List<string>>();
            fullWarningList = new List<string>();
        }

        /// <summary>
        /// Gets a list of warnings that occurred during conversion
        /// </summary>
        public IList<string> Warnings => fullWarningList;

        /// <summary>
        /// Gets if any warnings returned
        /// </summary>
        public bool HasWarnings => Warnings.Count > 0;

        /// <summary>
        /// Gets a list of warnings only for particular page
        /// </summary>
        /// <param name="pageIndex">page number</param>
        /// <returns>Returns warnings for particular page</returns>
        public IList<string> GetWarnings(int pageIndex)
        {
            // An unknown page yields an empty read-only array rather than null; a known page
            // returns the live stored list, so callers see later additions.
            return warningsDic.ContainsKey(pageIndex) ? (IList<string>)warningsDic[pageIndex] : new string[] { };
        }

        /// <summary>
        /// Adds warnings for particular page
        /// </summary>
        /// <param name="pageIndex">page number</param>
        /// <param name="warnings">warnings to add</param>
        public virtual void OnWarnings(int pageIndex, IList<string> warnings)
        {
            // Create the page list on first use so repeated calls for one page append instead of
            // replacing earlier warnings.
            if (!warningsDic.ContainsKey(pageIndex))
            {
                warningsDic[pageIndex] = new List<string>();
            }

            warningsDic[pageIndex].AddRange(warnings);
            // Kept in step with the per-page list; overriding OnWarnings without calling this base
            // method leaves both collections unchanged.
            fullWarningList.AddRange(warnings);
        }
    }
}
