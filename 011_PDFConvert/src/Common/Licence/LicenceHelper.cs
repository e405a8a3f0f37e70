using System;
using SolnoLiaTech.Helper;
using PDFConvert.Common.Helper;

namespace PDFConvert.Common.Licence
{
    public static class LicenceHelper
    {
        /// <summary>
        /// Applies the document libraries' licence through the engine. Without a valid licence the
        /// libraries work unlicensed; the failure goes to the log.
        /// </summary>
        public static void InitPDFLicence()
        {
            try
            {
                EngineHelper.Engine.Init();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("licence: " + ex.Message);
            }
        }
    }
}
