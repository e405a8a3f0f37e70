using System;

namespace SelneNo
{
    /// <summary>
    /// Serializator identifier. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializerId : System.Attribute
    {
    }
}
