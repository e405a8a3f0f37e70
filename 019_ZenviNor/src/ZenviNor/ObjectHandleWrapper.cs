/*
 * Wraps a CodedValue. When IsCodeTwentyThree holds, identity with one of two
 * StyleCatalog.Primitives2 entries sets the start or end marker; otherwise the owner comes from
 * CssLength.FromValue. With code twenty-three and neither entry matched, every field keeps its
 * default.
 */
namespace ZenviNor
{
	internal sealed class ObjectHandleWrapper : TypedWrapper
    {
        private readonly WeightedOwner owner;
        private bool isStartMarker;
        private bool isEndMarker;

        private ObjectHandleWrapper(CodedValue descriptor)
            : base(descriptor)
        {
            if (IsCodeTwentyThree())
            {
                // The (object) casts force reference comparison, so only that exact instance
                // matches.
                if ((object)StyleCatalog.Primitives2.fjtf == (object)descriptor)
                {
                    this.isStartMarker = true;
                    return;
                }

                if ((object)StyleCatalog.Primitives2.fjtg == (object)descriptor)
                {
                    this.isEndMarker = true;
                    return;
                }
            }
            else
            {
                this.owner = CssLength.FromValue((UnsupportedRecordBase)(object)descriptor);
            }
        }

        internal static ObjectHandleWrapper Create(CodedValue descriptor) => new ObjectHandleWrapper(descriptor);

		#region Proper

        public WeightedOwner GetOwner() => this.owner;

        public bool IsStartMarker() => this.isStartMarker;

        public bool IsEndMarker() => this.isEndMarker;

		#endregion
    }
}
