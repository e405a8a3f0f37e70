/*
 * Models a MATERIAL-type CAD object as a flat set of typed value holders plus six lists of double
 * holders. Each holder is tagged in the constructor with a numbered CadEntityAttribute. The
 * constructor sets the object type and then creates every holder, so a new object has none left
 * unset. Paired Get/Set methods hand out or replace each holder without checks. Several codes are
 * held by more than one field (the Alt names), so a tag alone does not identify a field. Visitors
 * reach the object through AcceptPrimary, which routes to the visitor's VisitEntity102.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;



[Label]
internal sealed class CadMaterialObject : CadEntity8
{
	/// <summary>
	/// Runs after the base constructor. It sets the object type first, then assigns every field
	/// declared below in declaration order. Each holder is tagged with the CadEntityAttribute whose
	/// number matches the field's numeric suffix, so no getter returns null on a freshly built
	/// object.
	/// </summary>
	public CadMaterialObject() : base()
	{
		// Sets the kind to MATERIAL; nothing else in this class changes it afterwards.
		this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.MATERIAL);
		this.attribute001 = new CadStringEntry(CadEntityAttribute.Cad001);
		this.attribute002 = new CadStringEntry(CadEntityAttribute.Cad002);
		// This holder and the next two form a short, double, Int32 triple. The following three
		// repeat that triple with each code's last digit raised by one.
		this.attribute070 = new CadShortEntry(CadEntityAttribute.Cad070);
		this.attribute040 = new CadDoubleProperty(CadEntityAttribute.Cad040);
		this.attribute090 = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		this.attribute071 = new CadShortEntry(CadEntityAttribute.Cad071);
		this.attribute041 = new CadDoubleProperty(CadEntityAttribute.Cad041);
		this.attribute091 = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
		// From here the holders fall into six runs that end the same way: one short, one string,
		// three shorts and then a list of double holders. What comes before each run's ending
		// differs from run to run.
		this.attribute042 = new CadDoubleProperty(CadEntityAttribute.Cad042);
		this.attribute072 = new CadShortEntry(CadEntityAttribute.Cad072);
		this.attribute003 = new CadStringEntry(CadEntityAttribute.Cad003);
		this.attribute073 = new CadShortEntry(CadEntityAttribute.Cad073);
		this.attribute074 = new CadShortEntry(CadEntityAttribute.Cad074);
		this.attribute075 = new CadShortEntry(CadEntityAttribute.Cad075);
		// Each of the six lists starts empty and, unlike the scalar holders, has no attribute tag
		// of its own. Its items carry whatever tag the code that adds them gives them.
		this.subEntityList1 = new System.Collections.Generic.List<CadDoubleProperty>();
		// Before the second run's common ending come extra scalars in the order double, short,
		// double, Int32, double.
		this.attribute044 = new CadDoubleProperty(CadEntityAttribute.Cad044);
		this.attribute076 = new CadShortEntry(CadEntityAttribute.Cad076);
		this.attribute045 = new CadDoubleProperty(CadEntityAttribute.Cad045);
		this.attribute092 = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
		this.attribute046 = new CadDoubleProperty(CadEntityAttribute.Cad046);
		this.attribute077 = new CadShortEntry(CadEntityAttribute.Cad077);
		this.attribute004 = new CadStringEntry(CadEntityAttribute.Cad004);
		this.attribute078 = new CadShortEntry(CadEntityAttribute.Cad078);
		this.attribute079 = new CadShortEntry(CadEntityAttribute.Cad079);
		// The short tagged Cad170 is the third of the second run's three shorts, although its code
		// jumps out of the 07x range.
		this.attribute170 = new CadShortEntry(CadEntityAttribute.Cad170);
		this.subEntityList2 = new System.Collections.Generic.List<CadDoubleProperty>();
		this.attribute048 = new CadDoubleProperty(CadEntityAttribute.Cad048);
		this.attribute171 = new CadShortEntry(CadEntityAttribute.Cad171);
		this.attribute006 = new CadStringEntry(CadEntityAttribute.Cad006);
		this.attribute172 = new CadShortEntry(CadEntityAttribute.Cad172);
		this.attribute173 = new CadShortEntry(CadEntityAttribute.Cad173);
		this.attribute174 = new CadShortEntry(CadEntityAttribute.Cad174);
		this.subEntityList3 = new System.Collections.Generic.List<CadDoubleProperty>();
		// The fourth run begins with two doubles where the third run had one.
		this.attribute140 = new CadDoubleProperty(CadEntityAttribute.Cad140);
		this.attribute141 = new CadDoubleProperty(CadEntityAttribute.Cad141);
		this.attribute175 = new CadShortEntry(CadEntityAttribute.Cad175);
		this.attribute007 = new CadStringEntry(CadEntityAttribute.Cad007);
		this.attribute176 = new CadShortEntry(CadEntityAttribute.Cad176);
		this.attribute177 = new CadShortEntry(CadEntityAttribute.Cad177);
		this.attribute178 = new CadShortEntry(CadEntityAttribute.Cad178);
		this.subEntityList4 = new System.Collections.Generic.List<CadDoubleProperty>();
		this.attribute143 = new CadDoubleProperty(CadEntityAttribute.Cad143);
		this.attribute179 = new CadShortEntry(CadEntityAttribute.Cad179);
		this.attribute008 = new CadStringEntry(CadEntityAttribute.Cad008);
		// These are the first holders for Cad270, Cad271 and Cad272. Further holders with the same
		// codes are created later as Alt and Alt2 fields.
		this.attribute270 = new CadShortEntry(CadEntityAttribute.Cad270);
		this.attribute271 = new CadShortEntry(CadEntityAttribute.Cad271);
		this.attribute272 = new CadShortEntry(CadEntityAttribute.Cad272);
		this.subEntityList5 = new System.Collections.Generic.List<CadDoubleProperty>();
		this.attribute145 = new CadDoubleProperty(CadEntityAttribute.Cad145);
		this.attribute146 = new CadDoubleProperty(CadEntityAttribute.Cad146);
		// Cad273 is used again later by attribute273Alt.
		this.attribute273 = new CadShortEntry(CadEntityAttribute.Cad273);
		this.attribute009 = new CadStringEntry(CadEntityAttribute.Cad009);
		this.attribute274 = new CadShortEntry(CadEntityAttribute.Cad274);
		this.attribute275 = new CadShortEntry(CadEntityAttribute.Cad275);
		this.attribute276 = new CadShortEntry(CadEntityAttribute.Cad276);
		this.subEntityList6 = new System.Collections.Generic.List<CadDoubleProperty>();
		// After the sixth list the remaining holders follow no run shape, and codes already used
		// above begin to reappear.
		this.attribute460 = new CadDoubleProperty(CadEntityAttribute.Cad460);
		this.attribute461 = new CadDoubleProperty(CadEntityAttribute.Cad461);
		this.attribute462 = new CadDoubleProperty(CadEntityAttribute.Cad462);
		this.attribute463 = new CadDoubleProperty(CadEntityAttribute.Cad463);
		// First of four CadBoolEntry holders. They are created in the order 290, 293, 291, 292
		// rather than in numeric order.
		this.attribute290 = new CadBoolEntry(CadEntityAttribute.Cad290);
		this.attribute464 = new CadDoubleProperty(CadEntityAttribute.Cad464);
		// A second, separate holder for Cad270. Values set through attribute270 are not seen here
		// or the other way round, and the shared tag cannot tell the two apart.
		this.attribute270Alt = new CadShortEntry(CadEntityAttribute.Cad270);
		this.attribute271Alt = new CadShortEntry(CadEntityAttribute.Cad271);
		this.attribute465 = new CadDoubleProperty(CadEntityAttribute.Cad465);
		// These six recreate the 042, 072, 003, 073, 074, 075 sequence of the first run, with the
		// same holder types in the same order, as independent Alt objects.
		this.attribute042Alt = new CadDoubleProperty(CadEntityAttribute.Cad042);
		this.attribute072Alt = new CadShortEntry(CadEntityAttribute.Cad072);
		this.attribute003Alt = new CadStringEntry(CadEntityAttribute.Cad003);
		this.attribute073Alt = new CadShortEntry(CadEntityAttribute.Cad073);
		this.attribute074Alt = new CadShortEntry(CadEntityAttribute.Cad074);
		this.attribute075Alt = new CadShortEntry(CadEntityAttribute.Cad075);
		this.attribute043 = new CadDoubleProperty(CadEntityAttribute.Cad043);
		this.attribute293 = new CadBoolEntry(CadEntityAttribute.Cad293);
		// Alt holders for 272 and 273, with the same short type as attribute272 and attribute273.
		this.attribute272Alt = new CadShortEntry(CadEntityAttribute.Cad272);
		this.attribute273Alt = new CadShortEntry(CadEntityAttribute.Cad273);
		this.attribute300 = new CadStringEntry(CadEntityAttribute.Cad300);
		this.attribute291 = new CadBoolEntry(CadEntityAttribute.Cad291);
		// Third holder for Cad271 and the only one of Int32 type. attribute271 and attribute271Alt
		// hold the same code as shorts, so code 271 appears here with two value types.
		this.attribute271Alt2 = new CadInt32EntityProperty(CadEntityAttribute.Cad271);
		this.attribute469 = new CadDoubleProperty(CadEntityAttribute.Cad469);
		this.attribute301 = new CadStringEntry(CadEntityAttribute.Cad301);
		this.attribute292 = new CadBoolEntry(CadEntityAttribute.Cad292);
		// Cad062 and Cad420 get Int32 holders; Cad430, created next, gets a string holder.
		this.attribute062 = new CadInt32EntityProperty(CadEntityAttribute.Cad062);
		this.attribute420 = new CadInt32EntityProperty(CadEntityAttribute.Cad420);
		this.attribute430 = new CadStringEntry(CadEntityAttribute.Cad430);
		// Third short holder for Cad270, after attribute270 and attribute270Alt.
		this.attribute270Alt2 = new CadShortEntry(CadEntityAttribute.Cad270);
		this.attribute148 = new CadDoubleProperty(CadEntityAttribute.Cad148);
		// Second Int32 holder for Cad090, separate from attribute090.
		this.attribute090Alt = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		this.attribute468 = new CadDoubleProperty(CadEntityAttribute.Cad468);
		this.attribute093 = new CadInt32EntityProperty(CadEntityAttribute.Cad093);
		this.attribute094 = new CadInt32EntityProperty(CadEntityAttribute.Cad094);
		// This is the last holder created, and attribute282 is also the last field declared, so
		// construction order and declaration order match throughout.
		this.attribute282 = new CadShortEntry(CadEntityAttribute.Cad282);
	}

	/// <summary>
	/// Each holder field is private and reached only through its Get/Set pair.
	/// </summary>
	private CadStringEntry attribute001;

	/// <summary>
	/// Getters return the field's current value. After a setter call they return exactly what was
	/// passed in, not the holder the constructor made.
	/// </summary>
	public CadStringEntry GetAttribute001()
	{
		return this.attribute001;
	}

	/// <summary>
	/// Stores the argument as given. Nothing checks which CadEntityAttribute the new holder
	/// carries, so a holder tagged with another code is accepted. Every setter below behaves the
	/// same way.
	/// </summary>
	public void SetAttribute001(CadStringEntry value)
	{
		this.attribute001 = value;
	}

	private CadStringEntry attribute002;

	public CadStringEntry GetAttribute002()
	{
		return this.attribute002;
	}

	public void SetAttribute002(CadStringEntry value)
	{
		this.attribute002 = value;
	}

	/// <summary>
	/// Opens the first short, double, Int32 triple.
	/// </summary>
	private CadShortEntry attribute070;

	public CadShortEntry GetAttribute070()
	{
		return this.attribute070;
	}

	public void SetAttribute070(CadShortEntry value)
	{
		this.attribute070 = value;
	}

	private CadDoubleProperty attribute040;

	public CadDoubleProperty GetAttribute040()
	{
		return this.attribute040;
	}

	public void SetAttribute040(CadDoubleProperty value)
	{
		this.attribute040 = value;
	}

	private CadInt32EntityProperty attribute090;

	public CadInt32EntityProperty GetAttribute090()
	{
		return this.attribute090;
	}

	public void SetAttribute090(CadInt32EntityProperty value)
	{
		this.attribute090 = value;
	}

	private CadShortEntry attribute071;

	public CadShortEntry GetAttribute071()
	{
		return this.attribute071;
	}

	public void SetAttribute071(CadShortEntry value)
	{
		this.attribute071 = value;
	}

	private CadDoubleProperty attribute041;

	public CadDoubleProperty GetAttribute041()
	{
		return this.attribute041;
	}

	public void SetAttribute041(CadDoubleProperty value)
	{
		this.attribute041 = value;
	}

	private CadInt32EntityProperty attribute091;

	public CadInt32EntityProperty GetAttribute091()
	{
		return this.attribute091;
	}

	public void SetAttribute091(CadInt32EntityProperty value)
	{
		this.attribute091 = value;
	}

	private CadDoubleProperty attribute042;

	public CadDoubleProperty GetAttribute042()
	{
		return this.attribute042;
	}

	public void SetAttribute042(CadDoubleProperty value)
	{
		this.attribute042 = value;
	}

	private CadShortEntry attribute072;

	public CadShortEntry GetAttribute072()
	{
		return this.attribute072;
	}

	public void SetAttribute072(CadShortEntry value)
	{
		this.attribute072 = value;
	}

	private CadStringEntry attribute003;

	public CadStringEntry GetAttribute003()
	{
		return this.attribute003;
	}

	public void SetAttribute003(CadStringEntry value)
	{
		this.attribute003 = value;
	}

	private CadShortEntry attribute073;

	public CadShortEntry GetAttribute073()
	{
		return this.attribute073;
	}

	public void SetAttribute073(CadShortEntry value)
	{
		this.attribute073 = value;
	}

	private CadShortEntry attribute074;

	public CadShortEntry GetAttribute074()
	{
		return this.attribute074;
	}

	public void SetAttribute074(CadShortEntry value)
	{
		this.attribute074 = value;
	}

	private CadShortEntry attribute075;

	public CadShortEntry GetAttribute075()
	{
		return this.attribute075;
	}

	public void SetAttribute075(CadShortEntry value)
	{
		this.attribute075 = value;
	}

	/// <summary>
	/// Closes the first run. The getter returns the live List, so Add or Clear on the result
	/// changes this object's contents directly.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList1;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList1()
	{
		return this.subEntityList1;
	}

	/// <summary>
	/// Replaces the whole list reference. A null argument is stored as is and the getter then
	/// returns null, and a list passed in stays shared with whoever else holds it.
	/// </summary>
	public void SetSubEntityList1(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList1 = value;
	}

	private CadDoubleProperty attribute044;

	public CadDoubleProperty GetAttribute044()
	{
		return this.attribute044;
	}

	public void SetAttribute044(CadDoubleProperty value)
	{
		this.attribute044 = value;
	}

	private CadShortEntry attribute076;

	public CadShortEntry GetAttribute076()
	{
		return this.attribute076;
	}

	public void SetAttribute076(CadShortEntry value)
	{
		this.attribute076 = value;
	}

	private CadDoubleProperty attribute045;

	public CadDoubleProperty GetAttribute045()
	{
		return this.attribute045;
	}

	public void SetAttribute045(CadDoubleProperty value)
	{
		this.attribute045 = value;
	}

	private CadInt32EntityProperty attribute092;

	public CadInt32EntityProperty GetAttribute092()
	{
		return this.attribute092;
	}

	public void SetAttribute092(CadInt32EntityProperty value)
	{
		this.attribute092 = value;
	}

	private CadDoubleProperty attribute046;

	public CadDoubleProperty GetAttribute046()
	{
		return this.attribute046;
	}

	public void SetAttribute046(CadDoubleProperty value)
	{
		this.attribute046 = value;
	}

	private CadShortEntry attribute077;

	public CadShortEntry GetAttribute077()
	{
		return this.attribute077;
	}

	public void SetAttribute077(CadShortEntry value)
	{
		this.attribute077 = value;
	}

	private CadStringEntry attribute004;

	public CadStringEntry GetAttribute004()
	{
		return this.attribute004;
	}

	public void SetAttribute004(CadStringEntry value)
	{
		this.attribute004 = value;
	}

	private CadShortEntry attribute078;

	public CadShortEntry GetAttribute078()
	{
		return this.attribute078;
	}

	public void SetAttribute078(CadShortEntry value)
	{
		this.attribute078 = value;
	}

	private CadShortEntry attribute079;

	public CadShortEntry GetAttribute079()
	{
		return this.attribute079;
	}

	public void SetAttribute079(CadShortEntry value)
	{
		this.attribute079 = value;
	}

	/// <summary>
	/// Third short of the second run, tagged Cad170.
	/// </summary>
	private CadShortEntry attribute170;

	public CadShortEntry GetAttribute170()
	{
		return this.attribute170;
	}

	public void SetAttribute170(CadShortEntry value)
	{
		this.attribute170 = value;
	}

	/// <summary>
	/// Closes the second run; it follows the same getter and setter rules as subEntityList1.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList2;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList2()
	{
		return this.subEntityList2;
	}

	public void SetSubEntityList2(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList2 = value;
	}

	private CadDoubleProperty attribute048;

	public CadDoubleProperty GetAttribute048()
	{
		return this.attribute048;
	}

	public void SetAttribute048(CadDoubleProperty value)
	{
		this.attribute048 = value;
	}

	private CadShortEntry attribute171;

	public CadShortEntry GetAttribute171()
	{
		return this.attribute171;
	}

	public void SetAttribute171(CadShortEntry value)
	{
		this.attribute171 = value;
	}

	private CadStringEntry attribute006;

	public CadStringEntry GetAttribute006()
	{
		return this.attribute006;
	}

	public void SetAttribute006(CadStringEntry value)
	{
		this.attribute006 = value;
	}

	private CadShortEntry attribute172;

	public CadShortEntry GetAttribute172()
	{
		return this.attribute172;
	}

	public void SetAttribute172(CadShortEntry value)
	{
		this.attribute172 = value;
	}

	private CadShortEntry attribute173;

	public CadShortEntry GetAttribute173()
	{
		return this.attribute173;
	}

	public void SetAttribute173(CadShortEntry value)
	{
		this.attribute173 = value;
	}

	private CadShortEntry attribute174;

	public CadShortEntry GetAttribute174()
	{
		return this.attribute174;
	}

	public void SetAttribute174(CadShortEntry value)
	{
		this.attribute174 = value;
	}

	/// <summary>
	/// Closes the third run; same rules as subEntityList1.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList3;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList3()
	{
		return this.subEntityList3;
	}

	public void SetSubEntityList3(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList3 = value;
	}

	private CadDoubleProperty attribute140;

	public CadDoubleProperty GetAttribute140()
	{
		return this.attribute140;
	}

	public void SetAttribute140(CadDoubleProperty value)
	{
		this.attribute140 = value;
	}

	private CadDoubleProperty attribute141;

	public CadDoubleProperty GetAttribute141()
	{
		return this.attribute141;
	}

	public void SetAttribute141(CadDoubleProperty value)
	{
		this.attribute141 = value;
	}

	private CadShortEntry attribute175;

	public CadShortEntry GetAttribute175()
	{
		return this.attribute175;
	}

	public void SetAttribute175(CadShortEntry value)
	{
		this.attribute175 = value;
	}

	private CadStringEntry attribute007;

	public CadStringEntry GetAttribute007()
	{
		return this.attribute007;
	}

	public void SetAttribute007(CadStringEntry value)
	{
		this.attribute007 = value;
	}

	private CadShortEntry attribute176;

	public CadShortEntry GetAttribute176()
	{
		return this.attribute176;
	}

	public void SetAttribute176(CadShortEntry value)
	{
		this.attribute176 = value;
	}

	private CadShortEntry attribute177;

	public CadShortEntry GetAttribute177()
	{
		return this.attribute177;
	}

	public void SetAttribute177(CadShortEntry value)
	{
		this.attribute177 = value;
	}

	private CadShortEntry attribute178;

	public CadShortEntry GetAttribute178()
	{
		return this.attribute178;
	}

	public void SetAttribute178(CadShortEntry value)
	{
		this.attribute178 = value;
	}

	/// <summary>
	/// Closes the fourth run; same rules as subEntityList1.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList4;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList4()
	{
		return this.subEntityList4;
	}

	public void SetSubEntityList4(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList4 = value;
	}

	private CadDoubleProperty attribute143;

	public CadDoubleProperty GetAttribute143()
	{
		return this.attribute143;
	}

	public void SetAttribute143(CadDoubleProperty value)
	{
		this.attribute143 = value;
	}

	private CadShortEntry attribute179;

	public CadShortEntry GetAttribute179()
	{
		return this.attribute179;
	}

	public void SetAttribute179(CadShortEntry value)
	{
		this.attribute179 = value;
	}

	private CadStringEntry attribute008;

	public CadStringEntry GetAttribute008()
	{
		return this.attribute008;
	}

	public void SetAttribute008(CadStringEntry value)
	{
		this.attribute008 = value;
	}

	/// <summary>
	/// First of three holders tagged Cad270; the others are attribute270Alt and attribute270Alt2.
	/// </summary>
	private CadShortEntry attribute270;

	public CadShortEntry GetAttribute270()
	{
		return this.attribute270;
	}

	public void SetAttribute270(CadShortEntry value)
	{
		this.attribute270 = value;
	}

	private CadShortEntry attribute271;

	public CadShortEntry GetAttribute271()
	{
		return this.attribute271;
	}

	public void SetAttribute271(CadShortEntry value)
	{
		this.attribute271 = value;
	}

	private CadShortEntry attribute272;

	public CadShortEntry GetAttribute272()
	{
		return this.attribute272;
	}

	public void SetAttribute272(CadShortEntry value)
	{
		this.attribute272 = value;
	}

	/// <summary>
	/// Closes the fifth run; same rules as subEntityList1.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList5;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList5()
	{
		return this.subEntityList5;
	}

	public void SetSubEntityList5(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList5 = value;
	}

	private CadDoubleProperty attribute145;

	public CadDoubleProperty GetAttribute145()
	{
		return this.attribute145;
	}

	public void SetAttribute145(CadDoubleProperty value)
	{
		this.attribute145 = value;
	}

	private CadDoubleProperty attribute146;

	public CadDoubleProperty GetAttribute146()
	{
		return this.attribute146;
	}

	public void SetAttribute146(CadDoubleProperty value)
	{
		this.attribute146 = value;
	}

	private CadShortEntry attribute273;

	public CadShortEntry GetAttribute273()
	{
		return this.attribute273;
	}

	public void SetAttribute273(CadShortEntry value)
	{
		this.attribute273 = value;
	}

	private CadStringEntry attribute009;

	public CadStringEntry GetAttribute009()
	{
		return this.attribute009;
	}

	public void SetAttribute009(CadStringEntry value)
	{
		this.attribute009 = value;
	}

	private CadShortEntry attribute274;

	public CadShortEntry GetAttribute274()
	{
		return this.attribute274;
	}

	public void SetAttribute274(CadShortEntry value)
	{
		this.attribute274 = value;
	}

	private CadShortEntry attribute275;

	public CadShortEntry GetAttribute275()
	{
		return this.attribute275;
	}

	public void SetAttribute275(CadShortEntry value)
	{
		this.attribute275 = value;
	}

	private CadShortEntry attribute276;

	public CadShortEntry GetAttribute276()
	{
		return this.attribute276;
	}

	public void SetAttribute276(CadShortEntry value)
	{
		this.attribute276 = value;
	}

	/// <summary>
	/// Closes the sixth and last run; same rules as subEntityList1.
	/// </summary>
	private System.Collections.Generic.List<CadDoubleProperty> subEntityList6;

	public System.Collections.Generic.List<CadDoubleProperty> GetSubEntityList6()
	{
		return this.subEntityList6;
	}

	public void SetSubEntityList6(System.Collections.Generic.List<CadDoubleProperty> value)
	{
		this.subEntityList6 = value;
	}

	private CadDoubleProperty attribute460;

	public CadDoubleProperty GetAttribute460()
	{
		return this.attribute460;
	}

	public void SetAttribute460(CadDoubleProperty value)
	{
		this.attribute460 = value;
	}

	private CadDoubleProperty attribute461;

	public CadDoubleProperty GetAttribute461()
	{
		return this.attribute461;
	}

	public void SetAttribute461(CadDoubleProperty value)
	{
		this.attribute461 = value;
	}

	private CadDoubleProperty attribute462;

	public CadDoubleProperty GetAttribute462()
	{
		return this.attribute462;
	}

	public void SetAttribute462(CadDoubleProperty value)
	{
		this.attribute462 = value;
	}

	private CadDoubleProperty attribute463;

	public CadDoubleProperty GetAttribute463()
	{
		return this.attribute463;
	}

	public void SetAttribute463(CadDoubleProperty value)
	{
		this.attribute463 = value;
	}

	/// <summary>
	/// Bool holder tagged Cad290. The other bool fields are tagged 291, 292 and 293.
	/// </summary>
	private CadBoolEntry attribute290;

	public CadBoolEntry GetAttribute290()
	{
		return this.attribute290;
	}

	public void SetAttribute290(CadBoolEntry value)
	{
		this.attribute290 = value;
	}

	private CadDoubleProperty attribute464;

	public CadDoubleProperty GetAttribute464()
	{
		return this.attribute464;
	}

	public void SetAttribute464(CadDoubleProperty value)
	{
		this.attribute464 = value;
	}

	/// <summary>
	/// Holds a distinct object with the same Cad270 tag as attribute270. Each is stored and exposed
	/// separately, so updating one leaves the other unchanged.
	/// </summary>
	private CadShortEntry attribute270Alt;

	public CadShortEntry GetAttribute270Alt()
	{
		return this.attribute270Alt;
	}

	public void SetAttribute270Alt(CadShortEntry value)
	{
		this.attribute270Alt = value;
	}

	/// <summary>
	/// Second short holder tagged Cad271. The third holder for that code, attribute271Alt2, is of
	/// Int32 type.
	/// </summary>
	private CadShortEntry attribute271Alt;

	public CadShortEntry GetAttribute271Alt()
	{
		return this.attribute271Alt;
	}

	public void SetAttribute271Alt(CadShortEntry value)
	{
		this.attribute271Alt = value;
	}

	private CadDoubleProperty attribute465;

	public CadDoubleProperty GetAttribute465()
	{
		return this.attribute465;
	}

	public void SetAttribute465(CadDoubleProperty value)
	{
		this.attribute465 = value;
	}

	/// <summary>
	/// Separate holder tagged Cad042, alongside attribute042. It starts the Alt group that repeats
	/// the first run's opening sequence.
	/// </summary>
	private CadDoubleProperty attribute042Alt;

	public CadDoubleProperty GetAttribute042Alt()
	{
		return this.attribute042Alt;
	}

	public void SetAttribute042Alt(CadDoubleProperty value)
	{
		this.attribute042Alt = value;
	}

	private CadShortEntry attribute072Alt;

	public CadShortEntry GetAttribute072Alt()
	{
		return this.attribute072Alt;
	}

	public void SetAttribute072Alt(CadShortEntry value)
	{
		this.attribute072Alt = value;
	}

	private CadStringEntry attribute003Alt;

	public CadStringEntry GetAttribute003Alt()
	{
		return this.attribute003Alt;
	}

	public void SetAttribute003Alt(CadStringEntry value)
	{
		this.attribute003Alt = value;
	}

	private CadShortEntry attribute073Alt;

	public CadShortEntry GetAttribute073Alt()
	{
		return this.attribute073Alt;
	}

	public void SetAttribute073Alt(CadShortEntry value)
	{
		this.attribute073Alt = value;
	}

	private CadShortEntry attribute074Alt;

	public CadShortEntry GetAttribute074Alt()
	{
		return this.attribute074Alt;
	}

	public void SetAttribute074Alt(CadShortEntry value)
	{
		this.attribute074Alt = value;
	}

	private CadShortEntry attribute075Alt;

	public CadShortEntry GetAttribute075Alt()
	{
		return this.attribute075Alt;
	}

	public void SetAttribute075Alt(CadShortEntry value)
	{
		this.attribute075Alt = value;
	}

	private CadDoubleProperty attribute043;

	public CadDoubleProperty GetAttribute043()
	{
		return this.attribute043;
	}

	public void SetAttribute043(CadDoubleProperty value)
	{
		this.attribute043 = value;
	}

	private CadBoolEntry attribute293;

	public CadBoolEntry GetAttribute293()
	{
		return this.attribute293;
	}

	public void SetAttribute293(CadBoolEntry value)
	{
		this.attribute293 = value;
	}

	private CadShortEntry attribute272Alt;

	public CadShortEntry GetAttribute272Alt()
	{
		return this.attribute272Alt;
	}

	public void SetAttribute272Alt(CadShortEntry value)
	{
		this.attribute272Alt = value;
	}

	private CadShortEntry attribute273Alt;

	public CadShortEntry GetAttribute273Alt()
	{
		return this.attribute273Alt;
	}

	public void SetAttribute273Alt(CadShortEntry value)
	{
		this.attribute273Alt = value;
	}

	/// <summary>
	/// String holder tagged Cad300; attribute301 is the other string holder in the 30x range.
	/// </summary>
	private CadStringEntry attribute300;

	public CadStringEntry GetAttribute300()
	{
		return this.attribute300;
	}

	public void SetAttribute300(CadStringEntry value)
	{
		this.attribute300 = value;
	}

	private CadBoolEntry attribute291;

	public CadBoolEntry GetAttribute291()
	{
		return this.attribute291;
	}

	public void SetAttribute291(CadBoolEntry value)
	{
		this.attribute291 = value;
	}

	/// <summary>
	/// Int32 holder for Cad271, while the other two holders for that code are shorts. Code that
	/// reads or writes code 271 must choose the field, because the tag alone does not say which
	/// holder or value type is meant.
	/// </summary>
	private CadInt32EntityProperty attribute271Alt2;

	public CadInt32EntityProperty GetAttribute271Alt2()
	{
		return this.attribute271Alt2;
	}

	public void SetAttribute271Alt2(CadInt32EntityProperty value)
	{
		this.attribute271Alt2 = value;
	}

	private CadDoubleProperty attribute469;

	public CadDoubleProperty GetAttribute469()
	{
		return this.attribute469;
	}

	public void SetAttribute469(CadDoubleProperty value)
	{
		this.attribute469 = value;
	}

	private CadStringEntry attribute301;

	public CadStringEntry GetAttribute301()
	{
		return this.attribute301;
	}

	public void SetAttribute301(CadStringEntry value)
	{
		this.attribute301 = value;
	}

	private CadBoolEntry attribute292;

	public CadBoolEntry GetAttribute292()
	{
		return this.attribute292;
	}

	public void SetAttribute292(CadBoolEntry value)
	{
		this.attribute292 = value;
	}

	private CadInt32EntityProperty attribute062;

	public CadInt32EntityProperty GetAttribute062()
	{
		return this.attribute062;
	}

	public void SetAttribute062(CadInt32EntityProperty value)
	{
		this.attribute062 = value;
	}

	/// <summary>
	/// Int32 holder tagged Cad420, created just before the string holder tagged Cad430.
	/// </summary>
	private CadInt32EntityProperty attribute420;

	public CadInt32EntityProperty GetAttribute420()
	{
		return this.attribute420;
	}

	public void SetAttribute420(CadInt32EntityProperty value)
	{
		this.attribute420 = value;
	}

	private CadStringEntry attribute430;

	public CadStringEntry GetAttribute430()
	{
		return this.attribute430;
	}

	public void SetAttribute430(CadStringEntry value)
	{
		this.attribute430 = value;
	}

	/// <summary>
	/// Third holder tagged Cad270, created near the end of the constructor.
	/// </summary>
	private CadShortEntry attribute270Alt2;

	public CadShortEntry GetAttribute270Alt2()
	{
		return this.attribute270Alt2;
	}

	public void SetAttribute270Alt2(CadShortEntry value)
	{
		this.attribute270Alt2 = value;
	}

	private CadDoubleProperty attribute148;

	public CadDoubleProperty GetAttribute148()
	{
		return this.attribute148;
	}

	public void SetAttribute148(CadDoubleProperty value)
	{
		this.attribute148 = value;
	}

	/// <summary>
	/// Second holder tagged Cad090, independent of attribute090.
	/// </summary>
	private CadInt32EntityProperty attribute090Alt;

	public CadInt32EntityProperty GetAttribute090Alt()
	{
		return this.attribute090Alt;
	}

	public void SetAttribute090Alt(CadInt32EntityProperty value)
	{
		this.attribute090Alt = value;
	}

	private CadDoubleProperty attribute468;

	public CadDoubleProperty GetAttribute468()
	{
		return this.attribute468;
	}

	public void SetAttribute468(CadDoubleProperty value)
	{
		this.attribute468 = value;
	}

	private CadInt32EntityProperty attribute093;

	public CadInt32EntityProperty GetAttribute093()
	{
		return this.attribute093;
	}

	public void SetAttribute093(CadInt32EntityProperty value)
	{
		this.attribute093 = value;
	}

	private CadInt32EntityProperty attribute094;

	public CadInt32EntityProperty GetAttribute094()
	{
		return this.attribute094;
	}

	public void SetAttribute094(CadInt32EntityProperty value)
	{
		this.attribute094 = value;
	}

	/// <summary>
	/// Last field and last holder created by the constructor.
	/// </summary>
	private CadShortEntry attribute282;

	public CadShortEntry GetAttribute282()
	{
		return this.attribute282;
	}

	public void SetAttribute282(CadShortEntry value)
	{
		this.attribute282 = value;
	}

	/// <summary>
	/// Passes this object to the visitor's VisitEntity102, so the visitor's handling of material
	/// objects lives in that visitor method rather than in this class.
	/// </summary>
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity102(this);
	}
}
