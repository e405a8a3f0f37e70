/*
 * Stores thirty-seven optional settings as private fields: sixteen nullable ints, nine nullable
 * doubles, seven nullable bools, three lists of doubles and two enum values. The constructor
 * registers each one in the inherited items collection as a descriptor. A descriptor holds an
 * object-typed getter and setter bound to this instance, the declared value type and two names, so
 * code working from the collection can reach every value without the fields. Registrations run in
 * field order, 01 to 37.
 */
using System;
using System.Collections.Generic;

namespace Aspose.PSD
{
    internal sealed partial class ExtendedPropertyBag : ResourceContainer
    {
        /// <summary>
        /// A null here means the value was never given, and the other nullable scalar fields follow
        /// the same rule. Through the object getter, a value of 5 becomes a boxed int 5 and null
        /// becomes a null reference.
        /// </summary>
        private int? property01;

        /// <summary>
        /// A set double? boxes to a plain double and an unset one becomes a null reference, so
        /// callers test for null rather than for a Nullable wrapper.
        /// </summary>
        private double? property02;

        private double? property03;

        private double? property04;

        private double? property05;

        private double? property06;

        private int? property07;

        private double? property08;

        private int? property09;

        /// <summary>
        /// Like the other bool? fields, this has three states: true, false and unset.
        /// </summary>
        private bool? property10;

        private int? property11;

        private int? property12;

        private int? property13;

        private int? property14;

        private double? property15;

        private bool? property16;

        private double? property17;

        /// <summary>
        /// The list fields start null, and an empty list is a different state from a list that was
        /// never assigned.
        /// </summary>
        private List<double> property18;

        private List<double> property19;

        private List<double> property20;

        private int? property21;

        private bool? property22;

        private int? property23;

        private bool? property24;

        private int? property25;

        private int? property26;

        private bool? property27;

        private bool? property28;

        private double? property29;

        /// <summary>
        /// ShadingKind is not nullable, so this field starts at the enum's zero value and, unlike
        /// the fields around it, has no unset state.
        /// </summary>
        private ShadingKind property30;

        private int? property31;

        private int? property32;

        /// <summary>
        /// Like property30, this is a non-nullable enum that starts at its zero value.
        /// </summary>
        private AngleUnitKind property33;

        private int? property34;

        private bool? property35;

        private int? property36;

        private int? property37;

