/*
 * Apply defers to the base step and, when that returns true, sets the item's v flag if unset,
 * returning the base result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal abstract class FlaggingStepBase : nk
    {
        internal FlaggingStepBase(RecordBase record, ChannelOptions options) : base(record, options) { }
        public override bool Apply(ItemRecord item)
        {
            bool result = base.Apply(item);
            if (result && !item.v())
            {
                item.v(true);
            }
            return result;
        }
    }
