/*
 * Adds an optional proxy attribute, typed as anyURI, to the members inherited from
 * InstanceWithExtra, and supplies an adapter for the element.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "instance_node_type")]
    public class InstanceNode : InstanceWithExtra
    {
        private string _proxy;

        [XmlAttribute(DataType = "anyURI", AttributeName = "proxy")]
        public string Proxy
        {
            get
            {
                return this._proxy;
            }
            set
            {
                this._proxy = value;
            }
        }

        /// <summary>
        /// Each call wraps this instance in a new OwnerBinding.
        /// </summary>
        internal override ElementHolder CreateAdapter() => new OwnerBinding(this);
    }
}
