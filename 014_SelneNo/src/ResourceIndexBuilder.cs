/*
 * Builds a lookup table that maps an integer code to a resource entry, for one ResourceBundle at a
 * time. The single static method reads many ResourceKey fields from the bundle in a fixed
 * sequence. For each field it takes the int that mwu() returns as the dictionary key. It stores a
 * ResourceEntry that pairs that same field value with a ResourceLoader built from one of this
 * class's cw-prefixed methods. The whole map is built in one pass with no shared state, and a
 * fresh instance is returned to the caller. Whoever holds that dictionary can go from an int code
 * straight to the field it came from and the loader that belongs with it.
 */
using System.Collections.Generic;

internal sealed partial class ResourceIndexBuilder {
    /// <summary>
    /// Runs 205 identical three-line steps and then returns the map. Each step assigns a bundle
    /// field to the scratch local, computes its int with mwu(), and adds an entry holding that
    /// field together with its loader. Nothing is cached between calls, so every call rereads the
    /// bundle and allocates a new dictionary. There are two ways the call can fail without
    /// returning anything: a null bundle, or two fields whose mwu() values collide. Either way the
    /// caller receives an exception instead of a partial map.
    /// </summary>
    private static Dictionary<int, ResourceEntry> cwbk(ResourceBundle bundle)
    {
        ResourceKey key = default(ResourceKey);
        // The requested capacity of 256 is larger than the 205 entries added below, so the table
        // never has to grow while being filled. Dictionary may round the capacity up internally,
        // so there are at least 51 spare slots. If more than 51 steps are added later the code
        // still works, only with one internal resize partway through.
        Dictionary<int, ResourceEntry> dictionary = new Dictionary<int, ResourceEntry>(256);
        // This is the first dereference of bundle. If bundle is null, a NullReferenceException is
        // thrown here, before any entry exists, and the caller gets no dictionary at all.
        key = bundle.obm;
        // This shows the pattern every later step repeats. mwu() on the local gives the int under
        // which the entry is filed. The ResourceEntry takes the field read again from bundle
        // rather than the local, so the entry carries the field's own value. cwbk is static, so a
        // method group such as cwdz can only bind here if it names a static method.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obm,
            new ResourceLoader(cwdz)));
        // Reassigning the local before calling mwu() matters. If this assignment were dropped,
        // mwu() would run on the previous field, obm. This entry would then be filed under obm's
        // int, and Add would throw because that int is already present.
        key = bundle.nus;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nus,
            new ResourceLoader(cwld)));
        key = bundle.nws;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nws,
            new ResourceLoader(cwaz)));
        key = bundle.nvt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvt,
            new ResourceLoader(cwba)));
        key = bundle.obk;
        // Add is used instead of the indexer setter on purpose. The indexer would silently replace
        // an earlier entry when two fields give the same int, and one loader would be lost without
        // notice. Add throws ArgumentException on a repeated key, so a collision stops the build
        // at the step where it occurs.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obk,
            new ResourceLoader(cwbm)));
        key = bundle.nug;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nug,
            new ResourceLoader(cwln)));
        key = bundle.obn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obn,
            new ResourceLoader(cwbv)));
        key = bundle.oaa;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaa,
            new ResourceLoader(cwbs)));
        key = bundle.nut;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nut,
            new ResourceLoader(cwem)));
        key = bundle.nux;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nux,
            new ResourceLoader(cwls)));
        key = bundle.nzd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzd,
            new ResourceLoader(cwfd)));
        key = bundle.nwe;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwe,
            new ResourceLoader(cwbe)));
        key = bundle.nyh;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyh,
            new ResourceLoader(cwjo)));
        key = bundle.nyw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyw,
            new ResourceLoader(cwis)));
        key = bundle.nyt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyt,
            new ResourceLoader(cwnl)));
        key = bundle.nyj;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyj,
            new ResourceLoader(cwit)));
        key = bundle.oaf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaf,
            new ResourceLoader(cwok)));
        key = bundle.nxo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxo,
            new ResourceLoader(cwfv)));
        key = bundle.oax;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oax,
            new ResourceLoader(cwcj)));
        key = bundle.nvk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvk,
            new ResourceLoader(cwhz)));
        key = bundle.nvp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvp,
            new ResourceLoader(cwol)));
        key = bundle.oac;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oac,
            new ResourceLoader(cwik)));
        key = bundle.oaq;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaq,
            new ResourceLoader(cwgy)));
        key = bundle.nyk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyk,
            new ResourceLoader(cweg)));
        key = bundle.nza;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nza,
            new ResourceLoader(cwjq)));
        key = bundle.nvj;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvj,
            new ResourceLoader(cwkv)));
        key = bundle.nxu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxu,
            new ResourceLoader(cwid)));
        key = bundle.nzv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzv,
            new ResourceLoader(cwnm)));
        key = bundle.nwm;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwm,
            new ResourceLoader(cwkt)));
        key = bundle.nuh;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuh,
            new ResourceLoader(cwmi)));
        key = bundle.nxc;
        // Dictionary gives no guarantee about enumeration order, so the order of these steps does
        // not affect how lookups behave. The order only decides which step of a colliding pair is
        // the one that throws. Steps can be reordered or regrouped freely as long as each field
        // stays with its own loader.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxc,
            new ResourceLoader(cwhu)));
        key = bundle.nzs;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzs,
            new ResourceLoader(cwns)));
        key = bundle.nxz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxz,
            new ResourceLoader(cwin)));
        key = bundle.nyq;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyq,
            new ResourceLoader(cwiv)));
        key = bundle.nzb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzb,
            new ResourceLoader(cwmy)));
        key = bundle.nyp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyp,
            new ResourceLoader(cwdr)));
        key = bundle.ntz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntz,
            new ResourceLoader(cwkl)));
        key = bundle.nzh;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzh,
            new ResourceLoader(cwkg)));
        key = bundle.nud;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nud,
            new ResourceLoader(cwgg)));
        key = bundle.nyf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyf,
            new ResourceLoader(cwck)));
        key = bundle.oav;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oav,
            new ResourceLoader(cwmc)));
        key = bundle.nyc;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyc,
            new ResourceLoader(cwkd)));
        key = bundle.nvs;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvs,
            new ResourceLoader(cwfy)));
        key = bundle.nxe;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxe,
            new ResourceLoader(cwfx)));
        key = bundle.obp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obp,
            new ResourceLoader(cwne)));
        key = bundle.oar;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oar,
            new ResourceLoader(cwdj)));
        key = bundle.nxf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxf,
            new ResourceLoader(cwmb)));
        key = bundle.ntp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntp,
            new ResourceLoader(cwce)));
        key = bundle.nwo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwo,
            new ResourceLoader(cwch)));
        key = bundle.nuv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuv,
            new ResourceLoader(cwdl)));
        key = bundle.nuj;
        // This is step 51, so 51 entries exist after it. The count is worth keeping in mind when
        // adding steps. Each new field needs its own step and its own mwu() value that no other
        // field produces, or the build throws at whichever of the two steps comes second.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuj,
            new ResourceLoader(cwbd)));
        key = bundle.nwf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwf,
            new ResourceLoader(cwbi)));
        key = bundle.nvl;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvl,
            new ResourceLoader(cwhj)));
        key = bundle.nzg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzg,
            new ResourceLoader(cwep)));
        key = bundle.obd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obd,
            new ResourceLoader(cwgx)));
        key = bundle.oaz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaz,
            new ResourceLoader(cwlp)));
        key = bundle.nty;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nty,
            new ResourceLoader(cwdc)));
        key = bundle.nvg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvg,
            new ResourceLoader(cwho)));
        key = bundle.nwt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwt,
            new ResourceLoader(cwfp)));
        key = bundle.obs;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obs,
            new ResourceLoader(cwfc)));
        key = bundle.obi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obi,
            new ResourceLoader(cwhi)));
        key = bundle.oao;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oao,
            new ResourceLoader(cwjp)));
        key = bundle.nxp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxp,
            new ResourceLoader(cwht)));
        key = bundle.obg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obg,
            new ResourceLoader(cwft)));
        key = bundle.nuc;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuc,
            new ResourceLoader(cwhx)));
        key = bundle.nye;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nye,
            new ResourceLoader(cwfq)));
        key = bundle.nwg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwg,
            new ResourceLoader(cwog)));
        key = bundle.nto;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nto,
            new ResourceLoader(cwmr)));
        key = bundle.nzm;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzm,
            new ResourceLoader(cwie)));
        key = bundle.oay;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oay,
            new ResourceLoader(cwnb)));
        key = bundle.oai;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oai,
            new ResourceLoader(cwdn)));
        key = bundle.nwr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwr,
            new ResourceLoader(cwly)));
        key = bundle.nxw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxw,
            new ResourceLoader(cwjh)));
        key = bundle.nya;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nya,
            new ResourceLoader(cwbu)));
        key = bundle.nwd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwd,
            new ResourceLoader(cwjd)));
        key = bundle.nxm;
        // None of the cw methods run inside cwbk. Here the method group cwnh is only passed to the
        // ResourceLoader constructor and stored in the entry. The loader methods' own work and any
        // failures they raise therefore show up wherever the stored loader is used, not while the
        // index is being built.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxm,
            new ResourceLoader(cwnh)));
        key = bundle.nxs;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxs,
            new ResourceLoader(cwks)));
        key = bundle.oat;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oat,
            new ResourceLoader(cwhw)));
        key = bundle.nzw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzw,
            new ResourceLoader(cwcx)));
        key = bundle.nwb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwb,
            new ResourceLoader(cwkp)));
        key = bundle.nuw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuw,
            new ResourceLoader(cwbx)));
        key = bundle.nvm;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvm,
            new ResourceLoader(cwds)));
        key = bundle.nuo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuo,
            new ResourceLoader(cwlf)));
        key = bundle.nwc;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwc,
            new ResourceLoader(cwmg)));
        key = bundle.nyi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyi,
            new ResourceLoader(cwed)));
        key = bundle.oad;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oad,
            new ResourceLoader(cwkf)));
        key = bundle.nvo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvo,
            new ResourceLoader(cwic)));
        key = bundle.nxg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxg,
            new ResourceLoader(cwiz)));
        key = bundle.nvc;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvc,
            new ResourceLoader(cwfk)));
        key = bundle.nvw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvw,
            new ResourceLoader(cwgr)));
        key = bundle.oba;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oba,
            new ResourceLoader(cwia)));
        key = bundle.nub;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nub,
            new ResourceLoader(cwhv)));
        key = bundle.oam;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oam,
            new ResourceLoader(cwnn)));
        key = bundle.nwa;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwa,
            new ResourceLoader(cwoo)));
        key = bundle.nve;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nve,
            new ResourceLoader(cwih)));
        key = bundle.ntt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntt,
            new ResourceLoader(cwda)));
        key = bundle.nul;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nul,
            new ResourceLoader(cwnk)));
        key = bundle.nuk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuk,
            new ResourceLoader(cwjf)));
        key = bundle.nvh;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvh,
            new ResourceLoader(cwef)));
        key = bundle.nzf;
        // This is step 100. Only the int from mwu() takes part in key comparison. ResourceKey's
        // own equality is never consulted. Two different fields that happen to give the same int
        // are therefore treated as duplicates by Add, and two fields that compare equal but give
        // different ints get separate entries.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzf,
            new ResourceLoader(cwmw)));
        key = bundle.nxl;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxl,
            new ResourceLoader(cwlz)));
        key = bundle.nzl;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzl,
            new ResourceLoader(cweb)));
        key = bundle.nvx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvx,
            new ResourceLoader(cwlm)));
        key = bundle.nyv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyv,
            new ResourceLoader(cwbc)));
        key = bundle.nxd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxd,
            new ResourceLoader(cwcr)));
        key = bundle.nxt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxt,
            new ResourceLoader(cwee)));
        key = bundle.oaj;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaj,
            new ResourceLoader(cwlc)));
        key = bundle.nyg;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyg,
            new ResourceLoader(cwgn)));
        key = bundle.obo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obo,
            new ResourceLoader(cwkk)));
        key = bundle.obr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obr,
            new ResourceLoader(cwcy)));
        key = bundle.obe;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obe,
            new ResourceLoader(cwmx)));
        key = bundle.nyd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyd,
            new ResourceLoader(cwcn)));
        key = bundle.nyn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyn,
            new ResourceLoader(cwfw)));
        key = bundle.obl;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obl,
            new ResourceLoader(cwjk)));
        key = bundle.ntv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntv,
            new ResourceLoader(cwde)));
        key = bundle.nuz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuz,
            new ResourceLoader(cwme)));
        key = bundle.obc;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obc,
            new ResourceLoader(cwff)));
        key = bundle.obt;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obt,
            new ResourceLoader(cwlk)));
        key = bundle.nuf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuf,
            new ResourceLoader(cwkr)));
        key = bundle.nyu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyu,
            new ResourceLoader(cwji)));
        key = bundle.nzz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzz,
            new ResourceLoader(cwgc)));
        key = bundle.nzu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzu,
            new ResourceLoader(cwjt)));
        key = bundle.nxb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxb,
            new ResourceLoader(cwos)));
        key = bundle.nyo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyo,
            new ResourceLoader(cwnv)));
        key = bundle.nys;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nys,
            new ResourceLoader(cwlj)));
        key = bundle.ntq;
        // This is step 126. Within a step, the field and the loader must be edited together. The
        // field's mwu() value decides the slot, and the loader is what that slot hands back.
        // Nothing in the code checks that the two belong together, so putting one step's field
        // with another step's loader builds without error and yields the wrong loader on lookup.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntq,
            new ResourceLoader(cwbw)));
        key = bundle.oag;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oag,
            new ResourceLoader(cwjy)));
        key = bundle.nyb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyb,
            new ResourceLoader(cwnq)));
        key = bundle.nva;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nva,
            new ResourceLoader(cwiw)));
        key = bundle.nvu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvu,
            new ResourceLoader(cwnf)));
        key = bundle.nup;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nup,
            new ResourceLoader(cwel)));
        key = bundle.oak;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oak,
            new ResourceLoader(cwfm)));
        key = bundle.nzx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzx,
            new ResourceLoader(cwcz)));
        key = bundle.nxy;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxy,
            new ResourceLoader(cwcl)));
        key = bundle.nyy;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyy,
            new ResourceLoader(cwfe)));
        key = bundle.nwl;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwl,
            new ResourceLoader(cwbl)));
        key = bundle.obu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obu,
            new ResourceLoader(cwdv)));
        key = bundle.nur;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nur,
            new ResourceLoader(cwjm)));
        key = bundle.nvf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvf,
            new ResourceLoader(cwjg)));
        key = bundle.nxv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxv,
            new ResourceLoader(cwbn)));
        key = bundle.obf;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obf,
            new ResourceLoader(cwcv)));
        key = bundle.nun;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nun,
            new ResourceLoader(cwgw)));
        key = bundle.oaw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oaw,
            new ResourceLoader(cwhp)));
        key = bundle.nxn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxn,
            new ResourceLoader(cwei)));
        key = bundle.nwn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwn,
            new ResourceLoader(cwml)));
        key = bundle.nwp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwp,
            new ResourceLoader(cwes)));
        key = bundle.nze;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nze,
            new ResourceLoader(cwer)));
        key = bundle.nuq;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuq,
            new ResourceLoader(cwgu)));
        key = bundle.nue;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nue,
            new ResourceLoader(cwkh)));
        key = bundle.oan;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oan,
            new ResourceLoader(cwgo)));
        key = bundle.nwu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwu,
            new ResourceLoader(cwmh)));
        key = bundle.nyl;
        // This is step 152. Removing a step leaves no entry for that field's int. A lookup with
        // that int then finds nothing, and removing a step does not shift the keys of the other
        // steps. Each key comes from its own field's mwu(), not from the step's position in this
        // sequence.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyl,
            new ResourceLoader(cwdi)));
        key = bundle.nyx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyx,
            new ResourceLoader(cwdu)));
        key = bundle.nwj;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwj,
            new ResourceLoader(cwko)));
        key = bundle.nyz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nyz,
            new ResourceLoader(cwey)));
        key = bundle.nwi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwi,
            new ResourceLoader(cwku)));
        key = bundle.nxx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxx,
            new ResourceLoader(cwoi)));
        key = bundle.nxa;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxa,
            new ResourceLoader(cwby)));
        key = bundle.ntu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntu,
            new ResourceLoader(cwij)));
        key = bundle.obb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obb,
            new ResourceLoader(cwlw)));
        key = bundle.nvz;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvz,
            new ResourceLoader(cwnr)));
        key = bundle.nzy;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzy,
            new ResourceLoader(cwor)));
        key = bundle.nvr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvr,
            new ResourceLoader(cwdp)));
        key = bundle.nww;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nww,
            new ResourceLoader(cwci)));
        key = bundle.obv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obv,
            new ResourceLoader(cwnj)));
        key = bundle.oal;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oal,
            new ResourceLoader(cwkz)));
        key = bundle.nzr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzr,
            new ResourceLoader(cwhe)));
        key = bundle.nxr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxr,
            new ResourceLoader(cwoe)));
        key = bundle.nwx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwx,
            new ResourceLoader(cwgq)));
        key = bundle.nwk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwk,
            new ResourceLoader(cwdb)));
        key = bundle.nui;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nui,
            new ResourceLoader(cwhy)));
        key = bundle.nvv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvv,
            new ResourceLoader(cwgd)));
        key = bundle.nua;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nua,
            new ResourceLoader(cwgv)));
        key = bundle.oap;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oap,
            new ResourceLoader(cwnx)));
        key = bundle.nzn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzn,
            new ResourceLoader(cwbt)));
        key = bundle.nwq;
        // This is step 176, so 30 more steps follow. Each step reads its field from bundle twice,
        // once into the local and once for the entry. For a plain field both reads give the same
        // value, which is why the entry and its key describe the same ResourceKey.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwq,
            new ResourceLoader(cwdw)));
        key = bundle.ntw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntw,
            new ResourceLoader(cwbq)));
        key = bundle.nwv;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwv,
            new ResourceLoader(cwcw)));
        key = bundle.nzk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzk,
            new ResourceLoader(cwka)));
        key = bundle.nvi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvi,
            new ResourceLoader(cwib)));
        key = bundle.nzo;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzo,
            new ResourceLoader(cwlg)));
        key = bundle.nxi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxi,
            new ResourceLoader(cwfl)));
        key = bundle.nzp;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzp,
            new ResourceLoader(cwob)));
        key = bundle.num;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.num,
            new ResourceLoader(cwio)));
        key = bundle.nuy;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuy,
            new ResourceLoader(cwen)));
        key = bundle.nvb;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvb,
            new ResourceLoader(cwbg)));
        key = bundle.nvq;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvq,
            new ResourceLoader(cwgb)));
        key = bundle.nzi;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzi,
            new ResourceLoader(cwbo)));
        key = bundle.oas;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oas,
            new ResourceLoader(cwki)));
        key = bundle.nxh;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxh,
            new ResourceLoader(cwhq)));
        key = bundle.nxk;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nxk,
            new ResourceLoader(cwdd)));
        key = bundle.obq;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obq,
            new ResourceLoader(cwcq)));
        key = bundle.nwy;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwy,
            new ResourceLoader(cwmz)));
        key = bundle.oae;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.oae,
            new ResourceLoader(cwjn)));
        key = bundle.ntr;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntr,
            new ResourceLoader(cwlr)));
        key = bundle.nvn;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvn,
            new ResourceLoader(cwli)));
        key = bundle.nzq;
        // This is step 197. As with every other step, a loader that does not match the
        // ResourceLoader signature fails at compile time, not at run time. Replacing cwgz with a
        // method of a different shape is caught when the project is built.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzq,
            new ResourceLoader(cwgz)));
        key = bundle.nvd;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nvd,
            new ResourceLoader(cwkm)));
        key = bundle.ntx;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.ntx,
            new ResourceLoader(cwir)));
        key = bundle.nzj;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nzj,
            new ResourceLoader(cwii)));
        key = bundle.nym;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nym,
            new ResourceLoader(cwmu)));
        key = bundle.nuu;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nuu,
            new ResourceLoader(cwea)));
        key = bundle.nts;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nts,
            new ResourceLoader(cwmd)));
        key = bundle.obw;
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.obw,
            new ResourceLoader(cwdx)));
        key = bundle.nwh;
        // This is the final step, number 205. After it the dictionary holds exactly 205 entries,
        // assuming no Add threw. That leaves 51 slots below the requested capacity of 256.
        dictionary.Add(key.mwu(), new ResourceEntry(bundle.nwh,
            new ResourceLoader(cwjb)));
        // The only reference to the new dictionary is handed back here, so the caller owns it.
        // Changes the caller makes to it do not affect later calls, because each call builds its
        // own instance from the bundle.
        return dictionary;
    }
}
