/*
 * NodeBase2 wrapper around a ScopeToken. Its factories build the token from a string, an arbitrary
 * object or a SourceStream, and zip() delegates to that token.
 */
namespace ZenbeMex
{
    internal sealed class ZipSource : NodeBase2
    {
        private readonly ScopeToken token;

        private ZipSource(ScopeToken token)
        {
            this.token = token;
        }

        public ZipSource(string value)
        {
            token = new ScopeToken(value);
        }

        public static ZipSource FromObject(object value)
        {
            // Null gives null, and an existing ZipSource is returned as the same instance; any
            // other value is converted by ScopeToken.cdfm.
            if (value == null)
            {
                return null;
            }

            return value switch
            {
                ZipSource result => result,
                _ => new ZipSource(ScopeToken.cdfm(value)),
            };
        }

        public static ZipSource FromStream(SourceStream source, bool flag)
        {
            return new ZipSource(ScopeToken.cdfm(source, flag));
        }

        public static ZipSource FromReader(SourceStream source, bool flag)
        {
            // Takes the same arguments as FromStream, but the token is built by cdfn instead of
            // cdfm.
            return new ZipSource(ScopeToken.cdfn(source, flag));
        }

        public ScopeToken GetSource()
        {
            return token;
        }

        public override AsnObject zip()
        {
            return token.zip();
        }
    }
}
