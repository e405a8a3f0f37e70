using System;

namespace SelneNo
{
    /// <summary>
    /// Serializer attribute allowing to specify type of serialized object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false)]
    public class SerializerAttribute : System.Attribute
    {
        /// <summary>
        /// Serialiazator type.
        /// </summary>
        private readonly System.Type serializerType;

        /// <summary>
        /// Specific constructor is internal to prevent user inheritation. 
        /// </summary>
        /// <param name="serializerType">Serializator type.</param>
        internal SerializerAttribute(System.Type serializerType)
        {
            // Because the constructor is internal, only this assembly can apply the attribute, and
            // AllowMultiple is false, so each class or struct names at most one serializer type.
            this.serializerType = serializerType;
        }

        /// <summary>
        /// Gets serializator type.
        /// </summary>
        public System.Type SerializatorType
        {
            get { return serializerType; }
        }
    }
}
