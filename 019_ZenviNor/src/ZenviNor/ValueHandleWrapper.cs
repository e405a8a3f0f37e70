/*
 * Wraps a CodedValue that is either one of two StyleCatalog.Primitives2 sentinel instances,
 * matched by reference, or a value whose CssLength weight becomes the handle.
 */
namespace ZenviNor
{
	internal sealed class ValueHandleWrapper : TypedWrapper
    {
        private bool isStartSentinel;
        private bool isEndSentinel;
        private int handleValue;

        private ValueHandleWrapper(CodedValue descriptor) : base(descriptor)
        {
            if ((object)StyleCatalog.Primitives2.fjui == (object)descriptor)
            {
                this.isStartSentinel = true;
                return;
            }

            if ((object)StyleCatalog.Primitives2.fjwa == (object)descriptor)
            {
                this.isEndSentinel = true;
                return;
            }

            // Sentinel instances return early and keep handleValue at 0; otherwise the weight is
            // cast to int.
            this.handleValue = (int)CssLength.FromValue((UnsupportedRecordBase)(object)descriptor).Weight();
        }

        internal static ValueHandleWrapper Create(CodedValue descriptor) => new ValueHandleWrapper(descriptor);

		#region Proper

        public bool IsStartSentinel() => isStartSentinel;

        public bool IsEndSentinel() => isEndSentinel;

        public int GetHandleValue() => handleValue;

		#endregion
    }
}
