using System;
using GalnoRas.Viewer.Helpers;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options for rendering the document to a PDF file. Security and PdfOptimizationOptions start
    /// null until assigned.
    /// </summary>
    public class PdfViewOptions : ViewOptions
    {
        Security security;
        PdfOptimizationOptions pdfOptimizationOptions;
        readonly IFileStreamFactory fileStreamFactory;
        int imageMaxWidth;
        int imageMaxHeight;
        int imageWidth;
        int imageHeight;

        /// <summary>
        /// Creates options that renders document to PDF to output file created by a <paramref name="createFileStream"/> delegate.
        /// </summary>
        /// <param name="createFileStream"><see cref="CreateFileStream"/> delegate that creates output file stream.</param>
        public PdfViewOptions(CreateFileStream createFileStream)
        {
            if (createFileStream == null)
            {
                throw new ArgumentNullException(nameof(createFileStream));
            }
            // Clears the base output flag, as the other delegate and factory constructors also do.
            SetOutputFlag(false);
            // With no release delegate given, the file stream is released through the platform
            // engine's default.
            this.fileStreamFactory = new FileStreamFactory(createFileStream, PlatformHelper.Engine.ReleaseFileStream);
        }

        /// <summary>
        /// Creates options that renders document to PDF to output file created by a <paramref name="createFileStream"/> delegate.
        /// </summary>
        /// <param name="createFileStream"><see cref="CreateFileStream"/> delegate that creates output file stream.</param>
        /// <param name="releaseFileStream"><see cref="ReleaseFileStream"/> delegate that releases output file stream.</param>
        public PdfViewOptions(CreateFileStream createFileStream, ReleaseFileStream releaseFileStream)
        {
            if (createFileStream == null)
            {
                throw new ArgumentNullException(nameof(createFileStream));
            }
            if (releaseFileStream == null)
            {
                throw new ArgumentNullException(nameof(releaseFileStream));
            }
            SetOutputFlag(false);
            this.fileStreamFactory = new FileStreamFactory(createFileStream, releaseFileStream);
        }

        /// <summary>
        /// Creates options that renders document to PDF to output file created by a <paramref name="fileStreamFactory"/> instance.
        /// </summary>
        /// <param name="fileStreamFactory"><see cref="IFileStreamFactory"/> instance.</param>
        public PdfViewOptions(IFileStreamFactory fileStreamFactory)
        {
            if (fileStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(fileStreamFactory));
            }
            SetOutputFlag(false);
            this.fileStreamFactory = fileStreamFactory;
        }

        /// <summary>
        /// <para>Creates options that renders document to PDF with the default <see cref="FilePathFormat"/>.</para>
        /// </summary>
        public PdfViewOptions() : this("{0}.pdf")
        {
        }

        /// <summary>
        /// <para>Creates options that renders document to PDF with specified output file path.</para>
        /// </summary>
        /// <param name="outputFilePath">
        /// <para><see cref="FilePathFormat"/> that specifies output file path to save rendering results.</para>
        /// <para>Valid file path format should consist of two parts separated by forward slash. 
        /// Left side should point to a directory path which exists. 
        /// Right side should point out a file path format used by <see cref="String.Format(string,object[])"/> method.</para>
        /// <para>For example: "C:\Users\Tester\Documents\ViewerOutput\{0}.pdf".</para>
        /// </param>
        public PdfViewOptions(string outputFilePath)
        {
            // Null and empty strings both throw, here as ArgumentException.
            if (string.IsNullOrEmpty(outputFilePath))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), nameof(outputFilePath));
            }
            // The path is passed on as a format string to the file stream factory.
            this.fileStreamFactory = new FileStreamFactory2(outputFilePath);
        }

        /// <summary>
        /// Gets a document security settings.
        /// </summary>
        public Security Security
        {
            // No default instance is created, so this returns null until a value is assigned.
            get { return this.security; }
            set { this.security = value; }
        }

        /// <summary>
        /// Gets a document pdf optimization settings.
        /// </summary>
        public PdfOptimizationOptions PdfOptimizationOptions
        {
            // No default instance is created, so this returns null until a value is assigned.
            get { return this.pdfOptimizationOptions; }
            set { this.pdfOptimizationOptions = value; }
        }

        /// <summary>
        /// The field is readonly, so the factory returned here is the one fixed at construction.
        /// </summary>
        internal IFileStreamFactory GetFileStreamFactory()
        {
            return this.fileStreamFactory;
        }

        /// <summary>
        /// <para>Gets or sets a maximum image width in pixels. Default is 0, which means unrestricted width.</para>
        /// <para>Rendered image width is constrained by both <see cref="ImageMaxWidth"/> and <see cref="ImageMaxHeight"/> at the same time,
        /// while preserving aspect ratio.</para>
        /// <para>Ignored when setting <see cref="ImageWidth"/> and <see cref="ImageHeight"/>.</para>
        /// </summary>
        public int ImageMaxWidth
        {
            // The default of 0 means no limit. The remarks say this is ignored once ImageWidth and
            // ImageHeight are set.
            get { return this.imageMaxWidth; }
            set { this.imageMaxWidth = value; }
        }

        /// <summary>
        /// <para>Gets or sets a maximum image height in pixels. Default is 0, which means unrestricted height.</para>
        /// <para>Rendered image height is constrained by both <see cref="ImageMaxWidth"/> and <see cref="ImageMaxHeight"/> at the same time, 
        /// while preserving aspect ratio.</para>
        /// <para>Ignored when setting <see cref="ImageWidth"/> and <see cref="ImageHeight"/>.</para>
        /// </summary>
        public int ImageMaxHeight
        {
            get { return this.imageMaxHeight; }
            set { this.imageMaxHeight = value; }
        }

        /// <summary>
        /// Gets an image width. Default is 0, which means original document width.
        /// </summary>
        public int ImageWidth
        {
            // Starts at 0 because the field is never initialized.
            get { return this.imageWidth; }
            set { this.imageWidth = value; }
        }

        /// <summary>
        /// Gets an image height. Default is 0, which means original document height.
        /// </summary>
        public int ImageHeight
        {
            get { return this.imageHeight; }
            set { this.imageHeight = value; }
        }
    }
}