        /// <summary>
        /// Each getter and setter delegate is bound to this instance, so every descriptor stays
        /// tied to the bag that registered it.
        /// </summary>
        public ExtendedPropertyBag()
        {
            // typeof(int?) is Nullable<int>, not int, while a value boxed from an int? has runtime
            // type int. The two types therefore differ when compared directly.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty01), new Action<object>(SetProperty01), typeof(int?), new string[] { StringTable.GetString(1625628405), StringTable.GetString(1625566840) }));
            // Both names in each pair come from numbered StringTable lookups; the numbers are
            // lookup keys, not the names themselves.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty02), new Action<object>(SetProperty02), typeof(double?), new string[] { StringTable.GetString(1625628377), StringTable.GetString(1625566215) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty03), new Action<object>(SetProperty03), typeof(double?), new string[] { StringTable.GetString(1625628367), StringTable.GetString(1625626995) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty04), new Action<object>(SetProperty04), typeof(double?), new string[] { StringTable.GetString(1625628337), StringTable.GetString(1625626945) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty05), new Action<object>(SetProperty05), typeof(double?), new string[] { StringTable.GetString(1625628321), StringTable.GetString(1625626809) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty06), new Action<object>(SetProperty06), typeof(double?), new string[] { StringTable.GetString(1625628307), StringTable.GetString(1625626937) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty07), new Action<object>(SetProperty07), typeof(int?), new string[] { StringTable.GetString(1625646631), StringTable.GetString(1625626929) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty08), new Action<object>(SetProperty08), typeof(double?), new string[] { StringTable.GetString(1625624906), StringTable.GetString(1625646675) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty09), new Action<object>(SetProperty09), typeof(int?), new string[] { StringTable.GetString(1625628127), StringTable.GetString(1625646960) }));
            // This is the first bool? registration, and like the other nullable entries its
            // declared type keeps the Nullable form.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty10), new Action<object>(SetProperty10), typeof(bool?), new string[] { StringTable.GetString(1625628292), StringTable.GetString(1625646614) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty11), new Action<object>(SetProperty11), typeof(int?), new string[] { StringTable.GetString(1625628008), StringTable.GetString(1625627040) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty12), new Action<object>(SetProperty12), typeof(int?), new string[] { StringTable.GetString(1625627985), StringTable.GetString(1625646700) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty13), new Action<object>(SetProperty13), typeof(int?), new string[] { StringTable.GetString(1625627969), StringTable.GetString(1625646606) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty14), new Action<object>(SetProperty14), typeof(int?), new string[] { StringTable.GetString(1625627954), StringTable.GetString(1625646599) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty15), new Action<object>(SetProperty15), typeof(double?), new string[] { StringTable.GetString(1625627931), StringTable.GetString(1625646832) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty16), new Action<object>(SetProperty16), typeof(bool?), new string[] { StringTable.GetString(1625646825), StringTable.GetString(1625646804) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty17), new Action<object>(SetProperty17), typeof(double?), new string[] { StringTable.GetString(1625646797), StringTable.GetString(1625646761) }));
            // This registration and the next two declare List<double>, a reference type, which can
            // be null without a Nullable wrapper.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty18), new Action<object>(SetProperty18), typeof(List<double>), new string[] { StringTable.GetString(1625627926), StringTable.GetString(1625646754) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty19), new Action<object>(SetProperty19), typeof(List<double>), new string[] { StringTable.GetString(1625628152), StringTable.GetString(1625646667) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty20), new Action<object>(SetProperty20), typeof(List<double>), new string[] { StringTable.GetString(1625628140), StringTable.GetString(1625646747) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty21), new Action<object>(SetProperty21), typeof(int?), new string[] { StringTable.GetString(1625646740), StringTable.GetString(1625646450) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty22), new Action<object>(SetProperty22), typeof(bool?), new string[] { StringTable.GetString(1625628097), StringTable.GetString(1625646443) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty23), new Action<object>(SetProperty23), typeof(int?), new string[] { StringTable.GetString(1625646436), StringTable.GetString(1625646418) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty24), new Action<object>(SetProperty24), typeof(bool?), new string[] { StringTable.GetString(1625646411), StringTable.GetString(1625646398) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty25), new Action<object>(SetProperty25), typeof(int?), new string[] { StringTable.GetString(1625646391), StringTable.GetString(1625646364) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty26), new Action<object>(SetProperty26), typeof(int?), new string[] { StringTable.GetString(1625628064), StringTable.GetString(1625646357) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty27), new Action<object>(SetProperty27), typeof(bool?), new string[] { StringTable.GetString(1625646350), StringTable.GetString(1625646568) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty28), new Action<object>(SetProperty28), typeof(bool?), new string[] { StringTable.GetString(1625628051), StringTable.GetString(1625646561) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty29), new Action<object>(SetProperty29), typeof(double?), new string[] { StringTable.GetString(1625646554), StringTable.GetString(1625646528) }));
            // The declared type is the plain ShadingKind, so unlike the nullable entries it admits
            // no null.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty30), new Action<object>(SetProperty30), typeof(ShadingKind), new string[] { StringTable.GetString(1625646521), StringTable.GetString(1625633296) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty31), new Action<object>(SetProperty31), typeof(int?), new string[] { StringTable.GetString(1625646508), StringTable.GetString(1625624892) }));
            // From here to the last registration, the first name comes from a Strings method
            // instead of a numbered StringTable lookup; the second name still comes from the
            // table.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty32), new Action<object>(SetProperty32), typeof(int?), new string[] { Strings.imi7hitq(), StringTable.GetString(1625646485) }));
            // The second enum registration is declared as the plain AngleUnitKind, with no
            // Nullable form.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty33), new Action<object>(SetProperty33), typeof(AngleUnitKind), new string[] { Strings.imz03xy9(), StringTable.GetString(1625646478) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty34), new Action<object>(SetProperty34), typeof(int?), new string[] { Strings.im9nhja1(), StringTable.GetString(1625646471) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty35), new Action<object>(SetProperty35), typeof(bool?), new string[] { Strings.imyg16lh(), StringTable.GetString(1625646192) }));
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty36), new Action<object>(SetProperty36), typeof(int?), new string[] { Strings.im5r19l6(), StringTable.GetString(1625646185) }));
            // This is the last of the thirty-seven registrations, one per field.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetProperty37), new Action<object>(SetProperty37), typeof(int?), new string[] { Strings.img9fteo(), StringTable.GetString(1625646178) }));
        }
    }
}
