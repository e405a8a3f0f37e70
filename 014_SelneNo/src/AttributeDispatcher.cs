/*
 * Routes a run of CAD attribute items, read one at a time from an IPaintSource, to 42 typed
 * property objects, each chosen by the item's group code. The constructor binds every field to one
 * group code and one value kind (short, int, double or string). The get/set pairs let callers read
 * or swap those objects. DispatchAttribute starts from the item already in hand and keeps pulling
 * items until one carries Cad304, passing each to the matching object's cdsf. It then returns the
 * item that follows that terminator.
 */
using System;

[TagAttribute]
internal sealed partial class AttributeDispatcher
{
	/// <summary>
	/// Creates every handler before any dispatch runs, so DispatchAttribute can call cdsf on
	/// whichever field a code selects. Each field's number is unrelated to its code: field 7 holds
	/// Cad091 and field 19 holds Cad140.
	/// </summary>
	public AttributeDispatcher()
	{
		// The Cad171 handler is reached only when the first item of a run carries Cad171; the loop
		// in DispatchAttribute has no case for it.
		attributeHandler1 = new ShortProperty(CadGroupCode.Cad171);
		attributeHandler2 = new ShortProperty(CadGroupCode.Cad172);
		attributeHandler3 = new ShortProperty(CadGroupCode.Cad173);
		attributeHandler4 = new ShortProperty(CadGroupCode.Cad174);
		attributeHandler5 = new ShortProperty(CadGroupCode.Cad175);
		attributeHandler6 = new ShortProperty(CadGroupCode.Cad176);
		// This is the only int-valued handler. Its accessors carry a Fallback prefix, yet
		// DispatchAttribute routes Cad091 to it like any other code.
		attributeHandler7 = new IntProperty(CadGroupCode.Cad091);
		attributeHandler8 = new ShortProperty(CadGroupCode.Cad178);
		attributeHandler9 = new ShortProperty(CadGroupCode.Cad145);
		// String-valued handlers such as this one are exposed through accessors named
		// AttributeSink plus the field number, for example GetAttributeSink18, even though the
		// field itself is named attributeHandler18.
		attributeHandler10 = new StringProperty(CadGroupCode.Cad344);
		attributeHandler11 = new StringProperty(CadGroupCode.Cad001);
		attributeHandler12 = new StringProperty(CadGroupCode.Cad002);
		attributeHandler13 = new StringProperty(CadGroupCode.Cad340);
		attributeHandler14 = new StringProperty(CadGroupCode.Cad144);
		attributeHandler15 = new ShortProperty(CadGroupCode.Cad179);
		attributeHandler16 = new StringProperty(CadGroupCode.Cad331);
		attributeHandler17 = new StringProperty(CadGroupCode.Cad300);
		attributeHandler18 = new StringProperty(CadGroupCode.Cad007);
		// This is the only double-valued handler. Its accessors are named
		// GetLookupAttributeHandler19 and SetLookupAttributeHandler19.
		attributeHandler19 = new DoubleProperty(CadGroupCode.Cad140);
		attributeHandler20 = new ShortProperty(CadGroupCode.Cad170);
		attributeHandler21 = new ShortProperty(CadGroupCode.Cad064);
		attributeHandler22 = new ShortProperty(CadGroupCode.Cad063);
		attributeHandler23 = new ShortProperty(CadGroupCode.Cad069);
		attributeHandler24 = new ShortProperty(CadGroupCode.Cad065);
		attributeHandler25 = new ShortProperty(CadGroupCode.Cad066);
		attributeHandler26 = new ShortProperty(CadGroupCode.Cad068);
		attributeHandler27 = new ShortProperty(CadGroupCode.Cad279);
		attributeHandler28 = new ShortProperty(CadGroupCode.Cad275);
		attributeHandler29 = new ShortProperty(CadGroupCode.Cad276);
		attributeHandler30 = new ShortProperty(CadGroupCode.Cad278);
		attributeHandler31 = new ShortProperty(CadGroupCode.Cad283);
		attributeHandler32 = new ShortProperty(CadGroupCode.Cad289);
		attributeHandler33 = new ShortProperty(CadGroupCode.Cad285);
		attributeHandler34 = new ShortProperty(CadGroupCode.Cad286);
		attributeHandler35 = new ShortProperty(CadGroupCode.Cad288);
		attributeHandler36 = new ShortProperty(CadGroupCode.Cad092);
		attributeHandler37 = new StringProperty(CadGroupCode.Cad301);
		attributeHandler38 = new ShortProperty(CadGroupCode.Cad093);
		attributeHandler39 = new ShortProperty(CadGroupCode.Cad090);
		attributeHandler40 = new ShortProperty(CadGroupCode.Cad094);
		attributeHandler41 = new StringProperty(CadGroupCode.Cad302);
		// The Cad304 handler receives the terminating item of each run, after the loop in
		// DispatchAttribute exits.
		attributeHandler42 = new StringProperty(CadGroupCode.Cad304);
	}

