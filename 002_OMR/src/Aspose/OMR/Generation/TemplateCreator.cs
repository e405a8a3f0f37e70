/*
 * Builds a generated OMR template in memory. The constructor creates a TemplateDocument with one
 * page, and each Add method creates an element, puts it on that page and registers it with a
 * CoordinateMap. Export then serializes the document and the plugin list to JSON. Subscribe is the
 * shared path for every element except reference points: it decides whether an element joins the
 * page at once or only after the map reports successful validation. Elements that fail validation
 * are taken off the page through the same hook, so the page and the map stay linked until layout
 * is done.
 */
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.OMRFile;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;

namespace Aspose.OMR.Generation
{
    internal class TemplateCreator
    {
        /// <summary>
        /// The single page that every added element goes into; it is set once in the constructor.
        /// </summary>
        internal OMRFile.OmrPage page;
        internal TemplateDocument template;

        /// <summary>
        /// Marks the document as generated, with an empty TemplateId and FinalizationComplete
        /// false. AddPage takes width before height, the reverse of this constructor's parameter
        /// order.
        /// </summary>
        internal TemplateCreator(string templateName, int height, int width)
        {
            template = new TemplateDocument();
            template.IsGenerated = true;
            template.Name = templateName;
            template.TemplateId = string.Empty;
            template.FinalizationComplete = false;
            page = template.AddPage(width, height);
        }

        /// <summary>
        /// Plugins stays null when the three-argument constructor is used, and Export passes it on
        /// unchanged.
        /// </summary>
        public TemplateCreator(string templateName, int height, int width, List<PluginContent> plugins)
            : this(templateName, height, width)
        {
            Plugins = plugins;
        }

        private List<PluginContent> Plugins { get; }

        /// <summary>
        /// skipIndentation true gives compact output from ToJson; false gives ToIndentedJson output
        /// of the same template and plugins.
        /// </summary>
        internal string Export(bool skipIndentation)
        {
            if (skipIndentation)
            {
                return ResultsSerializer.ToJson(template, Plugins);
            }
            return ResultsSerializer.ToIndentedJson(template, Plugins);
        }

        /// <summary>
        /// Returns the group, already on the page, so the caller can go on filling it.
        /// </summary>
        internal BubbleGroup AddChoiceBox(string title, Rectangle rect, CoordinateMap current, int threshold = -1, bool? multiselect = null)
        {
            BubbleGroup xml = new BubbleGroup(rect, title);
            xml.Multiselect = multiselect;
            Subscribe(xml, current, false, false);
            return xml;
        }

        internal BubbleSheetElement AddCompositeGrid(string title, Rectangle rect, CoordinateMap current)
        {
            BubbleSheetElement array1 = new BubbleSheetElement();
            array1.Name = title;
            array1.SetRect(rect);
            Subscribe(array1, current, false, false);
            return array1;
        }

        internal BubbleSection AddNumericGrid(string title, Rectangle rect, CoordinateMap current)
        {
            BubbleSection elem = new BubbleSection();
            elem.Name = title;
            elem.SetRect(rect);
            Subscribe(elem, current, false, false);
            return elem;
        }

        internal QuestionSheet AddScoreGroup(string title, CoordinateMap current)
        {
            QuestionSheet scoreGroup = new QuestionSheet();
            scoreGroup.Name = title;
            Subscribe(scoreGroup, current, false, false);
            return scoreGroup;
        }

        internal TargetValueEntry AddReplaceTrigger(string name, string target, string value, CoordinateMap current)
        {
            TargetValueEntry rt = new TargetValueEntry() { Name = name, Target = target, Value = value };
            Subscribe(rt, current, false, false);
            return rt;
        }

        internal BubbleField AddCheckBox(string name, int threshold, CoordinateMap current, bool? multiselect = null)
        {
            var checkBox = new BubbleField()
            {
                Name = name,
                Threshold = threshold,
                Multiselect = multiselect
            };
            Subscribe(checkBox, current, false, false);
            return checkBox;
        }

        /// <summary>
        /// Reference points go straight onto the page without a CoordinateOMR wrapper, so no
        /// validation handler can remove them.
        /// </summary>
        internal void AddReferencePoints(ReferenceOmrElement[] refPoints)
        {
            for (int i = 0; i < refPoints.Length; i++)
            {
                page.Elements.Add(refPoints[i]);
            }
        }

        internal void AddRotationPointPosition(RotationPointPosition rotationPointPosition)
        {
            page.RotationPointPosition = rotationPointPosition;
        }

        internal void AddGrid(ElementGroup omr, CoordinateMap current)
        {
            Subscribe(omr, current, false, false);
        }

        /// <summary>
        /// The only element registered through AddGraphic. With delayedAdding true it reaches the
        /// page only after successful validation.
        /// </summary>
        internal BubbleFieldElement AddClipArea(string name, Rectangle rect, bool required, CoordinateMap current, bool delayedAdding)
        {
            BubbleFieldElement section = new BubbleFieldElement();
            section.Name = name;
            section.Required = required;
            section.SetRect(rect);
            Subscribe(section, current, delayedAdding, true);
            return section;
        }

        /// <summary>
        /// Barcodes are always delayed, so one that never validates never appears on the page.
        /// </summary>
        internal void AddBarcode(string elementName, Rectangle rect, BarcodeType type, QRVersion qrVersion, int rotationAngle, CoordinateMap current)
        {
            BarcodeElementModel barcode = new BarcodeElementModel();
            barcode.Name = elementName;
            barcode.BarcodeType = type;
            barcode.QrVersion = qrVersion;
            barcode.RotationAngle = rotationAngle;
            barcode.SetRect(rect);
            Subscribe(barcode, current, true, false);
        }

        /// <summary>
        /// delayed chooses between adding now and adding in the success handler.
        /// impactTemplateGeneration chooses AddGraphic, keyed by the wrapper's SectionName with -1,
        /// over AddOMR. Both handlers capture omr and page, so they act on this creator's page
        /// whenever the map raises them.
        /// </summary>
        private void Subscribe(OmrElement omr, CoordinateMap current, bool delayed, bool impactTemplateGeneration)
        {
            CoordinateOMR coordOmr = new CoordinateOMR(omr);

            if (delayed)
            {
                coordOmr.OnSuccessfullValidation += (r) => page.Elements.Add(omr);
            }
            else
            {
                page.Elements.Add(omr);
            }

            // Registered in both modes, so a failure after an immediate add takes the element back
            // off the page.
            coordOmr.OnFailedValidation += () => page.Elements.Remove(omr);

            if (impactTemplateGeneration)
            {
                current.AddGraphic(coordOmr.SectionName, coordOmr, -1);
            }
            else 
            {
                current.AddOMR(coordOmr);
            }
        }
    }
}
