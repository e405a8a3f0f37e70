/// <summary>
/// Builds twenty static dictionaries that pair ten value types (StyleSet, dkn, PartContainer2,
/// NumberSystemKind, CipherSuite2, xde, ContextOptions, BlockInfo2, PayloadTarget, CryptoContext2)
/// with ItemKey2 constants from BorderKeys, one dictionary per direction. Each pair of tables is
/// filled with mirrored entries, so looking a value up forward and its key up backward returns the
/// original value. The shown code writes the dictionaries only in the static constructor.
/// </summary>
internal sealed class ValueMappingTables
{
  /// <summary>
  /// Fields come in pairs, value-to-key then key-to-value; StyleSet has 10 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<StyleSet, ItemKey2> styleSetToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, StyleSet> keyToStyleSet;
  /// <summary>
  /// dkn has 6 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<dkn, ItemKey2> modeToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, dkn> keyToMode;
  /// <summary>
  /// PartContainer2 has 18 entries each way, the largest after CryptoContext2.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<PartContainer2, ItemKey2> partToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, PartContainer2> keyToPart;
  /// <summary>
  /// NumberSystemKind has 12 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<NumberSystemKind, ItemKey2> numberSystemToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, NumberSystemKind> keyToNumberSystem;
  /// <summary>
  /// ContextOptions has 3 entries each way; any ContextOptions value not listed below has no entry,
  /// so TryGetValue returns false and the indexer throws KeyNotFoundException.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<ContextOptions, ItemKey2> contextOptionToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, ContextOptions> keyToContextOption;
  /// <summary>
  /// xde has 2 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<xde, ItemKey2> flagToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, xde> keyToFlag;
  /// <summary>
  /// BlockInfo2 and PayloadTarget have 3 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<BlockInfo2, ItemKey2> blockInfoToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, BlockInfo2> keyToBlockInfo;
  private static readonly System.Collections.Generic.Dictionary<PayloadTarget, ItemKey2> payloadTargetToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, PayloadTarget> keyToPayloadTarget;
  /// <summary>
  /// CryptoContext2 has 36 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<CryptoContext2, ItemKey2> cryptoContextToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, CryptoContext2> keyToCryptoContext;
  /// <summary>
  /// CipherSuite2 has 6 entries each way.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<CipherSuite2, ItemKey2> cipherSuiteToKey;
  private static readonly System.Collections.Generic.Dictionary<ItemKey2, CipherSuite2> keyToCipherSuite;