	/// <summary>
	/// The accessor pairs are not in field order, so find one by its number rather than by
	/// position. Each setter replaces the field that DispatchAttribute reads. A swapped-in object
	/// then receives every later item whose code maps to that field, whatever code the object was
	/// built with.
	/// </summary>
	public ShortProperty GetAttributeHandler21()
	{
		return attributeHandler21;
	}

	public void SetAttributeHandler21(ShortProperty value)
	{
		attributeHandler21 = value;
	}

	public ShortProperty GetAttributeHandler22()
	{
		return attributeHandler22;
	}

	public void SetAttributeHandler22(ShortProperty value)
	{
		attributeHandler22 = value;
	}

	public ShortProperty GetAttributeHandler23()
	{
		return attributeHandler23;
	}

	public void SetAttributeHandler23(ShortProperty value)
	{
		attributeHandler23 = value;
	}

	public ShortProperty GetAttributeHandler24()
	{
		return attributeHandler24;
	}

	public void SetAttributeHandler24(ShortProperty value)
	{
		attributeHandler24 = value;
	}

	public ShortProperty GetAttributeHandler25()
	{
		return attributeHandler25;
	}

	public void SetAttributeHandler25(ShortProperty value)
	{
		attributeHandler25 = value;
	}

	public ShortProperty GetAttributeHandler26()
	{
		return attributeHandler26;
	}

	public void SetAttributeHandler26(ShortProperty value)
	{
		attributeHandler26 = value;
	}

	public ShortProperty GetAttributeHandler27()
	{
		return attributeHandler27;
	}

	public void SetAttributeHandler27(ShortProperty value)
	{
		attributeHandler27 = value;
	}

	public ShortProperty GetAttributeHandler28()
	{
		return attributeHandler28;
	}

	public void SetAttributeHandler28(ShortProperty value)
	{
		attributeHandler28 = value;
	}

	public ShortProperty GetAttributeHandler29()
	{
		return attributeHandler29;
	}

	public void SetAttributeHandler29(ShortProperty value)
	{
		attributeHandler29 = value;
	}

	public ShortProperty GetAttributeHandler30()
	{
		return attributeHandler30;
	}

	public void SetAttributeHandler30(ShortProperty value)
	{
		attributeHandler30 = value;
	}

	public ShortProperty GetAttributeHandler31()
	{
		return attributeHandler31;
	}

	public void SetAttributeHandler31(ShortProperty value)
	{
		attributeHandler31 = value;
	}

	public ShortProperty GetAttributeHandler32()
	{
		return attributeHandler32;
	}

	public void SetAttributeHandler32(ShortProperty value)
	{
		attributeHandler32 = value;
	}

	public ShortProperty GetAttributeHandler33()
	{
		return attributeHandler33;
	}

	public void SetAttributeHandler33(ShortProperty value)
	{
		attributeHandler33 = value;
	}

	public ShortProperty GetAttributeHandler34()
	{
		return attributeHandler34;
	}

	public void SetAttributeHandler34(ShortProperty value)
	{
		attributeHandler34 = value;
	}

	public ShortProperty GetAttributeHandler35()
	{
		return attributeHandler35;
	}

