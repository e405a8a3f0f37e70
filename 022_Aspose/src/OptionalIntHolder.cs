/*
 * Holds an optional integer limit and registers a binding for it with the base class's member
 * list. The setter casts the object to int?, so null or a boxed int works and any other type
 * throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

internal sealed class OptionalIntHolder : SettingsBase
{
    private int? limit;

    public OptionalIntHolder()
      : base()
    {
            Provider<object> getter_ = (Provider<object>) (() => (object) this.Limit());
      Action<object> setter_ = (Action<object>) (v => this.Limit((int?) v));
      List<BindingDescriptor> members = this.adhe;
      Provider<object> getter = getter_;
      Action<object> setter = setter_;
      string typeName = StringTable.DecodeString(2109637514);
      Type type = typeof (int?);
      string[] typeArgs = new string[1]{ typeName };
      members.Add(new BindingDescriptor(getter, setter, type, typeArgs));
    }

    public int? Limit()
    {
      return this.limit;
    }

    public void Limit(int? value)
    {
      this.limit = value;
    }
}
