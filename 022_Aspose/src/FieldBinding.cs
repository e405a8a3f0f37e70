/*
 * Links a reflected field to the object that holds it, optionally with another sampler as value
 * parser. Every public constructor chains to the private one, which passes 18 to the base, and
 * then hands each argument to hxq in order.
 */
using System.Reflection;

internal sealed partial class FieldBinding : ChannelSamplerBase
{
    private object designObject;
    private FieldInfo fieldInfo;
    private ChannelSamplerBase valueParser;

    #region constructors

    public FieldBinding(FieldInfo fieldInfo, object designObject) : this()
    {
        hxq(fieldInfo);

        hxq(designObject);
    }

    public FieldBinding(FieldInfo fieldInfo, object designObject, ChannelSamplerBase valueParser) : this(fieldInfo, designObject)
    {
        hxq(valueParser);
    }

    FieldBinding() : base(18) { }

    #endregion

}
