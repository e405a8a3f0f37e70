/*
 * Reads and writes metadata of diagram documents through one shared DiagramLoader4 built over the
 * input stream. The base class and the constructor register lazy factories: CreateProperties
 * copies built-in and custom document properties into a DiagramPackage, and
 * CreateDocumentStatisticsPackage asks the statistics provider for counts. When GetIsLoaded is
 * false, properties are capped at five values and statistics come back null or throw. Saving runs
 * the base Save, which calls ApplyProperties only for pending changes, and then truncates the
 * stream and rewrites the whole diagram. Page sizes and preview rendering read the same loaded
 * diagram.
 */
using Aspose.Diagram;
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a root package class in Diagram document formats.
    /// </summary>
    public class DiagramRootPackage : DocumentRootPackage<DiagramPackage>
    {
        /// <summary>
        /// Shared by every member: it supplies the parsed diagram through GetValue and the options
        /// used for format mapping, and EnumerateDisposables hands it out for disposal.
        /// </summary>
        private readonly DiagramLoader4 diagramLoader;

        /// <summary>
        /// Built from the same loader and queried only when GetIsLoaded is true.
        /// </summary>
        private readonly DocumentStatisticsProvider statisticsProvider;

        internal DiagramRootPackage(Stream stream, LoadFormatHolder formatHolder)
            : base(stream)
        {
            this.diagramLoader = new DiagramLoader4(stream, formatHolder);
            this.statisticsProvider = new DocumentStatisticsProvider(this.diagramLoader);
            // The key must match the one read by the DocumentStatistics getter below.
            AddPropertyFactory("DocumentStatistics", CreateDocumentStatisticsPackage, true);
        }

        /// <summary>
        /// Gets the file type package.
        /// </summary>
        public new DiagramTypePackage FileType => (DiagramTypePackage)base.FileType;

        /// <summary>
        /// Gets the document statistics package.
        /// </summary>
        public DocumentStatistics DocumentStatistics
        {
            get
            {
                // The guard runs before the lazy value is touched, so an unloaded package throws
                // here instead of returning the null the factory would give.
                Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
                return GetValue("DocumentStatistics").ToClass<DocumentStatistics>();
            }
        }

        #region Overrides of DocumentRootPackage<DiagramPackage>

        internal override FileTypePackage GetFileTypePackage()
        {
            // The DiagramFormat found here is stored in the type package, and Normalize(DateTime)
            // later reads it back through FileType to choose its conversion.
            DiagramFormatMapper formatMapper = new DiagramFormatMapper(this.diagramLoader.GetOptions());
            return new DiagramTypePackage("application/vnd.visio", formatMapper.GetDiagramFormat(), GetFileExtension());
        }

        internal override DiagramPackage CreateProperties()
        {
            DiagramPackage diagramPackage = new DiagramPackage();
            Aspose.Diagram.DocumentProperties builtInProperties = this.diagramLoader.GetValue().DocumentProps;
            CustomPropCollection customProps = this.diagramLoader.GetValue().DocumentProps.CustomProps;
            byte[] previewImage = builtInProperties.PreviewPicture;
            Dictionary<string, object> properties = new Dictionary<string, object>
            {
                { "AlternateNames", builtInProperties.AlternateNames },
                { "BuildNumberCreated", builtInProperties.BuildNumberCreated },
                { "BuildNumberEdited", builtInProperties.BuildNumberEdited },
                { "Category", builtInProperties.Category },
                { "Company", builtInProperties.Company },
                { "Creator", builtInProperties.Creator },
                { "Desc", builtInProperties.Desc },
                { "Hyperlinkbase", builtInProperties.HyperlinkBase },
                { "Keywords", builtInProperties.Keywords },
                { "Language", builtInProperties.Language },
                { "Manager", builtInProperties.Manager },
                { "PreviewPicture", previewImage },
                { "Subject", builtInProperties.Subject },
                { "Template", builtInProperties.Template },
                { "TimeCreated", builtInProperties.TimeCreated },
                { "TimeEdited", builtInProperties.TimeEdited },
                { "TimePrinted", builtInProperties.TimePrinted },
                { "TimeSaved", builtInProperties.TimeSaved },
                { "Title", builtInProperties.Title },
            };
            // This counter is shared by both loops, so when GetIsLoaded is false at most five
            // values are stored in total, built-in entries first. With 19 built-in entries, the
            // custom loop then breaks on its first pass and stores no custom property.
            int count = 0;
            foreach (KeyValuePair<string, object> entry in properties)
            {
                if (!this.GetIsLoaded() && count >= 5)
                {
                    break;
                }

                diagramPackage.SetValue(entry.Key, entry.Value);
                count++;
            }

            int cnt = customProps.Count;
            for (int i = 0; i < cnt; i++)
            {
                if (!this.GetIsLoaded() && count >= 5)
                {
                    break;
                }

                CustomProp customProp = customProps[i];
                // Only boolean, date, number and string custom properties are copied. Any other
                // PropType is skipped.
                switch (customProp.PropType)
                {
                    case PropType.Boolean:
                        diagramPackage.SetValue(customProp.Name, (object)customProp.CustomValue.ValueBool);
                        break;
                    case PropType.DateTime:
                        diagramPackage.SetValue(customProp.Name, (object)customProp.CustomValue.ValueDate);
                        break;
                    case PropType.Number:
                        diagramPackage.SetValue(customProp.Name, (object)customProp.CustomValue.ValueNumber);
                        break;
                    case PropType.String:
                        diagramPackage.SetValue(customProp.Name, (object)customProp.CustomValue.ValueString);
                        break;
                    default:
                        continue;
                }
            }

            // Called once both loops have filled the package. DocumentRootPackage.Save makes the
            // same call after it applies changes.
            diagramPackage.CommitStore();
            return diagramPackage;
        }

        internal override void ApplyProperties(DiagramPackage package)
        {
            CustomPropCollection customProps;
            Aspose.Diagram.DocumentProperties diagramPackage;
            // Both handles point into the same DocumentProps of the loaded diagram. Every built-in
            // field below is overwritten, and null strings become empty through Normalize.
            customProps = this.diagramLoader.GetValue().DocumentProps.CustomProps;
            diagramPackage = this.diagramLoader.GetValue().DocumentProps;
            diagramPackage.Category = Normalize(package.Category);
            diagramPackage.Company = Normalize(package.Company);
            diagramPackage.Creator = Normalize(package.Creator);
            diagramPackage.HyperlinkBase = Normalize(package.HyperlinkBase);
            diagramPackage.Manager = Normalize(package.Manager);
            // The preview bytes are assigned as they are, without normalization.
            diagramPackage.PreviewPicture = package.PreviewPicture;
            diagramPackage.Subject = Normalize(package.Subject);
            diagramPackage.Template = Normalize(package.Template);
            diagramPackage.Title = Normalize(package.Title);
            diagramPackage.BuildNumberCreated = Normalize(package.BuildNumberCreated);
            diagramPackage.BuildNumberEdited = Normalize(package.BuildNumberEdited);
            diagramPackage.Desc = Normalize(package.Description);
            diagramPackage.Keywords = Normalize(package.Keywords);
            // Times pass through the format-dependent Normalize(DateTime) overload.
            diagramPackage.TimeCreated = Normalize(package.TimeCreated);
            diagramPackage.TimeEdited = Normalize(package.TimeEdited);
            diagramPackage.TimePrinted = Normalize(package.TimePrinted);
            diagramPackage.TimeSaved = Normalize(package.TimeSaved);
            diagramPackage.Language = Normalize(package.Language);
            diagramPackage.AlternateNames = Normalize(package.AlternateNames);
            // The custom collection is rebuilt from scratch, so a custom property removed from the
            // package also disappears from the document.
            customProps.Clear();
            foreach (var item in package)
            {
                MetadataProperty property = (MetadataProperty)item;
                // Built-in properties were already written through the fields above.
                if (property.Tags.Contains(Tags.Document.BuiltIn))
                {
                    continue;
                }

                // Custom properties with a null value are not written.
                if (property.Value != null)
                {
                    CustomProp customProperty = new CustomProp();
                    customProperty.CustomValue = new CustomValue();
                    customProperty.Name = property.Name;
                    switch (property.Value.Type)
                    {
                        case MetadataPropertyType.Double:
                            double? double_value = property.Value.ToStruct<double>();
                            if (double_value != null)
                            {
                                customProperty.PropType = PropType.Number;
                                customProperty.CustomValue.ValueNumber = (double)double_value;
                            }

                            break;
                        case MetadataPropertyType.Boolean:
                            bool? bool_value = property.Value.ToStruct<bool>();
                            if (bool_value != null)
                            {
                                customProperty.PropType = PropType.Boolean;
                                customProperty.CustomValue.ValueBool = (bool)bool_value;
                            }

                            break;
                        case MetadataPropertyType.String:
                            customProperty.PropType = PropType.String;
                            customProperty.CustomValue.ValueString = property.Value.ToString();
                            break;
                        case MetadataPropertyType.DateTime:
                            DateTime? datetime_value = property.Value.ToStruct<DateTime>();
                            if (datetime_value != null)
                            {
                                customProperty.PropType = PropType.DateTime;
                                customProperty.CustomValue.ValueDate = Normalize((DateTime)datetime_value);
                            }

                            break;
                        case MetadataPropertyType.TimeSpan:
                        // These value types are never added to the custom collection.
                        case MetadataPropertyType.Integer:
                        case MetadataPropertyType.Long:
                            continue;
                    }

                    customProps.Add(customProperty);
                }
            }
        }

        internal override void Save(Stream stream)
        {
            // The base call applies any pending property changes to the loaded diagram first.
            // Truncating the stream before writing keeps no stale trailing bytes when the new
            // output is shorter than the old content.
            base.Save(stream);
            this.diagramLoader.Load();
            stream.SetLength(0L);
            this.diagramLoader.SaveToStream(stream);
        }

        internal override ReadOnlyList<PageInfo> GetPages()
        {
            ReadOnlyList<PageInfo> pagesInfo = new ReadOnlyList<PageInfo>();
            for (int pageIndex = 0; pageIndex < this.diagramLoader.GetValue().Pages.Count; pageIndex++)
            {
                PageProps page = this.diagramLoader.GetValue().Pages[pageIndex].PageSheet.PageProps;
                // Page dimensions are scaled by PageScale over DrawingScale. For example,
                // PageScale 1, DrawingScale 4 and PageWidth 8.5 give a factor of 0.25 and a width
                // of 2.125 before MathUtility.Round. Page numbers start at 1.
                double scaleFactor = page.PageScale.Value / page.DrawingScale.Value;
                int pageWidth = (int)MathUtility.Round(page.PageWidth.Value * scaleFactor);
                int pageHeight = (int)MathUtility.Round(page.PageHeight.Value * scaleFactor);
                pagesInfo.AddItem(new PageInfo(pageWidth, pageHeight, pageIndex + 1));
            }

            return pagesInfo;
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions options)
        {
            var job = new DiagramPageRenderer(options, this.diagramLoader.GetValue());
            return job;
        }

        internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
            // Only the loader is handed out for disposal.
            yield return this.diagramLoader;
        }

        private DocumentStatistics CreateDocumentStatisticsPackage()
        {
            // When GetIsLoaded is false, no statistics are computed and the factory yields null.
            if (this.GetIsLoaded())
            {
                return this.statisticsProvider.GetStatistics();
            }

            return null;
        }

        /// <summary>
        /// Turns null into an empty string and returns any other string unchanged.
        /// </summary>
        private string Normalize(string s)
        {
            string s2 = s;
            if (s2 == null)
            {
                s2 = string.Empty;
            }

            return s2;
        }

        private DateTime Normalize(DateTime dateTime)
        {
            // Vdx dates pass through unchanged. Other formats mark the value Unspecified and then
            // call ToUniversalTime, which treats it as local time: in a UTC+2 zone, 12:00 becomes
            // 10:00 UTC.
            return this.FileType.DiagramFormat == DiagramFormat.Vdx
                ? dateTime
                : DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified).ToUniversalTime();
        }

        #endregion
    }
}