	public void SetAttributeHandler35(ShortProperty value)
	{
		attributeHandler35 = value;
	}

	/// <summary>
	/// The number in an accessor's name matches the field it reads or writes. GetAttributeSink18
	/// and SetAttributeSink18 work on attributeHandler18, which handles Cad007.
	/// </summary>
	public StringProperty GetAttributeSink18()
	{
		return attributeHandler18;
	}

	public void SetAttributeSink18(StringProperty value)
	{
		attributeHandler18 = value;
	}

	public StringProperty GetAttributeSink16()
	{
		return attributeHandler16;
	}

	public void SetAttributeSink16(StringProperty value)
	{
		attributeHandler16 = value;
	}

	public ShortProperty GetAttributeHandler15()
	{
		return attributeHandler15;
	}

	public void SetAttributeHandler15(ShortProperty value)
	{
		attributeHandler15 = value;
	}

	public StringProperty GetAttributeSink13()
	{
		return attributeHandler13;
	}

	public void SetAttributeSink13(StringProperty value)
	{
		attributeHandler13 = value;
	}

	public StringProperty GetAttributeSink14()
	{
		return attributeHandler14;
	}

	public void SetAttributeSink14(StringProperty value)
	{
		attributeHandler14 = value;
	}

	public ShortProperty GetAttributeHandler20()
	{
		return attributeHandler20;
	}

	public void SetAttributeHandler20(ShortProperty value)
	{
		attributeHandler20 = value;
	}

	/// <summary>
	/// The Cad171 handler set here is used only for the leading item of a run, not for Cad171 items
	/// met inside the loop.
	/// </summary>
	public ShortProperty GetAttributeHandler1()
	{
		return attributeHandler1;
	}

	public void SetAttributeHandler1(ShortProperty value)
	{
		attributeHandler1 = value;
	}

	public ShortProperty GetAttributeHandler2()
	{
		return attributeHandler2;
	}

	public void SetAttributeHandler2(ShortProperty value)
	{
		attributeHandler2 = value;
	}

	public ShortProperty GetAttributeHandler3()
	{
		return attributeHandler3;
	}

	public void SetAttributeHandler3(ShortProperty value)
	{
		attributeHandler3 = value;
	}

	public ShortProperty GetAttributeHandler4()
	{
		return attributeHandler4;
	}

	public void SetAttributeHandler4(ShortProperty value)
	{
		attributeHandler4 = value;
	}

	public ShortProperty GetAttributeHandler5()
	{
		return attributeHandler5;
	}

	public void SetAttributeHandler5(ShortProperty value)
	{
		attributeHandler5 = value;
	}

	public ShortProperty GetAttributeHandler6()
	{
		return attributeHandler6;
	}

	public void SetAttributeHandler6(ShortProperty value)
	{
		attributeHandler6 = value;
	}

	/// <summary>
	/// The Fallback accessors work on the Cad091 int handler. The name plays no part in dispatch.
	/// </summary>
	public IntProperty GetFallbackAttributeHandler7()
	{
		return attributeHandler7;
	}

	public void SetFallbackAttributeHandler7(IntProperty value)
	{
		attributeHandler7 = value;
	}

	public ShortProperty GetAttributeHandler8()
	{
		return attributeHandler8;
	}

	public void SetAttributeHandler8(ShortProperty value)
	{
		attributeHandler8 = value;
	}

	public ShortProperty GetAttributeHandler9()
	{
		return attributeHandler9;
	}

	public void SetAttributeHandler9(ShortProperty value)
	{
		attributeHandler9 = value;
	}

	public StringProperty GetAttributeSink10()
	{
		return attributeHandler10;
	}

	public void SetAttributeSink10(StringProperty value)
	{
		attributeHandler10 = value;
	}

	/// <summary>
	/// The Lookup accessors work on the Cad140 double handler. This pair follows the same
	/// get/replace rule as the others.
	/// </summary>
	public DoubleProperty GetLookupAttributeHandler19()
	{
		return attributeHandler19;
	}

	public void SetLookupAttributeHandler19(DoubleProperty value)
	{
		attributeHandler19 = value;
	}

