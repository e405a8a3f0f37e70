using System;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Defines the document type which used to get document by docId
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DocumentType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Pdf
        /// </summary>
        Pdf,

        /// <summary>
        /// Cells
        /// </summary>
        Cells,
        /// <summary>
        /// Slides
        /// </summary>
        Slides,
        /// <summary>
        /// Words
        /// </summary>
        Words,
        /// <summary>
        /// Images
        /// </summary>
        Images,
        /// <summary>
        /// Email
        /// </summary>
        Email,


        /// <summary>
        /// Html
        /// </summary>
        Html,
        /// <summary>
        /// Diagram
        /// </summary>
        Diagram
    }
}
