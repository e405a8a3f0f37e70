/*
 * Property container for a list of doubles, exposed through one ActionBinding added to the
 * inherited entries at construction. The binding's getter returns the list; its setter casts the
 * incoming object to List<double>.
 */
using System;
using System.Collections.Generic;

internal sealed class NumericListState : PropertyContainer {

  List<double> values;

  public NumericListState():base() {
    entries.Add(new ActionBinding(new ValueFactory<object>(()=>{
        return GetValues();
    }), new Action<object>((value)=>{
        SetValuesFromObject(value);
    }), typeof(List<double>), new string[] { StringTable.GetString(1522739171), string.Empty }));
  }

  public List<double> GetValues() {
    return values;
  }

  public void SetValues(List<double> value) {
    values = value;
  }

  void SetValuesFromObject(object value) {
    SetValues(((List<double>) value));
  }

}
