using System;
using System.Collections.Generic;
using PDFConvert.Common.Enums;
using SolnoLiaTech.Model;

namespace PDFConvert.Common
{
    public static class Globals
    {
        /// <summary>
        /// Where the current membership request came from, for the upgrade report.
        /// </summary>
        public static PaymentRequestEnum PaymentRequest { get; set; }

        public static bool IsAppLoaded { get; set; }

        /// <summary>
        /// Files deleted when the program closes.
        /// </summary>
        public static List<string> TempFileList { get; } = new List<string>();

        /// <summary>
        /// Usage records for the analytics service; the main window sends them.
        /// </summary>
        public static event Action<DataCollectionLogContentTypeEnum, List<object>> SendBuriedCode;

        public static void OnSendBuriedCode(DataCollectionLogContentTypeEnum type, List<object> args)
        {
            SendBuriedCode?.Invoke(type, args);
        }
    }
}
