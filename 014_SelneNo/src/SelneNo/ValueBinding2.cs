/*
 * Exposes one slot, currentItem, through an ActionBinding that PropertyContainer holds. The
 * binding carries a getter, a setter, the ValueBindingSet type and the names ColorMap and
 * BorderColor.
 */
namespace SelneNo
{
    using System;

    internal sealed class ValueBinding2 : PropertyContainer
    {
        private ValueBindingSet currentItem;

        public ValueBinding2()
        {
            this.entries.Add(
                new ActionBinding(
                    new ValueFactory<object>(() => this.GetCurrentItem()),
                    new Action<object>(this.SetCurrentItemValue),
                    typeof(ValueBindingSet),
                    new[] { "ColorMap", "BorderColor" }));
        }

        public ValueBindingSet GetCurrentItem()
        {
            return this.currentItem;
        }

        public void SetCurrentItem(ValueBindingSet value)
        {
            this.currentItem = value;
        }

        /// <summary>
        /// Untyped setter used by the binding. null is stored as is, while a value of any type
        /// other than ValueBindingSet throws InvalidCastException.
        /// </summary>
        private void SetCurrentItemValue(object value)
        {
            this.SetCurrentItem((ValueBindingSet)value);
        }
    }
}
