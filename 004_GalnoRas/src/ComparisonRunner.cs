/*
 * Compares two documents only when both are of the same image kind: DICOM, DjVu or ImageDocument4.
 * For such a pair it may record metered usage, takes each side's Changes(), compares them with
 * PageComparer3.CompareComponents and wraps the resulting list in a ComparisonResultWriter. Any
 * other pairing ends in a localized ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;

internal static class ComparisonRunner
{
    internal static IComparisonResult RunComparison(ICompareSession first, double firstDocumentProcessedFileSize, ICompareSession second, SaveOptions saveFormat, CompareOptions comparisonOptions)
    {
        // A mixed pair, such as DICOM against DjVu, matches none of the three checks and falls
        // through to the exception.
        if (BoolArrays.AnyTrue(new bool[] { second is DicomDocument && first is DicomDocument, second is DjvuSource && first is DjvuSource, second is ImageDocument4 && first is ImageDocument4 }))
        {
            //metering
            if (License.IsLicenseExpired)
            {
                // The sum is converted from bytes to mebibytes: 2,097,152 plus 1,048,576 gives
                // 3.0.
                double sizeInMegabytes = (firstDocumentProcessedFileSize + second.Progress()) / 1048576.0;
                Metered.RecordConsumptionQuantity(sizeInMegabytes);
                Metered.RecordSingleUse();
                RuntimeBridge.GetInstance().Refresh();
            }

            IDocumentRenderer[] firstComponents = first.Changes().ToArray();
            IDocumentRenderer[] secondComponents;
            string typeName;
            // The guard ensures second is the same kind as first, so the ImageDocument4 cast below
            // is reached only for that type.
            DicomDocument otherDicom = second as DicomDocument;
            if (otherDicom != null)
            {
                secondComponents = otherDicom.Changes().ToArray();
                typeName = otherDicom.GetType().Name;
            }
            else
            {
                DjvuSource otherDjvu = second as DjvuSource;
                if (otherDjvu != null)
                {
                    secondComponents = otherDjvu.Changes().ToArray();
                    typeName = otherDjvu.GetType().Name;
                }
                else
                {
                    secondComponents = ((ImageDocument4)second).Changes().ToArray();
                    typeName = second.GetType().Name;
                }
            }
            LoggerHub.LogTrace("Start comparing " + typeName + " type of Image.");
            List<IDocumentRenderer> list = PageComparer3.CompareComponents(firstComponents, secondComponents, comparisonOptions, true);
            LoggerHub.LogTrace("End  comparing " + typeName + " type of Image.");
            return new ComparisonResultWriter(list, comparisonOptions, first, second);
        }

        string message = "current culture is not supported, set default culture";
        CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
        // An unsupported current culture falls back to en-US, used only to look up the error text.
        if (!Localization.SupportedLocales.IsLocaleSupported(cultureInfo))
        {
            LoggerHub.LogTrace(message);
            cultureInfo = new CultureInfo("en-US");
        }
        Localizer localizer = new Localizer();
        throw new ArgumentException(localizer.__ne06704c2bec16abf367d6eb6("INCORRECT.DATA", cultureInfo));
    }
}