  /// <summary>
  /// Runs once, before the first use of the type; if any statement throws, every later access to
  /// the type throws TypeInitializationException.
  /// </summary>
  static ValueMappingTables()
  {
    // All twenty dictionaries are created before any is filled, so the fill order below may
    // interleave tables freely.
    styleSetToKey = new System.Collections.Generic.Dictionary<StyleSet, ItemKey2>();
    keyToStyleSet = new System.Collections.Generic.Dictionary<ItemKey2, StyleSet>();
    modeToKey = new System.Collections.Generic.Dictionary<dkn, ItemKey2>();
    keyToMode = new System.Collections.Generic.Dictionary<ItemKey2, dkn>();
    partToKey = new System.Collections.Generic.Dictionary<PartContainer2, ItemKey2>();
    keyToPart = new System.Collections.Generic.Dictionary<ItemKey2, PartContainer2>();
    numberSystemToKey = new System.Collections.Generic.Dictionary<NumberSystemKind, ItemKey2>();
    keyToNumberSystem = new System.Collections.Generic.Dictionary<ItemKey2, NumberSystemKind>();
    contextOptionToKey = new System.Collections.Generic.Dictionary<ContextOptions, ItemKey2>();
    keyToContextOption = new System.Collections.Generic.Dictionary<ItemKey2, ContextOptions>();
    flagToKey = new System.Collections.Generic.Dictionary<xde, ItemKey2>();
    keyToFlag = new System.Collections.Generic.Dictionary<ItemKey2, xde>();
    blockInfoToKey = new System.Collections.Generic.Dictionary<BlockInfo2, ItemKey2>();
    keyToBlockInfo = new System.Collections.Generic.Dictionary<ItemKey2, BlockInfo2>();
    payloadTargetToKey = new System.Collections.Generic.Dictionary<PayloadTarget, ItemKey2>();
    keyToPayloadTarget = new System.Collections.Generic.Dictionary<ItemKey2, PayloadTarget>();
    cryptoContextToKey = new System.Collections.Generic.Dictionary<CryptoContext2, ItemKey2>();
    keyToCryptoContext = new System.Collections.Generic.Dictionary<ItemKey2, CryptoContext2>();
    cipherSuiteToKey = new System.Collections.Generic.Dictionary<CipherSuite2, ItemKey2>();
    keyToCipherSuite = new System.Collections.Generic.Dictionary<ItemKey2, CipherSuite2>();
    // Forward entries use the indexer, which overwrites a repeated key instead of throwing; the
    // ten keys run amfp to amfy in line order.
    styleSetToKey[StyleSet.abxv] = BorderKeys.amfp;
    styleSetToKey[StyleSet.abxw] = BorderKeys.amfq;
    styleSetToKey[StyleSet.abxx] = BorderKeys.amfr;
    styleSetToKey[StyleSet.abxy] = BorderKeys.amfs;
    styleSetToKey[StyleSet.abxz] = BorderKeys.amft;
    styleSetToKey[StyleSet.abya] = BorderKeys.amfu;
    styleSetToKey[StyleSet.abyb] = BorderKeys.amfv;
    styleSetToKey[StyleSet.abyc] = BorderKeys.amfw;
    styleSetToKey[StyleSet.abyd] = BorderKeys.amfx;
    styleSetToKey[StyleSet.abye] = BorderKeys.amfy;
    // Same ten pairs swapped; if two StyleSet values ever shared one key, this table would keep
    // only the later one and the round trip would break for the other.
    keyToStyleSet[BorderKeys.amfp] = StyleSet.abxv;
    keyToStyleSet[BorderKeys.amfq] = StyleSet.abxw;
    keyToStyleSet[BorderKeys.amfr] = StyleSet.abxx;
    keyToStyleSet[BorderKeys.amfs] = StyleSet.abxy;
    keyToStyleSet[BorderKeys.amft] = StyleSet.abxz;
    keyToStyleSet[BorderKeys.amfu] = StyleSet.abya;
    keyToStyleSet[BorderKeys.amfv] = StyleSet.abyb;
    keyToStyleSet[BorderKeys.amfw] = StyleSet.abyc;
    keyToStyleSet[BorderKeys.amfx] = StyleSet.abyd;
    keyToStyleSet[BorderKeys.amfy] = StyleSet.abye;
    // Six dkn values, aslm through aslr, map in order onto amga through amgf.
    modeToKey[dkn.aslm] = BorderKeys.amga;
    modeToKey[dkn.asln] = BorderKeys.amgb;
    modeToKey[dkn.aslo] = BorderKeys.amgc;
    modeToKey[dkn.aslp] = BorderKeys.amgd;
    modeToKey[dkn.aslq] = BorderKeys.amge;
    modeToKey[dkn.aslr] = BorderKeys.amgf;
    // Mirror of the six dkn pairs; an entry added above needs its twin here.
    keyToMode[BorderKeys.amga] = dkn.aslm;
    keyToMode[BorderKeys.amgb] = dkn.asln;
    keyToMode[BorderKeys.amgc] = dkn.aslo;
    keyToMode[BorderKeys.amgd] = dkn.aslp;
    keyToMode[BorderKeys.amge] = dkn.aslq;
    keyToMode[BorderKeys.amgf] = dkn.aslr;
    // Eighteen PartContainer2 entries, each with one distinct key from amgh to amgy.
    partToKey[PartContainer2.ccei] = BorderKeys.amgh;
    partToKey[PartContainer2.ccej] = BorderKeys.amgi;
    partToKey[PartContainer2.ccek] = BorderKeys.amgj;
    partToKey[PartContainer2.ccel] = BorderKeys.amgk;
    partToKey[PartContainer2.ccem] = BorderKeys.amgl;
    partToKey[PartContainer2.ccen] = BorderKeys.amgm;
    partToKey[PartContainer2.cceo] = BorderKeys.amgn;
    partToKey[PartContainer2.ccep] = BorderKeys.amgo;
    partToKey[PartContainer2.cceq] = BorderKeys.amgp;
    // Keys keep running in sequence while names jump: cceu, ccev and ccew take amgq to amgs, then
    // ccer, cces and ccet take amgt to amgv; copy pairs exactly rather than assuming name order.
    partToKey[PartContainer2.cceu] = BorderKeys.amgq;
    partToKey[PartContainer2.ccev] = BorderKeys.amgr;
    partToKey[PartContainer2.ccew] = BorderKeys.amgs;
    partToKey[PartContainer2.ccer] = BorderKeys.amgt;
    partToKey[PartContainer2.cces] = BorderKeys.amgu;
    partToKey[PartContainer2.ccet] = BorderKeys.amgv;
    partToKey[PartContainer2.ccex] = BorderKeys.amgw;
    partToKey[PartContainer2.ccey] = BorderKeys.amgx;
    partToKey[PartContainer2.ccez] = BorderKeys.amgy;
    // Written in the same order as the forward table; for example keyToPart[amgq] gives back cceu,
    // matching partToKey[cceu] = amgq.
    keyToPart[BorderKeys.amgh] = PartContainer2.ccei;
    keyToPart[BorderKeys.amgi] = PartContainer2.ccej;
    keyToPart[BorderKeys.amgj] = PartContainer2.ccek;
    keyToPart[BorderKeys.amgk] = PartContainer2.ccel;
    keyToPart[BorderKeys.amgl] = PartContainer2.ccem;
    keyToPart[BorderKeys.amgm] = PartContainer2.ccen;
    keyToPart[BorderKeys.amgn] = PartContainer2.cceo;
    keyToPart[BorderKeys.amgo] = PartContainer2.ccep;
    keyToPart[BorderKeys.amgp] = PartContainer2.cceq;
    keyToPart[BorderKeys.amgq] = PartContainer2.cceu;
    keyToPart[BorderKeys.amgr] = PartContainer2.ccev;
    keyToPart[BorderKeys.amgs] = PartContainer2.ccew;
    keyToPart[BorderKeys.amgt] = PartContainer2.ccer;
    keyToPart[BorderKeys.amgu] = PartContainer2.cces;
    keyToPart[BorderKeys.amgv] = PartContainer2.ccet;
    keyToPart[BorderKeys.amgw] = PartContainer2.ccex;
    keyToPart[BorderKeys.amgx] = PartContainer2.ccey;
    keyToPart[BorderKeys.amgy] = PartContainer2.ccez;
    // Twelve NumberSystemKind entries onto ameb through amem; Variant04 and Variant11 sit at
    // positions four and eleven of the run.
    numberSystemToKey[NumberSystemKind.escg] = BorderKeys.ameb;
    numberSystemToKey[NumberSystemKind.esch] = BorderKeys.amec;
    numberSystemToKey[NumberSystemKind.esci] = BorderKeys.amed;
    numberSystemToKey[NumberSystemKind.Variant04] = BorderKeys.amee;
    numberSystemToKey[NumberSystemKind.esck] = BorderKeys.amef;
    numberSystemToKey[NumberSystemKind.escl] = BorderKeys.ameg;
    numberSystemToKey[NumberSystemKind.escm] = BorderKeys.ameh;
    numberSystemToKey[NumberSystemKind.escn] = BorderKeys.amei;
    numberSystemToKey[NumberSystemKind.esco] = BorderKeys.amej;
    numberSystemToKey[NumberSystemKind.escp] = BorderKeys.amek;
    numberSystemToKey[NumberSystemKind.Variant11] = BorderKeys.amel;
    numberSystemToKey[NumberSystemKind.escr] = BorderKeys.amem;
    // Mirror of the twelve number system pairs.
    keyToNumberSystem[BorderKeys.ameb] = NumberSystemKind.escg;
    keyToNumberSystem[BorderKeys.amec] = NumberSystemKind.esch;
    keyToNumberSystem[BorderKeys.amed] = NumberSystemKind.esci;
    keyToNumberSystem[BorderKeys.amee] = NumberSystemKind.Variant04;
    keyToNumberSystem[BorderKeys.amef] = NumberSystemKind.esck;
    keyToNumberSystem[BorderKeys.ameg] = NumberSystemKind.escl;
    keyToNumberSystem[BorderKeys.ameh] = NumberSystemKind.escm;
    keyToNumberSystem[BorderKeys.amei] = NumberSystemKind.escn;
    keyToNumberSystem[BorderKeys.amej] = NumberSystemKind.esco;
    keyToNumberSystem[BorderKeys.amek] = NumberSystemKind.escp;
    keyToNumberSystem[BorderKeys.amel] = NumberSystemKind.Variant11;
    keyToNumberSystem[BorderKeys.amem] = NumberSystemKind.escr;
    // Six CipherSuite2 entries; Fast takes amhe and Secure takes amhd, so these two keys are
    // crossed relative to line order.
    cipherSuiteToKey[CipherSuite2.dwew] = BorderKeys.amha;
    cipherSuiteToKey[CipherSuite2.dwex] = BorderKeys.amhb;
    cipherSuiteToKey[CipherSuite2.dwey] = BorderKeys.amhc;
    cipherSuiteToKey[CipherSuite2.Fast] = BorderKeys.amhe;
    cipherSuiteToKey[CipherSuite2.Secure] = BorderKeys.amhd;
    cipherSuiteToKey[CipherSuite2.Legacy] = BorderKeys.amhf;
    // Filled with Add rather than the indexer, so a repeated key throws ArgumentException here and
    // fails the whole static constructor, where the other tables would silently overwrite.
    keyToCipherSuite.Add(BorderKeys.amha, CipherSuite2.dwew);
    keyToCipherSuite.Add(BorderKeys.amhb, CipherSuite2.dwex);
    keyToCipherSuite.Add(BorderKeys.amhc, CipherSuite2.dwey);
    keyToCipherSuite.Add(BorderKeys.amhe, CipherSuite2.Fast);
    keyToCipherSuite.Add(BorderKeys.amhd, CipherSuite2.Secure);
    keyToCipherSuite.Add(BorderKeys.amhf, CipherSuite2.Legacy);
    // Two xde values, eyos and eyot, onto ames and amet.
    flagToKey[xde.eyos] = BorderKeys.ames;
    flagToKey[xde.eyot] = BorderKeys.amet;
    keyToFlag[BorderKeys.ames] = xde.eyos;
    keyToFlag[BorderKeys.amet] = xde.eyot;
    // Only binj, binl and binn get keys, amev to amex in order.
    contextOptionToKey[ContextOptions.binj] = BorderKeys.amev;
    contextOptionToKey[ContextOptions.binl] = BorderKeys.amew;
    contextOptionToKey[ContextOptions.binn] = BorderKeys.amex;
    keyToContextOption[BorderKeys.amev] = ContextOptions.binj;
    keyToContextOption[BorderKeys.amew] = ContextOptions.binl;
    keyToContextOption[BorderKeys.amex] = ContextOptions.binn;
    // For BlockInfo2 the reverse table is filled first; order makes no difference to a dictionary.
    keyToBlockInfo[BorderKeys.amhw] = BlockInfo2.fbyf;
    keyToBlockInfo[BorderKeys.amhx] = BlockInfo2.fbyg;
    keyToBlockInfo[BorderKeys.amhy] = BlockInfo2.fbyh;
    blockInfoToKey[BlockInfo2.fbyf] = BorderKeys.amhw;
    blockInfoToKey[BlockInfo2.fbyg] = BorderKeys.amhx;
    blockInfoToKey[BlockInfo2.fbyh] = BorderKeys.amhy;
    // PayloadTarget also goes reverse-first, three pairs on amia to amic.
    keyToPayloadTarget[BorderKeys.amia] = PayloadTarget.cwzt;
    keyToPayloadTarget[BorderKeys.amib] = PayloadTarget.cwzu;
    keyToPayloadTarget[BorderKeys.amic] = PayloadTarget.cwzv;
    payloadTargetToKey[PayloadTarget.cwzt] = BorderKeys.amia;
    payloadTargetToKey[PayloadTarget.cwzu] = BorderKeys.amib;
    payloadTargetToKey[PayloadTarget.cwzv] = BorderKeys.amic;
    // Names come in neighbour pairs with the later one first, and the earlier name gets the later
    // key: dgrb takes amcb while dgrc takes amca. This holds for the eighteen keys amca to amcr.
    cryptoContextToKey[CryptoContext2.dgrc] = BorderKeys.amca;
    cryptoContextToKey[CryptoContext2.dgrb] = BorderKeys.amcb;
    cryptoContextToKey[CryptoContext2.dgro] = BorderKeys.amcc;
    cryptoContextToKey[CryptoContext2.dgrn] = BorderKeys.amcd;
    cryptoContextToKey[CryptoContext2.dgsa] = BorderKeys.amce;
    cryptoContextToKey[CryptoContext2.dgrz] = BorderKeys.amcf;
    cryptoContextToKey[CryptoContext2.dgre] = BorderKeys.amcg;
    cryptoContextToKey[CryptoContext2.dgrd] = BorderKeys.amch;
    cryptoContextToKey[CryptoContext2.dgrq] = BorderKeys.amci;
    cryptoContextToKey[CryptoContext2.dgrp] = BorderKeys.amcj;
    cryptoContextToKey[CryptoContext2.dgsc] = BorderKeys.amck;
    cryptoContextToKey[CryptoContext2.dgsb] = BorderKeys.amcl;
    cryptoContextToKey[CryptoContext2.dgrg] = BorderKeys.amcm;
    cryptoContextToKey[CryptoContext2.dgrf] = BorderKeys.amcn;
    cryptoContextToKey[CryptoContext2.dgrs] = BorderKeys.amco;
    cryptoContextToKey[CryptoContext2.dgrr] = BorderKeys.amcp;
    cryptoContextToKey[CryptoContext2.dgse] = BorderKeys.amcq;
    cryptoContextToKey[CryptoContext2.dgsd] = BorderKeys.amcr;
    // From here the earlier name gets the earlier key instead: dgrh takes amdl and dgri takes
    // amdm.
    cryptoContextToKey[CryptoContext2.dgri] = BorderKeys.amdm;
    cryptoContextToKey[CryptoContext2.dgrh] = BorderKeys.amdl;
    cryptoContextToKey[CryptoContext2.dgru] = BorderKeys.amds;
    cryptoContextToKey[CryptoContext2.dgrt] = BorderKeys.amdr;
    cryptoContextToKey[CryptoContext2.dgrk] = BorderKeys.amdo;
    cryptoContextToKey[CryptoContext2.dgrj] = BorderKeys.amdn;
    cryptoContextToKey[CryptoContext2.dgrw] = BorderKeys.amdu;
    cryptoContextToKey[CryptoContext2.dgrv] = BorderKeys.amdt;
    cryptoContextToKey[CryptoContext2.dgrm] = BorderKeys.amdq;
    cryptoContextToKey[CryptoContext2.dgrl] = BorderKeys.amdp;
    cryptoContextToKey[CryptoContext2.dgry] = BorderKeys.amdw;
    cryptoContextToKey[CryptoContext2.dgrx] = BorderKeys.amdv;
    // The last six return to the first pattern: dgsf takes amcx and dgsg takes amcw, likewise
    // dgsh/dgsi on amdd/amdc and dgsj/dgsk on amdj/amdi.
    cryptoContextToKey[CryptoContext2.dgsf] = BorderKeys.amcx;
    cryptoContextToKey[CryptoContext2.dgsg] = BorderKeys.amcw;
    cryptoContextToKey[CryptoContext2.dgsh] = BorderKeys.amdd;
    cryptoContextToKey[CryptoContext2.dgsi] = BorderKeys.amdc;
    cryptoContextToKey[CryptoContext2.dgsj] = BorderKeys.amdj;
    cryptoContextToKey[CryptoContext2.dgsk] = BorderKeys.amdi;
    // Lists those last six pairs first; each of the 36 forward entries has exactly one mirror in
    // this block.
    keyToCryptoContext[BorderKeys.amcx] = CryptoContext2.dgsf;
    keyToCryptoContext[BorderKeys.amcw] = CryptoContext2.dgsg;
    keyToCryptoContext[BorderKeys.amdd] = CryptoContext2.dgsh;
    keyToCryptoContext[BorderKeys.amdc] = CryptoContext2.dgsi;
    keyToCryptoContext[BorderKeys.amdj] = CryptoContext2.dgsj;
    keyToCryptoContext[BorderKeys.amdi] = CryptoContext2.dgsk;
    // Remaining mirrors follow the forward order from amca onward.
    keyToCryptoContext[BorderKeys.amca] = CryptoContext2.dgrc;
    keyToCryptoContext[BorderKeys.amcb] = CryptoContext2.dgrb;
    keyToCryptoContext[BorderKeys.amcc] = CryptoContext2.dgro;
    keyToCryptoContext[BorderKeys.amcd] = CryptoContext2.dgrn;
    keyToCryptoContext[BorderKeys.amce] = CryptoContext2.dgsa;
    keyToCryptoContext[BorderKeys.amcf] = CryptoContext2.dgrz;
    keyToCryptoContext[BorderKeys.amcg] = CryptoContext2.dgre;
    keyToCryptoContext[BorderKeys.amch] = CryptoContext2.dgrd;
    keyToCryptoContext[BorderKeys.amci] = CryptoContext2.dgrq;
    keyToCryptoContext[BorderKeys.amcj] = CryptoContext2.dgrp;
    keyToCryptoContext[BorderKeys.amck] = CryptoContext2.dgsc;
    keyToCryptoContext[BorderKeys.amcl] = CryptoContext2.dgsb;
    keyToCryptoContext[BorderKeys.amcm] = CryptoContext2.dgrg;
    keyToCryptoContext[BorderKeys.amcn] = CryptoContext2.dgrf;
    keyToCryptoContext[BorderKeys.amco] = CryptoContext2.dgrs;
    keyToCryptoContext[BorderKeys.amcp] = CryptoContext2.dgrr;
    keyToCryptoContext[BorderKeys.amcq] = CryptoContext2.dgse;
    keyToCryptoContext[BorderKeys.amcr] = CryptoContext2.dgsd;
    keyToCryptoContext[BorderKeys.amdm] = CryptoContext2.dgri;
    keyToCryptoContext[BorderKeys.amdl] = CryptoContext2.dgrh;
    keyToCryptoContext[BorderKeys.amds] = CryptoContext2.dgru;
    keyToCryptoContext[BorderKeys.amdr] = CryptoContext2.dgrt;
    keyToCryptoContext[BorderKeys.amdo] = CryptoContext2.dgrk;
    keyToCryptoContext[BorderKeys.amdn] = CryptoContext2.dgrj;
    keyToCryptoContext[BorderKeys.amdu] = CryptoContext2.dgrw;
    keyToCryptoContext[BorderKeys.amdt] = CryptoContext2.dgrv;
    keyToCryptoContext[BorderKeys.amdq] = CryptoContext2.dgrm;
    keyToCryptoContext[BorderKeys.amdp] = CryptoContext2.dgrl;
    // Last mirror entry; a new CryptoContext2 pair needs a line in both blocks to keep the round
    // trip intact.
    keyToCryptoContext[BorderKeys.amdw] = CryptoContext2.dgry;
    keyToCryptoContext[BorderKeys.amdv] = CryptoContext2.dgrx;
  }
}