	public ShortProperty GetAttributeHandler36()
	{
		return attributeHandler36;
	}

	public void SetAttributeHandler36(ShortProperty value)
	{
		attributeHandler36 = value;
	}

	public StringProperty GetAttributeSink37()
	{
		return attributeHandler37;
	}

	public void SetAttributeSink37(StringProperty value)
	{
		attributeHandler37 = value;
	}

	public ShortProperty GetAttributeHandler38()
	{
		return attributeHandler38;
	}

	public void SetAttributeHandler38(ShortProperty value)
	{
		attributeHandler38 = value;
	}

	public ShortProperty GetAttributeHandler39()
	{
		return attributeHandler39;
	}

	public void SetAttributeHandler39(ShortProperty value)
	{
		attributeHandler39 = value;
	}

	public StringProperty GetAttributeSink11()
	{
		return attributeHandler11;
	}

	public void SetAttributeSink11(StringProperty value)
	{
		attributeHandler11 = value;
	}

	public StringProperty GetAttributeSink12()
	{
		return attributeHandler12;
	}

	public void SetAttributeSink12(StringProperty value)
	{
		attributeHandler12 = value;
	}

	public ShortProperty GetAttributeHandler40()
	{
		return attributeHandler40;
	}

	public void SetAttributeHandler40(ShortProperty value)
	{
		attributeHandler40 = value;
	}

	public StringProperty GetAttributeSink17()
	{
		return attributeHandler17;
	}

	public void SetAttributeSink17(StringProperty value)
	{
		attributeHandler17 = value;
	}

	public StringProperty GetAttributeSink41()
	{
		return attributeHandler41;
	}

	public void SetAttributeSink41(StringProperty value)
	{
		attributeHandler41 = value;
	}

	/// <summary>
	/// These accessors work on the Cad304 handler, which sees only the terminating item of each
	/// run.
	/// </summary>
	public StringProperty GetAttributeSink42()
	{
		return attributeHandler42;
	}

	public void SetAttributeSink42(StringProperty value)
	{
		attributeHandler42 = value;
	}

