/*
 * Builds one binding per entry returned by cjtf.bffo(), so each slot in the result matches the
 * entry at the same index. Only entries whose GetMode() is 2 and which are RecordCollection
 * instances are accepted; each is wrapped in a PatternApplier together with cjtf, cjtg and the
 * glyph source given to the constructor, and any other entry throws.
 */
using SelneNo.IO.StreamExtensions;
using SelneNo.FileFormats.Tiff.PhotometricInterpretations;
using SelneNo.FileFormats.Tiff.PhotometricInterpretations.BlackIsZero;
using System.Runtime.CompilerServices;

internal sealed class  ChildItemBuilder : BaseHandler
{
    private IGlyphSource glyphSource;
    internal ChildItemBuilder(BuildContext2 stream, IParseHandle options, IGlyphSource lzw)
		: base(stream, options)
	{
        this.glyphSource = lzw;
	}

    protected override void __ndeb5c9479187ebe07eaa5c47()
	{
        // The array is sized before the loop, so an exception partway through leaves the later
        // slots null.
        this.cjth = new Binding[this.cjtf.bffo().Count];
        for (int i = 0; i < this.cjtf.bffo().Count; i++)
		{
            if (this.cjtf.bffo()[i].GetMode() == 2)
			{
                RecordCollection t = this.cjtf.bffo()[i] as RecordCollection;
                if (t == null)
				{
                       throw new ArgumentError(string.Format("Image #{0:d2}:P is not found. IFD does not contain mandatory tag 'PhotometricInterpretation'.", this.cjtf.bffl()));
				}
               this.cjth[i] = new PatternApplier(t, this.cjtf, this.cjtg, this.glyphSource);
			}
			else
			{
                throw new ComponentTypeException(string.Format("Image #{0:d2}: {1} is not supported.", this.cjtf.bffl(), this.cjtf.bffo()[i].GetMode()));
			}
		}
	}
}
