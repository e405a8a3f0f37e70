/*
 * Exposes a label, a target store and an optional count both as typed get and set pairs and as
 * entries in the inherited entries list. Each entry pairs an object-typed getter and setter with
 * the property type and two strings.
 */
using System;

internal sealed class PropertyBindingHost : PropertyContainer
{
        private string _label;
        private ObjectPropertyStore _target;
        private int? _count;

        public PropertyBindingHost()
        {
                // The setters cast from object, so applying a value of the wrong type throws
                // InvalidCastException. The entries appear in the order of these three Add calls.
                entries.Add(new ActionBinding(new ValueFactory<object>(GetLabelValue), new Action<object>(value => SetLabel((string)value)), typeof(string), new string[] { StringTable.GetString(1523055121), StringTable.GetString(1522932355) }));
                entries.Add(new ActionBinding(new ValueFactory<object>(GetTargetValue), new Action<object>(SetTargetValue), typeof(ObjectPropertyStore), new string[] { StringTable.GetString(1522730051), StringTable.GetString(1522687968) }));
                // Unlike the other two entries, the count entry's first string is empty. Casting
                // null to int? gives a null count rather than an exception.
                entries.Add(new ActionBinding(new ValueFactory<object>(GetCountValue), new Action<object>(value => SetCount((int?)value)), typeof(int?), new string[] { string.Empty, StringTable.GetString(1522738390) }));
        }

        public string GetLabel()
        {
                return _label;
        }

        public void SetLabel(string value)
        {
                _label = value;
        }

        public ObjectPropertyStore GetTarget()
        {
                return _target;
        }

        public void SetTarget(ObjectPropertyStore value)
        {
                _target = value;
        }

        public int? GetCount()
        {
                return _count;
        }

        public void SetCount(int? value)
        {
                _count = value;
        }

        private object GetLabelValue()
        {
                return GetLabel();
        }

        private object GetTargetValue()
        {
                return GetTarget();
        }

        private void SetTargetValue(object value)
        {
                SetTarget((ObjectPropertyStore)value);
        }

        private object GetCountValue()
        {
                // A count with no value boxes to null.
                return GetCount();
        }
}
