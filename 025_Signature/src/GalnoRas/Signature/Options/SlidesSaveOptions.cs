using GalnoRas.Signature.Domain;

#region SaveFormat
#if REALENVIRONMENT

using Aspose.Slides.Export;

#endif
#endregion

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Defines the document settings are used during document processing
    /// </summary>
    public class SlidesSaveOptions : SaveOptions
    {
        private SlidesSaveFileFormat _format;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSaveOptions"/> class.
        /// </summary>
        public SlidesSaveOptions()
        {
            this.InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType">The type of output.</param>
        public SlidesSaveOptions(OutputType outputType)
            : base(outputType)
        {
            this.InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSaveOptions"/> class
        /// </summary>
        /// <param name="outputType">The type of the output.</param>
        /// <param name="overwriteExistingFile">if set to <c>true</c> [overwrite existing file].</param>
        public SlidesSaveOptions(OutputType outputType, bool overwriteExistingFile)
            : base(outputType, overwriteExistingFile)
        {
            this.InitializeDefaults();
        }

        public SlidesSaveFileFormat FileFormat
        {
            get { return _format; }
            set { _format = value; }
        }

        internal void InitializeDefaults()
        {
            Password = string.Empty;
            FileFormat = SlidesSaveFileFormat.Default;
        }

        #region SaveFormat

        internal static string ConvertFormatName(Aspose.Slides.Export.SaveFormat saveFormat)
        {
            return saveFormat.ToString();
        }

        internal Aspose.Slides.Export.SaveFormat ApplyFileFormat(Aspose.Slides.Export.SaveFormat saveFormat)
        {
            var format = saveFormat;

            switch (FileFormat)
            {
                case SlidesSaveFileFormat.Default:
                    format = saveFormat;
                    break;
                case SlidesSaveFileFormat.Pps:
                    format = Aspose.Slides.Export.SaveFormat.Ppt;
                    break;
                case SlidesSaveFileFormat.Ppt:
                    format = Aspose.Slides.Export.SaveFormat.Ppt;
                    break;
                case SlidesSaveFileFormat.Pdf:
                    format = Aspose.Slides.Export.SaveFormat.Pdf;
                    break;
                case SlidesSaveFileFormat.Xps:
                    format = Aspose.Slides.Export.SaveFormat.Xps;
                    break;

                case SlidesSaveFileFormat.Pptx:
                    format = Aspose.Slides.Export.SaveFormat.Pptx;
                    break;
                case SlidesSaveFileFormat.Ppsx:
                    format = Aspose.Slides.Export.SaveFormat.Ppsx;
                    break;
                case SlidesSaveFileFormat.Tiff:
                    format = Aspose.Slides.Export.SaveFormat.Tiff;
                    break;
                case SlidesSaveFileFormat.Odp:
                    format = Aspose.Slides.Export.SaveFormat.Odp;
                    break;
                case SlidesSaveFileFormat.Otp:
                    format = Aspose.Slides.Export.SaveFormat.Otp;
                    break;

                case SlidesSaveFileFormat.Pptm:
                    format = Aspose.Slides.Export.SaveFormat.Pptm;
                    break;
                case SlidesSaveFileFormat.Ppsm:
                    format = Aspose.Slides.Export.SaveFormat.Ppsm;
                    break;
                case SlidesSaveFileFormat.Potx:
                    format = Aspose.Slides.Export.SaveFormat.Potx;
                    break;
                case SlidesSaveFileFormat.Potm:
                    format = Aspose.Slides.Export.SaveFormat.Potm;
                    break;

                case SlidesSaveFileFormat.Html:
                    format = Aspose.Slides.Export.SaveFormat.Html;
                    break;
            }

            return format;
        }
        
        internal static Aspose.Slides.Export.SaveFormat MapSourceFormat(Aspose.Slides.SourceFormat sourceFormat)
        {
            var result = Aspose.Slides.Export.SaveFormat.Ppt;

            switch (sourceFormat)
            {
                case Aspose.Slides.SourceFormat.Ppt:
                    result = Aspose.Slides.Export.SaveFormat.Ppt;
                    break;

                case Aspose.Slides.SourceFormat.Pptx:
                    result = Aspose.Slides.Export.SaveFormat.Pptx;
                    break;

                case Aspose.Slides.SourceFormat.Odp:
                    result = Aspose.Slides.Export.SaveFormat.Odp;
                    break;
            }

            return result;
        }

        internal static Aspose.Slides.Export.SaveFormat MapSaveFormat(global::FileFormat type)
        {
            var result = Aspose.Slides.Export.SaveFormat.Pptx;

            switch (type)
            {
                case global::FileFormat.Odp:
                    result = Aspose.Slides.Export.SaveFormat.Odp;
                    break;
                case global::FileFormat.Otp:
                    result = Aspose.Slides.Export.SaveFormat.Otp;
                    break;
                case global::FileFormat.Ppt:
                    result = Aspose.Slides.Export.SaveFormat.Ppt;
                    break;
                case global::FileFormat.Pptm:
                    result = Aspose.Slides.Export.SaveFormat.Pptm;
                    break;
                case global::FileFormat.Pps:
                    result = Aspose.Slides.Export.SaveFormat.Ppt;
                    break;
                case global::FileFormat.Ppsm:
                    result = Aspose.Slides.Export.SaveFormat.Ppsm;
                    break;
                case global::FileFormat.Ppsx:
                    result = Aspose.Slides.Export.SaveFormat.Ppsx;
                    break;
                case global::FileFormat.Pptx:
                    result = Aspose.Slides.Export.SaveFormat.Pptx;
                    break;
                case global::FileFormat.Potx:
                    result = Aspose.Slides.Export.SaveFormat.Potx;
                    break;
                case global::FileFormat.Potm:
                    result = Aspose.Slides.Export.SaveFormat.Potm;
                    break;
            }

            return result;
        }

        internal static Aspose.Slides.Export.SaveFormat ResolveSaveFormat(SaveOptions options, global::FileFormat type)
        {
            var format = MapSaveFormat(type);

            var imagesOptions = options as SlidesSaveOptions;
            if (imagesOptions != null)
                format = imagesOptions.ApplyFileFormat(format);

            return format;
        }
        #endregion

    }
}
