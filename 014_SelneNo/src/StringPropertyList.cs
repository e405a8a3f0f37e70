/*
 * Wraps an IStringList2 and exposes many fixed entries of it as getter and setter pairs. Each pair
 * resolves its key through StringTable by a numeric id on every call and forwards to store.Find or
 * store.Replace, passing null as Replace's third argument. The class holds no data of its own.
 * Enumeration, counting, removal, stack-style Push and Peek, and cursor creation all delegate to
 * the store given to the constructor, so the store decides what happens for absent keys or null
 * values. GetValue04/SetValue04 and GetValue48/SetValue48 use the same id and therefore address
 * one entry.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class StringPropertyList : IStringProperties, IStringList2, IEnumerable<string>, IEnumerable
{
	private IStringList2 store;

	public StringPropertyList(IStringList2 attributes)
		: base()
	{
		store = attributes;
	}

	/// <summary>
	/// Resolves the key text through StringTable on every call, then returns whatever store.Find
	/// gives, including its result for an absent entry. SetValue01 below uses the same id.
	/// </summary>
	public string GetValue01()
	{
		return store.Find(StringTable.GetString(1522936895));
	}

	/// <summary>
	/// Passes null as Replace's third argument, as every numbered setter does; the value reaches
	/// the store unchecked, null included.
	/// </summary>
	public void SetValue01(string value)
	{
		store.Replace(StringTable.GetString(1522936895), value, null);
	}

	/// <summary>
	/// Pairs with SetValue02; both resolve the same key id.
	/// </summary>
	public string GetValue02()
	{
		return store.Find(StringTable.GetString(1522936877));
	}

	public void SetValue02(string value)
	{
		store.Replace(StringTable.GetString(1522936877), value, null);
	}

	/// <summary>
	/// Pairs with SetValue05; both resolve the same key id.
	/// </summary>
	public string GetValue05()
	{
		return store.Find(StringTable.GetString(1522936860));
	}

	public void SetValue05(string value)
	{
		store.Replace(StringTable.GetString(1522936860), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue06 writes.
	/// </summary>
	public string GetValue06()
	{
		return store.Find(StringTable.GetString(1522937072));
	}

	public void SetValue06(string value)
	{
		store.Replace(StringTable.GetString(1522937072), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue07 writes.
	/// </summary>
	public string GetValue07()
	{
		return store.Find(StringTable.GetString(1522937065));
	}

	public void SetValue07(string value)
	{
		store.Replace(StringTable.GetString(1522937065), value, null);
	}

	/// <summary>
	/// Pairs with SetValue08 through the same key id.
	/// </summary>
	public string GetValue08()
	{
		return store.Find(StringTable.GetString(1522937030));
	}

	public void SetValue08(string value)
	{
		store.Replace(StringTable.GetString(1522937030), value, null);
	}

	/// <summary>
	/// Pairs with SetValue09 through the same key id.
	/// </summary>
	public string GetValue09()
	{
		return store.Find(StringTable.GetString(1522937016));
	}

	public void SetValue09(string value)
	{
		store.Replace(StringTable.GetString(1522937016), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue10 writes.
	/// </summary>
	public string GetValue10()
	{
		return store.Find(StringTable.GetString(1522936976));
	}

	public void SetValue10(string value)
	{
		store.Replace(StringTable.GetString(1522936976), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue11 writes.
	/// </summary>
	public string GetValue11()
	{
		return store.Find(StringTable.GetString(1522936967));
	}

	public void SetValue11(string value)
	{
		store.Replace(StringTable.GetString(1522936967), value, null);
	}

	/// <summary>
	/// Pairs with SetValue12; both resolve the same key id.
	/// </summary>
	public string GetValue12()
	{
		return store.Find(StringTable.GetString(1522937725));
	}

	public void SetValue12(string value)
	{
		store.Replace(StringTable.GetString(1522937725), value, null);
	}

	/// <summary>
	/// Pairs with SetValue13; both resolve the same key id.
	/// </summary>
	public string GetValue13()
	{
		return store.Find(StringTable.GetString(1522937710));
	}

	public void SetValue13(string value)
	{
		store.Replace(StringTable.GetString(1522937710), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue14 writes.
	/// </summary>
	public string GetValue14()
	{
		return store.Find(StringTable.GetString(1522937669));
	}

	public void SetValue14(string value)
	{
		store.Replace(StringTable.GetString(1522937669), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue15 writes.
	/// </summary>
	public string GetValue15()
	{
		return store.Find(StringTable.GetString(1522937654));
	}

	public void SetValue15(string value)
	{
		store.Replace(StringTable.GetString(1522937654), value, null);
	}

	/// <summary>
	/// Pairs with SetValue16 through the same key id.
	/// </summary>
	public string GetValue16()
	{
		return store.Find(StringTable.GetString(1522937633));
	}

	public void SetValue16(string value)
	{
		store.Replace(StringTable.GetString(1522937633), value, null);
	}

	/// <summary>
	/// Pairs with SetValue17 through the same key id.
	/// </summary>
	public string GetValue17()
	{
		return store.Find(StringTable.GetString(1522937618));
	}

	public void SetValue17(string value)
	{
		store.Replace(StringTable.GetString(1522937618), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue18 writes.
	/// </summary>
	public string GetValue18()
	{
		return store.Find(StringTable.GetString(1522937614));
	}

	public void SetValue18(string value)
	{
		store.Replace(StringTable.GetString(1522937614), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue19 writes.
	/// </summary>
	public string GetValue19()
	{
		return store.Find(StringTable.GetString(1522937848));
	}

	public void SetValue19(string value)
	{
		store.Replace(StringTable.GetString(1522937848), value, null);
	}

	/// <summary>
	/// Pairs with SetValue20; both resolve the same key id.
	/// </summary>
	public string GetValue20()
	{
		return store.Find(StringTable.GetString(1522937809));
	}

	public void SetValue20(string value)
	{
		store.Replace(StringTable.GetString(1522937809), value, null);
	}

	/// <summary>
	/// Pairs with SetValue21; both resolve the same key id.
	/// </summary>
	public string GetValue21()
	{
		return store.Find(StringTable.GetString(1522937800));
	}

	public void SetValue21(string value)
	{
		store.Replace(StringTable.GetString(1522937800), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue22 writes.
	/// </summary>
	public string GetValue22()
	{
		return store.Find(StringTable.GetString(1522937762));
	}

	public void SetValue22(string value)
	{
		store.Replace(StringTable.GetString(1522937762), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue23 writes.
	/// </summary>
	public string GetValue23()
	{
		return store.Find(StringTable.GetString(1522937754));
	}

	public void SetValue23(string value)
	{
		store.Replace(StringTable.GetString(1522937754), value, null);
	}

	/// <summary>
	/// Pairs with SetValue24 through the same key id.
	/// </summary>
	public string GetValue24()
	{
		return store.Find(StringTable.GetString(1522937459));
	}

	public void SetValue24(string value)
	{
		store.Replace(StringTable.GetString(1522937459), value, null);
	}

	/// <summary>
	/// Pairs with SetValue25 through the same key id.
	/// </summary>
	public string GetValue25()
	{
		return store.Find(StringTable.GetString(1522937450));
	}

	public void SetValue25(string value)
	{
		store.Replace(StringTable.GetString(1522937450), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue26 writes.
	/// </summary>
	public string GetValue26()
	{
		return store.Find(StringTable.GetString(1522937420));
	}

	public void SetValue26(string value)
	{
		store.Replace(StringTable.GetString(1522937420), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue27 writes.
	/// </summary>
	public string GetValue27()
	{
		return store.Find(StringTable.GetString(1522937380));
	}

	public void SetValue27(string value)
	{
		store.Replace(StringTable.GetString(1522937380), value, null);
	}

	/// <summary>
	/// Pairs with SetValue28; both resolve the same key id.
	/// </summary>
	public string GetValue28()
	{
		return store.Find(StringTable.GetString(1522937373));
	}

	public void SetValue28(string value)
	{
		store.Replace(StringTable.GetString(1522937373), value, null);
	}

	/// <summary>
	/// Pairs with SetValue29; both resolve the same key id.
	/// </summary>
	public string GetValue29()
	{
		return store.Find(StringTable.GetString(1522937588));
	}

	public void SetValue29(string value)
	{
		store.Replace(StringTable.GetString(1522937588), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue30 writes.
	/// </summary>
	public string GetValue30()
	{
		return store.Find(StringTable.GetString(1522937582));
	}

	public void SetValue30(string value)
	{
		store.Replace(StringTable.GetString(1522937582), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue31 writes.
	/// </summary>
	public string GetValue31()
	{
		return store.Find(StringTable.GetString(1522937542));
	}

	public void SetValue31(string value)
	{
		store.Replace(StringTable.GetString(1522937542), value, null);
	}

	/// <summary>
	/// Pairs with SetValue32 through the same key id.
	/// </summary>
	public string GetValue32()
	{
		return store.Find(StringTable.GetString(1522928312));
	}

	public void SetValue32(string value)
	{
		store.Replace(StringTable.GetString(1522928312), value, null);
	}

	/// <summary>
	/// Pairs with SetValue33 through the same key id.
	/// </summary>
	public string GetValue33()
	{
		return store.Find(StringTable.GetString(1522937523));
	}

	public void SetValue33(string value)
	{
		store.Replace(StringTable.GetString(1522937523), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue34 writes.
	/// </summary>
	public string GetValue34()
	{
		return store.Find(StringTable.GetString(1522937516));
	}

	public void SetValue34(string value)
	{
		store.Replace(StringTable.GetString(1522937516), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue35 writes.
	/// </summary>
	public string GetValue35()
	{
		return store.Find(StringTable.GetString(1522937488));
	}

	public void SetValue35(string value)
	{
		store.Replace(StringTable.GetString(1522937488), value, null);
	}

	/// <summary>
	/// Pairs with SetValue36; both resolve the same key id.
	/// </summary>
	public string GetValue36()
	{
		return store.Find(StringTable.GetString(1522937477));
	}

	public void SetValue36(string value)
	{
		store.Replace(StringTable.GetString(1522937477), value, null);
	}

	/// <summary>
	/// Pairs with SetValue37; both resolve the same key id.
	/// </summary>
	public string GetValue37()
	{
		return store.Find(StringTable.GetString(1522928570));
	}

	public void SetValue37(string value)
	{
		store.Replace(StringTable.GetString(1522928570), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue38 writes.
	/// </summary>
	public string GetValue38()
	{
		return store.Find(StringTable.GetString(1522937481));
	}

	public void SetValue38(string value)
	{
		store.Replace(StringTable.GetString(1522937481), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue39 writes.
	/// </summary>
	public string GetValue39()
	{
		return store.Find(StringTable.GetString(1522936161));
	}

	public void SetValue39(string value)
	{
		store.Replace(StringTable.GetString(1522936161), value, null);
	}

	/// <summary>
	/// Pairs with SetValue40 through the same key id.
	/// </summary>
	public string GetValue40()
	{
		return store.Find(StringTable.GetString(1522936157));
	}

	public void SetValue40(string value)
	{
		store.Replace(StringTable.GetString(1522936157), value, null);
	}

	/// <summary>
	/// Pairs with SetValue41 through the same key id.
	/// </summary>
	public string GetValue41()
	{
		return store.Find(StringTable.GetString(1522936135));
	}

	public void SetValue41(string value)
	{
		store.Replace(StringTable.GetString(1522936135), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue42 writes.
	/// </summary>
	public string GetValue42()
	{
		return store.Find(StringTable.GetString(1522936119));
	}

	public void SetValue42(string value)
	{
		store.Replace(StringTable.GetString(1522936119), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue43 writes.
	/// </summary>
	public string GetValue43()
	{
		return store.Find(StringTable.GetString(1522936102));
	}

	public void SetValue43(string value)
	{
		store.Replace(StringTable.GetString(1522936102), value, null);
	}

	/// <summary>
	/// Pairs with SetValue44; both resolve the same key id.
	/// </summary>
	public string GetValue44()
	{
		return store.Find(StringTable.GetString(1522936085));
	}

	public void SetValue44(string value)
	{
		store.Replace(StringTable.GetString(1522936085), value, null);
	}

	/// <summary>
	/// Pairs with SetValue45; both resolve the same key id.
	/// </summary>
	public string GetValue45()
	{
		return store.Find(StringTable.GetString(1522936069));
	}

	public void SetValue45(string value)
	{
		store.Replace(StringTable.GetString(1522936069), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue46 writes.
	/// </summary>
	public string GetValue46()
	{
		return store.Find(StringTable.GetString(1522936075));
	}

	public void SetValue46(string value)
	{
		store.Replace(StringTable.GetString(1522936075), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue47 writes.
	/// </summary>
	public string GetValue47()
	{
		return store.Find(StringTable.GetString(1522936315));
	}

	public void SetValue47(string value)
	{
		store.Replace(StringTable.GetString(1522936315), value, null);
	}

	/// <summary>
	/// Shares id 1522936277 with GetValue04, so SetValue04 and SetValue48 both target the entry
	/// this reads.
	/// </summary>
	public string GetValue48()
	{
		return store.Find(StringTable.GetString(1522936277));
	}

	public void SetValue48(string value)
	{
		store.Replace(StringTable.GetString(1522936277), value, null);
	}

	/// <summary>
	/// Same key id as GetValue48, so this pair and that one address a single entry.
	/// </summary>
	public string GetValue04()
	{
		return store.Find(StringTable.GetString(1522936277));
	}

	public void SetValue04(string value)
	{
		store.Replace(StringTable.GetString(1522936277), value, null);
	}

	/// <summary>
	/// Pairs with SetValue49 through the same key id.
	/// </summary>
	public string GetValue49()
	{
		return store.Find(StringTable.GetString(1522936281));
	}

	public void SetValue49(string value)
	{
		store.Replace(StringTable.GetString(1522936281), value, null);
	}

	/// <summary>
	/// Pairs with SetValue50 through the same key id.
	/// </summary>
	public string GetValue50()
	{
		return store.Find(StringTable.GetString(1522938718));
	}

	public void SetValue50(string value)
	{
		store.Replace(StringTable.GetString(1522938718), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue51 writes.
	/// </summary>
	public string GetValue51()
	{
		return store.Find(StringTable.GetString(1522936267));
	}

	public void SetValue51(string value)
	{
		store.Replace(StringTable.GetString(1522936267), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue52 writes.
	/// </summary>
	public string GetValue52()
	{
		return store.Find(StringTable.GetString(1522936224));
	}

	public void SetValue52(string value)
	{
		store.Replace(StringTable.GetString(1522936224), value, null);
	}

	/// <summary>
	/// Pairs with SetValue53; both resolve the same key id.
	/// </summary>
	public string GetValue53()
	{
		return store.Find(StringTable.GetString(1522936221));
	}

	public void SetValue53(string value)
	{
		store.Replace(StringTable.GetString(1522936221), value, null);
	}

	/// <summary>
	/// Pairs with SetValue54; both resolve the same key id.
	/// </summary>
	public string GetValue54()
	{
		return store.Find(StringTable.GetString(1522936204));
	}

	public void SetValue54(string value)
	{
		store.Replace(StringTable.GetString(1522936204), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue55 writes.
	/// </summary>
	public string GetValue55()
	{
		return store.Find(StringTable.GetString(1522935929));
	}

	public void SetValue55(string value)
	{
		store.Replace(StringTable.GetString(1522935929), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue56 writes.
	/// </summary>
	public string GetValue56()
	{
		return store.Find(StringTable.GetString(1522935915));
	}

	public void SetValue56(string value)
	{
		store.Replace(StringTable.GetString(1522935915), value, null);
	}

	/// <summary>
	/// Pairs with SetValue57 through the same key id.
	/// </summary>
	public string GetValue57()
	{
		return store.Find(StringTable.GetString(1522928303));
	}

	public void SetValue57(string value)
	{
		store.Replace(StringTable.GetString(1522928303), value, null);
	}

	/// <summary>
	/// Pairs with SetValue58 through the same key id.
	/// </summary>
	public string GetValue58()
	{
		return store.Find(StringTable.GetString(1522935902));
	}

	public void SetValue58(string value)
	{
		store.Replace(StringTable.GetString(1522935902), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue59 writes.
	/// </summary>
	public string GetValue59()
	{
		return store.Find(StringTable.GetString(1522935861));
	}

	public void SetValue59(string value)
	{
		store.Replace(StringTable.GetString(1522935861), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue60 writes.
	/// </summary>
	public string GetValue60()
	{
		return store.Find(StringTable.GetString(1522935847));
	}

	public void SetValue60(string value)
	{
		store.Replace(StringTable.GetString(1522935847), value, null);
	}

	/// <summary>
	/// Pairs with SetValue61; both resolve the same key id.
	/// </summary>
	public string GetValue61()
	{
		return store.Find(StringTable.GetString(1522935830));
	}

	public void SetValue61(string value)
	{
		store.Replace(StringTable.GetString(1522935830), value, null);
	}

	/// <summary>
	/// Pairs with SetValue62; both resolve the same key id.
	/// </summary>
	public string GetValue62()
	{
		return store.Find(StringTable.GetString(1522935823));
	}

	public void SetValue62(string value)
	{
		store.Replace(StringTable.GetString(1522935823), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue63 writes.
	/// </summary>
	public string GetValue63()
	{
		return store.Find(StringTable.GetString(1522936033));
	}

	public void SetValue63(string value)
	{
		store.Replace(StringTable.GetString(1522936033), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue64 writes.
	/// </summary>
	public string GetValue64()
	{
		return store.Find(StringTable.GetString(1522936031));
	}

	public void SetValue64(string value)
	{
		store.Replace(StringTable.GetString(1522936031), value, null);
	}

	/// <summary>
	/// Pairs with SetValue65 through the same key id.
	/// </summary>
	public string GetValue65()
	{
		return store.Find(StringTable.GetString(1522936002));
	}

	public void SetValue65(string value)
	{
		store.Replace(StringTable.GetString(1522936002), value, null);
	}

	/// <summary>
	/// Pairs with SetValue66 through the same key id.
	/// </summary>
	public string GetValue66()
	{
		return store.Find(StringTable.GetString(1522935997));
	}

	public void SetValue66(string value)
	{
		store.Replace(StringTable.GetString(1522935997), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue67 writes.
	/// </summary>
	public string GetValue67()
	{
		return store.Find(StringTable.GetString(1522935982));
	}

	public void SetValue67(string value)
	{
		store.Replace(StringTable.GetString(1522935982), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue68 writes.
	/// </summary>
	public string GetValue68()
	{
		return store.Find(StringTable.GetString(1522935962));
	}

	public void SetValue68(string value)
	{
		store.Replace(StringTable.GetString(1522935962), value, null);
	}

	/// <summary>
	/// Pairs with SetValue69; both resolve the same key id.
	/// </summary>
	public string GetValue69()
	{
		return store.Find(StringTable.GetString(1522936692));
	}

	public void SetValue69(string value)
	{
		store.Replace(StringTable.GetString(1522936692), value, null);
	}

	/// <summary>
	/// Pairs with SetValue70; both resolve the same key id.
	/// </summary>
	public string GetValue70()
	{
		return store.Find(StringTable.GetString(1522936672));
	}

	public void SetValue70(string value)
	{
		store.Replace(StringTable.GetString(1522936672), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue71 writes.
	/// </summary>
	public string GetValue71()
	{
		return store.Find(StringTable.GetString(1522939964));
	}

	public void SetValue71(string value)
	{
		store.Replace(StringTable.GetString(1522939964), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue72 writes.
	/// </summary>
	public string GetValue72()
	{
		return store.Find(StringTable.GetString(1522936660));
	}

	public void SetValue72(string value)
	{
		store.Replace(StringTable.GetString(1522936660), value, null);
	}

	/// <summary>
	/// Pairs with SetValue73 through the same key id.
	/// </summary>
	public string GetValue73()
	{
		return store.Find(StringTable.GetString(1522936644));
	}

	public void SetValue73(string value)
	{
		store.Replace(StringTable.GetString(1522936644), value, null);
	}

	/// <summary>
	/// Pairs with SetValue74 through the same key id.
	/// </summary>
	public string GetValue74()
	{
		return store.Find(StringTable.GetString(1522936631));
	}

	public void SetValue74(string value)
	{
		store.Replace(StringTable.GetString(1522936631), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue75 writes.
	/// </summary>
	public string GetValue75()
	{
		return store.Find(StringTable.GetString(1522936615));
	}

	public void SetValue75(string value)
	{
		store.Replace(StringTable.GetString(1522936615), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue76 writes.
	/// </summary>
	public string GetValue76()
	{
		return store.Find(StringTable.GetString(1522936597));
	}

	public void SetValue76(string value)
	{
		store.Replace(StringTable.GetString(1522936597), value, null);
	}

	/// <summary>
	/// Pairs with SetValue77; both resolve the same key id.
	/// </summary>
	public string GetValue77()
	{
		return store.Find(StringTable.GetString(1522936603));
	}

	public void SetValue77(string value)
	{
		store.Replace(StringTable.GetString(1522936603), value, null);
	}

	/// <summary>
	/// Pairs with SetValue78; both resolve the same key id.
	/// </summary>
	public string GetValue78()
	{
		return store.Find(StringTable.GetString(1522936823));
	}

	public void SetValue78(string value)
	{
		store.Replace(StringTable.GetString(1522936823), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue79 writes.
	/// </summary>
	public string GetValue79()
	{
		return store.Find(StringTable.GetString(1522936803));
	}

	public void SetValue79(string value)
	{
		store.Replace(StringTable.GetString(1522936803), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue80 writes.
	/// </summary>
	public string GetValue80()
	{
		return store.Find(StringTable.GetString(1522936799));
	}

	public void SetValue80(string value)
	{
		store.Replace(StringTable.GetString(1522936799), value, null);
	}

	/// <summary>
	/// Pairs with SetValue81 through the same key id.
	/// </summary>
	public string GetValue81()
	{
		return store.Find(StringTable.GetString(1522936780));
	}

	public void SetValue81(string value)
	{
		store.Replace(StringTable.GetString(1522936780), value, null);
	}

	/// <summary>
	/// Pairs with SetValue82 through the same key id.
	/// </summary>
	public string GetValue82()
	{
		return store.Find(StringTable.GetString(1522936754));
	}

	public void SetValue82(string value)
	{
		store.Replace(StringTable.GetString(1522936754), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue83 writes.
	/// </summary>
	public string GetValue83()
	{
		return store.Find(StringTable.GetString(1522936748));
	}

	public void SetValue83(string value)
	{
		store.Replace(StringTable.GetString(1522936748), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue84 writes.
	/// </summary>
	public string GetValue84()
	{
		return store.Find(StringTable.GetString(1522936728));
	}

	public void SetValue84(string value)
	{
		store.Replace(StringTable.GetString(1522936728), value, null);
	}

	/// <summary>
	/// Pairs with SetValue85; both resolve the same key id.
	/// </summary>
	public string GetValue85()
	{
		return store.Find(StringTable.GetString(1522936439));
	}

	public void SetValue85(string value)
	{
		store.Replace(StringTable.GetString(1522936439), value, null);
	}

	/// <summary>
	/// Pairs with SetValue86; both resolve the same key id.
	/// </summary>
	public string GetValue86()
	{
		return store.Find(StringTable.GetString(1522927142));
	}

	public void SetValue86(string value)
	{
		store.Replace(StringTable.GetString(1522927142), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue87 writes.
	/// </summary>
	public string GetValue87()
	{
		return store.Find(StringTable.GetString(1522936416));
	}

	public void SetValue87(string value)
	{
		store.Replace(StringTable.GetString(1522936416), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue88 writes.
	/// </summary>
	public string GetValue88()
	{
		return store.Find(StringTable.GetString(1522936409));
	}

	public void SetValue88(string value)
	{
		store.Replace(StringTable.GetString(1522936409), value, null);
	}

	/// <summary>
	/// Pairs with SetValue89 through the same key id.
	/// </summary>
	public string GetValue89()
	{
		return store.Find(StringTable.GetString(1522936369));
	}

	public void SetValue89(string value)
	{
		store.Replace(StringTable.GetString(1522936369), value, null);
	}

	/// <summary>
	/// Pairs with SetValue90 through the same key id.
	/// </summary>
	public string GetValue90()
	{
		return store.Find(StringTable.GetString(1522936361));
	}

	public void SetValue90(string value)
	{
		store.Replace(StringTable.GetString(1522936361), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue91 writes.
	/// </summary>
	public string GetValue91()
	{
		return store.Find(StringTable.GetString(1522936349));
	}

	public void SetValue91(string value)
	{
		store.Replace(StringTable.GetString(1522936349), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue92 writes.
	/// </summary>
	public string GetValue92()
	{
		return store.Find(StringTable.GetString(1522936335));
	}

	public void SetValue92(string value)
	{
		store.Replace(StringTable.GetString(1522936335), value, null);
	}

	/// <summary>
	/// Pairs with SetValue93; both resolve the same key id.
	/// </summary>
	public string GetValue93()
	{
		return store.Find(StringTable.GetString(1522936568));
	}

	public void SetValue93(string value)
	{
		store.Replace(StringTable.GetString(1522936568), value, null);
	}

	/// <summary>
	/// Pairs with SetValue94; both resolve the same key id.
	/// </summary>
	public string GetValue94()
	{
		return store.Find(StringTable.GetString(1522936556));
	}

	public void SetValue94(string value)
	{
		store.Replace(StringTable.GetString(1522936556), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue95 writes.
	/// </summary>
	public string GetValue95()
	{
		return store.Find(StringTable.GetString(1522936542));
	}

	public void SetValue95(string value)
	{
		store.Replace(StringTable.GetString(1522936542), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue96 writes.
	/// </summary>
	public string GetValue96()
	{
		return store.Find(StringTable.GetString(1522936520));
	}

	public void SetValue96(string value)
	{
		store.Replace(StringTable.GetString(1522936520), value, null);
	}

	/// <summary>
	/// Pairs with SetValue97 through the same key id.
	/// </summary>
	public string GetValue97()
	{
		return store.Find(StringTable.GetString(1522936505));
	}

	public void SetValue97(string value)
	{
		store.Replace(StringTable.GetString(1522936505), value, null);
	}

	/// <summary>
	/// Pairs with SetValue98 through the same key id.
	/// </summary>
	public string GetValue98()
	{
		return store.Find(StringTable.GetString(1522936492));
	}

	public void SetValue98(string value)
	{
		store.Replace(StringTable.GetString(1522936492), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue99 writes.
	/// </summary>
	public string GetValue99()
	{
		return store.Find(StringTable.GetString(1522928272));
	}

	public void SetValue99(string value)
	{
		store.Replace(StringTable.GetString(1522928272), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue03 writes; its id appears only in this pair.
	/// </summary>
	public string GetValue03()
	{
		return store.Find(StringTable.GetString(1522936477));
	}

	public void SetValue03(string value)
	{
		store.Replace(StringTable.GetString(1522936477), value, null);
	}

	/// <summary>
	/// Pairs with SetValue100; both resolve the same key id.
	/// </summary>
	public string GetValue100()
	{
		return store.Find(StringTable.GetString(1522936454));
	}

	public void SetValue100(string value)
	{
		store.Replace(StringTable.GetString(1522936454), value, null);
	}

	/// <summary>
	/// Pairs with SetValue101; both resolve the same key id.
	/// </summary>
	public string GetValue101()
	{
		return store.Find(StringTable.GetString(1522936458));
	}

	public void SetValue101(string value)
	{
		store.Replace(StringTable.GetString(1522936458), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue102 writes.
	/// </summary>
	public string GetValue102()
	{
		return store.Find(StringTable.GetString(1522935143));
	}

	public void SetValue102(string value)
	{
		store.Replace(StringTable.GetString(1522935143), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue103 writes.
	/// </summary>
	public string GetValue103()
	{
		return store.Find(StringTable.GetString(1522935123));
	}

	public void SetValue103(string value)
	{
		store.Replace(StringTable.GetString(1522935123), value, null);
	}

	/// <summary>
	/// Pairs with SetValue104 through the same key id.
	/// </summary>
	public string GetValue104()
	{
		return store.Find(StringTable.GetString(1522935115));
	}

	public void SetValue104(string value)
	{
		store.Replace(StringTable.GetString(1522935115), value, null);
	}

	/// <summary>
	/// Pairs with SetValue105 through the same key id.
	/// </summary>
	public string GetValue105()
	{
		return store.Find(StringTable.GetString(1522935077));
	}

	public void SetValue105(string value)
	{
		store.Replace(StringTable.GetString(1522935077), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue106 writes.
	/// </summary>
	public string GetValue106()
	{
		return store.Find(StringTable.GetString(1522935080));
	}

	public void SetValue106(string value)
	{
		store.Replace(StringTable.GetString(1522935080), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue107 writes.
	/// </summary>
	public string GetValue107()
	{
		return store.Find(StringTable.GetString(1522935045));
	}

	public void SetValue107(string value)
	{
		store.Replace(StringTable.GetString(1522935045), value, null);
	}

	/// <summary>
	/// Pairs with SetValue108; both resolve the same key id.
	/// </summary>
	public string GetValue108()
	{
		return store.Find(StringTable.GetString(1522935284));
	}

	public void SetValue108(string value)
	{
		store.Replace(StringTable.GetString(1522935284), value, null);
	}

	/// <summary>
	/// Pairs with SetValue109; both resolve the same key id.
	/// </summary>
	public string GetValue109()
	{
		return store.Find(StringTable.GetString(1522935266));
	}

	public void SetValue109(string value)
	{
		store.Replace(StringTable.GetString(1522935266), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue110 writes.
	/// </summary>
	public string GetValue110()
	{
		return store.Find(StringTable.GetString(1522935260));
	}

	public void SetValue110(string value)
	{
		store.Replace(StringTable.GetString(1522935260), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue111 writes.
	/// </summary>
	public string GetValue111()
	{
		return store.Find(StringTable.GetString(1522935246));
	}

	public void SetValue111(string value)
	{
		store.Replace(StringTable.GetString(1522935246), value, null);
	}

	/// <summary>
	/// Pairs with SetValue112 through the same key id.
	/// </summary>
	public string GetValue112()
	{
		return store.Find(StringTable.GetString(1522928310));
	}

	public void SetValue112(string value)
	{
		store.Replace(StringTable.GetString(1522928310), value, null);
	}

	/// <summary>
	/// Pairs with SetValue113 through the same key id.
	/// </summary>
	public string GetValue113()
	{
		return store.Find(StringTable.GetString(1522935205));
	}

	public void SetValue113(string value)
	{
		store.Replace(StringTable.GetString(1522935205), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue114 writes.
	/// </summary>
	public string GetValue114()
	{
		return store.Find(StringTable.GetString(1522935190));
	}

	public void SetValue114(string value)
	{
		store.Replace(StringTable.GetString(1522935190), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue115 writes.
	/// </summary>
	public string GetValue115()
	{
		return store.Find(StringTable.GetString(1522935181));
	}

	public void SetValue115(string value)
	{
		store.Replace(StringTable.GetString(1522935181), value, null);
	}

	/// <summary>
	/// Pairs with SetValue116; both resolve the same key id.
	/// </summary>
	public string GetValue116()
	{
		return store.Find(StringTable.GetString(1522934908));
	}

	public void SetValue116(string value)
	{
		store.Replace(StringTable.GetString(1522934908), value, null);
	}

	/// <summary>
	/// Pairs with SetValue117; both resolve the same key id.
	/// </summary>
	public string GetValue117()
	{
		return store.Find(StringTable.GetString(1522934889));
	}

	public void SetValue117(string value)
	{
		store.Replace(StringTable.GetString(1522934889), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue118 writes.
	/// </summary>
	public string GetValue118()
	{
		return store.Find(StringTable.GetString(1522934876));
	}

	public void SetValue118(string value)
	{
		store.Replace(StringTable.GetString(1522934876), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue119 writes.
	/// </summary>
	public string GetValue119()
	{
		return store.Find(StringTable.GetString(1522934862));
	}

	public void SetValue119(string value)
	{
		store.Replace(StringTable.GetString(1522934862), value, null);
	}

	/// <summary>
	/// Pairs with SetValue120 through the same key id.
	/// </summary>
	public string GetValue120()
	{
		return store.Find(StringTable.GetString(1522934845));
	}

	public void SetValue120(string value)
	{
		store.Replace(StringTable.GetString(1522934845), value, null);
	}

	/// <summary>
	/// Pairs with SetValue121 through the same key id.
	/// </summary>
	public string GetValue121()
	{
		return store.Find(StringTable.GetString(1522934817));
	}

	public void SetValue121(string value)
	{
		store.Replace(StringTable.GetString(1522934817), value, null);
	}

	/// <summary>
	/// Reads the one entry that SetValue122 writes, the last of the numbered accessors.
	/// </summary>
	public string GetValue122()
	{
		return store.Find(StringTable.GetString(1522934802));
	}

	public void SetValue122(string value)
	{
		store.Replace(StringTable.GetString(1522934802), value, null);
	}

	/// <summary>
	/// Enumeration order and contents come from the store's own enumerator; nothing is filtered
	/// here.
	/// </summary>
	public IEnumerator<string> GetEnumerator()
	{
		return store.GetEnumerator();
	}

	/// <summary>
	/// The non-generic path reuses the generic enumerator above, so both yield the same sequence.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Accepts any key text, unlike the numbered getters, which are fixed to their StringTable ids.
	/// </summary>
	public string Find(string name)
	{
		return store.Find(name);
	}

	public ValueCodeBase qsf(string key)
	{
		return store.qsf(key);
	}

	/// <summary>
	/// Returns the store's result as is, so what comes back for an absent name is the store's
	/// choice.
	/// </summary>
	public string Remove(string attributeName)
	{
		return store.Remove(attributeName);
	}

	public string Normalize(string key)
	{
		return store.Normalize(key);
	}

	/// <summary>
	/// The numbered setters call store.Replace directly rather than this method, so any change made
	/// here does not reach them.
	/// </summary>
	public void Replace(string key, string value, string xmlNamespaceURL)
	{
		store.Replace(key, value, xmlNamespaceURL);
	}

	/// <summary>
	/// Returns the wrapped instance itself, so callers can change the same entries the numbered
	/// accessors read.
	/// </summary>
	public IStringList2 GetStore()
	{
		return store;
	}

	public string Peek()
	{
		return store.Peek();
	}

	public void Push(string value)
	{
		store.Push(value);
	}

	public int Count()
	{
		return store.Count();
	}

	/// <summary>
	/// Read-only indexer; the store decides how an out-of-range markerNumber is handled.
	/// </summary>
	public string this[int markerNumber] => store[markerNumber];

	public IPacket CreateCursor()
	{
		return store.CreateCursor();
	}
}
