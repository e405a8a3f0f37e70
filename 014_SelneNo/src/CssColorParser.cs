/// <summary>
/// Turns a parsed CSS color value node into a ValueCodeBase, and resolves one special default value
/// against the element tree. A static constructor fills two tables, keywords and colorValues, that
/// use the same StringTable keys. GetKeywords exposes keywords, and ParseValue returns the matching
/// colorValues entry when a name is found there. ParseValue branches on the code from
/// node.GetDepth(). Identifiers go through the tables and two extra string checks, and one code and
/// three function names pass the node from GetNext to ParseRgb, ParseRgba, ParseHsl or ParseHsla.
/// These helpers walk the argument nodes with GetFirstChild, clamp each component through
/// ClampComponent or HslToColor, and build a ColorValue. ResolveColorDefault handles the avax
/// default by reading the color property from the element ancestor or from the node itself.
/// </summary>
internal abstract class CssColorParser : PropertyBase
{
    /// <summary>
    /// The table GetKeywords hands out. Inside this class its value codes are never read:
    /// ParseValue only checks whether a lookup returns non-null.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> keywords;
    /// <summary>
    /// Holds the value codes ParseValue actually returns for a keyword hit. Its keys are the same
    /// StringTable ids as keywords, in the same order, so the two tables pair up by key. A key
    /// added to keywords but not here would pass the check in ParseValue and then find no entry
    /// here.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> colorValues;
    /// <summary>
    /// Runs once, before the class is first used, so both tables are complete before any ParseValue
    /// call. Each Set pairs a string fetched from StringTable at run time with a value code. The
    /// key text itself does not appear in this code.
    /// </summary>
    static CssColorParser()
    {
        // 176 entries follow. The colorValues block below repeats the same id sequence entry for
        // entry, and only the value codes differ.
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522935556), CssValues.CssValueSet.auni);
        keywords.Set(StringTable.GetString(1522935796), CssValues.CssValueSet.aunj);
        keywords.Set(StringTable.GetString(1522935777), CssValues.CssValueSet.aunk);
        keywords.Set(StringTable.GetString(1522935786), CssValues.CssValueSet.aunl);
        keywords.Set(StringTable.GetString(1522935749), CssValues.CssValueSet.aunm);
        keywords.Set(StringTable.GetString(1522935753), CssValues.CssValueSet.aunn);
        keywords.Set(StringTable.GetString(1522935741), CssValues.CssValueSet.auno);
        keywords.Set(StringTable.GetString(1522935712), CssValues.CssValueSet.aunp);
        keywords.Set(StringTable.GetString(1522935700), CssValues.CssValueSet.aunq);
        keywords.Set(StringTable.GetString(1522935683), CssValues.CssValueSet.aunr);
        keywords.Set(StringTable.GetString(1522935412), CssValues.CssValueSet.auns);
        keywords.Set(StringTable.GetString(1522935399), CssValues.CssValueSet.aunt);
        keywords.Set(StringTable.GetString(1522935403), CssValues.CssValueSet.aunu);
        keywords.Set(StringTable.GetString(1522935387), CssValues.CssValueSet.aunv);
        keywords.Set(StringTable.GetString(1522935371), CssValues.CssValueSet.aunw);
        keywords.Set(StringTable.GetString(1522935354), CssValues.CssValueSet.aunx);
        keywords.Set(StringTable.GetString(1522935338), CssValues.CssValueSet.auny);
        keywords.Set(StringTable.GetString(1522935326), CssValues.CssValueSet.aunz);
        keywords.Set(StringTable.GetString(1522935541), CssValues.CssValueSet.auoa);
        keywords.Set(StringTable.GetString(1522935546), CssValues.CssValueSet.auob);
        keywords.Set(StringTable.GetString(1522935528), CssValues.CssValueSet.auoc);
        keywords.Set(StringTable.GetString(1522935517), CssValues.CssValueSet.auod);
        keywords.Set(StringTable.GetString(1522935490), CssValues.CssValueSet.auoe);
        keywords.Set(StringTable.GetString(1522935475), CssValues.CssValueSet.auof);
        keywords.Set(StringTable.GetString(1522935471), CssValues.CssValueSet.auog);
        keywords.Set(StringTable.GetString(1522935452), CssValues.CssValueSet.auoh);
        keywords.Set(StringTable.GetString(1522935436), CssValues.CssValueSet.auoi);
        keywords.Set(StringTable.GetString(1522934141), CssValues.CssValueSet.auoj);
        keywords.Set(StringTable.GetString(1522934125), CssValues.CssValueSet.auok);
        keywords.Set(StringTable.GetString(1522934111), CssValues.CssValueSet.auol);
        keywords.Set(StringTable.GetString(1522934090), CssValues.CssValueSet.auom);
        keywords.Set(StringTable.GetString(1522934053), CssValues.CssValueSet.auon);
        keywords.Set(StringTable.GetString(1522934036), CssValues.CssValueSet.auoo);
        keywords.Set(StringTable.GetString(1522934042), CssValues.CssValueSet.auop);
        keywords.Set(StringTable.GetString(1522934261), CssValues.CssValueSet.auoq);
        keywords.Set(StringTable.GetString(1522934246), CssValues.CssValueSet.auor);
        keywords.Set(StringTable.GetString(1522934226), CssValues.CssValueSet.auos);
        keywords.Set(StringTable.GetString(1522934222), CssValues.CssValueSet.auot);
        keywords.Set(StringTable.GetString(1522934202), CssValues.CssValueSet.auou);
        keywords.Set(StringTable.GetString(1522934166), CssValues.CssValueSet.auov);
        keywords.Set(StringTable.GetString(1522934145), CssValues.CssValueSet.auow);
        keywords.Set(StringTable.GetString(1522933878), CssValues.CssValueSet.auox);
        keywords.Set(StringTable.GetString(1522933856), CssValues.CssValueSet.auoy);
        keywords.Set(StringTable.GetString(1522933846), CssValues.CssValueSet.auoz);
        keywords.Set(StringTable.GetString(1522933828), CssValues.CssValueSet.aupa);
        keywords.Set(StringTable.GetString(1522933815), CssValues.CssValueSet.aupb);
        keywords.Set(StringTable.GetString(1522933799), CssValues.CssValueSet.aupc);
        keywords.Set(StringTable.GetString(1522933777), CssValues.CssValueSet.aupd);
        keywords.Set(StringTable.GetString(1522933763), CssValues.CssValueSet.aupe);
        keywords.Set(StringTable.GetString(1522934001), CssValues.CssValueSet.aupf);
        keywords.Set(StringTable.GetString(1522933985), CssValues.CssValueSet.aupg);
        keywords.Set(StringTable.GetString(1522933968), CssValues.CssValueSet.auph);
        keywords.Set(StringTable.GetString(1522933957), CssValues.CssValueSet.aupi);
        keywords.Set(StringTable.GetString(1522933941), CssValues.CssValueSet.aupj);
        keywords.Set(StringTable.GetString(1522933950), CssValues.CssValueSet.aupk);
        keywords.Set(StringTable.GetString(1522933922), CssValues.CssValueSet.aupl);
        keywords.Set(StringTable.GetString(1522933916), CssValues.CssValueSet.aupm);
        keywords.Set(StringTable.GetString(1522933889), CssValues.CssValueSet.aupn);
        keywords.Set(StringTable.GetString(1522934646), CssValues.CssValueSet.aupo);
        keywords.Set(StringTable.GetString(1522934628), CssValues.CssValueSet.aupp);
        keywords.Set(StringTable.GetString(1522934612), CssValues.CssValueSet.aupq);
        keywords.Set(StringTable.GetString(1522934619), CssValues.CssValueSet.aupr);
        keywords.Set(StringTable.GetString(1522934607), CssValues.CssValueSet.aups);
        keywords.Set(StringTable.GetString(1522934579), CssValues.CssValueSet.aupt);
        keywords.Set(StringTable.GetString(1522934560), CssValues.CssValueSet.aupu);
        keywords.Set(StringTable.GetString(1522934556), CssValues.CssValueSet.aupv);
        keywords.Set(StringTable.GetString(1522934540), CssValues.CssValueSet.aupw);
        keywords.Set(StringTable.GetString(1522934777), CssValues.CssValueSet.aupx);
        keywords.Set(StringTable.GetString(1522934761), CssValues.CssValueSet.aupy);
        keywords.Set(StringTable.GetString(1522934744), CssValues.CssValueSet.aupz);
        keywords.Set(StringTable.GetString(1522934728), CssValues.CssValueSet.auqa);
        keywords.Set(StringTable.GetString(1522934701), CssValues.CssValueSet.auqb);
        keywords.Set(StringTable.GetString(1522934685), CssValues.CssValueSet.auqc);
        keywords.Set(StringTable.GetString(1522934668), CssValues.CssValueSet.auqd);
        keywords.Set(StringTable.GetString(1522934396), CssValues.CssValueSet.auqe);
        keywords.Set(StringTable.GetString(1522934380), CssValues.CssValueSet.auqf);
        keywords.Set(StringTable.GetString(1522934366), CssValues.CssValueSet.auqg);
        keywords.Set(StringTable.GetString(1522934346), CssValues.CssValueSet.auqh);
        keywords.Set(StringTable.GetString(1522934311), CssValues.CssValueSet.auqi);
        keywords.Set(StringTable.GetString(1522934290), CssValues.CssValueSet.auqj);
        keywords.Set(StringTable.GetString(1522934281), CssValues.CssValueSet.auqk);
        keywords.Set(StringTable.GetString(1522934500), CssValues.CssValueSet.auql);
        keywords.Set(StringTable.GetString(1522934486), CssValues.CssValueSet.auqm);
        keywords.Set(StringTable.GetString(1522934491), CssValues.CssValueSet.auqn);
        keywords.Set(StringTable.GetString(1522934475), CssValues.CssValueSet.auqo);
        keywords.Set(StringTable.GetString(1522934463), CssValues.CssValueSet.auqp);
        keywords.Set(StringTable.GetString(1522934445), CssValues.CssValueSet.auqq);
        keywords.Set(StringTable.GetString(1522934416), CssValues.CssValueSet.auqr);
        keywords.Set(StringTable.GetString(1522934409), CssValues.CssValueSet.auqs);
        keywords.Set(StringTable.GetString(1522949496), CssValues.CssValueSet.auqt);
        keywords.Set(StringTable.GetString(1522949461), CssValues.CssValueSet.auqu);
        keywords.Set(StringTable.GetString(1522949446), CssValues.CssValueSet.auqv);
        keywords.Set(StringTable.GetString(1522949437), CssValues.CssValueSet.auqw);
        keywords.Set(StringTable.GetString(1522949419), CssValues.CssValueSet.auqx);
        keywords.Set(StringTable.GetString(1522949379), CssValues.CssValueSet.auqy);
        keywords.Set(StringTable.GetString(1522949625), CssValues.CssValueSet.auqz);
        keywords.Set(StringTable.GetString(1522949591), CssValues.CssValueSet.aura);
        keywords.Set(StringTable.GetString(1522949568), CssValues.CssValueSet.aurb);
        keywords.Set(StringTable.GetString(1522949552), CssValues.CssValueSet.aurc);
        keywords.Set(StringTable.GetString(1522949536), CssValues.CssValueSet.aurd);
        keywords.Set(StringTable.GetString(1522949521), CssValues.CssValueSet.aure);
        keywords.Set(StringTable.GetString(1522949507), CssValues.CssValueSet.aurf);
        keywords.Set(StringTable.GetString(1522949236), CssValues.CssValueSet.aurg);
        keywords.Set(StringTable.GetString(1522949242), CssValues.CssValueSet.aurh);
        keywords.Set(StringTable.GetString(1522949230), CssValues.CssValueSet.auri);
        keywords.Set(StringTable.GetString(1522949214), CssValues.CssValueSet.aurj);
        keywords.Set(StringTable.GetString(1522949197), CssValues.CssValueSet.aurk);
        keywords.Set(StringTable.GetString(1522949181), CssValues.CssValueSet.aurl);
        keywords.Set(StringTable.GetString(1522949152), CssValues.CssValueSet.aurm);
        keywords.Set(StringTable.GetString(1522949148), CssValues.CssValueSet.aurn);
        keywords.Set(StringTable.GetString(1522949132), CssValues.CssValueSet.auro);
        keywords.Set(StringTable.GetString(1522949368), CssValues.CssValueSet.aurp);
        keywords.Set(StringTable.GetString(1522949332), CssValues.CssValueSet.aurq);
        keywords.Set(StringTable.GetString(1522949319), CssValues.CssValueSet.aurr);
        keywords.Set(StringTable.GetString(1522949303), CssValues.CssValueSet.aurs);
        keywords.Set(StringTable.GetString(1522949304), CssValues.CssValueSet.aurt);
        keywords.Set(StringTable.GetString(1522949293), CssValues.CssValueSet.auru);
        keywords.Set(StringTable.GetString(1522949270), CssValues.CssValueSet.aurv);
        keywords.Set(StringTable.GetString(1522949249), CssValues.CssValueSet.aurw);
        keywords.Set(StringTable.GetString(1522950004), CssValues.CssValueSet.aurx);
        keywords.Set(StringTable.GetString(1522950014), CssValues.CssValueSet.aury);
        keywords.Set(StringTable.GetString(1522949998), CssValues.CssValueSet.aurz);
        keywords.Set(StringTable.GetString(1522949982), CssValues.CssValueSet.ausa);
        keywords.Set(StringTable.GetString(1522949960), CssValues.CssValueSet.ausb);
        keywords.Set(StringTable.GetString(1522949951), CssValues.CssValueSet.ausc);
        keywords.Set(StringTable.GetString(1522949934), CssValues.CssValueSet.ausd);
        keywords.Set(StringTable.GetString(1522949919), CssValues.CssValueSet.ause);
        keywords.Set(StringTable.GetString(1522949900), CssValues.CssValueSet.ausf);
        keywords.Set(StringTable.GetString(1522950131), CssValues.CssValueSet.ausg);
        keywords.Set(StringTable.GetString(1522950118), CssValues.CssValueSet.aush);
        keywords.Set(StringTable.GetString(1522950100), CssValues.CssValueSet.ausi);
        keywords.Set(StringTable.GetString(1522950084), CssValues.CssValueSet.ausj);
        keywords.Set(StringTable.GetString(1522950068), CssValues.CssValueSet.ausk);
        keywords.Set(StringTable.GetString(1522950052), CssValues.CssValueSet.ausl);
        keywords.Set(StringTable.GetString(1522950057), CssValues.CssValueSet.ausm);
        keywords.Set(StringTable.GetString(1522950043), CssValues.CssValueSet.ausn);
        keywords.Set(StringTable.GetString(1522950027), CssValues.CssValueSet.auso);
        keywords.Set(StringTable.GetString(1522949757), CssValues.CssValueSet.ausp);
        keywords.Set(StringTable.GetString(1522949734), CssValues.CssValueSet.ausq);
        keywords.Set(StringTable.GetString(1522949716), CssValues.CssValueSet.ausr);
        keywords.Set(StringTable.GetString(1522949723), CssValues.CssValueSet.auss);
        keywords.Set(StringTable.GetString(1522949707), CssValues.CssValueSet.aust);
        keywords.Set(StringTable.GetString(1522949694), CssValues.CssValueSet.ausu);
        keywords.Set(StringTable.GetString(1522949666), CssValues.CssValueSet.ausv);
        keywords.Set(StringTable.GetString(1522949654), CssValues.CssValueSet.ausw);
        keywords.Set(StringTable.GetString(1522949633), CssValues.CssValueSet.ausx);
        keywords.Set(StringTable.GetString(1522949876), CssValues.CssValueSet.ausy);
        // The value code names are out of alphabetical sequence here. Lookup depends only on the
        // key, and the matching colorValues line uses the same key in the same place.
        keywords.Set(StringTable.GetString(1522948116), CssValues.CssValueSet.auub);
        keywords.Set(StringTable.GetString(1522949862), CssValues.CssValueSet.ausz);
        keywords.Set(StringTable.GetString(1522949843), CssValues.CssValueSet.auta);
        keywords.Set(StringTable.GetString(1522949839), CssValues.CssValueSet.autb);
        keywords.Set(StringTable.GetString(1522936877), CssValues.CssValueSet.autc);
        keywords.Set(StringTable.GetString(1522949816), CssValues.CssValueSet.autd);
        keywords.Set(StringTable.GetString(1522949803), CssValues.CssValueSet.aute);
        keywords.Set(StringTable.GetString(1522949761), CssValues.CssValueSet.autf);
        keywords.Set(StringTable.GetString(1522948466), CssValues.CssValueSet.autg);
        keywords.Set(StringTable.GetString(1522948461), CssValues.CssValueSet.auth);
        keywords.Set(StringTable.GetString(1522948447), CssValues.CssValueSet.auti);
        keywords.Set(StringTable.GetString(1522948428), CssValues.CssValueSet.autj);
        keywords.Set(StringTable.GetString(1522948412), CssValues.CssValueSet.autk);
        keywords.Set(StringTable.GetString(1522948392), CssValues.CssValueSet.autl);
        keywords.Set(StringTable.GetString(1522948359), CssValues.CssValueSet.autm);
        keywords.Set(StringTable.GetString(1522948605), CssValues.CssValueSet.autn);
        keywords.Set(StringTable.GetString(1522948567), CssValues.CssValueSet.auto);
        keywords.Set(StringTable.GetString(1522948546), CssValues.CssValueSet.autp);
        keywords.Set(StringTable.GetString(1522939903), CssValues.CssValueSet.autq);
        keywords.Set(StringTable.GetString(1522948531), CssValues.CssValueSet.autr);
        keywords.Set(StringTable.GetString(1522939343), CssValues.CssValueSet.auts);
        keywords.Set(StringTable.GetString(1522948512), CssValues.CssValueSet.autt);
        keywords.Set(StringTable.GetString(1522948505), CssValues.CssValueSet.autu);
        keywords.Set(StringTable.GetString(1522948488), CssValues.CssValueSet.autv);
        keywords.Set(StringTable.GetString(1522948198), CssValues.CssValueSet.autw);
        keywords.Set(StringTable.GetString(1522948190), CssValues.CssValueSet.autx);
        keywords.Set(StringTable.GetString(1522938324), CssValues.CssValueSet.auty);
        keywords.Set(StringTable.GetString(1522948171), CssValues.CssValueSet.autz);
        keywords.Set(StringTable.GetString(1522948133), CssValues.CssValueSet.auua);
        // Filled after keywords with the same 176 keys. ParseValue reads it only after the
        // lowercased name has already been found through GetKeywords().
        colorValues = new NamedDictionary<ValueCodeBase>();
        colorValues.Set(StringTable.GetString(1522935556), CssValues.CssValueSet.auuc);
        colorValues.Set(StringTable.GetString(1522935796), CssValues.CssValueSet.auud);
        colorValues.Set(StringTable.GetString(1522935777), CssValues.CssValueSet.auue);
        colorValues.Set(StringTable.GetString(1522935786), CssValues.CssValueSet.auuf);
        colorValues.Set(StringTable.GetString(1522935749), CssValues.CssValueSet.auug);
        colorValues.Set(StringTable.GetString(1522935753), CssValues.CssValueSet.auuh);
        colorValues.Set(StringTable.GetString(1522935741), CssValues.CssValueSet.auui);
        colorValues.Set(StringTable.GetString(1522935712), CssValues.CssValueSet.auuj);
        colorValues.Set(StringTable.GetString(1522935700), CssValues.CssValueSet.auuk);
        colorValues.Set(StringTable.GetString(1522935683), CssValues.CssValueSet.auul);
        colorValues.Set(StringTable.GetString(1522935412), CssValues.CssValueSet.auum);
        colorValues.Set(StringTable.GetString(1522935399), CssValues.CssValueSet.auun);
        colorValues.Set(StringTable.GetString(1522935403), CssValues.CssValueSet.auuo);
        colorValues.Set(StringTable.GetString(1522935387), CssValues.CssValueSet.auup);
        colorValues.Set(StringTable.GetString(1522935371), CssValues.CssValueSet.auuq);
        colorValues.Set(StringTable.GetString(1522935354), CssValues.CssValueSet.auur);
        colorValues.Set(StringTable.GetString(1522935338), CssValues.CssValueSet.auus);
        colorValues.Set(StringTable.GetString(1522935326), CssValues.CssValueSet.auut);
        colorValues.Set(StringTable.GetString(1522935541), CssValues.CssValueSet.auuu);
        colorValues.Set(StringTable.GetString(1522935546), CssValues.CssValueSet.auuv);
        colorValues.Set(StringTable.GetString(1522935528), CssValues.CssValueSet.auuw);
        colorValues.Set(StringTable.GetString(1522935517), CssValues.CssValueSet.auux);
        colorValues.Set(StringTable.GetString(1522935490), CssValues.CssValueSet.auuy);
        colorValues.Set(StringTable.GetString(1522935475), CssValues.CssValueSet.auuz);
        colorValues.Set(StringTable.GetString(1522935471), CssValues.CssValueSet.auva);
        colorValues.Set(StringTable.GetString(1522935452), CssValues.CssValueSet.auvb);
        colorValues.Set(StringTable.GetString(1522935436), CssValues.CssValueSet.auvc);
        colorValues.Set(StringTable.GetString(1522934141), CssValues.CssValueSet.auvd);
        colorValues.Set(StringTable.GetString(1522934125), CssValues.CssValueSet.auve);
        colorValues.Set(StringTable.GetString(1522934111), CssValues.CssValueSet.auvf);
        colorValues.Set(StringTable.GetString(1522934090), CssValues.CssValueSet.auvg);
        colorValues.Set(StringTable.GetString(1522934053), CssValues.CssValueSet.auvh);
        colorValues.Set(StringTable.GetString(1522934036), CssValues.CssValueSet.auvi);
        colorValues.Set(StringTable.GetString(1522934042), CssValues.CssValueSet.auvj);
        colorValues.Set(StringTable.GetString(1522934261), CssValues.CssValueSet.auvk);
        colorValues.Set(StringTable.GetString(1522934246), CssValues.CssValueSet.auvl);
        colorValues.Set(StringTable.GetString(1522934226), CssValues.CssValueSet.auvm);
        colorValues.Set(StringTable.GetString(1522934222), CssValues.CssValueSet.auvn);
        colorValues.Set(StringTable.GetString(1522934202), CssValues.CssValueSet.auvo);
        colorValues.Set(StringTable.GetString(1522934166), CssValues.CssValueSet.auvp);
        colorValues.Set(StringTable.GetString(1522934145), CssValues.CssValueSet.auvq);
        colorValues.Set(StringTable.GetString(1522933878), CssValues.CssValueSet.auvr);
        colorValues.Set(StringTable.GetString(1522933856), CssValues.CssValueSet.auvs);
        colorValues.Set(StringTable.GetString(1522933846), CssValues.CssValueSet.auvt);
        colorValues.Set(StringTable.GetString(1522933828), CssValues.CssValueSet.auvu);
        colorValues.Set(StringTable.GetString(1522933815), CssValues.CssValueSet.auvv);
        colorValues.Set(StringTable.GetString(1522933799), CssValues.CssValueSet.auvw);
        colorValues.Set(StringTable.GetString(1522933777), CssValues.CssValueSet.auvx);
        colorValues.Set(StringTable.GetString(1522933763), CssValues.CssValueSet.auvy);
        colorValues.Set(StringTable.GetString(1522934001), CssValues.CssValueSet.auvz);
        colorValues.Set(StringTable.GetString(1522933985), CssValues.CssValueSet.auwa);
        colorValues.Set(StringTable.GetString(1522933968), CssValues.CssValueSet.auwb);
        colorValues.Set(StringTable.GetString(1522933957), CssValues.CssValueSet.auwc);
        colorValues.Set(StringTable.GetString(1522933941), CssValues.CssValueSet.auwd);
        colorValues.Set(StringTable.GetString(1522933950), CssValues.CssValueSet.auwe);
        colorValues.Set(StringTable.GetString(1522933922), CssValues.CssValueSet.auwf);
        colorValues.Set(StringTable.GetString(1522933916), CssValues.CssValueSet.auwg);
        colorValues.Set(StringTable.GetString(1522933889), CssValues.CssValueSet.auwh);
        colorValues.Set(StringTable.GetString(1522934646), CssValues.CssValueSet.auwi);
        colorValues.Set(StringTable.GetString(1522934628), CssValues.CssValueSet.auwj);
        colorValues.Set(StringTable.GetString(1522934612), CssValues.CssValueSet.auwk);
        colorValues.Set(StringTable.GetString(1522934619), CssValues.CssValueSet.auwl);
        colorValues.Set(StringTable.GetString(1522934607), CssValues.CssValueSet.auwm);
        colorValues.Set(StringTable.GetString(1522934579), CssValues.CssValueSet.auwn);
        colorValues.Set(StringTable.GetString(1522934560), CssValues.CssValueSet.auwo);
        colorValues.Set(StringTable.GetString(1522934556), CssValues.CssValueSet.auwp);
        colorValues.Set(StringTable.GetString(1522934540), CssValues.CssValueSet.auwq);
        colorValues.Set(StringTable.GetString(1522934777), CssValues.CssValueSet.auwr);
        colorValues.Set(StringTable.GetString(1522934761), CssValues.CssValueSet.auws);
        colorValues.Set(StringTable.GetString(1522934744), CssValues.CssValueSet.auwt);
        colorValues.Set(StringTable.GetString(1522934728), CssValues.CssValueSet.auwu);
        colorValues.Set(StringTable.GetString(1522934701), CssValues.CssValueSet.auwv);
        colorValues.Set(StringTable.GetString(1522934685), CssValues.CssValueSet.auww);
        colorValues.Set(StringTable.GetString(1522934668), CssValues.CssValueSet.auwx);
        colorValues.Set(StringTable.GetString(1522934396), CssValues.CssValueSet.auwy);
        colorValues.Set(StringTable.GetString(1522934380), CssValues.CssValueSet.auwz);
        colorValues.Set(StringTable.GetString(1522934366), CssValues.CssValueSet.auxa);
        colorValues.Set(StringTable.GetString(1522934346), CssValues.CssValueSet.auxb);
        colorValues.Set(StringTable.GetString(1522934311), CssValues.CssValueSet.auxc);
        colorValues.Set(StringTable.GetString(1522934290), CssValues.CssValueSet.auxd);
        colorValues.Set(StringTable.GetString(1522934281), CssValues.CssValueSet.auxe);
        colorValues.Set(StringTable.GetString(1522934500), CssValues.CssValueSet.auxf);
        colorValues.Set(StringTable.GetString(1522934486), CssValues.CssValueSet.auxg);
        colorValues.Set(StringTable.GetString(1522934491), CssValues.CssValueSet.auxh);
        colorValues.Set(StringTable.GetString(1522934475), CssValues.CssValueSet.auxi);
        colorValues.Set(StringTable.GetString(1522934463), CssValues.CssValueSet.auxj);
        colorValues.Set(StringTable.GetString(1522934445), CssValues.CssValueSet.auxk);
        colorValues.Set(StringTable.GetString(1522934416), CssValues.CssValueSet.auxm);
        colorValues.Set(StringTable.GetString(1522934409), CssValues.CssValueSet.auxn);
        colorValues.Set(StringTable.GetString(1522949496), CssValues.CssValueSet.auxo);
        colorValues.Set(StringTable.GetString(1522949461), CssValues.CssValueSet.auxp);
        colorValues.Set(StringTable.GetString(1522949446), CssValues.CssValueSet.auxq);
        colorValues.Set(StringTable.GetString(1522949437), CssValues.CssValueSet.auxr);
        colorValues.Set(StringTable.GetString(1522949419), CssValues.CssValueSet.auxs);
        colorValues.Set(StringTable.GetString(1522949379), CssValues.CssValueSet.auxt);
        colorValues.Set(StringTable.GetString(1522949625), CssValues.CssValueSet.auxu);
        colorValues.Set(StringTable.GetString(1522949591), CssValues.CssValueSet.auxv);
        colorValues.Set(StringTable.GetString(1522949568), CssValues.CssValueSet.auxw);
        colorValues.Set(StringTable.GetString(1522949552), CssValues.CssValueSet.auxx);
        colorValues.Set(StringTable.GetString(1522949536), CssValues.CssValueSet.auxy);
        colorValues.Set(StringTable.GetString(1522949521), CssValues.CssValueSet.auxz);
        colorValues.Set(StringTable.GetString(1522949507), CssValues.CssValueSet.auya);
        colorValues.Set(StringTable.GetString(1522949236), CssValues.CssValueSet.auyb);
        colorValues.Set(StringTable.GetString(1522949242), CssValues.CssValueSet.auyc);
        colorValues.Set(StringTable.GetString(1522949230), CssValues.CssValueSet.auyd);
        colorValues.Set(StringTable.GetString(1522949214), CssValues.CssValueSet.auye);
        colorValues.Set(StringTable.GetString(1522949197), CssValues.CssValueSet.auyf);
        colorValues.Set(StringTable.GetString(1522949181), CssValues.CssValueSet.auyg);
        colorValues.Set(StringTable.GetString(1522949152), CssValues.CssValueSet.auyh);
        colorValues.Set(StringTable.GetString(1522949148), CssValues.CssValueSet.auyi);
        colorValues.Set(StringTable.GetString(1522949132), CssValues.CssValueSet.auyj);
        colorValues.Set(StringTable.GetString(1522949368), CssValues.CssValueSet.auyk);
        colorValues.Set(StringTable.GetString(1522949332), CssValues.CssValueSet.auyl);
        colorValues.Set(StringTable.GetString(1522949319), CssValues.CssValueSet.auym);
        colorValues.Set(StringTable.GetString(1522949303), CssValues.CssValueSet.auyn);
        colorValues.Set(StringTable.GetString(1522949304), CssValues.CssValueSet.auyo);
        colorValues.Set(StringTable.GetString(1522949293), CssValues.CssValueSet.auyp);
        colorValues.Set(StringTable.GetString(1522949270), CssValues.CssValueSet.auyq);
        colorValues.Set(StringTable.GetString(1522949249), CssValues.CssValueSet.auyr);
        colorValues.Set(StringTable.GetString(1522950004), CssValues.CssValueSet.auys);
        colorValues.Set(StringTable.GetString(1522950014), CssValues.CssValueSet.auyt);
        colorValues.Set(StringTable.GetString(1522949998), CssValues.CssValueSet.auyu);
        colorValues.Set(StringTable.GetString(1522949982), CssValues.CssValueSet.auyv);
        colorValues.Set(StringTable.GetString(1522949960), CssValues.CssValueSet.auyw);
        colorValues.Set(StringTable.GetString(1522949951), CssValues.CssValueSet.auyx);
        colorValues.Set(StringTable.GetString(1522949934), CssValues.CssValueSet.auyy);
        colorValues.Set(StringTable.GetString(1522949919), CssValues.CssValueSet.auyz);
        colorValues.Set(StringTable.GetString(1522949900), CssValues.CssValueSet.auza);
        colorValues.Set(StringTable.GetString(1522950131), CssValues.CssValueSet.auzb);
        colorValues.Set(StringTable.GetString(1522950118), CssValues.CssValueSet.auzc);
        colorValues.Set(StringTable.GetString(1522950100), CssValues.CssValueSet.auzd);
        colorValues.Set(StringTable.GetString(1522950084), CssValues.CssValueSet.auze);
        colorValues.Set(StringTable.GetString(1522950068), CssValues.CssValueSet.auzf);
        colorValues.Set(StringTable.GetString(1522950052), CssValues.CssValueSet.auzg);
        colorValues.Set(StringTable.GetString(1522950057), CssValues.CssValueSet.auzh);
        colorValues.Set(StringTable.GetString(1522950043), CssValues.CssValueSet.auzi);
        colorValues.Set(StringTable.GetString(1522950027), CssValues.CssValueSet.auzj);
        colorValues.Set(StringTable.GetString(1522949757), CssValues.CssValueSet.auzk);
        colorValues.Set(StringTable.GetString(1522949734), CssValues.CssValueSet.auzl);
        colorValues.Set(StringTable.GetString(1522949716), CssValues.CssValueSet.auzm);
        colorValues.Set(StringTable.GetString(1522949723), CssValues.CssValueSet.auzn);
        colorValues.Set(StringTable.GetString(1522949707), CssValues.CssValueSet.auzo);
        colorValues.Set(StringTable.GetString(1522949694), CssValues.CssValueSet.auzp);
        colorValues.Set(StringTable.GetString(1522949666), CssValues.CssValueSet.auzq);
        colorValues.Set(StringTable.GetString(1522949654), CssValues.CssValueSet.auzr);
        colorValues.Set(StringTable.GetString(1522949633), CssValues.CssValueSet.auzs);
        colorValues.Set(StringTable.GetString(1522949876), CssValues.CssValueSet.auzt);
        colorValues.Set(StringTable.GetString(1522948116), CssValues.CssValueSet.avaw);
        colorValues.Set(StringTable.GetString(1522949862), CssValues.CssValueSet.auzu);
        colorValues.Set(StringTable.GetString(1522949843), CssValues.CssValueSet.auzv);
        colorValues.Set(StringTable.GetString(1522949839), CssValues.CssValueSet.auzw);
        colorValues.Set(StringTable.GetString(1522936877), CssValues.CssValueSet.auzx);
        colorValues.Set(StringTable.GetString(1522949816), CssValues.CssValueSet.auzy);
        colorValues.Set(StringTable.GetString(1522949803), CssValues.CssValueSet.auzz);
        colorValues.Set(StringTable.GetString(1522949761), CssValues.CssValueSet.avaa);
        colorValues.Set(StringTable.GetString(1522948466), CssValues.CssValueSet.avab);
        colorValues.Set(StringTable.GetString(1522948461), CssValues.CssValueSet.avac);
        colorValues.Set(StringTable.GetString(1522948447), CssValues.CssValueSet.avad);
        colorValues.Set(StringTable.GetString(1522948428), CssValues.CssValueSet.avae);
        colorValues.Set(StringTable.GetString(1522948412), CssValues.CssValueSet.avaf);
        colorValues.Set(StringTable.GetString(1522948392), CssValues.CssValueSet.avag);
        colorValues.Set(StringTable.GetString(1522948359), CssValues.CssValueSet.avah);
        colorValues.Set(StringTable.GetString(1522948605), CssValues.CssValueSet.avai);
        colorValues.Set(StringTable.GetString(1522948567), CssValues.CssValueSet.avaj);
        colorValues.Set(StringTable.GetString(1522948546), CssValues.CssValueSet.avak);
        colorValues.Set(StringTable.GetString(1522939903), CssValues.CssValueSet.aval);
        colorValues.Set(StringTable.GetString(1522948531), CssValues.CssValueSet.avam);
        colorValues.Set(StringTable.GetString(1522939343), CssValues.CssValueSet.avan);
        colorValues.Set(StringTable.GetString(1522948512), CssValues.CssValueSet.avao);
        colorValues.Set(StringTable.GetString(1522948505), CssValues.CssValueSet.avap);
        colorValues.Set(StringTable.GetString(1522948488), CssValues.CssValueSet.avaq);
        colorValues.Set(StringTable.GetString(1522948198), CssValues.CssValueSet.avar);
        colorValues.Set(StringTable.GetString(1522948190), CssValues.CssValueSet.avas);
        colorValues.Set(StringTable.GetString(1522938324), CssValues.CssValueSet.avat);
        colorValues.Set(StringTable.GetString(1522948171), CssValues.CssValueSet.avau);
        colorValues.Set(StringTable.GetString(1522948133), CssValues.CssValueSet.avav);
    }
    /// <summary>
    /// Protected and empty. The class is abstract, so instances come only from subclasses, and all
    /// the state here is static and shared by every instance.
    /// </summary>
    protected CssColorParser()
    {
    }
    /// <summary>
    /// Returns the static field itself. Every instance and caller therefore sees the same table,
    /// and a change made through the returned reference affects them all.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetKeywords()
    {
        return keywords;
    }
    /// <summary>
    /// Maps one value node to a value code. The code from GetDepth picks the branch: a fixed value,
    /// an identifier looked up by name, a direct numeric color, or a color function chosen by name.
    /// Identifiers and codes that match nothing end in a thrown exception rather than a null
    /// result.
    /// </summary>
    public override ValueCodeBase ParseValue(INodeTree node, StyleResolver resolver)
    {
        // Read once for the switch. The same call is made again only in the final throw.
        short kind = node.GetDepth();
        switch (kind)
        {
        // Returns a fixed value code without reading the node's label or its children.
        case 12:
            return CssValues.CssValueSet.atzb;
        case 35:
            // Lowercased with the invariant culture so that matching ignores case whatever the
            // current culture is. A table key containing upper-case letters could therefore never
            // match.
            string text = node.GetLabel().ToLowerInvariant();
            // GetKeywords is virtual, so a subclass can change which names pass this test. The
            // returned code still comes from the static colorValues table.
            if (this.GetKeywords().Get(text) != null)
            {
                return colorValues.Get(text);
            }
            // Checked only after the keyword lookup misses. A match returns avax, the same object
            // that ResolveColorDefault later tests by reference.
            if (StringTable.GetString(1522948102) == text)
            {
                return CssValues.CssValueSet.avax;
            }
            // A second special identifier, also tested only after the keyword lookup fails. It
            // returns a fixed value code.
            if (StringTable.GetString(1522935026) == text)
            {
                return CssValues.CssValueSet.aubt;
            }
            // Every other identifier ends here. dihe receives the label in its original casing,
            // not the lowercased text used for matching.
            throw CssColorParser.dihe(node.GetLabel());
        case 27:
            // The node from GetNext is where ParseRgb starts reading its three components.
            return CssColorParser.ParseRgb(node.GetNext());
        case 41:
            // The function name comes from GetPath and is lowercased, so the three comparisons
            // below ignore case.
            string functionName = node.GetPath().ToLowerInvariant();
            // Three names are recognized. The first leads to ParseRgba and the other two to
            // ParseHsl and ParseHsla, each starting from the node returned by GetNext.
            if (!(functionName == StringTable.GetString(1522944820)))
            {
                if (functionName == StringTable.GetString(1522944824))
                {
                    return CssColorParser.ParseHsl(node.GetNext());
                }
                if (functionName == StringTable.GetString(1522944813))
                {
                    return CssColorParser.ParseHsla(node.GetNext());
                }
            }
            else
            {
                return CssColorParser.ParseRgba(node.GetNext());
            }
            // Reached only when the function name matches none of the three strings. Control
            // leaves the switch and reaches the throw below.
            break;
        }
        // Covers unrecognized codes and unknown function names alike. dihf receives the code from
        // a fresh GetDepth call.
        throw CssColorParser.dihf(node.GetDepth());
    }
    /// <summary>
    /// Resolves a default value for one property slot. Only the avax default is handled here; every
    /// other default goes to the base class.
    /// </summary>
    public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase defaultValue, int index)
    {
        // Reference comparison, not value equality. Only the exact avax object that ParseValue
        // hands out takes this path.
        if (ReferenceEquals(CssValues.CssValueSet.avax, defaultValue))
        {
            // Slot index of the color property in this resolver. It is compared with index to tell
            // whether the property being resolved is color itself.
            int colorIndex = resolver.GetIndexByKey(CssProperty2.Color);
            // When the property being resolved is color, its value is taken from the nearest
            // element ancestor instead of from this node.
            if (index == colorIndex)
            {
                // node is passed through an as-cast, so a node that is not an IScopedConfig is
                // passed as null.
                StyleNode ancestor = StyleResolver.FindElementAncestor(node as IScopedConfig);
                if (ancestor == null)
                {
                    // With no element ancestor, the result of qlh is returned instead.
                    return this.qlh();
                }
                // The ancestor's computed value, requested with the same property name and the
                // color slot index.
                return resolver.ComputeValue(ancestor, propertyName, colorIndex);
            }
            else
            {
                // For any other property carrying this default, the value is this node's own
                // computed color. The resolver is asked for the color slot, while propertyName is
                // passed on unchanged.
                return resolver.ComputeValue(node, propertyName, colorIndex);
            }
        }
        else
        {
            // Every other default passes through to the base class with all arguments unchanged.
            return base.ResolveColorDefault(node, resolver, propertyName, scope, defaultValue, index);
        }
    }
    /// <summary>
    /// Reads three argument nodes in the order red, green, blue. After each component it steps
    /// forward with GetFirstChild. When the node it lands on reports code 0, it steps once more, so
    /// an intermediate code 0 node between arguments is skipped if present and tolerated if absent.
    /// </summary>
    private static ValueCodeBase ParseRgb(INodeTree node)
    {
        // Code 23 selects ClampComponent's 0–100 scaling. For example, weight 50 with code 23
        // gives 127, and weight 300 without it gives 255.
        int red = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        node = node.GetFirstChild();
        // The optional extra step. Without it, a code 0 node would be read as the green component.
        if (node.GetDepth() == 0)
        {
            node = node.GetFirstChild();
        }
        // Green is read the same way as red, including the optional step past a code 0 node before
        // blue.
        int green = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        node = node.GetFirstChild();
        if (node.GetDepth() == 0)
        {
            node = node.GetFirstChild();
        }
        // Blue is the last component, so no further step is taken.
        int blue = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        // The clamped integers are widened back to float. FromFloats is called with no alpha
        // value.
        return ColorValue.FromFloats((float)red, (float)green, (float)blue);
    }
    /// <summary>
    /// Reads four argument nodes: red, green, blue, then alpha. Unlike ParseRgb, it always steps
    /// two levels between arguments with GetFirstChild().GetFirstChild() and never checks for code
    /// 0, so it relies on one intermediate node being present between every pair.
    /// </summary>
    private static ValueCodeBase ParseRgba(INodeTree node)
    {
        int red = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        // The fixed two-level step: the first GetFirstChild reaches the intermediate node, and the
        // second reaches the green value.
        node = node.GetFirstChild().GetFirstChild();
        int green = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        node = node.GetFirstChild().GetFirstChild();
        int blue = CssColorParser.ClampComponent(node.GetWeight(), node.GetDepth() == 23);
        // The fourth value node holds alpha.
        node = node.GetFirstChild().GetFirstChild();
        // Alpha is scaled before clamping, so weight 0.5 gives (int)127.5 = 127, and weight 2
        // gives 510, which is clamped to 255. FromFloatsWithAlpha takes alpha first, then red,
        // green, blue.
        return ColorValue.FromFloatsWithAlpha((float)CssColorParser.ClampComponent((int)(node.GetWeight() * 255f), node.GetDepth() == 23), (float)red, (float)green, (float)blue);
    }
    /// <summary>
    /// Converts hue in degrees and saturation and lightness in 0–100 into fractions, then into RGB
    /// through HslToColor. For example, 120, 50, 25 becomes 0.3333, 0.5, 0.25.
    /// </summary>
    private static ValueCodeBase ParseHsl(INodeTree node)
    {
        // Hue is divided but not wrapped or clamped. Wrapping happens later in HueToRgb, and only
        // by one unit.
        float hue = node.GetWeight() / 360f;
        // Same fixed two-level step as ParseRgba, with no code 0 check.
        node = node.GetFirstChild().GetFirstChild();
        float saturation = node.GetWeight() / 100f;
        node = node.GetFirstChild().GetFirstChild();
        // Lightness is divided here and clamped to 0–1 inside HslToColor, so 120 becomes 1.2 and
        // then 1.
        float lightness = node.GetWeight() / 100f;
        // Alpha 1 is passed, so HslToColor builds A as (int)(1 * 255) = 255.
        System.Drawing.Color color = CssColorParser.HslToColor(hue, saturation, lightness, 1f);
        // When A is 255, the color is emitted without an alpha channel. Otherwise it is kept, with
        // A passed first.
        if (color.A == 255)
        {
            return ColorValue.FromFloats((float)color.R, (float)color.G, (float)color.B);
        }
        return ColorValue.FromFloatsWithAlpha((float)color.A, (float)color.R, (float)color.G, (float)color.B);
    }
    /// <summary>
    /// Same steps as ParseHsl, plus a fourth argument node for alpha. That alpha is read as a 0–1
    /// fraction, not on the 0–255 scale that ParseRgba uses.
    /// </summary>
    private static ValueCodeBase ParseHsla(INodeTree node)
    {
        // Hue, saturation and lightness are read exactly as in ParseHsl.
        float hue = node.GetWeight() / 360f;
        node = node.GetFirstChild().GetFirstChild();
        float saturation = node.GetWeight() / 100f;
        node = node.GetFirstChild().GetFirstChild();
        float lightness = node.GetWeight() / 100f;
        // Steps to the fourth value node with the same fixed two-level move.
        node = node.GetFirstChild().GetFirstChild();
        // Clamped to 0–1, so weight 1.5 becomes 1, -0.2 becomes 0, and 0.4 stays 0.4.
        float alpha = System.Math.Max(0f, System.Math.Min(1f, node.GetWeight()));
        // alpha is scaled by 255 inside HslToColor. It is clamped to 0–1 first, so the argument
        // stays inside the 0–255 range that Color.FromArgb accepts.
        System.Drawing.Color color = CssColorParser.HslToColor(hue, saturation, lightness, alpha);
        // Alpha 1 yields A = 255 and the opaque form. Alpha 0.4 gives A = (int)(0.4 * 255) = 102
        // and takes the second path.
        if (color.A == 255)
        {
            return ColorValue.FromFloats((float)color.R, (float)color.G, (float)color.B);
        }
        return ColorValue.FromFloatsWithAlpha((float)color.A, (float)color.R, (float)color.G, (float)color.B);
    }
    /// <summary>
    /// Converts one channel to an integer in 0–255. Plain values are clamped to 0–255 and
    /// truncated, so 12.7 gives 12 and -4 gives 0. Percentages are clamped to 0–100 and scaled by
    /// 255/100, so 50 gives (int)127.5 = 127 and 150 gives 255.
    /// </summary>
    private static int ClampComponent(float value, bool isPercentage)
    {
        // The flag decides only the input range, 0–255 or 0–100. Both branches return a value in
        // 0–255.
        if (!isPercentage)
        {
            if (value < 0f)
            {
                return 0;
            }
            if (value > 255f)
            {
                return 255;
            }
            // Truncation, not rounding, so 254.9 gives 254.
            return (int)value;
        }
        else
        {
            // Out-of-range percentages are pulled into 0–100 before scaling, so the result cannot
            // leave 0–255.
            if (value < 0f)
            {
                value = 0f;
            }
            if (value > 100f)
            {
                value = 100f;
            }
            // Multiplication comes before division, so 100 maps exactly to 255 and 1 maps to
            // (int)2.55 = 2.
            return (int)(value * 255f / 100f);
        }
    }
    /// <summary>
    /// Converts HSL fractions to a Color. Hue is in turns, and saturation, lightness and alpha are
    /// in 0–1. Example with hue 0, saturation 1, lightness 0.5: q = 0.5 + 1 - 0.5 = 1 and p = 2 *
    /// 0.5 - 1 = 0. Red uses t = 1/3, which gives q = 1 and so 255. Green uses t = 0, which gives p
    /// = 0. Blue's t wraps to about 2/3 and gives about 0. The result is opaque (255, 0, 0).
    /// </summary>
    private static System.Drawing.Color HslToColor(float hue, float saturation, float lightness, float alpha)
    {
        // Saturation and lightness are clamped here, but hue is not. HueToRgb wraps hue by at most
        // one unit in each direction.
        saturation = System.Math.Max(0f, System.Math.Min(1f, saturation));
        lightness = System.Math.Max(0f, System.Math.Min(1f, lightness));
        // q is the upper end of the channel range. For saturation and lightness in 0–1, both q and
        // p stay within 0–1, so each channel result times 255 fits in a byte. Lightness is
        // compared as a double, and both formulas agree at exactly 0.5.
        float q = lightness < 0.5 ? lightness * (1f + saturation) : lightness + saturation - saturation * lightness;
        // p mirrors q around lightness. For example, lightness 0.25 and saturation 0.5 give q =
        // 0.375 and p = 0.125.
        float p = lightness * 2f - q;
        // Red samples the hue one third of a turn ahead, green at the hue itself, and blue one
        // third behind. The byte cast truncates, so 0.999 * 255 gives 254.
        byte red = (byte)(CssColorParser.HueToRgb(p, q, hue + 0.33333334f) * 255f);
        byte green = (byte)(CssColorParser.HueToRgb(p, q, hue) * 255f);
        byte blue = (byte)(CssColorParser.HueToRgb(p, q, hue - 0.33333334f) * 255f);
        // Alpha is scaled here, not by the callers. A is (int)(alpha * 255) with no rounding.
        return System.Drawing.Color.FromArgb((int)(alpha * 255f), (int)red, (int)green, (int)blue);
    }
    /// <summary>
    /// Returns the channel value for hue position t, between p and q. The value rises from p to q
    /// over the first sixth, stays at q until one half, falls back to p by two thirds, and stays at
    /// p for the rest.
    /// </summary>
    private static float HueToRgb(float p, float q, float t)
    {
        // Wraps once in each direction, so any t from -1 to 2 ends up between 0 and 1. For
        // example, t = -1/3 becomes 2/3.
        if (t < 0f)
        {
            t += 1f;
        }
        if (t > 1f)
        {
            t -= 1f;
        }
        // Rising ramp. With p = 0.125 and q = 0.375, t = 0.1 gives 0.125 + 0.25 * 0.1 * 6 = 0.275.
        if (6f * t < 1f)
        {
            return p + (q - p) * t * 6f;
        }
        // The flat top: from one sixth up to one half, the channel holds the upper value q.
        if (2f * t < 1f)
        {
            return q;
        }
        // Falling ramp. With the same p and q, t = 0.6 gives 0.125 + 0.25 * (0.6667 - 0.6) * 6 ≈
        // 0.225.
        if (3f * t < 2f)
        {
            return p + (q - p) * (0.6666667f - t) * 6f;
        }
        // From two thirds up to 1, the channel stays at the lower value p.
        return p;
    }
}
