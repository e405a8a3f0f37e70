/*
 * Property container that registers two descriptors, one for an int value and one for a double,
 * each with a getter, a setter, a type and a two-entry name array.
 */
using System;

namespace Aspose.PSD
{
  internal sealed partial class ParameterSet : ResourceContainer
  {
    private int intValue;
    private double realValue;

    public ParameterSet()
    {
      // The second name entry is empty for both descriptors.
      this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.GetIntValue), new Action<object>(this.SetIntValue), typeof (int), new string[2]
      {
        StringTable.GetString(1625646862),
        string.Empty
      }));
      // The same method name RealValueAccessor serves as both getter and setter. C# picks the
      // overload that matches each delegate's signature.
      this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.RealValueAccessor), new Action<object>(this.RealValueAccessor), typeof (double), new string[2]
      {
        StringTable.GetString(1625647097),
        string.Empty
      }));
    }
  }
}
