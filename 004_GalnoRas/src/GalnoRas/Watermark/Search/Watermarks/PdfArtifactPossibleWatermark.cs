/*
 * Wraps a PDF artifact as a shape possible watermark. The artifact and its collection go to the
 * shape base, and the artifact is also kept here so the watermark can report the page it lies on.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents an artifact possible watermark.
    /// </summary>
    [ComVisible(false)]
    public class PdfArtifactPossibleWatermark : ShapePossibleWatermark<PdfArtifact>
    {
        #region Constructors

        internal PdfArtifactPossibleWatermark(PdfArtifact artifact, PdfArtifactCollection artifactCollection) : base(artifact, artifactCollection)
        {
            this.artifact = artifact;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override ContentPart Parent
        {
            get
            {
                // The page is read from the artifact on each access, not copied at construction.
                return this.artifact.Page;
            }
        }

        #endregion

        #region Private Fields

        private readonly PdfArtifact artifact;

        #endregion
    }
}
