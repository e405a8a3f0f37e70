/// <summary>
/// Builds one binding for each descriptor listed by cjtf.bffo(), picking the binding class from the
/// descriptor's mode and handing each binding the glyph source passed to the constructor.
/// </summary>
internal sealed class HandlerBuilder : BaseHandler
{
    private IGlyphSource glyphSource;

    internal HandlerBuilder(BuildContext2 context, IParseHandle handle, IGlyphSource source) : base(context, handle)
    {
        glyphSource = source;
    }

    /// <summary>
    /// Mode 2 must be a NameOnlyDescriptor and becomes a PatternMatcher, and mode 3 must be a
    /// LabelProvider and becomes a TryMatchFilter. A type that doesn't fit its mode throws
    /// ArgumentError, and any other mode throws ComponentTypeException, leaving later slots of cjth
    /// null.
    /// </summary>
    protected override void __ndeb5c9479187ebe07eaa5c47()
    {
        cjth = new Binding[cjtf.bffo().Count];
        for (int i = 0; i < cjtf.bffo().Count; i++)
        {
            switch (cjtf.bffo()[i].GetMode())
            {
                case 2:
                    var descriptor = cjtf.bffo()[i] as NameOnlyDescriptor;

                    if (descriptor == null)
                    {
                        throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
                    }

                    cjth[i] = new PatternMatcher(descriptor, cjtf, cjtg, glyphSource);
                    break;
                case 3:
                    var provider = cjtf.bffo()[i] as LabelProvider;

                    if (provider == null)
                    {
                        throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
                    }

                    cjth[i] = new TryMatchFilter(provider, cjtf, cjtg, glyphSource);
                    break;
                default:
                    throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312504356), cjtf.bffl(), cjtf.bffo()[i].GetMode()));
            }
        }
    }
}
