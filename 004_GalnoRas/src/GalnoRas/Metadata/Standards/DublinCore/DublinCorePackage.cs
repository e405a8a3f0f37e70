namespace GalnoRas.Metadata.Standards.DublinCore
{  
	/// <summary>
	/// Represents Dublin Core properties package.
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DublinCorePackage : Common.CustomPackage
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        readonly System.Xml.XmlNode xmlNode;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        readonly Common.PropertyAccessLevels accessLevel;

        /// <summary>
        /// The node is stored as given and GetXml reads it on every call, so a null node makes
        /// GetXml throw NullReferenceException.
        /// </summary>
        internal DublinCorePackage(System.Xml.XmlNode xmlNode, Common.PropertyAccessLevels accessLevel) : base(Common.MetadataType.DublinCore)
        {
            this.xmlNode = xmlNode;
            // Every descriptor this package creates gets this same access level, whether it comes
            // from the fixed list or is added later.
            this.accessLevel = accessLevel;
        }

		/// <summary>Gets the value of dc:contributor.</summary>
		/// <returns>The value of dc:contributor.</returns>
        public string Contributor
        {
            // The key must match a descriptor name yielded by the list method below. Every other
            // getter follows the same rule with its own dc: name.
            get { return GetValue("dc:contributor").ToClass<string>(); }
        }

		/// <summary>Gets the value of dc:coverage.</summary>
		/// <returns>The value of dc:coverage.</returns>
        public string Coverage
        {
            get { return GetValue("dc:coverage").ToClass<string>(); }
        }

		/// <summary>Gets the value of dc:creator.</summary>
		/// <returns>the value of dc:creator.</returns>
        public string Creator
        {
            get { return GetValue("dc:creator").ToClass<string>(); }
        }

		/// <summary>Gets the value of the dc:date.</summary>
		/// <returns>the value of dc:date.</returns>
        public string Date
        {
            get { return GetValue("dc:date").ToClass<string>(); }
        }

		/// <summary>Gets value of dc:description.</summary>
		/// <returns>The value of dc:description.</returns>
        public string Description
        {
            get { return GetValue("dc:description").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:format.</summary>
		/// <returns>The value of dc:format.</returns>
        public string Format
        {
            get { return GetValue("dc:format").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:language.</summary>
		/// <returns>The value of dc:language.</returns>
        public string Language
        {
            get { return GetValue("dc:language").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:publisher.</summary>
		/// <returns>The value of dc:publisher.</returns>
        public string Publisher
        {
            get { return GetValue("dc:publisher").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:relation.</summary>
		/// <returns>The value of dc:relation.</returns>
        public string Relation
        {
            get { return GetValue("dc:relation").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:source.</summary>
		/// <returns>The value of dc:source.</returns>
        public string Source
        {
            get { return GetValue("dc:source").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:subject.</summary>
		/// <returns>The value of dc:subject.</returns>
        public string Subject
        {
            get { return GetValue("dc:subject").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:title.</summary>
		/// <returns>The value of dc:title.</returns>
        public string Title
        {
            get { return GetValue("dc:title").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:type.</summary>
		/// <returns>The value of dc:type.</returns>
        public string Type
        {
            get { return GetValue("dc:type").ToClass<string>(); }
        }

		/// <summary>Gets value of dc:rights.</summary>
		/// <returns>The value of dc:rights.</returns>
        public string Rights
        {
            get { return GetValue("dc:rights").ToClass<string>(); }
        }

		/// <summary>Gets value of  dc:identifier.</summary>
		/// <returns>The value of dc:identifier.</returns>
        public string Identifier
        {
            get { return GetValue("dc:identifier").ToClass<string>(); }
        }

        internal string GetXml()
        {
            // OuterXml includes the node's own element and its attributes, not only its children.
            return xmlNode.OuterXml;
        }

        internal override Common.MetadataProperty CreateProperty(string name, Common.PropertyValue propertyValue)
        {            
            // A name outside the fixed dc: list is registered on first use, so names not listed
            // below can still become properties.
            if (!GetDescriptors().ContainsKey(name))
            {
                // The descriptor takes the type of the first value seen. Later values under the
                // same name keep that registered type.
                GetDescriptors().Add(name, new Common.PropertyDescriptor(name, propertyValue.Type, accessLevel));
            }
            return base.CreateProperty(name, propertyValue);
        }

        /// <summary>
        /// This is an iterator, so it yields lazily and builds new descriptor objects on each
        /// enumeration. The order is the declaration order below.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<Common.PropertyDescriptor> FetchKnownPropertyDescriptors()
        {            
            yield return new Common.PropertyDescriptor("dc:contributor", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Person.Contributor });
            // coverage, date and relation are given no tagging category, unlike the other fields.
            yield return new Common.PropertyDescriptor("dc:coverage", Common.MetadataPropertyType.String, accessLevel);
            yield return new Common.PropertyDescriptor("dc:creator", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Person.Creator });
            yield return new Common.PropertyDescriptor("dc:date", Common.MetadataPropertyType.String, accessLevel);
            yield return new Common.PropertyDescriptor("dc:description", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.Description });
            yield return new Common.PropertyDescriptor("dc:format", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.FileFormat });
            yield return new Common.PropertyDescriptor("dc:language", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.Language });
            yield return new Common.PropertyDescriptor("dc:publisher", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Person.Publisher });
            yield return new Common.PropertyDescriptor("dc:relation", Common.MetadataPropertyType.String, accessLevel);
            yield return new Common.PropertyDescriptor("dc:source", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Origin.Source });
            yield return new Common.PropertyDescriptor("dc:subject", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.Subject });
            yield return new Common.PropertyDescriptor("dc:title", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.Title });
            yield return new Common.PropertyDescriptor("dc:type", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Content.Type });
            yield return new Common.PropertyDescriptor("dc:rights", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.Legal.Copyright });
            yield return new Common.PropertyDescriptor("dc:identifier", Common.MetadataPropertyType.String, accessLevel, new[] { Tagging.Tags.PropertyType.Identifier });
        }
    }    
}
