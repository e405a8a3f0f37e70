using System;
using Aspose.OMR.ImageProcessing;
using System.Reflection;
using Aspose.OMR.Elements;
using System.Collections;
using Aspose.OMR;
using System.Drawing;

namespace Aspose.OMR {
    public class OmrEngine {
        private readonly ProcessingPipeline m_pipeline;
        private OmrTemplate m_template;
        private OmrConfig m_config;

        /// <summary>
        /// Initializes a new instance of the <see cref="OmrEngine"/> class.
        /// </summary>
        /// <param name="template">The OMR document.</param>
        /// <param name="pipeline">The processing pipeline.</param>
        public OmrEngine(OmrTemplate template, ProcessingPipeline pipeline) {
            if (template == null) {
                throw new ArgumentNullException("omrDocument");
            }

            this.Template = template;
            // The pipeline is not null-checked. A null pipeline fails only later, when a page is
            // processed or the pipeline is replaced.
            m_pipeline = pipeline;
            m_config = new OmrConfig();
        }

        /// <summary>
        /// Gets or sets the OMR template.
        /// </summary>
        /// <value>
        /// The OMR template.
        /// </value>
        public OmrTemplate Template {
            get { return m_template; }
            set { m_template = value; }
        }

        /// <summary>
        /// Gets the processing pipeline.
        /// </summary>
        /// <value>
        /// The processing pipeline.
        /// </value>
        public ProcessingPipeline ProcessingPipeline {
            get { return m_pipeline; }
        }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public OmrConfig Configuration {
            get { return m_config; }
            set {
                if (value == null) 
                    throw new ArgumentNullException("Configuration must not be NULL."); 
           
                m_config = value; 
            }
        }

        #region Public methods
        /// <summary>
        /// Replaces the processing pipeline.
        /// </summary>
        /// <param name="newPipeline">The new pipeline.</param>
        public void ChangeProcessingPipeline(ProcessingPipeline newPipeline) {
            // This clears the instance that is also exposed through the ProcessingPipeline
            // property, so existing holders see the new contents. Passing that same instance would
            // empty it before copying.
            m_pipeline.Clear();
            foreach (IProcessingAlgorithm processor in newPipeline) {
                m_pipeline.Add(processor);
            }
        }

        /// <summary>
        /// Renders the image.
        /// </summary>
        /// <param name="documentImages"></param>
        /// <returns></returns>
        public OmrProcessingResult ExtractData(OmrImage[] documentImages) {
            if (documentImages == null) {
                throw new ArgumentNullException("documentImages");
            }

            if (Template == null) {
                throw new InvalidOperationException("OMR Template must be defined.");
            }

            int index = 0;
            // Result slots follow template page order. A slot stays null for a null image.
            Hashtable[] result = new Hashtable[Template.Pages.Count];
            foreach (OmrImage bitmap in documentImages) {
                if (index < Template.Pages.Count) {
                    Hashtable data;
                    // A null image skips its page, but it still consumes an index so later images
                    // stay aligned with their pages.
                    if (bitmap == null) {
                        data = null;
                    } else {
                        OmrPage page = Template.Pages[index];
                        // The pipeline modifies the image buffer in place before the page reads
                        // its marks, so the caller's image is altered.
                        ApplyCustomImageProcessing(bitmap, page);
                        data = page.ExtactData(bitmap, m_config);
                    }
                    result[index] = data;
                    index++;
                } else {
                    // More images than template pages are rejected as soon as the first surplus
                    // image is reached.
                    throw new ArgumentOutOfRangeException("documentImages", "OMR images count mismatch");
                }
                
            }

            // Fewer images than template pages are rejected, so every page must have an image slot.
            if (index < Template.Pages.Count) {
                throw new ArgumentOutOfRangeException("documentImages", "OMR images count mismatch");
            }

            return new OmrProcessingResult(result);
        }
        #endregion

        private void ApplyCustomImageProcessing(OmrImage image, OmrPage page) {
            Elements.BasicElement omrElement = null;
            Rectangle area = new Rectangle();

            foreach (Elements.BasicElement element in page.Elements) {
                omrElement = element;
                // Elements that handle their own imaging, such as OCR text fields, are skipped so
                // that thresholding does not destroy their pixels.
                if (Attribute.IsDefined(omrElement.GetType(), typeof(Elements.CustomImageProcessingAttribute)))
                    continue;

                RectangleF rect = new RectangleF(omrElement.Position, omrElement.Size);
                // Unlike the OCR element, this area receives only the resolution transform and is
                // not adjusted to the specific image.
                area = Utils.Transform(rect, image.Resolution);
                m_pipeline.Process(image, area);

            }
        }
    }
}