	/// <summary>
	/// Consumes one run of items, starting with the one passed in, and returns the first item after
	/// the run. Trace for the sequence Cad171, Cad001, Cad171, Cad304, X. First, handler1 gets the
	/// leading Cad171 and handler11 gets Cad001. The second Cad171 matches no case and is skipped.
	/// Then handler42 gets Cad304, and X is returned.
	/// </summary>
	internal CadAttribute DispatchAttribute(CadAttribute attribute, IPaintSource source)
	{
		// Cad171 is honoured only as the first item of a run. If the run starts with any other
		// code, that item goes straight into the loop below.
		if (attribute.Attribute == CadGroupCode.Cad171)
		{
			attributeHandler1.cdsf(attribute);
			// The value returned by GetFirstColor is used as the next item to examine. Every
			// advance in this method goes through that call.
			attribute = source.GetFirstColor();
		}
		// The loop ends only when an item with Cad304 is read, so the source must eventually
		// supply one. Cad304 never reaches the switch; it is handled after the loop.
		while (attribute.Attribute != CadGroupCode.Cad304)
		{
			CadGroupCode code = attribute.Attribute;
			// There is no default branch: an item whose code has no case, including Cad171 after
			// the start, is passed to no handler and is simply skipped. Each case sends its code
			// to the field that the constructor built with that same code.
			switch (code)
			{
			case CadGroupCode.Cad001:
				attributeHandler11.cdsf(attribute);
				break;
			case CadGroupCode.Cad002:
				attributeHandler12.cdsf(attribute);
				break;
			case CadGroupCode.Cad007:
				attributeHandler18.cdsf(attribute);
				break;
			case CadGroupCode.Cad063:
				attributeHandler22.cdsf(attribute);
				break;
			case CadGroupCode.Cad064:
				attributeHandler21.cdsf(attribute);
				break;
			case CadGroupCode.Cad065:
				attributeHandler24.cdsf(attribute);
				break;
			case CadGroupCode.Cad066:
				attributeHandler25.cdsf(attribute);
				break;
			case CadGroupCode.Cad068:
				attributeHandler26.cdsf(attribute);
				break;
			case CadGroupCode.Cad069:
				attributeHandler23.cdsf(attribute);
				break;
			case CadGroupCode.Cad090:
				attributeHandler39.cdsf(attribute);
				break;
			case CadGroupCode.Cad091:
				attributeHandler7.cdsf(attribute);
				break;
			case CadGroupCode.Cad092:
				attributeHandler36.cdsf(attribute);
				break;
			case CadGroupCode.Cad093:
				attributeHandler38.cdsf(attribute);
				break;
			case CadGroupCode.Cad094:
				attributeHandler40.cdsf(attribute);
				break;
			// Cad140 is the one code routed to a double-valued handler, and Cad091 above is the
			// one routed to the int handler. The string and short handlers cover the remaining
			// codes.
			case CadGroupCode.Cad140:
				attributeHandler19.cdsf(attribute);
				break;
			case CadGroupCode.Cad144:
				attributeHandler14.cdsf(attribute);
				break;
			case CadGroupCode.Cad172:
				attributeHandler2.cdsf(attribute);
				break;
			case CadGroupCode.Cad173:
				attributeHandler3.cdsf(attribute);
				break;
			case CadGroupCode.Cad174:
				attributeHandler4.cdsf(attribute);
				break;
			case CadGroupCode.Cad175:
				attributeHandler5.cdsf(attribute);
				break;
			case CadGroupCode.Cad176:
				attributeHandler6.cdsf(attribute);
				break;
			case CadGroupCode.Cad178:
				attributeHandler8.cdsf(attribute);
				break;
			case CadGroupCode.Cad179:
				attributeHandler15.cdsf(attribute);
				break;
			// The order of the cases has no effect on which handler runs. Each code appears only
			// once, so at most one handler is called per item.
			case CadGroupCode.Cad145:
				attributeHandler9.cdsf(attribute);
				break;
			case CadGroupCode.Cad344:
				attributeHandler10.cdsf(attribute);
				break;
			case CadGroupCode.Cad170:
				attributeHandler20.cdsf(attribute);
				break;
			case CadGroupCode.Cad279:
				attributeHandler27.cdsf(attribute);
				break;
			case CadGroupCode.Cad275:
				attributeHandler28.cdsf(attribute);
				break;
			case CadGroupCode.Cad276:
				attributeHandler29.cdsf(attribute);
				break;
			case CadGroupCode.Cad278:
				attributeHandler30.cdsf(attribute);
				break;
			case CadGroupCode.Cad283:
				attributeHandler31.cdsf(attribute);
				break;
			case CadGroupCode.Cad289:
				attributeHandler32.cdsf(attribute);
				break;
			case CadGroupCode.Cad285:
				attributeHandler33.cdsf(attribute);
				break;
			case CadGroupCode.Cad286:
				attributeHandler34.cdsf(attribute);
				break;
			case CadGroupCode.Cad288:
				attributeHandler35.cdsf(attribute);
				break;
			case CadGroupCode.Cad301:
				attributeHandler37.cdsf(attribute);
				break;
			case CadGroupCode.Cad340:
				attributeHandler13.cdsf(attribute);
				break;
			case CadGroupCode.Cad331:
				attributeHandler16.cdsf(attribute);
				break;
			case CadGroupCode.Cad300:
				attributeHandler17.cdsf(attribute);
				break;
			case CadGroupCode.Cad302:
				attributeHandler41.cdsf(attribute);
				break;
			}
			// Every pass reads exactly one new item, whether or not the current one was handled.
			// Items are therefore never reprocessed.
			attribute = source.GetFirstColor();
		}
		// The terminator is passed to its handler only once the loop has exited, so it is never
		// routed through the switch.
		attributeHandler42.cdsf(attribute);
		// A further item is read past the terminator and returned. The caller therefore resumes
		// with the first item after this run rather than with the Cad304 item.
		attribute = source.GetFirstColor();
		return attribute;
	}
}
