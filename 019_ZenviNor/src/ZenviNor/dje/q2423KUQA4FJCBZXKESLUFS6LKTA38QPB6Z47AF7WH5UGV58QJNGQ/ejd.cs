/*
 * Builds a lookup table from integer codes to handler entries. Each entry reads one member of a dq
 * instance, turns that member into an int key by calling adcn() on it, and stores an acdm that
 * pairs the same member with an acdl built from one static member of ejd. The mapping is fixed by
 * the code, so changing which ejd member serves a given dq member means editing its pair here.
 * Callers receive a new dictionary on every call, and nothing here stores it or shares it between
 * calls.
 */
using System.Collections.Generic;

#nullable disable
namespace ZenviNor.dje.q2423KUQA4FJCBZXKESLUFS6LKTA38QPB6Z47AF7WH5UGV58QJNGQ;

internal sealed partial class ejd
{
  /// <summary>
  /// Returns a new Dictionary whose keys come from adcn() on each dq member and whose values wrap
  /// that member together with its paired ejd member. The collection initializer adds the pairs
  /// through Dictionary.Add, one after another in written order. Add throws ArgumentException if a
  /// key is already present, so if two members produce the same adcn() value, the whole call fails
  /// and no dictionary is returned. A null source fails at the first member access with a
  /// NullReferenceException. Any new pair must yield a key that no other listed member yields.
  /// </summary>
  private static Dictionary<int, acdm> fotv(dq source)
  {
    // Local of type cp that receives each dq member in turn, so adcn() is called on a value typed
    // as cp. It is reassigned inside every key expression before that entry's Add runs. For one
    // entry, the key expression reads the member once, and the value expression reads it a second
    // time for the acdm constructor.
    cp key1;
    // The initial capacity of 256 reserves room up front, so the dictionary does not need to
    // resize and rehash while entries are being added, as long as the entry count stays at or
    // below 256. More entries than that would still work, because Dictionary grows on its own, at
    // the cost of a resize. In each entry, the key expression is evaluated before the acdm is
    // constructed, and the pair is then passed to Add.
    return new Dictionary<int, acdm>(256)
    {
      {
        (key1 = source.adpa).adcn(),
        new acdm(source.adpa, new acdl(ejd.fosg))
      },
      {
        (key1 = source.adhi).adcn(),
        new acdm(source.adhi, new acdl(ejd.fpbw))
      },
      {
        (key1 = source.adpb).adcn(),
        new acdm(source.adpb, new acdl(ejd.fpai))
      },
      {
        (key1 = source.ados).adcn(),
        new acdm(source.ados, new acdl(ejd.fosv))
      },
      {
        (key1 = source.adlf).adcn(),
        new acdm(source.adlf, new acdl(ejd.fozi))
      },
      {
        (key1 = source.adip).adcn(),
        new acdm(source.adip, new acdl(ejd.foyk))
      },
      {
        (key1 = source.adkm).adcn(),
        new acdm(source.adkm, new acdl(ejd.foxz))
      },
      {
        (key1 = source.adkn).adcn(),
        new acdm(source.adkn, new acdl(ejd.fotw))
      },
      {
        (key1 = source.adlc).adcn(),
        new acdm(source.adlc, new acdl(ejd.fosh))
      },
      {
        (key1 = source.adhf).adcn(),
        new acdm(source.adhf, new acdl(ejd.fpar))
      },
      {
        (key1 = source.adop).adcn(),
        new acdm(source.adop, new acdl(ejd.fpdj))
      },
      {
        (key1 = source.adoj).adcn(),
        new acdm(source.adoj, new acdl(ejd.forj))
      },
      {
        (key1 = source.adnl).adcn(),
        new acdm(source.adnl, new acdl(ejd.foug))
      },
      {
        (key1 = source.adiu).adcn(),
        new acdm(source.adiu, new acdl(ejd.fpds))
      },
      {
        (key1 = source.admi).adcn(),
        new acdm(source.admi, new acdl(ejd.fpca))
      },
      {
        (key1 = source.adia).adcn(),
        new acdm(source.adia, new acdl(ejd.fpae))
      },
      {
        (key1 = source.adna).adcn(),
        new acdm(source.adna, new acdl(ejd.foxj))
      },
      {
        (key1 = source.adkw).adcn(),
        new acdm(source.adkw, new acdl(ejd.foqm))
      },
      {
        (key1 = source.admx).adcn(),
        new acdm(source.admx, new acdl(ejd.fpdi))
      },
      {
        (key1 = source.adlw).adcn(),
        new acdm(source.adlw, new acdl(ejd.fowe))
      },
      {
        (key1 = source.adnb).adcn(),
        new acdm(source.adnb, new acdl(ejd.fovh))
      },
      {
        (key1 = source.adjh).adcn(),
        new acdm(source.adjh, new acdl(ejd.fort))
      },
      {
        (key1 = source.adle).adcn(),
        new acdm(source.adle, new acdl(ejd.fpaw))
      },
      {
        (key1 = source.adki).adcn(),
        new acdm(source.adki, new acdl(ejd.fpak))
      },
      {
        (key1 = source.adin).adcn(),
        new acdm(source.adin, new acdl(ejd.foqs))
      },
      {
        (key1 = source.adiv).adcn(),
        new acdm(source.adiv, new acdl(ejd.forb))
      },
      {
        (key1 = source.adnv).adcn(),
        new acdm(source.adnv, new acdl(ejd.fpal))
      },
      {
        (key1 = source.adiy).adcn(),
        new acdm(source.adiy, new acdl(ejd.fowy))
      },
      {
        (key1 = source.adlu).adcn(),
        new acdm(source.adlu, new acdl(ejd.fotm))
      },
      {
        (key1 = source.adnt).adcn(),
        new acdm(source.adnt, new acdl(ejd.foxd))
      },
      {
        (key1 = source.adib).adcn(),
        new acdm(source.adib, new acdl(ejd.foxu))
      },
      {
        (key1 = source.admy).adcn(),
        new acdm(source.admy, new acdl(ejd.foqr))
      },
      {
        (key1 = source.adhy).adcn(),
        new acdm(source.adhy, new acdl(ejd.fowg))
      },
      {
        (key1 = source.adml).adcn(),
        new acdm(source.adml, new acdl(ejd.fowb))
      },
      {
        (key1 = source.adlt).adcn(),
        new acdm(source.adlt, new acdl(ejd.fpdt))
      },
      {
        (key1 = source.adoo).adcn(),
        new acdm(source.adoo, new acdl(ejd.fpbp))
      },
      {
        (key1 = source.admr).adcn(),
        new acdm(source.admr, new acdl(ejd.fosl))
      },
      {
        (key1 = source.adhx).adcn(),
        new acdm(source.adhx, new acdl(ejd.fowt))
      },
      {
        (key1 = source.adnp).adcn(),
        new acdm(source.adnp, new acdl(ejd.fpcn))
      },
      {
        (key1 = source.adnw).adcn(),
        new acdm(source.adnw, new acdl(ejd.fovp))
      },
      {
        (key1 = source.adkd).adcn(),
        new acdm(source.adkd, new acdl(ejd.fpcu))
      },
      {
        (key1 = source.admb).adcn(),
        new acdm(source.admb, new acdl(ejd.foyp))
      },
      {
        (key1 = source.adju).adcn(),
        new acdm(source.adju, new acdl(ejd.fozw))
      },
      {
        (key1 = source.admq).adcn(),
        new acdm(source.admq, new acdl(ejd.fpbq))
      },
      {
        (key1 = source.adnn).adcn(),
        new acdm(source.adnn, new acdl(ejd.fpcz))
      },
      {
        (key1 = source.adjc).adcn(),
        new acdm(source.adjc, new acdl(ejd.fpdw))
      },
      {
        (key1 = source.adiq).adcn(),
        new acdm(source.adiq, new acdl(ejd.forl))
      },
      {
        (key1 = source.adka).adcn(),
        new acdm(source.adka, new acdl(ejd.fore))
      },
      {
        (key1 = source.adof).adcn(),
        new acdm(source.adof, new acdl(ejd.foun))
      },
      {
        (key1 = source.adjf).adcn(),
        new acdm(source.adjf, new acdl(ejd.fozz))
      },
      {
        (key1 = source.adhz).adcn(),
        new acdm(source.adhz, new acdl(ejd.fovz))
      },
      {
        (key1 = source.adkc).adcn(),
        new acdm(source.adkc, new acdl(ejd.foqy))
      },
      {
        (key1 = source.adlq).adcn(),
        new acdm(source.adlq, new acdl(ejd.fpec))
      },
      {
        (key1 = source.adot).adcn(),
        new acdm(source.adot, new acdl(ejd.fori))
      },
      {
        (key1 = source.adii).adcn(),
        new acdm(source.adii, new acdl(ejd.foub))
      },
      {
        (key1 = source.adiz).adcn(),
        new acdm(source.adiz, new acdl(ejd.fors))
      },
      {
        (key1 = source.admp).adcn(),
        new acdm(source.admp, new acdl(ejd.fpdp))
      },
      {
        (key1 = source.adhe).adcn(),
        new acdm(source.adhe, new acdl(ejd.foxc))
      },
      {
        (key1 = source.adhq).adcn(),
        new acdm(source.adhq, new acdl(ejd.fozj))
      },
      {
        (key1 = source.admf).adcn(),
        new acdm(source.admf, new acdl(ejd.fped))
      },
      {
        (key1 = source.adnc).adcn(),
        new acdm(source.adnc, new acdl(ejd.fouf))
      },
      {
        (key1 = source.admm).adcn(),
        new acdm(source.admm, new acdl(ejd.fowp))
      },
      {
        (key1 = source.adie).adcn(),
        new acdm(source.adie, new acdl(ejd.fotd))
      },
      {
        (key1 = source.adma).adcn(),
        new acdm(source.adma, new acdl(ejd.fotl))
      },
      {
        (key1 = source.adks).adcn(),
        new acdm(source.adks, new acdl(ejd.foqq))
      },
      {
        (key1 = source.adlv).adcn(),
        new acdm(source.adlv, new acdl(ejd.fpbd))
      },
      {
        (key1 = source.adlm).adcn(),
        new acdm(source.adlm, new acdl(ejd.fowi))
      },
      {
        (key1 = source.adjt).adcn(),
        new acdm(source.adjt, new acdl(ejd.fpbh))
      },
      {
        (key1 = source.adid).adcn(),
        new acdm(source.adid, new acdl(ejd.foqt))
      },
      {
        (key1 = source.adob).adcn(),
        new acdm(source.adob, new acdl(ejd.fowu))
      },
      {
        (key1 = source.admt).adcn(),
        new acdm(source.admt, new acdl(ejd.fozu))
      },
      {
        (key1 = source.adkl).adcn(),
        new acdm(source.adkl, new acdl(ejd.foyz))
      },
      {
        (key1 = source.adln).adcn(),
        new acdm(source.adln, new acdl(ejd.fovj))
      },
      {
        (key1 = source.adik).adcn(),
        new acdm(source.adik, new acdl(ejd.fpcq))
      },
      {
        (key1 = source.adhg).adcn(),
        new acdm(source.adhg, new acdl(ejd.fovu))
      },
      {
        (key1 = source.adgw).adcn(),
        new acdm(source.adgw, new acdl(ejd.fovf))
      },
      {
        (key1 = source.adji).adcn(),
        new acdm(source.adji, new acdl(ejd.fosd))
      },
      {
        (key1 = source.adjx).adcn(),
        new acdm(source.adjx, new acdl(ejd.foyw))
      },
      {
        (key1 = source.adhn).adcn(),
        new acdm(source.adhn, new acdl(ejd.fozq))
      },
      {
        (key1 = source.adht).adcn(),
        new acdm(source.adht, new acdl(ejd.foqo))
      },
      {
        (key1 = source.adlz).adcn(),
        new acdm(source.adlz, new acdl(ejd.foyy))
      },
      {
        (key1 = source.ador).adcn(),
        new acdm(source.ador, new acdl(ejd.foud))
      },
      {
        (key1 = source.adhk).adcn(),
        new acdm(source.adhk, new acdl(ejd.fovo))
      },
      {
        (key1 = source.adhd).adcn(),
        new acdm(source.adhd, new acdl(ejd.foyo))
      },
      {
        (key1 = source.adnm).adcn(),
        new acdm(source.adnm, new acdl(ejd.foyc))
      },
      {
        (key1 = source.adif).adcn(),
        new acdm(source.adif, new acdl(ejd.fpbk))
      },
      {
        (key1 = source.adll).adcn(),
        new acdm(source.adll, new acdl(ejd.fotk))
      },
      {
        (key1 = source.adlh).adcn(),
        new acdm(source.adlh, new acdl(ejd.foxf))
      },
      {
        (key1 = source.adkx).adcn(),
        new acdm(source.adkx, new acdl(ejd.fpas))
      },
      {
        (key1 = source.admg).adcn(),
        new acdm(source.admg, new acdl(ejd.foyf))
      },
      {
        (key1 = source.adhv).adcn(),
        new acdm(source.adhv, new acdl(ejd.foxg))
      },
      {
        (key1 = source.adol).adcn(),
        new acdm(source.adol, new acdl(ejd.fpci))
      },
      {
        (key1 = source.adkq).adcn(),
        new acdm(source.adkq, new acdl(ejd.fpcv))
      },
      {
        (key1 = source.admj).adcn(),
        new acdm(source.admj, new acdl(ejd.fpax))
      },
      {
        (key1 = source.adox).adcn(),
        new acdm(source.adox, new acdl(ejd.fpah))
      },
      {
        (key1 = source.adod).adcn(),
        new acdm(source.adod, new acdl(ejd.fpab))
      },
      {
        (key1 = source.adkv).adcn(),
        new acdm(source.adkv, new acdl(ejd.foup))
      },
      {
        (key1 = source.adkk).adcn(),
        new acdm(source.adkk, new acdl(ejd.fpdx))
      },
      {
        (key1 = source.adlp).adcn(),
        new acdm(source.adlp, new acdl(ejd.foue))
      },
      {
        (key1 = source.adnd).adcn(),
        new acdm(source.adnd, new acdl(ejd.fouh))
      },
      {
        (key1 = source.adir).adcn(),
        new acdm(source.adir, new acdl(ejd.fpcl))
      },
      {
        (key1 = source.adnz).adcn(),
        new acdm(source.adnz, new acdl(ejd.fouy))
      },
      {
        (key1 = source.adjq).adcn(),
        new acdm(source.adjq, new acdl(ejd.foxx))
      },
      {
        (key1 = source.adoc).adcn(),
        new acdm(source.adoc, new acdl(ejd.foyl))
      },
      {
        (key1 = source.adkh).adcn(),
        new acdm(source.adkh, new acdl(ejd.fpcp))
      },
      {
        (key1 = source.adlx).adcn(),
        new acdm(source.adlx, new acdl(ejd.fozh))
      },
      {
        (key1 = source.adnq).adcn(),
        new acdm(source.adnq, new acdl(ejd.fozx))
      },
      {
        (key1 = source.adho).adcn(),
        new acdm(source.adho, new acdl(ejd.fosk))
      },
      {
        (key1 = source.adok).adcn(),
        new acdm(source.adok, new acdl(ejd.foxa))
      },
      {
        (key1 = source.adim).adcn(),
        new acdm(source.adim, new acdl(ejd.foxe))
      },
      {
        (key1 = source.adpc).adcn(),
        new acdm(source.adpc, new acdl(ejd.fpcf))
      },
      {
        (key1 = source.adjd).adcn(),
        new acdm(source.adjd, new acdl(ejd.fouw))
      },
      {
        (key1 = source.adil).adcn(),
        new acdm(source.adil, new acdl(ejd.foya))
      },
      {
        (key1 = source.admw).adcn(),
        new acdm(source.admw, new acdl(ejd.fowm))
      },
      {
        (key1 = source.adjk).adcn(),
        new acdm(source.adjk, new acdl(ejd.fosa))
      },
      {
        (key1 = source.adla).adcn(),
        new acdm(source.adla, new acdl(ejd.fpam))
      },
      {
        (key1 = source.adja).adcn(),
        new acdm(source.adja, new acdl(ejd.fpdu))
      },
      {
        (key1 = source.adne).adcn(),
        new acdm(source.adne, new acdl(ejd.fpaj))
      },
      {
        (key1 = source.adny).adcn(),
        new acdm(source.adny, new acdl(ejd.fouc))
      },
      {
        (key1 = source.adng).adcn(),
        new acdm(source.adng, new acdl(ejd.foyi))
      },
      {
        (key1 = source.adhj).adcn(),
        new acdm(source.adhj, new acdl(ejd.foys))
      },
      {
        (key1 = source.adom).adcn(),
        new acdm(source.adom, new acdl(ejd.fova))
      },
      {
        (key1 = source.adkj).adcn(),
        new acdm(source.adkj, new acdl(ejd.fozb))
      },
      {
        (key1 = source.adku).adcn(),
        new acdm(source.adku, new acdl(ejd.foze))
      },
      {
        (key1 = source.adig).adcn(),
        new acdm(source.adig, new acdl(ejd.fouv))
      },
      {
        (key1 = source.adjp).adcn(),
        new acdm(source.adjp, new acdl(ejd.fotu))
      },
      {
        (key1 = source.adij).adcn(),
        new acdm(source.adij, new acdl(ejd.foxo))
      },
      {
        (key1 = source.adje).adcn(),
        new acdm(source.adje, new acdl(ejd.fpau))
      },
      {
        (key1 = source.adoa).adcn(),
        new acdm(source.adoa, new acdl(ejd.foxy))
      },
      {
        (key1 = source.adjy).adcn(),
        new acdm(source.adjy, new acdl(ejd.fpbs))
      },
      {
        (key1 = source.adhb).adcn(),
        new acdm(source.adhb, new acdl(ejd.fose))
      },
      {
        (key1 = source.adis).adcn(),
        new acdm(source.adis, new acdl(ejd.fpcj))
      },
      {
        (key1 = source.admc).adcn(),
        new acdm(source.admc, new acdl(ejd.fowr))
      },
      {
        (key1 = source.adld).adcn(),
        new acdm(source.adld, new acdl(ejd.fovq))
      },
      {
        (key1 = source.adnf).adcn(),
        new acdm(source.adnf, new acdl(ejd.fpaz))
      },
      {
        (key1 = source.adns).adcn(),
        new acdm(source.adns, new acdl(ejd.fovn))
      },
      {
        (key1 = source.admk).adcn(),
        new acdm(source.admk, new acdl(ejd.fpea))
      },
      {
        (key1 = source.adoz).adcn(),
        new acdm(source.adoz, new acdl(ejd.fotf))
      },
      {
        (key1 = source.adoh).adcn(),
        new acdm(source.adoh, new acdl(ejd.fozm))
      },
      {
        (key1 = source.adkr).adcn(),
        new acdm(source.adkr, new acdl(ejd.fotx))
      },
      {
        (key1 = source.adhs).adcn(),
        new acdm(source.adhs, new acdl(ejd.fpcx))
      },
      {
        (key1 = source.adnh).adcn(),
        new acdm(source.adnh, new acdl(ejd.fpco))
      },
      {
        (key1 = source.adjb).adcn(),
        new acdm(source.adjb, new acdl(ejd.ford))
      },
      {
        (key1 = source.adon).adcn(),
        new acdm(source.adon, new acdl(ejd.fpac))
      },
      {
        (key1 = source.adic).adcn(),
        new acdm(source.adic, new acdl(ejd.fouj))
      },
      {
        (key1 = source.adhu).adcn(),
        new acdm(source.adhu, new acdl(ejd.fosf))
      },
      {
        (key1 = source.adoy).adcn(),
        new acdm(source.adoy, new acdl(ejd.fpbv))
      },
      {
        (key1 = source.adjo).adcn(),
        new acdm(source.adjo, new acdl(ejd.fpcy))
      },
      {
        (key1 = source.admd).adcn(),
        new acdm(source.admd, new acdl(ejd.fpbr))
      },
      {
        (key1 = source.adiw).adcn(),
        new acdm(source.adiw, new acdl(ejd.fozy))
      },
      {
        (key1 = source.adko).adcn(),
        new acdm(source.adko, new acdl(ejd.fpdk))
      },
      {
        (key1 = source.adow).adcn(),
        new acdm(source.adow, new acdl(ejd.foti))
      },
      {
        (key1 = source.adjz).adcn(),
        new acdm(source.adjz, new acdl(ejd.fowk))
      },
      {
        (key1 = source.adkp).adcn(),
        new acdm(source.adkp, new acdl(ejd.foyn))
      },
      {
        (key1 = source.adkg).adcn(),
        new acdm(source.adkg, new acdl(ejd.foye))
      },
      {
        (key1 = source.adih).adcn(),
        new acdm(source.adih, new acdl(ejd.fovk))
      },
      {
        (key1 = source.adjj).adcn(),
        new acdm(source.adjj, new acdl(ejd.fots))
      },
      {
        (key1 = source.adli).adcn(),
        new acdm(source.adli, new acdl(ejd.fost))
      },
      {
        (key1 = source.adix).adcn(),
        new acdm(source.adix, new acdl(ejd.fozn))
      },
      {
        (key1 = source.adkf).adcn(),
        new acdm(source.adkf, new acdl(ejd.fozs))
      },
      {
        (key1 = source.adjs).adcn(),
        new acdm(source.adjs, new acdl(ejd.fosb))
      },
      {
        (key1 = source.adno).adcn(),
        new acdm(source.adno, new acdl(ejd.fotp))
      },
      {
        (key1 = source.adoi).adcn(),
        new acdm(source.adoi, new acdl(ejd.foth))
      },
      {
        (key1 = source.adjr).adcn(),
        new acdm(source.adjr, new acdl(ejd.fpbx))
      },
      {
        (key1 = source.adjv).adcn(),
        new acdm(source.adjv, new acdl(ejd.fpct))
      },
      {
        (key1 = source.admn).adcn(),
        new acdm(source.admn, new acdl(ejd.fosu))
      },
      {
        (key1 = source.adkt).adcn(),
        new acdm(source.adkt, new acdl(ejd.fpbi))
      },
      {
        (key1 = source.adov).adcn(),
        new acdm(source.adov, new acdl(ejd.fozo))
      },
      {
        (key1 = source.adhl).adcn(),
        new acdm(source.adhl, new acdl(ejd.fpbb))
      },
      {
        (key1 = source.adog).adcn(),
        new acdm(source.adog, new acdl(ejd.fpaq))
      },
      {
        (key1 = source.adhr).adcn(),
        new acdm(source.adhr, new acdl(ejd.foxn))
      },
      {
        (key1 = source.adly).adcn(),
        new acdm(source.adly, new acdl(ejd.foyj))
      },
      {
        (key1 = source.adnu).adcn(),
        new acdm(source.adnu, new acdl(ejd.fpbc))
      },
      {
        (key1 = source.adio).adcn(),
        new acdm(source.adio, new acdl(ejd.fosi))
      },
      {
        (key1 = source.adnr).adcn(),
        new acdm(source.adnr, new acdl(ejd.fown))
      },
      {
        (key1 = source.adlr).adcn(),
        new acdm(source.adlr, new acdl(ejd.fpan))
      },
      {
        (key1 = source.adnk).adcn(),
        new acdm(source.adnk, new acdl(ejd.fosj))
      },
      {
        (key1 = source.adms).adcn(),
        new acdm(source.adms, new acdl(ejd.foyu))
      },
      {
        (key1 = source.adky).adcn(),
        new acdm(source.adky, new acdl(ejd.foxr))
      },
      {
        (key1 = source.admo).adcn(),
        new acdm(source.admo, new acdl(ejd.fpap))
      },
      {
        (key1 = source.adoq).adcn(),
        new acdm(source.adoq, new acdl(ejd.fpaa))
      },
      {
        (key1 = source.adpd).adcn(),
        new acdm(source.adpd, new acdl(ejd.foxh))
      },
      {
        (key1 = source.adnj).adcn(),
        new acdm(source.adnj, new acdl(ejd.fpdb))
      },
      {
        (key1 = source.adit).adcn(),
        new acdm(source.adit, new acdl(ejd.fotn))
      },
      {
        (key1 = source.adlg).adcn(),
        new acdm(source.adlg, new acdl(ejd.foyq))
      },
      {
        (key1 = source.adhp).adcn(),
        new acdm(source.adhp, new acdl(ejd.fpbe))
      },
      {
        (key1 = source.adgy).adcn(),
        new acdm(source.adgy, new acdl(ejd.fosn))
      },
      {
        (key1 = source.adjn).adcn(),
        new acdm(source.adjn, new acdl(ejd.fpdy))
      },
      {
        (key1 = source.adjw).adcn(),
        new acdm(source.adjw, new acdl(ejd.foqu))
      },
      {
        (key1 = source.admh).adcn(),
        new acdm(source.admh, new acdl(ejd.fpdl))
      },
      {
        (key1 = source.adjm).adcn(),
        new acdm(source.adjm, new acdl(ejd.fosw))
      },
      {
        (key1 = source.adha).adcn(),
        new acdm(source.adha, new acdl(ejd.fpbo))
      },
      {
        (key1 = source.admz).adcn(),
        new acdm(source.admz, new acdl(ejd.fowh))
      },
      {
        (key1 = source.adlo).adcn(),
        new acdm(source.adlo, new acdl(ejd.fpdf))
      },
      {
        (key1 = source.adjg).adcn(),
        new acdm(source.adjg, new acdl(ejd.foxv))
      },
      {
        (key1 = source.adou).adcn(),
        new acdm(source.adou, new acdl(ejd.fosx))
      },
      {
        (key1 = source.adkz).adcn(),
        new acdm(source.adkz, new acdl(ejd.fous))
      },
      {
        (key1 = source.adlk).adcn(),
        new acdm(source.adlk, new acdl(ejd.forp))
      },
      {
        (key1 = source.adlj).adcn(),
        new acdm(source.adlj, new acdl(ejd.foqk))
      },
      {
        (key1 = source.adke).adcn(),
        new acdm(source.adke, new acdl(ejd.fpad))
      },
      {
        (key1 = source.adjl).adcn(),
        new acdm(source.adjl, new acdl(ejd.fouq))
      },
      {
        (key1 = source.adni).adcn(),
        new acdm(source.adni, new acdl(ejd.fosc))
      },
      {
        (key1 = source.adhw).adcn(),
        new acdm(source.adhw, new acdl(ejd.fork))
      },
      {
        (key1 = source.adnx).adcn(),
        new acdm(source.adnx, new acdl(ejd.fowo))
      },
      {
        (key1 = source.adkb).adcn(),
        new acdm(source.adkb, new acdl(ejd.foui))
      }
    };
  }
}
