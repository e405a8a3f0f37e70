using System;

namespace SelneNo
{
    /// <summary>
    /// Do not serialize attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DoNotSerialize : System.Attribute
    {
    }
}
