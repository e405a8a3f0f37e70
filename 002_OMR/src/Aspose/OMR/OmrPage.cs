using System;
using System.Collections;
using Aspose.OMR.Elements;
using Aspose.OMR.NonPublicWarehouse.Extensions;

namespace Aspose.OMR
{
    /// <summary>
    /// Represents a page of an OMR document
    /// </summary>
    public class OmrPage
    {
        private readonly OmrElementsCollection elements;
        private double width;
        private double height;
        private OmrImage sheetImage;
        private OmrConfig config;

        /// <summary>
        /// Initializes a new instance of the OmrPage class.
        /// </summary>
        public OmrPage()
        {
            this.elements = new OmrElementsCollection();
        }

        /// <summary>
        /// Gets and Sets the width of the page in pixels
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The width passed in is negative</exception>
        public double Width
        {
            get { return this.width; }
            set
            {
                // Zero is allowed. A width of zero means unset, and template loading rejects
                // elements on such a page.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.width = value;
            }
        }

        /// <summary>
        /// Gets and Sets the height of the page in pixels
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The height passed in is negative</exception>
        public double Height
        {
            get { return this.height; }
            set
            {
                // Zero is allowed, with the same meaning as for Width.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the optional original image of the OMR document page from which the <see cref="OmrPage"/> gets 
        /// data from.
        /// </summary>
        public OmrImage SheetImage { get { return this.sheetImage; } set { this.sheetImage = value; } }

        /// <summary>
        /// Gets the <see cref="OmrElementsCollection">collection</see> that represents
        /// the elements of the OMR sheet.
        /// </summary>
        public OmrElementsCollection Elements => this.elements;

        /// <summary>
        /// Gets or sets a OmrConfig object to be used to analyze questions in this page with prioity over the
        /// same valued config passed to OmrEngine class.
        /// </summary>
        public OmrConfig Configuration { get { return this.config; } set { this.config = value; } }

        /// <summary>
        /// Extracts the data from the elements contained in the page
        /// and returns a Hashtable containing element names and their extracted data
        /// </summary>
        /// <param name="documentImage">The image to extract element data from</param>
        /// <param name="config">The config used to analyze and extract the data</param>
        /// <returns>Hashtable containing element names and their extracted data</returns>
        /// <exception cref="ArgumentNullException">The documentImage passed in is null</exception>
        /// <exception cref="ArgumentNullException">
        /// The configuration passed in is null and the page also doesnt have a configuration
        /// </exception>
        public Hashtable ExtactData(OmrImage documentImage, OmrConfig config)
        {
            if (documentImage == null)
            {
                throw new ArgumentNullException("documentImage");
            }
            // A null config is accepted when the page has its own configuration.
            if (config == null && this.Configuration == null)
            {
                throw new ArgumentNullException("config");
            }

            // The page configuration replaces the engine one as a whole. The two are not merged
            // field by field.
            var mergedConfig = this.Configuration ?? config;
            
            // Element names are the keys, so when two elements share a name the later one
            // overwrites the earlier.
            var extractedData = new Hashtable(this.Elements.Count);

            foreach (BasicElement elem in this.Elements)
            {
                // Each element reads from the same image instance, in collection order.
                var extractedObj = elem.ExtractData(documentImage, mergedConfig);

                extractedObj.NotNull();

                // Each value is a non-generic dictionary derived from what the element returned.
                extractedData[elem.Name] = extractedObj.ToNonGenericDictionary();
            }

            extractedData.NotNull();

            return extractedData;
        }
    }
}
