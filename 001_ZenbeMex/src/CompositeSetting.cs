/*
 * Holds four required components and converts them to and from an ordered four-item list.
 * Instances come either from the public constructor, which rejects nulls, or from FromObject,
 * ParseFrom and ParseLoose, which hand a ValueList2 to the private constructor. GetDataHandle
 * writes the components back in the same order the private constructor reads them, so the two must
 * stay in step.
 */
using System;

internal sealed class CompositeSetting : DocumentHandleBase {
    private readonly Binding firstComponent;
    private readonly Asn1Factory secondComponent;
    private readonly Asn1Factory thirdComponent;
    private readonly IntegerValue fourthComponent;
    
    public CompositeSetting(Binding first, Asn1Factory second, Asn1Factory third, IntegerValue fourth) {
        this.firstComponent = first ?? throw new ArgumentNullException(StringTable.cgza(1245981470));
        this.secondComponent = second ?? throw new ArgumentNullException(StringTable.cgza(1245981451));
        this.thirdComponent = third ?? throw new ArgumentNullException(StringTable.cgza(1245981440));
        this.fourthComponent = fourth ?? throw new ArgumentNullException(StringTable.cgza(1245981437));
    }
    
    private CompositeSetting(ValueList2 items) {
        int count = items.Count;
        // Only exactly four items are accepted. The count is appended to the message, so a
        // three-item list reports 3.
        if ((count != 4)) {
            throw new ArgumentException((StringTable.cgza(1246002690) + count), StringTable.cgza(1245981418));
        }
        this.firstComponent = Binding.eelf(items[0]);
        this.secondComponent = Asn1Factory.egcd(items[1]);
        this.thirdComponent = Asn1Factory.egcd(items[2]);
        this.fourthComponent = IntegerValue.dbxi(items[3]);
    }
    
    /// <summary>
    /// Null yields null instead of throwing, and an existing CompositeSetting is returned as the
    /// same instance rather than rebuilt.
    /// </summary>
    public static CompositeSetting FromObject(object source) {
        if ((source == null)) {
            return null;
        }
        CompositeSetting setting = source as CompositeSetting;
        if ((null != setting)) {
            return setting;
        }
        return new CompositeSetting(ValueList2.brye(source));
    }
    
    public static CompositeSetting ParseFrom(ValueSource2 source, bool flag) {
        return new CompositeSetting(ValueList2.brye(source, flag));
    }
    
    /// <summary>
    /// Works like ParseFrom, except that the list comes from ValueList2.bryf instead of brye.
    /// </summary>
    public static CompositeSetting ParseLoose(ValueSource2 source, bool flag) {
        return new CompositeSetting(ValueList2.bryf(source, flag));
    }
    
    public Binding GetFirstComponent() {
        return firstComponent;
    }

    public Asn1Factory GetSecondComponent() {
        return secondComponent;
    }

    public Asn1Factory GetThirdComponent() {
        return thirdComponent;
    }

    public IntegerValue GetFourthComponent() {
        return fourthComponent;
    }

    public override Asn1Object GetDataHandle() {
        ItemList2 se = new ItemList2(new DocumentHandleBase[] {
                    firstComponent,
                    secondComponent,
                    thirdComponent,
                    fourthComponent});
        return se;
    }
}
