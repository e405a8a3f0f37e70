/*
 * Maps between numeric handles, AcDbObjectType values and class-name strings for a list of
 * ObjectHeaderData entries, where the entry at list position i answers to handle i + 500. Handle
 * lookups subtract 500 and check bounds before reading the entry's second label. That label is
 * uppercased and fed to a hashed switch, and every case confirms its hit with a full string
 * comparison. The reverse path turns a type into one class-name string, scans the list for the
 * first entry whose label equals it, and adds 500 back to the position found. No state is kept
 * beyond the list contents, so results depend on the order entries were added in.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

#nullable disable
/// <summary>
/// Entries are keyed only by their position. Inserting or removing an entry shifts every later
/// entry's position, and with it the handle that entry answers to.
/// </summary>
internal sealed class DwgObjectList : List<ObjectHeaderData>
{
  /// <summary>
  /// Returns UNUSED for any handle outside 500 .. 500 + Count - 1. It also returns UNUSED when the
  /// label is absent from the name table and the fifth code is neither 498 nor 499.
  /// </summary>
  public AcDbObjectType GetObjectTypeByHandle(int handle)
  {
    // UNUSED is the default that every failed check falls through to.
    AcDbObjectType acDbObjectType = AcDbObjectType.UNUSED;
    // Example with 10 entries: handle 503 gives index 3, which is read. Handle 499 gives -1 and
    // handle 510 gives 10, and the next test rejects both.
    int index = handle - 500;
    // Both bounds are needed, because the List indexer throws ArgumentOutOfRangeException for a
    // negative index or one at or past Count.
    if (index < this.Count && index >= 0)
    {
      ObjectHeaderData header = this[index];
      // The class name decides first; the fifth code is consulted only when the name yields
      // nothing.
      acDbObjectType = this.GetObjectTypeByClassName(header.GetSecondLabel());
      if (acDbObjectType == AcDbObjectType.UNUSED)
      {
        // A code of 498 gives ACAD_PROXY_ENTITY and 499 gives ACAD_PROXY_OBJECT; any other code
        // leaves the result UNUSED. GetFifthCode is called once per comparison.
        if (header.GetFifthCode() == 498)
          acDbObjectType = AcDbObjectType.ACAD_PROXY_ENTITY;
        else if (header.GetFifthCode() == 499)
          acDbObjectType = AcDbObjectType.ACAD_PROXY_OBJECT;
      }
    }
    return acDbObjectType;
  }

  /// <summary>
  /// Returns typeCode itself when the type has no case in GetTypeClassName, or when no entry's
  /// second label equals that name. Otherwise it returns the first matching position plus 500.
  /// </summary>
  public int GetHandleForType(int typeCode)
  {
    // The matcher carries the target name into the predicate that FindIndex calls for each entry.
    DwgObjectList.TypeNameMatcher matcher = new DwgObjectList.TypeNameMatcher();
    // The cast accepts any int. A value that no case handles yields an empty name and takes the
    // early return below.
    matcher.TypeName = this.GetTypeClassName((AcDbObjectType) typeCode);
    // Without this return, an empty name would match any entry whose label is also empty, and that
    // entry's position would come back as a handle.
    if (string.IsNullOrEmpty(matcher.TypeName))
      return typeCode;
    // FindIndex scans from position 0, so when several entries share a label the lowest position
    // wins. The comparison is exact and case-sensitive, unlike the uppercased lookup in
    // GetObjectTypeByClassName.
    int num = this.FindIndex(new Predicate<ObjectHeaderData>(matcher.MatchesTypeName));
    // Example: a match at position 7 returns 507. No match (-1) returns the incoming typeCode.
    return num == -1 ? typeCode : num + 500;
  }

  /// <summary>
  /// Uses the same handle-to-index rule as GetObjectTypeByHandle. An out-of-range handle gives an
  /// empty string instead of an exception.
  /// </summary>
  public string GetClassName(int handle)
  {
    string str = string.Empty;
    int index = handle - 500;
    if (index < this.Count && index >= 0)
      str = this[index].GetSecondLabel();
    return str;
  }

  /// <summary>
  /// className must not be null, because ToUpper is called on it directly. Matching ignores case
  /// only through that uppercasing, and ToUpper follows the current culture.
  /// </summary>
  private AcDbObjectType GetObjectTypeByClassName(string className)
  {
    AcDbObjectType acDbObjectType = AcDbObjectType.UNUSED;
    string upper = className.ToUpper();
    // Each case value picks one candidate name, and the equality test under it confirms the match.
    // A different string that lands on the same case value therefore still ends as UNUSED. A value
    // with no case at all also stays UNUSED.
    switch (HashUtil.bgtq(upper))
    {
      case 122585569:
        // The comparison is against the uppercased input, so a case can hit only when its stored
        // string is already in uppercase form.
        if (upper == ResourceStrings2.GetString(-923303744))
          acDbObjectType = AcDbObjectType.HATCH;
        break;
      case 126818341:
        if (upper == ResourceStrings2.GetString(-923296185))
          acDbObjectType = AcDbObjectType.LSSTROKEPATTERNCOMPONENT;
        break;
      case 136495084:
        if (upper == ResourceStrings2.GetString(-923297057))
          acDbObjectType = AcDbObjectType.GROUP_500;
        break;
      // PLACEHOLDER is reached from two different strings, here and in a later case.
      // GetTypeClassName returns only the later one, so a reverse lookup searches for that string
      // and not this one.
      case 149025018:
        if (upper == ResourceStrings2.GetString(-923296781))
          acDbObjectType = AcDbObjectType.PLACEHOLDER;
        break;
      case 157682926:
        if (upper == ResourceStrings2.GetString(-923296920))
          acDbObjectType = AcDbObjectType.XRECORD;
        break;
      case 163943985:
        if (upper == ResourceStrings2.GetString(-923303767))
          acDbObjectType = AcDbObjectType.IMAGEDEF;
        break;
      case 183603296:
        if (upper == ResourceStrings2.GetString(-923299489))
          acDbObjectType = AcDbObjectType.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS;
        break;
      case 251087240:
        if (upper == ResourceStrings2.GetString(-923297483))
          acDbObjectType = AcDbObjectType.TABLECONTENT;
        break;
      case 253371466:
        if (upper == ResourceStrings2.GetString(-923295803))
          acDbObjectType = AcDbObjectType.ACDBASSOCVARIABLE;
        break;
      case 298256647:
        if (upper == ResourceStrings2.GetString(-923297029))
          acDbObjectType = AcDbObjectType.FIELD;
        break;
      case 304794000:
        if (upper == ResourceStrings2.GetString(-923303447))
          acDbObjectType = AcDbObjectType.SPATIAL_INDEX;
        break;
      case 318871854:
        if (upper == ResourceStrings2.GetString(-923296732))
          acDbObjectType = AcDbObjectType.RAPIDRTRENDERSETTINGS;
        break;
      case 363531855:
        if (upper == ResourceStrings2.GetString(-923299715))
          acDbObjectType = AcDbObjectType.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS;
        break;
      case 542757019:
        if (upper == ResourceStrings2.GetString(-923295851))
          acDbObjectType = AcDbObjectType.ACDBASSOCDEPENDENCY;
        break;
      case 543575002:
        if (upper == ResourceStrings2.GetString(-923296794))
          acDbObjectType = AcDbObjectType.MLEADERSTYLE;
        break;
      case 589846145:
        if (upper == ResourceStrings2.GetString(-923296831))
          acDbObjectType = AcDbObjectType.SUN;
        break;
      case 594488785:
        if (upper == ResourceStrings2.GetString(-923301342))
          acDbObjectType = AcDbObjectType.SCALE;
        break;
      case 661346450:
        if (upper == ResourceStrings2.GetString(-923296902))
          acDbObjectType = AcDbObjectType.DGNUNDERLAY;
        break;
      case 667950208:
        if (upper == ResourceStrings2.GetString(-923296861))
          acDbObjectType = AcDbObjectType.TABLESTYLES;
        break;
      case 798176978:
        if (upper == ResourceStrings2.GetString(-923296114))
          acDbObjectType = AcDbObjectType.ACSH_WEDGE_CLASS;
        break;
      case 835593134:
        if (upper == ResourceStrings2.GetString(-923303692))
          acDbObjectType = AcDbObjectType.DICTIONARYVAR;
        break;
      case 846006509:
        if (upper == ResourceStrings2.GetString(-923296035))
          acDbObjectType = AcDbObjectType.ACSH_SPHERE_CLASS;
        break;
      case 863802183:
        if (upper == ResourceStrings2.GetString(-923303902))
          acDbObjectType = AcDbObjectType.PLOTSETTINGS;
        break;
      case 969123203:
        if (upper == ResourceStrings2.GetString(-923296490))
          acDbObjectType = AcDbObjectType.ACSH_CONE_CLASS;
        break;
      case 972531631:
        if (upper == ResourceStrings2.GetString(-923296952))
          acDbObjectType = AcDbObjectType.DGNDEFINITION;
        break;
      case 987185929:
        if (upper == ResourceStrings2.GetString(-923296150))
          acDbObjectType = AcDbObjectType.LSDEFINITION;
        break;
      case 994938428:
        if (upper == ResourceStrings2.GetString(-923295779))
          acDbObjectType = AcDbObjectType.ACDBASSOCNETWORK;
        break;
      case 1095418529:
        if (upper == ResourceStrings2.GetString(-923299667))
          acDbObjectType = AcDbObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS;
        break;
      case 1142098393:
        if (upper == ResourceStrings2.GetString(-923299454))
          acDbObjectType = AcDbObjectType.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS;
        break;
      case 1143927376:
        // LWPOLYLINE here and LWPLINE further down are separate enum members reached from
        // different strings. Neither has a case in GetTypeClassName.
        if (upper == ResourceStrings2.GetString(-923303820))
          acDbObjectType = AcDbObjectType.LWPOLYLINE;
        break;
      // DICTIONARYWDFLT also has two names. The reverse table returns the one at -923300055, so
      // entries labelled with this name are never found by GetHandleForType.
      case 1229055408:
        if (upper == ResourceStrings2.GetString(-923297055))
          acDbObjectType = AcDbObjectType.DICTIONARYWDFLT;
        break;
      case 1253731580:
        if (upper == ResourceStrings2.GetString(-923297277))
          acDbObjectType = AcDbObjectType.MESH;
        break;
      case 1289838607:
        if (upper == ResourceStrings2.GetString(-923297188))
          acDbObjectType = AcDbObjectType.LIGHT;
        break;
      case 1300478678:
        if (upper == ResourceStrings2.GetString(-923299804))
          acDbObjectType = AcDbObjectType.ACDB_LEADEROBJECTCONTEXTDATA_CLASS;
        break;
      case 1330373658:
        if (upper == ResourceStrings2.GetString(-923295923))
          acDbObjectType = AcDbObjectType.ACDBASSOCVALUEDEPENDENCY;
        break;
      case 1356559036:
        if (upper == ResourceStrings2.GetString(-923299578))
          acDbObjectType = AcDbObjectType.ACDB_FCFOBJECTCONTEXTDATA_CLASS;
        break;
      case 1423153279:
        if (upper == ResourceStrings2.GetString(-923303839))
          acDbObjectType = AcDbObjectType.LAYOUT;
        break;
      case 1433495388:
        if (upper == ResourceStrings2.GetString(-923299343))
          acDbObjectType = AcDbObjectType.ACDB_HATCHSCALECONTEXTDATA_CLASS;
        break;
      case 1538971482:
        if (upper == ResourceStrings2.GetString(-923303771))
          acDbObjectType = AcDbObjectType.IMAGE;
        break;
      case 1568708132:
        if (upper == ResourceStrings2.GetString(-923296740))
          acDbObjectType = AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER;
        break;
      case 1676617111:
        if (upper == ResourceStrings2.GetString(-923296586))
          acDbObjectType = AcDbObjectType.REVOLVEDSURFACE;
        break;
      case 1733833676:
        if (upper == ResourceStrings2.GetString(-923297184))
          acDbObjectType = AcDbObjectType.IMAGEDATA;
        break;
      case 1808626359:
        if (upper == ResourceStrings2.GetString(-923296809))
          acDbObjectType = AcDbObjectType.TABLEGEOMETRY;
        break;
      case 1809507950:
        if (upper == ResourceStrings2.GetString(-923296536))
          acDbObjectType = AcDbObjectType.HISTORY;
        break;
      case 1848056915:
        if (upper == ResourceStrings2.GetString(-923295893))
          acDbObjectType = AcDbObjectType.ACDBASSOCGEOMDEPENDENCY;
        break;
      case 1945498700:
        if (upper == ResourceStrings2.GetString(-923296561))
          acDbObjectType = AcDbObjectType.PLANESURFACE;
        break;
      case 1947790719:
        if (upper == ResourceStrings2.GetString(-923296075))
          acDbObjectType = AcDbObjectType.ACSH_TORUS_CLASS;
        break;
      case 2018953217:
        if (upper == ResourceStrings2.GetString(-923303907))
          acDbObjectType = AcDbObjectType.SORTENTSTABLE;
        break;
      case 2114913856:
        if (upper == ResourceStrings2.GetString(-923297534))
          acDbObjectType = AcDbObjectType.CELLSTYLEMAP;
        break;
      case 2139601898:
        if (upper == ResourceStrings2.GetString(-923296988))
          acDbObjectType = AcDbObjectType.DWFUNDERLAY;
        break;
      case 2187377862:
        if (upper == ResourceStrings2.GetString(-923299366))
          acDbObjectType = AcDbObjectType.ACDB_RADIMOBJECTCONTEXTDATA_CLASS;
        break;
      case 2209997271:
        if (upper == ResourceStrings2.GetString(-923296974))
          acDbObjectType = AcDbObjectType.DWFDEFINITION;
        break;
      case 2255167956:
        if (upper == ResourceStrings2.GetString(-923295979))
          acDbObjectType = AcDbObjectType.ACDB_TEXTOBJECTCONTEXTDATA_CLASS;
        break;
      case 2297302534:
        if (upper == ResourceStrings2.GetString(-923299691))
          acDbObjectType = AcDbObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS;
        break;
      case 2401933216:
        if (upper == ResourceStrings2.GetString(-923297230))
          acDbObjectType = AcDbObjectType.MATERIAL;
        break;
      case 2461774298:
        if (upper == ResourceStrings2.GetString(-923296640))
          acDbObjectType = AcDbObjectType.LOFTEDSURFACE;
        break;
      case 2471269939:
        if (upper == ResourceStrings2.GetString(-923296475))
          acDbObjectType = AcDbObjectType.SKYLIGHT_BACKGROUND;
        break;
      case 2569637642:
        if (upper == ResourceStrings2.GetString(-923296896))
          acDbObjectType = AcDbObjectType.VISUALSTYLE;
        break;
      case 2648842888:
        if (upper == ResourceStrings2.GetString(-923296289))
          acDbObjectType = AcDbObjectType.DIMASSOC;
        break;
      // WIPEOUTVARIABLE has a second name in a later case, and the reverse table uses that later
      // one.
      case 2671603783:
        if (upper == ResourceStrings2.GetString(-923303518))
          acDbObjectType = AcDbObjectType.WIPEOUTVARIABLE;
        break;
      case 2677437998:
        if (upper == ResourceStrings2.GetString(-923297248))
          acDbObjectType = AcDbObjectType.LWPLINE;
        break;
      case 2696772509:
        if (upper == ResourceStrings2.GetString(-923296153))
          acDbObjectType = AcDbObjectType.VLO_VL;
        break;
      case 2724373121:
        if (upper == ResourceStrings2.GetString(-923303789))
          acDbObjectType = AcDbObjectType.LAYER_INDEX;
        break;
      case 2828707846:
        if (upper == ResourceStrings2.GetString(-923296058))
          acDbObjectType = AcDbObjectType.ACSH_PYRAMID_CLASS;
        break;
      case 2862102185:
        if (upper == ResourceStrings2.GetString(-923296324))
          acDbObjectType = AcDbObjectType.LARGE_RADIAL_DIMENSION;
        break;
      case 2918257681:
        if (upper == ResourceStrings2.GetString(-923295954))
          acDbObjectType = AcDbObjectType.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS;
        break;
      case 2925635926:
        if (upper == ResourceStrings2.GetString(-923296353))
          acDbObjectType = AcDbObjectType.ACIDBLOCKREFERENCE;
        break;
      case 2945121229:
        if (upper == ResourceStrings2.GetString(-923297010))
          acDbObjectType = AcDbObjectType.PDFUNDERLAY;
        break;
      case 3036655809:
        if (upper == ResourceStrings2.GetString(-923299586))
          acDbObjectType = AcDbObjectType.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS;
        break;
      case 3049046822:
        if (upper == ResourceStrings2.GetString(-923296433))
          acDbObjectType = AcDbObjectType.GRADIENT_BACKGROUND;
        break;
      case 3113796065:
        if (upper == ResourceStrings2.GetString(-923303873))
          acDbObjectType = AcDbObjectType.RASTERVARIABLES;
        break;
      case 3133700243:
        if (upper == ResourceStrings2.GetString(-923296712))
          acDbObjectType = AcDbObjectType.ACDBPERSSUBENTMANAGER;
        break;
      case 3139826620:
        if (upper == ResourceStrings2.GetString(-923296261))
          acDbObjectType = AcDbObjectType.ACAD_EVALUATION_GRAPH;
        break;
      case 3153127472:
        if (upper == ResourceStrings2.GetString(-923296996))
          acDbObjectType = AcDbObjectType.PDFDEFINITION;
        break;
      // IMAGEDEFREACTOR is reached here and again in a later case. GetTypeClassName returns the
      // later string, -923303750.
      case 3153429517:
        if (upper == ResourceStrings2.GetString(-923297214))
          acDbObjectType = AcDbObjectType.IMAGEDEFREACTOR;
        break;
      case 3204254967:
        if (upper == ResourceStrings2.GetString(-923297272))
          acDbObjectType = AcDbObjectType.MLEADER;
        break;
      case 3241229726:
        if (upper == ResourceStrings2.GetString(-923295818))
          acDbObjectType = AcDbObjectType.ACDBASSOC2DCONSTRAINTGROUP;
        break;
      case 3263182036:
        if (upper == ResourceStrings2.GetString(-923296690))
          acDbObjectType = AcDbObjectType.DETAILVIEWSTYLE;
        break;
      case 3333344704:
        if (upper == ResourceStrings2.GetString(-923299465))
          acDbObjectType = AcDbObjectType.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS;
        break;
      case 3363703099:
        if (upper == ResourceStrings2.GetString(-923295763))
          acDbObjectType = AcDbObjectType.LSSYMBOLCOMPONENT;
        break;
      case 3366996897:
        if (upper == ResourceStrings2.GetString(-923296548))
          acDbObjectType = AcDbObjectType.EXTRUDEDSURFACE;
        break;
      case 3373740992:
        if (upper == ResourceStrings2.GetString(-923296194))
          acDbObjectType = AcDbObjectType.LSCOMPOUNDCOMPONENT;
        break;
      case 3407094339:
        if (upper == ResourceStrings2.GetString(-923299829))
          acDbObjectType = AcDbObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS;
        break;
      case 3408803727:
        if (upper == ResourceStrings2.GetString(-923297073))
          acDbObjectType = AcDbObjectType.FIELDLIST;
        break;
      case 3414913753:
        if (upper == ResourceStrings2.GetString(-923296612))
          acDbObjectType = AcDbObjectType.SWEPTSURFACE;
        break;
      case 3455560113:
        if (upper == ResourceStrings2.GetString(-923296394))
          acDbObjectType = AcDbObjectType.SOLID_BACKGROUND;
        break;
      case 3539488530:
        if (upper == ResourceStrings2.GetString(-923303854))
          acDbObjectType = AcDbObjectType.OLE2FRAME_500;
        break;
      case 3541866852:
        if (upper == ResourceStrings2.GetString(-923303750))
          acDbObjectType = AcDbObjectType.IMAGEDEFREACTOR;
        break;
      case 3606530634:
        if (upper == ResourceStrings2.GetString(-923297149))
          acDbObjectType = AcDbObjectType.AECIDBIMAGEDEF;
        break;
      case 3624031178:
        if (upper == ResourceStrings2.GetString(-923296032))
          acDbObjectType = AcDbObjectType.ACSH_CYLINDER_CLASS;
        break;
      // This second PLACEHOLDER name is the one GetTypeClassName returns for both PLACEHOLDER and
      // ACDBPLACEHOLDER. Going from ACDBPLACEHOLDER to a handle and back therefore yields
      // PLACEHOLDER.
      case 3627522728:
        if (upper == ResourceStrings2.GetString(-923300081))
          acDbObjectType = AcDbObjectType.PLACEHOLDER;
        break;
      case 3662272174:
        if (upper == ResourceStrings2.GetString(-923296866))
          acDbObjectType = AcDbObjectType.WIPEOUTVARIABLE;
        break;
      case 3664794637:
        if (upper == ResourceStrings2.GetString(-923296236))
          acDbObjectType = AcDbObjectType.LSPOINTCOMPONENT;
        break;
      case 3674229104:
        if (upper == ResourceStrings2.GetString(-923296663))
          acDbObjectType = AcDbObjectType.SECTIONVIEWSTYLE;
        break;
      // This is the DICTIONARYWDFLT name that GetTypeClassName returns, so handle searches for
      // that type match only this spelling.
      case 3722536482:
        if (upper == ResourceStrings2.GetString(-923300055))
          acDbObjectType = AcDbObjectType.DICTIONARYWDFLT;
        break;
      case 3796180427:
        if (upper == ResourceStrings2.GetString(-923297117))
          acDbObjectType = AcDbObjectType.EMBEDDEDIMAGE;
        break;
      case 3881452426:
        if (upper == ResourceStrings2.GetString(-923303472))
          acDbObjectType = AcDbObjectType.WIPEOUT;
        break;
      case 3892046807:
        if (upper == ResourceStrings2.GetString(-923297498))
          acDbObjectType = AcDbObjectType.ACAD_TABLE;
        break;
      case 3913659202:
        if (upper == ResourceStrings2.GetString(-923297505))
          acDbObjectType = AcDbObjectType.DBCOLOR;
        break;
      case 3930538614:
        if (upper == ResourceStrings2.GetString(-923303483))
          acDbObjectType = AcDbObjectType.SPATIAL_FILTER;
        break;
      case 3981018451:
        if (upper == ResourceStrings2.GetString(-923296453))
          acDbObjectType = AcDbObjectType.ACSH_BOX_CLASS;
        break;
      case 4021218884:
        if (upper == ResourceStrings2.GetString(-923296168))
          acDbObjectType = AcDbObjectType.LSINTERNALCOMPONENT;
        break;
      case 4107191622:
        if (upper == ResourceStrings2.GetString(-923296846))
          acDbObjectType = AcDbObjectType.VBA_PROJECT_500;
        break;
      case 4205020058:
        if (upper == ResourceStrings2.GetString(-923303724))
          acDbObjectType = AcDbObjectType.IDBUFFER;
        break;
      case 4248312304:
        if (upper == ResourceStrings2.GetString(-923296352))
          acDbObjectType = AcDbObjectType.ARC_DIMENSION;
        break;
    }
    // At most one case assigns, so the result is either the single confirmed type or UNUSED.
    return acDbObjectType;
  }

  /// <summary>
  /// Inverts part of the name table. Many types that GetObjectTypeByClassName can return, such as
  /// HATCH, XRECORD or LWPOLYLINE, have no case here and yield an empty string. For those types
  /// GetHandleForType returns the type code unchanged.
  /// </summary>
  private string GetTypeClassName(AcDbObjectType objectType)
  {
    string str = string.Empty;
    switch (objectType)
    {
      // Each case uses the same resource id that GetObjectTypeByClassName pairs with that type.
      // For an entry labelled exactly with that string, the handle found by GetHandleForType
      // therefore resolves back to the same type.
      case AcDbObjectType.DICTIONARYWDFLT:
        str = ResourceStrings2.GetString(-923300055);
        break;
      // Two enum members share one name here, so this mapping is not one-to-one.
      case AcDbObjectType.ACDBPLACEHOLDER:
      case AcDbObjectType.PLACEHOLDER:
        str = ResourceStrings2.GetString(-923300081);
        break;
      case AcDbObjectType.LAYOUT:
        str = ResourceStrings2.GetString(-923303839);
        break;
      case AcDbObjectType.DBCOLOR:
        str = ResourceStrings2.GetString(-923297505);
        break;
      case AcDbObjectType.DICTIONARYVAR:
        str = ResourceStrings2.GetString(-923303692);
        break;
      case AcDbObjectType.FIELD:
        str = ResourceStrings2.GetString(-923297029);
        break;
      case AcDbObjectType.IMAGE:
        str = ResourceStrings2.GetString(-923303771);
        break;
      case AcDbObjectType.IMAGEDEF:
        str = ResourceStrings2.GetString(-923303767);
        break;
      // Of the two names that resolve to IMAGEDEFREACTOR, only this one is searched for.
      case AcDbObjectType.IMAGEDEFREACTOR:
        str = ResourceStrings2.GetString(-923303750);
        break;
      case AcDbObjectType.MATERIAL:
        str = ResourceStrings2.GetString(-923297230);
        break;
      case AcDbObjectType.MLEADER:
        str = ResourceStrings2.GetString(-923297272);
        break;
      case AcDbObjectType.MLEADERSTYLE:
        str = ResourceStrings2.GetString(-923296794);
        break;
      case AcDbObjectType.MESH:
        str = ResourceStrings2.GetString(-923297277);
        break;
      case AcDbObjectType.PLOTSETTINGS:
        str = ResourceStrings2.GetString(-923303902);
        break;
      case AcDbObjectType.RASTERVARIABLES:
        str = ResourceStrings2.GetString(-923303873);
        break;
      case AcDbObjectType.SCALE:
        str = ResourceStrings2.GetString(-923301342);
        break;
      case AcDbObjectType.SORTENTSTABLE:
        str = ResourceStrings2.GetString(-923303907);
        break;
      case AcDbObjectType.TABLESTYLES:
        str = ResourceStrings2.GetString(-923296861);
        break;
      case AcDbObjectType.SECTIONVIEWSTYLE:
        str = ResourceStrings2.GetString(-923296663);
        break;
      case AcDbObjectType.DETAILVIEWSTYLE:
        str = ResourceStrings2.GetString(-923296690);
        break;
      case AcDbObjectType.RAPIDRTRENDERSETTINGS:
        str = ResourceStrings2.GetString(-923296732);
        break;
      case AcDbObjectType.ACDBPERSSUBENTMANAGER:
        str = ResourceStrings2.GetString(-923296712);
        break;
      case AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER:
        str = ResourceStrings2.GetString(-923296740);
        break;
      case AcDbObjectType.ACAD_EVALUATION_GRAPH:
        str = ResourceStrings2.GetString(-923296261);
        break;
      case AcDbObjectType.DIMASSOC:
        str = ResourceStrings2.GetString(-923296289);
        break;
      case AcDbObjectType.ARC_DIMENSION:
        str = ResourceStrings2.GetString(-923296352);
        break;
      case AcDbObjectType.LARGE_RADIAL_DIMENSION:
        str = ResourceStrings2.GetString(-923296324);
        break;
      case AcDbObjectType.FIELDLIST:
        str = ResourceStrings2.GetString(-923297073);
        break;
      case AcDbObjectType.SOLID_BACKGROUND:
        str = ResourceStrings2.GetString(-923296394);
        break;
      case AcDbObjectType.GRADIENT_BACKGROUND:
        str = ResourceStrings2.GetString(-923296433);
        break;
      case AcDbObjectType.SKYLIGHT_BACKGROUND:
        str = ResourceStrings2.GetString(-923296475);
        break;
      case AcDbObjectType.ACSH_BOX_CLASS:
        str = ResourceStrings2.GetString(-923296453);
        break;
      case AcDbObjectType.ACSH_CONE_CLASS:
        str = ResourceStrings2.GetString(-923296490);
        break;
      case AcDbObjectType.ACSH_CYLINDER_CLASS:
        str = ResourceStrings2.GetString(-923296032);
        break;
      case AcDbObjectType.ACSH_PYRAMID_CLASS:
        str = ResourceStrings2.GetString(-923296058);
        break;
      case AcDbObjectType.ACSH_SPHERE_CLASS:
        str = ResourceStrings2.GetString(-923296035);
        break;
      case AcDbObjectType.ACSH_TORUS_CLASS:
        str = ResourceStrings2.GetString(-923296075);
        break;
      case AcDbObjectType.ACSH_WEDGE_CLASS:
        str = ResourceStrings2.GetString(-923296114);
        break;
      case AcDbObjectType.VLO_VL:
        str = ResourceStrings2.GetString(-923296153);
        break;
      case AcDbObjectType.VISUALSTYLE:
        str = ResourceStrings2.GetString(-923296896);
        break;
      // Of WIPEOUTVARIABLE's two names, this table uses the one at -923296866.
      case AcDbObjectType.WIPEOUTVARIABLE:
        str = ResourceStrings2.GetString(-923296866);
        break;
      case AcDbObjectType.DGNUNDERLAY:
        str = ResourceStrings2.GetString(-923296902);
        break;
      case AcDbObjectType.DGNDEFINITION:
        str = ResourceStrings2.GetString(-923296952);
        break;
      case AcDbObjectType.DWFUNDERLAY:
        str = ResourceStrings2.GetString(-923296988);
        break;
      case AcDbObjectType.DWFDEFINITION:
        str = ResourceStrings2.GetString(-923296974);
        break;
      case AcDbObjectType.PDFUNDERLAY:
        str = ResourceStrings2.GetString(-923297010);
        break;
      case AcDbObjectType.PDFDEFINITION:
        str = ResourceStrings2.GetString(-923296996);
        break;
      case AcDbObjectType.WIPEOUT:
        str = ResourceStrings2.GetString(-923303472);
        break;
      case AcDbObjectType.HISTORY:
        str = ResourceStrings2.GetString(-923296536);
        break;
    }
    // The result is an empty string for any type without a case, and GetHandleForType treats that
    // as having no name.
    return str;
  }

  /// <summary>
  /// Holds the name that FindIndex compares against. Each GetHandleForType call builds its own
  /// instance, so one call's TypeName never carries over into another.
  /// </summary>
  private sealed class TypeNameMatcher
  {
    public string TypeName;

    /// <summary>
    /// Uses string ==, which is ordinal and case-sensitive. A null label could match only a null
    /// TypeName, and GetHandleForType returns before searching when the name is null or empty.
    /// </summary>
    internal bool MatchesTypeName(ObjectHeaderData header) => header.GetSecondLabel() == this.TypeName;
  }
}
