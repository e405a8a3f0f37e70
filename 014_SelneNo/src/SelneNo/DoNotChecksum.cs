using System;

namespace SelneNo
{
    /// <summary>
    /// Do not checksum attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DoNotChecksum : System.Attribute
    {
    }
}
