using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Ebook
{
    /// <summary>
    /// Represents ePub package
    /// </summary>
    [ComVisible(false)]
    public sealed class EpubPackage : CustomPackage
    {
        #region Properties

        /// <summary>
        /// Gets the cover image of the ePub document
        /// </summary>
        public byte[] ImageCover
        {
            // The key must match the "cover-image" descriptor name. The bytes come back through
            // ToArray<byte> rather than the ToClass<string> used by the text properties.
            get { return GetValue("cover-image").ToArray<byte>(); }
        }

        /// <summary>
        /// Gets a package version
        /// </summary>
        public string Version
        {
            // Getter only; within this class the value is written through SetVersion.
            get { return GetValue("version").ToClass<string>(); }
        }

        /// <summary>
        /// Gets a unique identifier
        /// </summary>
        public string UniqueIdentifier
        {
            // Getter only, matching the Read access of the "unique-identifier" descriptor; the
            // value is written through SetUniqueIdentifier.
            get { return GetValue("unique-identifier").ToClass<string>(); }
        }

        /// <summary>
        /// Contains a summary of the resource.
        /// </summary>
        public string Abstract
        {
            get { return GetValue("dcterms:abstract").ToClass<string>(); }
            // The value goes straight to SetValue with no checks here, so null or empty text is
            // passed on as given.
            set { SetValue("dcterms:abstract", value); }
        }

        /// <summary>
        /// Contains information about who can access the resource or an indication of its security status.
        /// </summary>
        public string AccessRights
        {
            get { return GetValue("dcterms:accessRights").ToClass<string>(); }
            set { SetValue("dcterms:accessRights", value); }
        }

        /// <summary>
        /// Contains method by which items are added to a collection.
        /// </summary>
        public string AccrualMethod
        {
            get { return GetValue("dcterms:accrualMethod").ToClass<string>(); }
            set { SetValue("dcterms:accrualMethod", value); }
        }

        /// <summary>
        /// Contains the frequency with which items are added to a collection.
        /// </summary>
        public string AccrualPeriodicity
        {
            get { return GetValue("dcterms:accrualPeriodicity").ToClass<string>(); }
            set { SetValue("dcterms:accrualPeriodicity", value); }
        }

        /// <summary>
        /// Contains the policy governing the addition of items to a collection.
        /// </summary>
        public string AccrualPolicy
        {
            get { return GetValue("dcterms:accrualPolicy").ToClass<string>(); }
            set { SetValue("dcterms:accrualPolicy", value); }
        }

        /// <summary>
        /// Contains any alternative name for the resource.
        /// </summary>
        public string Alternative
        {
            get { return GetValue("dcterms:alternative").ToClass<string>(); }
            set { SetValue("dcterms:alternative", value); }
        }

        /// <summary>
        /// Contains a class of agents for whom the resource is intended or useful.
        /// </summary>
        public string Audience
        {
            get { return GetValue("dcterms:audience").ToClass<string>(); }
            set { SetValue("dcterms:audience", value); }
        }

        /// <summary>
        /// Contains date (often a range) that the resource became or will become available.
        /// </summary>
        public string Available
        {
            get { return GetValue("dcterms:available").ToClass<string>(); }
            set { SetValue("dcterms:available", value); }
        }

        /// <summary>
        /// Contains a bibliographic reference for the resource.
        /// </summary>
        public string BibliographicCitation
        {
            get { return GetValue("dcterms:bibliographicCitation").ToClass<string>(); }
            set { SetValue("dcterms:bibliographicCitation", value); }
        }

        /// <summary>
        /// Contains an established standard to which the described resource conforms.
        /// </summary>
        public string ConformsTo
        {
            get { return GetValue("dcterms:conformsTo").ToClass<string>(); }
            set { SetValue("dcterms:conformsTo", value); }
        }

        /// <summary>
        /// Contains the name of the person or organization that contributes to the content that you are describing.
        /// </summary>
        public string Contributor
        {
            get { return GetValue("dcterms:contributor").ToClass<string>(); }
            set { SetValue("dcterms:contributor", value); }
        }

        /// <summary>
        /// Contains the spatial or temporal topic of the resource, the spatial applicability of the resource, or the jurisdiction under which the resource is relevant.
        /// </summary>
        public string Coverage
        {
            get { return GetValue("dcterms:coverage").ToClass<string>(); }
            set { SetValue("dcterms:coverage", value); }
        }

        /// <summary>
        /// Contains date of creation of the resource.
        /// </summary>
        public string Created
        {
            // Dates are kept as strings, not DateTime, so any text, including a range, is stored
            // unchanged by this class.
            get { return GetValue("dcterms:created").ToClass<string>(); }
            set { SetValue("dcterms:created", value); }
        }

        /// <summary>
        /// Contains the name of the person or organization primarily responsible for creating the content that you are describing.
        /// </summary>
        public string Creator
        {
            get { return GetValue("dcterms:creator").ToClass<string>(); }
            set { SetValue("dcterms:creator", value); }
        }

        /// <summary>
        /// Contains the date applied to the content that you are describing
        /// </summary>
        public string Date
        {
            get { return GetValue("dcterms:date").ToClass<string>(); }
            set { SetValue("dcterms:date", value); }
        }

        /// <summary>
        /// Contains date of acceptance of the resource.
        /// </summary>
        public string DateAccepted
        {
            get { return GetValue("dcterms:dateAccepted").ToClass<string>(); }
            set { SetValue("dcterms:dateAccepted", value); }
        }

        /// <summary>
        /// Contains date of a statement of copyright.
        /// </summary>
        public string DateCopyrighted
        {
            get { return GetValue("dcterms:dateCopyrighted").ToClass<string>(); }
            set { SetValue("dcterms:dateCopyrighted", value); }
        }

        /// <summary>
        /// Contains date of submission of the resource.
        /// </summary>
        public string DateSubmitted
        {
            get { return GetValue("dcterms:dateSubmitted").ToClass<string>(); }
            set { SetValue("dcterms:dateSubmitted", value); }
        }

        /// <summary>
        /// Contains an account of the content of the resource.
        /// </summary>
        public string Description
        {
            get { return GetValue("dcterms:description").ToClass<string>(); }
            set { SetValue("dcterms:description", value); }
        }

        /// <summary>
        /// Contains a class of agents, defined in terms of progression through an educational or training context, for which the described resource is intended.
        /// </summary>
        public string EducationLevel
        {
            get { return GetValue("dcterms:educationLevel").ToClass<string>(); }
            set { SetValue("dcterms:educationLevel", value); }
        }

        /// <summary>
        /// Contains the size or duration of the resource.
        /// </summary>
        public string Extent
        {
            get { return GetValue("dcterms:extent").ToClass<string>(); }
            set { SetValue("dcterms:extent", value); }
        }

        /// <summary>
        /// Contains the file format, physical medium, or dimensions of the content.
        /// </summary>
        public string Format
        {
            get { return GetValue("dcterms:format").ToClass<string>(); }
            set { SetValue("dcterms:format", value); }
        }

        /// <summary>
        /// Contains a related resource that is substantially the same as the pre-existing described resource, but in another format.
        /// </summary>
        public string HasFormat
        {
            get { return GetValue("dcterms:hasFormat").ToClass<string>(); }
            set { SetValue("dcterms:hasFormat", value); }
        }

        /// <summary>
        /// Contains a related resource that is included either physically or logically in the described resource.
        /// </summary>
        public string HasPart
        {
            get { return GetValue("dcterms:hasPart").ToClass<string>(); }
            set { SetValue("dcterms:hasPart", value); }
        }

        /// <summary>
        /// Contains a related resource that is a version, edition, or adaptation of the described resource.
        /// </summary>
        public string HasVersion
        {
            get { return GetValue("dcterms:hasVersion").ToClass<string>(); }
            set { SetValue("dcterms:hasVersion", value); }
        }

        /// <summary>
        /// Contains an unambiguous reference to the resource within a given context.
        /// </summary>
        public string Identifier
        {
            get { return GetValue("dcterms:identifier").ToClass<string>(); }
            set { SetValue("dcterms:identifier", value); }
        }

        /// <summary>
        /// Contains a process by which the resource is intended to be used.
        /// </summary>
        public string InstructionalMethod
        {
            get { return GetValue("dcterms:instructionalMethod").ToClass<string>(); }
            set { SetValue("dcterms:instructionalMethod", value); }
        }

        /// <summary>
        /// Contains a related resource that is substantially the same as the described resource, but in another format.
        /// </summary>
        public string IsFormatOf
        {
            get { return GetValue("dcterms:isFormatOf").ToClass<string>(); }
            set { SetValue("dcterms:isFormatOf", value); }
        }

        /// <summary>
        /// Contains a related resource in which the described resource is physically or logically included.
        /// </summary>
        public string IsPartOf
        {
            get { return GetValue("dcterms:isPartOf").ToClass<string>(); }
            set { SetValue("dcterms:isPartOf", value); }
        }

        /// <summary>
        /// Contains a related resource that references, cites, or otherwise points to the described resource.
        /// </summary>
        public string IsReferencedBy
        {
            get { return GetValue("dcterms:isReferencedBy").ToClass<string>(); }
            set { SetValue("dcterms:isReferencedBy", value); }
        }

        /// <summary>
        /// Contains a related resource that supplants, displaces, or supersedes the described resource.
        /// </summary>
        public string IsReplacedBy
        {
            get { return GetValue("dcterms:isReplacedBy").ToClass<string>(); }
            set { SetValue("dcterms:isReplacedBy", value); }
        }

        /// <summary>
        /// Contains a related resource that requires the described resource to support its function, delivery, or coherence.
        /// </summary>
        public string IsRequiredBy
        {
            get { return GetValue("dcterms:isRequiredBy").ToClass<string>(); }
            set { SetValue("dcterms:isRequiredBy", value); }
        }

        /// <summary>
        /// Contains date of formal issuance (for example, publication) of the resource.
        /// </summary>
        public string Issued
        {
            get { return GetValue("dcterms:issued").ToClass<string>(); }
            set { SetValue("dcterms:issued", value); }
        }

        /// <summary>
        /// Contains a related resource of which the described resource is a version, edition, or adaptation.
        /// </summary>
        public string IsVersionOf
        {
            get { return GetValue("dcterms:isVersionOf").ToClass<string>(); }
            set { SetValue("dcterms:isVersionOf", value); }
        }

        /// <summary>
        /// Contains a language of the intellectual content of the resource.
        /// </summary>
        public string Language
        {
            get { return GetValue("dcterms:language").ToClass<string>(); }
            set { SetValue("dcterms:language", value); }
        }

        /// <summary>
        /// Contains a legal document giving official permission to do something with the resource.
        /// </summary>
        public string License
        {
            get { return GetValue("dcterms:license").ToClass<string>(); }
            set { SetValue("dcterms:license", value); }
        }

        /// <summary>
        /// Contains an entity that mediates access to the resource.
        /// </summary>
        public string Mediator
        {
            get { return GetValue("dcterms:mediator").ToClass<string>(); }
            set { SetValue("dcterms:mediator", value); }
        }

        /// <summary>
        /// Contains the material or physical carrier of the resource.
        /// </summary>
        public string Medium
        {
            get { return GetValue("dcterms:medium").ToClass<string>(); }
            set { SetValue("dcterms:medium", value); }
        }

        /// <summary>
        /// Contains date on which the resource was changed.
        /// </summary>
        public string Modified
        {
            get { return GetValue("dcterms:modified").ToClass<string>(); }
            set { SetValue("dcterms:modified", value); }
        }

        /// <summary>
        /// Contains a statement of any changes in ownership and custody of the resource since its creation that are significant for its authenticity, integrity, and interpretation.
        /// </summary>
        public string Provenance
        {
            get { return GetValue("dcterms:provenance").ToClass<string>(); }
            set { SetValue("dcterms:provenance", value); }
        }

        /// <summary>
        /// Contains the name of the entity that makes the resource available.
        /// </summary>
        public string Publisher
        {
            get { return GetValue("dcterms:publisher").ToClass<string>(); }
            set { SetValue("dcterms:publisher", value); }
        }

        /// <summary>
        /// Contains a related resource that is referenced, cited, or otherwise pointed to by the described resource.
        /// </summary>
        public string References
        {
            get { return GetValue("dcterms:references").ToClass<string>(); }
            set { SetValue("dcterms:references", value); }
        }

        /// <summary>
        /// Contains a related resource.
        /// </summary>
        public string Relation
        {
            get { return GetValue("dcterms:relation").ToClass<string>(); }
            set { SetValue("dcterms:relation", value); }
        }

        /// <summary>
        /// Contains a related resource that is supplanted, displaced, or superseded by the described resource.
        /// </summary>
        public string Replaces
        {
            get { return GetValue("dcterms:replaces").ToClass<string>(); }
            set { SetValue("dcterms:replaces", value); }
        }

        /// <summary>
        /// Contains a related resource that is required by the described resource to support its function, delivery, or coherence.
        /// </summary>
        public string Requires
        {
            get { return GetValue("dcterms:requires").ToClass<string>(); }
            set { SetValue("dcterms:requires", value); }
        }

        /// <summary>
        /// Contains information about rights held in and over the resource.
        /// </summary>
        public string Rights
        {
            get { return GetValue("dcterms:rights").ToClass<string>(); }
            set { SetValue("dcterms:rights", value); }
        }

        /// <summary>
        /// Contains the name of the person or organization that owns or manages rights over the resource.
        /// </summary>
        public string RightsHolder
        {
            get { return GetValue("dcterms:rightsHolder").ToClass<string>(); }
            set { SetValue("dcterms:rightsHolder", value); }
        }

        /// <summary>
        /// Contains a related resource from which the described resource is derived.
        /// </summary>
        public string Source
        {
            get { return GetValue("dcterms:source").ToClass<string>(); }
            set { SetValue("dcterms:source", value); }
        }

        /// <summary>
        /// Contains spatial characteristics of the resource.
        /// </summary>
        public string Spatial
        {
            get { return GetValue("dcterms:spatial").ToClass<string>(); }
            set { SetValue("dcterms:spatial", value); }
        }

        /// <summary>
        /// Contains a topic of the resource.
        /// </summary>
        public string Subject
        {
            get { return GetValue("dcterms:subject").ToClass<string>(); }
            set { SetValue("dcterms:subject", value); }
        }

        /// <summary>
        /// Contains a list of subunits of the resource.
        /// </summary>
        public string TableOfContents
        {
            get { return GetValue("dcterms:tableOfContents").ToClass<string>(); }
            set { SetValue("dcterms:tableOfContents", value); }
        }

        /// <summary>
        /// Contains temporal characteristics of the resource.
        /// </summary>
        public string Temporal
        {
            get { return GetValue("dcterms:temporal").ToClass<string>(); }
            set { SetValue("dcterms:temporal", value); }
        }

        /// <summary>
        /// Contains the name given to the resource.
        /// </summary>
        public string Title
        {
            get { return GetValue("dcterms:title").ToClass<string>(); }
            set { SetValue("dcterms:title", value); }
        }

        /// <summary>
        /// Contains the category or genre of the described resource.
        /// </summary>
        public string Type
        {
            get { return GetValue("dcterms:type").ToClass<string>(); }
            set { SetValue("dcterms:type", value); }
        }

        /// <summary>
        /// Contains date (often a range) of validity of a resource.
        /// </summary>
        public string Valid
        {
            get { return GetValue("dcterms:valid").ToClass<string>(); }
            set { SetValue("dcterms:valid", value); }
        }

        #endregion

        #region Methods

        #region Internal

        /// <summary>
        /// Internal writer for the getter-only ImageCover property; the array is handed to SetValue
        /// as given.
        /// </summary>
        internal void SetCoverImage(byte[] value)
        {
            SetValue("cover-image", value);
        }

        /// <summary>
        /// Internal writer for the getter-only Version property.
        /// </summary>
        internal void SetVersion(string value)
        {
            SetValue("version", value);
        }

        /// <summary>
        /// Internal writer for the getter-only UniqueIdentifier property.
        /// </summary>
        internal void SetUniqueIdentifier(string value)
        {
            SetValue("unique-identifier", value);
        }

        /// <summary>
        /// Registers a descriptor on the fly for a name missing from the fixed list, so text terms
        /// beyond the ones declared in GetPropertyDescriptors can still be stored.
        /// </summary>
        internal void SetTextProperty(string name, string value)
        {
            // A descriptor is added only for a non-null value and a non-empty name; the
            // ContainsKey check keeps Add from running twice for a name already declared or
            // registered earlier. A null value or empty name skips registration but still reaches
            // SetValue.
            if (value != null && !string.IsNullOrEmpty(name) && !GetDescriptors().ContainsKey(name))
                GetDescriptors().Add(name, new PropertyDescriptor(name, MetadataPropertyType.String));
            // Runs in every case, after registration, so a newly seen name already has its
            // descriptor when its value is stored.
            SetValue(name, value);
        }

        #endregion

        #region Override

        /// <summary>
        /// Each name yielded here is the same key string the property accessors pass to GetValue
        /// and SetValue, case included (for example "dcterms:accessRights"), so renaming a key
        /// means changing both places.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Read access matches the getter-only ImageCover property; within this class the value
            // is written through SetCoverImage.
            yield return new PropertyDescriptor("cover-image", MetadataPropertyType.ByteArray, PropertyAccessLevels.Read, Tags.Content.Thumbnail);
            // Read access matches the getter-only UniqueIdentifier property. This shares
            // Tags.PropertyType.Identifier with "dcterms:identifier", so that tag alone does not
            // single out one property.
            yield return new PropertyDescriptor("unique-identifier", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.PropertyType.Identifier);
            yield return new PropertyDescriptor("version", MetadataPropertyType.String, PropertyAccessLevels.Read);
            // Shares Tags.Content.Subject with "dcterms:subject", so two properties answer to that
            // tag.
            yield return new PropertyDescriptor("dcterms:abstract", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Subject);
            yield return new PropertyDescriptor("dcterms:accessRights", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:accrualMethod", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:accrualPeriodicity", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:accrualPolicy", MetadataPropertyType.String);
            // Shares Tags.Content.Title with "dcterms:title"; the alternative name is tagged as a
            // title too.
            yield return new PropertyDescriptor("dcterms:alternative", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title);
            yield return new PropertyDescriptor("dcterms:audience", MetadataPropertyType.String);
            // The Published tag goes on "dcterms:available", while "dcterms:issued" carries no
            // tag.
            yield return new PropertyDescriptor("dcterms:available", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Time.Published);
            yield return new PropertyDescriptor("dcterms:bibliographicCitation", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:conformsTo", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:contributor", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Contributor);
            yield return new PropertyDescriptor("dcterms:coverage", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:created", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Time.Created);
            yield return new PropertyDescriptor("dcterms:creator", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator);
            yield return new PropertyDescriptor("dcterms:date", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:dateAccepted", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:dateCopyrighted", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:dateSubmitted", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:description", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Description);
            yield return new PropertyDescriptor("dcterms:educationLevel", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:extent", MetadataPropertyType.String);
            // Shares Tags.Content.FileFormat with "dcterms:medium", so the format tag can match
            // either term.
            yield return new PropertyDescriptor("dcterms:format", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.FileFormat);
            yield return new PropertyDescriptor("dcterms:hasFormat", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:hasPart", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:hasVersion", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:identifier", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.PropertyType.Identifier);
            yield return new PropertyDescriptor("dcterms:instructionalMethod", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isFormatOf", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isPartOf", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isReferencedBy", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isReplacedBy", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isRequiredBy", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:issued", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:isVersionOf", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:language", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Language);
            yield return new PropertyDescriptor("dcterms:license", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Legal.UsageTerms);
            yield return new PropertyDescriptor("dcterms:mediator", MetadataPropertyType.String);
            // Shares Tags.Content.FileFormat with "dcterms:format".
            yield return new PropertyDescriptor("dcterms:medium", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.FileFormat);
            yield return new PropertyDescriptor("dcterms:modified", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Time.Modified);
            yield return new PropertyDescriptor("dcterms:provenance", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:publisher", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Publisher);
            yield return new PropertyDescriptor("dcterms:references", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:relation", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:replaces", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:requires", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:rights", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Legal.Copyright);
            yield return new PropertyDescriptor("dcterms:rightsHolder", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Legal.Owner);
            yield return new PropertyDescriptor("dcterms:source", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Origin.Source);
            yield return new PropertyDescriptor("dcterms:spatial", MetadataPropertyType.String);
            // Shares Tags.Content.Subject with "dcterms:abstract".
            yield return new PropertyDescriptor("dcterms:subject", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Subject);
            yield return new PropertyDescriptor("dcterms:tableOfContents", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.TableOfContents);
            yield return new PropertyDescriptor("dcterms:temporal", MetadataPropertyType.String);
            yield return new PropertyDescriptor("dcterms:title", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title);
            yield return new PropertyDescriptor("dcterms:type", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Type);
            // The Expired tag goes on "dcterms:valid", a date or range of validity kept as plain
            // text.
            yield return new PropertyDescriptor("dcterms:valid", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Time.Expired);
        }

        #endregion

        #endregion
    }
}
