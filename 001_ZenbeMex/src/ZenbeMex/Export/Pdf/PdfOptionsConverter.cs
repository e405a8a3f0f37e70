/*
 * Translates the public PDF save-option enums into internal enum types, with one switch statement
 * per option. Each case maps a member to the internal member of the same name, and nothing is
 * computed or combined. Any value that is not listed reaches the default branch and throws
 * ArgumentOutOfRangeException with a per-method message; this includes an integer cast to the enum
 * that matches no case. A member added to one of these public enums needs a matching case here, or
 * passing it in will throw.
 */
using System;
using ZenbeMex.Saving;
namespace ZenbeMex.Export.Pdf
{
    internal static class PdfOptionsConverter
    {
        /// <summary>
        /// Only None and Flate are accepted; every other value throws.
        /// </summary>
        internal static vL ToTextCompression(PdfTextCompression value)
        {
            switch (value)
            {
            case PdfTextCompression.None:
                return vL.None;
            case PdfTextCompression.Flate:
                return vL.Flate;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178511));
            }
        }

        /// <summary>
        /// Auto is passed on as OL.Auto rather than being resolved to a concrete algorithm here.
        /// </summary>
        internal static OL ToHashAlgorithm(PdfDigitalSignatureHashAlgorithm value)
        {
            switch (value)
            {
            case PdfDigitalSignatureHashAlgorithm.Sha256:
                return OL.Sha256;
            case PdfDigitalSignatureHashAlgorithm.Sha384:
                return OL.Sha384;
            case PdfDigitalSignatureHashAlgorithm.Sha512:
                return OL.Sha512;
            case PdfDigitalSignatureHashAlgorithm.RipeMD160:
                return OL.RipeMD160;
            case PdfDigitalSignatureHashAlgorithm.Auto:
                return OL.Auto;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178524));
            }
        }

        /// <summary>
        /// Only the mode is converted; this method takes no zoom amount to go with ZoomFactor.
        /// </summary>
        internal static BD ToZoomBehavior(PdfZoomBehavior value)
        {
            switch (value)
            {
            case PdfZoomBehavior.ZoomFactor:
                return BD.ZoomFactor;
            case PdfZoomBehavior.FitPage:
                return BD.FitPage;
            case PdfZoomBehavior.FitWidth:
                return BD.FitWidth;
            case PdfZoomBehavior.FitHeight:
                return BD.FitHeight;
            case PdfZoomBehavior.FitBox:
                return BD.FitBox;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178513));
            }
        }

        /// <summary>
        /// Two modes, Auto and Jpeg; this method takes no quality value.
        /// </summary>
        internal static QD ToImageCompression(PdfImageCompression value)
        {
            switch (value)
            {
            case PdfImageCompression.Auto:
                return QD.Auto;
            case PdfImageCompression.Jpeg:
                return QD.Jpeg;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178542));
            }
        }

        /// <summary>
        /// Three embedding modes, each mapped to the member of the same name.
        /// </summary>
        internal static rD ToFontEmbeddingMode(PdfFontEmbeddingMode value)
        {
            switch (value)
            {
            case PdfFontEmbeddingMode.EmbedAll:
                return rD.EmbedAll;
            case PdfFontEmbeddingMode.EmbedNonstandard:
                return rD.EmbedNonstandard;
            case PdfFontEmbeddingMode.EmbedNone:
                return rD.EmbedNone;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178555));
            }
        }

        /// <summary>
        /// Six layouts: single page, one column, and the two-column and two-page variants that
        /// start left or right.
        /// </summary>
        internal static DD ToPageLayout(PdfPageLayout value)
        {
            switch (value)
            {
            case PdfPageLayout.SinglePage:
                return DD.SinglePage;
            case PdfPageLayout.OneColumn:
                return DD.OneColumn;
            case PdfPageLayout.TwoColumnLeft:
                return DD.TwoColumnLeft;
            case PdfPageLayout.TwoColumnRight:
                return DD.TwoColumnRight;
            case PdfPageLayout.TwoPageLeft:
                return DD.TwoPageLeft;
            case PdfPageLayout.TwoPageRight:
                return DD.TwoPageRight;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-745830193));
            }
        }

        /// <summary>
        /// Six modes, including UseOC and UseAttachments, each mapped to its namesake.
        /// </summary>
        internal static hD ToPageMode(PdfPageMode value)
        {
            switch (value)
            {
            case PdfPageMode.UseNone:
                return hD.UseNone;
            case PdfPageMode.UseOutlines:
                return hD.UseOutlines;
            case PdfPageMode.UseThumbs:
                return hD.UseThumbs;
            case PdfPageMode.FullScreen:
                return hD.FullScreen;
            case PdfPageMode.UseOC:
                return hD.UseOC;
            case PdfPageMode.UseAttachments:
                return hD.UseAttachments;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178552));
            }
        }

        /// <summary>
        /// Three modes, None, Standard and Metadata, each mapped to its namesake.
        /// </summary>
        internal static tD ToCustomPropertiesExport(PdfCustomPropertiesExport value)
        {
            switch (value)
            {
            case PdfCustomPropertiesExport.None:
                return tD.None;
            case PdfCustomPropertiesExport.Standard:
                return tD.Standard;
            case PdfCustomPropertiesExport.Metadata:
                return tD.Metadata;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178061));
            }
        }

        /// <summary>
        /// SimpleCmyk maps straight to fD.SimpleCmyk; no colour conversion is done here.
        /// </summary>
        internal static fD ToImageColorSpaceExportMode(PdfImageColorSpaceExportMode value)
        {
            switch (value)
            {
            case PdfImageColorSpaceExportMode.Auto:
                return fD.Auto;
            case PdfImageColorSpaceExportMode.SimpleCmyk:
                return fD.SimpleCmyk;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178074));
            }
        }

        /// <summary>
        /// None maps to Dt.None, so a request for no attachments yields a valid value rather than
        /// an exception.
        /// </summary>
        internal static Dt ToAttachmentsEmbeddingMode(PdfAttachmentsEmbeddingMode value)
        {
            switch (value)
            {
            case PdfAttachmentsEmbeddingMode.None:
                return Dt.None;
            case PdfAttachmentsEmbeddingMode.Annotations:
                return Dt.Annotations;
            case PdfAttachmentsEmbeddingMode.DocumentEmbeddedFiles:
                return Dt.DocumentEmbeddedFiles;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178071));
            }
        }
    }
}
