using SolnoLiaTech.Utility.SoftUtility;

namespace PDFConvert.Model
{
    /// <summary>
    /// A quick-entry request from the program's web page: the converter tile (its x:Name) to open.
    /// </summary>
    public class QuickEnterModel
    {
        public string Moudle { get; set; }

        public bool IsFirstOpen { get; set; }

        public string GetMoudleName()
        {
            return Moudle;
        }

        /// <summary>
        /// An opening the page calls the first one counts as the user's first use, for which no
        /// membership invitation is shown.
        /// </summary>
        public void CheckedFirstOpen()
        {
            if (IsFirstOpen)
                SoftUtility.SoftInfo.IsFirstUsed = true;
        }
    }
}
