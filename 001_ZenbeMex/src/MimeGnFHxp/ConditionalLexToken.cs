/*
 * A token type over aUQ with fixed property values, a copy method and a static Parse that runs a
 * fresh instance over a source.
 */
namespace MimeGnFHxp
{
internal sealed class ConditionalLexToken : aUQ
    
{
        public ConditionalLexToken()
        {
        }
        internal override int d => 9217;

        internal override int b => 1;

        internal override int m => 1;

        internal override string t => dFk.O(-2125588374);

        protected override void aUQiFu()
        {
        }

        internal override aUQ aUQiFL3()
        {
            ConditionalLexToken token = new ConditionalLexToken();
            aUQiFAK(token);
            return token;
        }

        /// <summary>
        /// Both need AUZiFg() non-null; T then needs S3() and h() true, while K holds when S3() is
        /// false or h() is true.
        /// </summary>
        internal override bool T => AUZiFg() != null && AUZiFg().N().S3() && h();
        internal override bool K => AUZiFg() != null && (!AUZiFg().N().S3() || h());

        internal static int Parse(vUq source, sUq options)
        {
            ConditionalLexToken token = new ConditionalLexToken();
            token.nr(options);
            token.AUZiFN(source);
            return token.AUZiFz();
        }
    }
}
