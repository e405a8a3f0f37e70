/*
 * Overrides only CreateAdapter, returning a new DefaultObjectFactory3 around this instance on each
 * call; with no XmlType attribute, the class name serves as its XML type name.
 */
using System;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    public class InstanceVisualScene : InstanceWithExtra
    {
        internal override ElementHolder CreateAdapter() => new DefaultObjectFactory3(this);
    }
}
