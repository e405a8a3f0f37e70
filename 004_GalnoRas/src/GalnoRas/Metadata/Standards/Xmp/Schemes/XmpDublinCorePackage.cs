namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System;
    using System.Collections.Generic;

    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the Dublin Core <see cref="XmpPackage" /> (http://www.dublincore.org).
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpDublinCorePackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpDublinCorePackage"/> class, with the "dc" prefix and the <see cref="XmpNamespaces.DublinCore"/> namespace.
        /// </summary>
        public XmpDublinCorePackage()
            : base("dc", XmpNamespaces.DublinCore)
        {
        }

        /// <summary>
        /// Sets the name of the person(s) 
        /// (for example, "Michael Jones") that contributed to the content of the resource. 
        /// Bag value type. Unordered array of strings (<see cref="XmpText"/>).
        /// </summary>
        public string[] Contributors { set => SetStringArray("dc:contributor", value, XmpArrayType.Unordered); }

        /// <summary>
        /// Gets or sets the extent or scope of the content of the resource. 
        /// Simple value type. String value (<see cref="XmpText"/>).
        /// </summary>
        public string Coverage { 
            // Scalar text properties read through GetComplex and write through Set under the same
            // key. The key must match the scalar descriptor for dc:coverage.
            get => GetComplex("dc:coverage"); 
            set => Set("dc:coverage", value);
        } 

        /// <summary>
        /// Sets the name of the person(s) 
        /// or organization(s) primarily responsible for making the content of the resource. 
        /// Seq value type. 
        /// Array of strings (<see cref="XmpText"/>) that specifies an ordered list of "creators" 
        /// that you can then manipulate by appending, prepending, deleting and adding entries.
        /// </summary>
        public string[] Creators { set => SetStringArray("dc:creator", value, XmpArrayType.Ordered); }

        /// <summary>
        /// Sets the point or period of time associated with the content of the resource. 
        /// Seq value type (<see cref="XmpArrayType.Ordered" />). 
        /// Array of strings (<see cref="XmpDate"/>) that specifies an ordered list of "dates" 
        /// that you can then manipulate by appending, prepending, deleting and adding entries.
        /// </summary>
        public DateTime[] Dates { set => SetDateArray("dc:date", value, XmpArrayType.Ordered); }

        /// <summary>
        /// Gets or sets a textual description of the content of the resource. 
        /// Simple value type <see cref="XmpValue.XmpText" /> as chunk of text or 
        /// <see cref="XmpValue.XmpLangAlt" /> as collection of language-specific alternative strings.
        /// </summary>
        public XmpLangAlt Descriptions
        { 
            // Reads back the language alternative registered by CreateLangAlt for dc:description.
            // SetDescription replaces the whole collection with one entry built from a single
            // string.
            get => GetLangAlt("dc:description"); 
            set => Set("dc:description", value);
        } 

        /// <summary>
        /// Gets or sets the file format, physical medium, 
        /// or dimensions of the resource. Examples of dimensions include size, duration, color depth, 
        /// and so on. Best practice is to use IANA MIME type (<see cref="XmpText"/>).
        /// </summary>
        public string Format 
        { 
            // Format is listed with the FileFormat tag, so a different key here would detach the
            // value from that tag's searches.
            get => GetComplex("dc:format"); 
            set => Set("dc:format", value);
        }

        /// <summary>
        /// Gets or sets the unambiguous reference to the resource within a given context 
        /// (<see cref="XmpText"/>).
        /// </summary>
        public string Identifier
        {
            // Identifier is the one entry tagged by property type, Tags.PropertyType.Identifier,
            // rather than by a content category.
            get => GetComplex("dc:identifier"); 
            set => Set("dc:identifier", value);
        }

        /// <summary>
        /// Sets the language of the intellectual content of the resource. 
        /// Best practice is to use the "RFC 3066" standard (<see cref="XmpText"/>).
        /// </summary>
        public string[] Languages { set => SetStringArray("dc:language", value, XmpArrayType.Unordered); }

        /// <summary>
        /// Sets the name of the person(s) or organization(s) 
        /// that is making the resource available. 
        /// Bag value type. Unordered array of strings (<see cref="XmpText"/>).
        /// </summary>
        public string[] Publishers { set => SetStringArray("dc:publisher", value, XmpArrayType.Unordered); }

        /// <summary>
        /// Sets the relationship to other documents. 
        /// Bag value type. Unordered array of string (<see cref="XmpText" />).
        /// </summary>
        public string[] Relations { set => SetStringArray("dc:relation", value, XmpArrayType.Unordered); }

        /// <summary>
        /// Gets or sets the information about rights held in and over the resource. 
        /// Simple value type <see cref="XmpValue.XmpText" /> as chunk of text or 
        /// <see cref="XmpValue.XmpLangAlt" /> as collection of language-specific alternative strings.
        /// </summary>
        public XmpLangAlt Rights
        { 
            // Shares the language-alternative pattern with Descriptions and Titles. SetRights
            // overwrites any existing alternatives with one new XmpLangAlt.
            get => GetLangAlt("dc:rights"); 
            set => Set("dc:rights", value);
        } 

        /// <summary>
        /// Gets or sets the unique identifier of the work 
        /// from which this resource was derived (<see cref="XmpText" />).
        /// </summary>
        public string Source 
        { 
            // Must use the same key as the descriptor tagged Tags.Origin.Source.
            get => GetComplex("dc:source"); 
            set => Set("dc:source", value);
        } 

        /// <summary>
        /// Sets the topic of the content of the resource; 
        /// typically, subject will be expressed as keywords, key phrases, 
        /// or classification codes that describe a topic of the resource (<see cref="XmpText" />).
        /// </summary>
        public string[] Subjects { set => SetStringArray("dc:subject", value, XmpArrayType.Unordered); } 

        /// <summary>
        /// Gets or sets the name given to the resource. 
        /// Simple value type <see cref="XmpValue.XmpText" /> as chunk of text or 
        /// <see cref="XmpValue.XmpLangAlt" /> as collection of language-specific alternative strings.
        /// </summary>
        public XmpLangAlt Titles
        { 
            // SetTitle replaces every alternative with one, so titles in other languages are lost
            // unless the full XmpLangAlt is assigned here.
            get => GetLangAlt("dc:title"); 
            set => Set("dc:title", value);
        }

        /// <summary>
        /// Sets the nature or genre of the content of the resource. 
        /// Type can include general categories, functions, genres, or aggregation levels 
        /// for content. 
        /// Bag value type. Array of strings (<see cref="XmpText"/>) that specifies an unordered list of "types" 
        /// that you can then manipulate by appending, prepending, deleting and adding entries.
        /// </summary>
        public string[] Types { set => SetStringArray("dc:type", value, XmpArrayType.Unordered); }

        /// <summary>
        /// Sets the person or organization responsible for making contributions to the content of the resource (e.g. "Virginia Smith"). 
        /// </summary>
        public void SetContributor(string contributor) => Contributors = new[] { contributor };

        /// <summary>
        /// Sets the person or organization primarily responsible for making the content of the resource (e.g. "Virginia Smith").
        /// </summary>
        public void SetCreator(string creator) => Creators = new[] { creator };

        /// <summary>
        /// Sets the point in time associated with an event in the life cycle of resource.
        /// </summary>
        public void SetDate(DateTime date) => Dates = new[] { date };

        /// <summary>
        /// Sets the account of the content of the resource (e.g. "Four score and seven years ago...").
        /// </summary>
        public void SetDescription(string description) => Descriptions = new XmpLangAlt(description);

        /// <summary>
        /// Sets the language of the intellectual content of the resource (e.g. "en").
        /// </summary>
        public void SetLanguage(string language) => Languages = new[] { language };

        /// <summary>
        /// Sets the name of the person or organization that is making the resource available.
        /// </summary>
        public void SetPublisher(string publisher) => Publishers = new[] { publisher };

        /// <summary>
        /// Sets the relationship to other documents (e.g. "Fourscore and Seven")
        /// </summary>
        public void SetRelation(string relation) => Relations = new[] { relation };

        /// <summary>
        /// Sets rights management information for the resource (e.g. copyright message).
        /// </summary>
        public void SetRights(string rights) => Rights = new XmpLangAlt(rights);

        /// <summary>
        /// Sets the topic of the content of the resource (e.g. "speech")
        /// </summary>
        public void SetSubject(string subject) => Subjects = new[] { subject };

        /// <summary>
        /// Sets the name given to the resource (e.g. "Gettysburg Address").
        /// </summary>
        public void SetTitle(string title) => Titles = new XmpLangAlt(title);

        /// <summary>
        /// Sets the nature or genre of the content of the resource (e.g. "text"). 
        /// </summary>
        public void SetType(string type) => Types = new[] { type };

        /// <summary>
        /// Enumerates properties of schema.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through all properties.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // This list must stay in step with the property keys above. Each array's Ordered or
            // Unordered kind here must match what its setter passes to SetStringArray or
            // SetDateArray. The method is an iterator, so the factories run again on every
            // enumeration and always in this order. Entries given no tag (coverage, date and
            // relation) cannot be found by tag-based searches.
            yield return XmpPropertyDescriptor.CreateArray("dc:contributor", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Person.Contributor);
            yield return XmpPropertyDescriptor.CreateScalar("dc:coverage", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateArray("dc:creator", typeof(XmpText), XmpArrayType.Ordered, PropertyAccessLevels.Full, Tags.Person.Creator);
            // dc:date is the only array whose items are XmpDate rather than XmpText, which is why
            // Set routes it separately. It is Ordered, like dc:creator, matching the kind passed
            // by the Dates setter.
            yield return XmpPropertyDescriptor.CreateArray("dc:date", typeof(XmpDate), XmpArrayType.Ordered, PropertyAccessLevels.Full);
            // Description, rights and title are language alternatives. Their getters use
            // GetLangAlt and their single-string helpers wrap the text in a new XmpLangAlt, so all
            // three places must change together.
            yield return XmpPropertyDescriptor.CreateLangAlt("dc:description", PropertyAccessLevels.Full, Tags.Content.Description);            
            yield return XmpPropertyDescriptor.CreateScalar("dc:format", typeof(XmpText), PropertyAccessLevels.Full, Tags.Content.FileFormat);
            yield return XmpPropertyDescriptor.CreateScalar("dc:identifier", typeof(XmpText), PropertyAccessLevels.Full, Tags.PropertyType.Identifier);            
            yield return XmpPropertyDescriptor.CreateArray("dc:language", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Content.Language);
            yield return XmpPropertyDescriptor.CreateArray("dc:publisher", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Person.Publisher);
            yield return XmpPropertyDescriptor.CreateArray("dc:relation", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full);            
            yield return XmpPropertyDescriptor.CreateLangAlt("dc:rights", PropertyAccessLevels.Full, Tags.Legal.Copyright);            
            yield return XmpPropertyDescriptor.CreateScalar("dc:source", typeof(XmpText), PropertyAccessLevels.Full, Tags.Origin.Source);            
            yield return XmpPropertyDescriptor.CreateArray("dc:subject", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Content.Subject);            
            yield return XmpPropertyDescriptor.CreateLangAlt("dc:title", PropertyAccessLevels.Full, Tags.Content.Title);            
            yield return XmpPropertyDescriptor.CreateArray("dc:type", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Content.Type);            
        }    

        /// <summary>
        /// Only the name "dc:date" leaves the inherited path and goes through SetArray; every other
        /// name keeps base behaviour. The literal must match the Dates setter and the descriptor
        /// for dc:date, or dates will silently take the generic route.
        /// </summary>
        public override void Set(string name, XmpArray value)
        {
            // set another property handler for date type
            if ("dc:date" == name)
            {
                // Array setters for dc:date reach this through SetDateArray and Set, so no date
                // array is handed to base.Set.
                SetArray(name, value);
            }
            else
            {
                // Every other array name, including the bags and the creator sequence, keeps the
                // inherited handling.
                base.Set(name, value);
            }
        }    
    }
}
