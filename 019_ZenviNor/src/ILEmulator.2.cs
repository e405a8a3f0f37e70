/*
 * Builds the dispatch table for ILEmulator, mapping an integer key to a LookupEntry that pairs one
 * record from a RecordSet with the handler method to run for it. Each key comes from calling
 * aebs() on the same record that goes into the entry, so a lookup by that key returns both the
 * record and its handler together. The whole table is produced by one static method from the
 * RecordSet passed in and holds no state of its own. The handlers are referenced by name and live
 * elsewhere in the partial class.
 */
using System.Collections.Generic;

internal sealed partial class ILEmulator
{
	/// <summary>
	/// Returns a new dictionary on every call and calls aebs() on every listed record again each
	/// time, so callers that look up often should build it once and keep it. Every record field
	/// read here must be non-null, or the aebs() call on it throws before any table is returned.
	/// The method does not check the records in any other way.
	/// </summary>
	private static Dictionary<int, LookupEntry> BuildTable(RecordSet records)
	{
		// The capacity of 256 only preallocates buckets, and the dictionary still grows if more
		// entries are added. The collection initializer calls Add once per entry in the order
		// written. If two records yield the same aebs() value, Add throws ArgumentException at the
		// second one, and the caller gets no table. For example, if records.adnw.aebs() returned
		// the same int as records.adnd.aebs(), the second entry would throw. Keys therefore have
		// to be unique across the whole RecordSet, and a new entry must use a record whose key is
		// not already taken.
		return new Dictionary<int, LookupEntry>(256)
		{
			{
				records.adnd.aebs(),
				new LookupEntry(records.adnd, new MethodRef(fwaq))
			},
			{
				records.adnw.aebs(),
				new LookupEntry(records.adnw, new MethodRef(fvtw))
			},
			{
				records.adkr.aebs(),
				new LookupEntry(records.adkr, new MethodRef(fvzu))
			},
			{
				records.adjl.aebs(),
				new LookupEntry(records.adjl, new MethodRef(fvpj))
			},
			{
				records.adne.aebs(),
				new LookupEntry(records.adne, new MethodRef(fwam))
			},
			{
				records.adnu.aebs(),
				new LookupEntry(records.adnu, new MethodRef(fvqp))
			},
			{
				records.adqi.aebs(),
				new LookupEntry(records.adqi, new MethodRef(fvnp))
			},
			{
				records.adml.aebs(),
				new LookupEntry(records.adml, new MethodRef(fvyb))
			},
			{
				records.ados.aebs(),
				new LookupEntry(records.ados, new MethodRef(fvnc))
			},
			{
				records.admv.aebs(),
				new LookupEntry(records.admv, new MethodRef(fvrj))
			},
			{
				records.admk.aebs(),
				new LookupEntry(records.admk, new MethodRef(fvsb))
			},
			{
				records.adje.aebs(),
				new LookupEntry(records.adje, new MethodRef(fvtt))
			},
			{
				records.adjr.aebs(),
				new LookupEntry(records.adjr, new MethodRef(fvpp))
			},
			{
				records.adoe.aebs(),
				new LookupEntry(records.adoe, new MethodRef(fvpx))
			},
			{
				records.adka.aebs(),
				new LookupEntry(records.adka, new MethodRef(fvvq))
			},
			{
				records.adpi.aebs(),
				new LookupEntry(records.adpi, new MethodRef(fvox))
			},
			{
				records.adir.aebs(),
				new LookupEntry(records.adir, new MethodRef(fvwl))
			},
			{
				records.admi.aebs(),
				new LookupEntry(records.admi, new MethodRef(fvtq))
			},
			{
				records.adpz.aebs(),
				new LookupEntry(records.adpz, new MethodRef(fvrz))
			},
			{
				records.adny.aebs(),
				new LookupEntry(records.adny, new MethodRef(fvon))
			},
			{
				records.adlz.aebs(),
				new LookupEntry(records.adlz, new MethodRef(fvwx))
			},
			{
				records.adpf.aebs(),
				new LookupEntry(records.adpf, new MethodRef(fvws))
			},
			{
				records.adoo.aebs(),
				new LookupEntry(records.adoo, new MethodRef(fwap))
			},
			{
				records.adqk.aebs(),
				new LookupEntry(records.adqk, new MethodRef(fvzr))
			},
			{
				records.adjk.aebs(),
				new LookupEntry(records.adjk, new MethodRef(fvpq))
			},
			{
				records.adkm.aebs(),
				new LookupEntry(records.adkm, new MethodRef(fvok))
			},
			{
				records.admc.aebs(),
				new LookupEntry(records.admc, new MethodRef(fvxc))
			},
			{
				records.adom.aebs(),
				new LookupEntry(records.adom, new MethodRef(fvqz))
			},
			{
				records.admn.aebs(),
				new LookupEntry(records.admn, new MethodRef(fvvu))
			},
			{
				records.admm.aebs(),
				new LookupEntry(records.admm, new MethodRef(fvzy))
			},
			{
				records.adlq.aebs(),
				new LookupEntry(records.adlq, new MethodRef(fvst))
			},
			{
				records.adma.aebs(),
				new LookupEntry(records.adma, new MethodRef(fvrk))
			},
			{
				records.adnh.aebs(),
				new LookupEntry(records.adnh, new MethodRef(fvrd))
			},
			{
				records.adnp.aebs(),
				new LookupEntry(records.adnp, new MethodRef(fvrq))
			},
			{
				records.admo.aebs(),
				new LookupEntry(records.admo, new MethodRef(fvzi))
			},
			{
				records.adqb.aebs(),
				new LookupEntry(records.adqb, new MethodRef(fvoy))
			},
			{
				records.adlh.aebs(),
				new LookupEntry(records.adlh, new MethodRef(fvub))
			},
			{
				records.adkc.aebs(),
				new LookupEntry(records.adkc, new MethodRef(fvpi))
			},
			{
				records.adnm.aebs(),
				new LookupEntry(records.adnm, new MethodRef(fvze))
			},
			{
				records.adqq.aebs(),
				new LookupEntry(records.adqq, new MethodRef(fvpc))
			},
			{
				records.adjv.aebs(),
				new LookupEntry(records.adjv, new MethodRef(fvsd))
			},
			{
				records.adqs.aebs(),
				new LookupEntry(records.adqs, new MethodRef(fvxg))
			},
			{
				records.adqm.aebs(),
				new LookupEntry(records.adqm, new MethodRef(fvnt))
			},
			{
				records.adop.aebs(),
				new LookupEntry(records.adop, new MethodRef(fvwi))
			},
			{
				records.adix.aebs(),
				new LookupEntry(records.adix, new MethodRef(fvre))
			},
			{
				records.adno.aebs(),
				new LookupEntry(records.adno, new MethodRef(fvxn))
			},
			{
				records.admw.aebs(),
				new LookupEntry(records.admw, new MethodRef(fvqf))
			},
			{
				records.adip.aebs(),
				new LookupEntry(records.adip, new MethodRef(fvvg))
			},
			{
				records.admx.aebs(),
				new LookupEntry(records.admx, new MethodRef(fvpk))
			},
			{
				records.adnv.aebs(),
				new LookupEntry(records.adnv, new MethodRef(fvuk))
			},
			{
				records.adon.aebs(),
				new LookupEntry(records.adon, new MethodRef(fvwn))
			},
			{
				records.adov.aebs(),
				new LookupEntry(records.adov, new MethodRef(fvyy))
			},
			{
				records.adlo.aebs(),
				new LookupEntry(records.adlo, new MethodRef(fvqb))
			},
			{
				records.adkd.aebs(),
				new LookupEntry(records.adkd, new MethodRef(fvrb))
			},
			{
				records.adjm.aebs(),
				new LookupEntry(records.adjm, new MethodRef(fvrp))
			},
			{
				records.adlx.aebs(),
				new LookupEntry(records.adlx, new MethodRef(fvwv))
			},
			{
				records.adjy.aebs(),
				new LookupEntry(records.adjy, new MethodRef(fvnd))
			},
			{
				records.adkj.aebs(),
				new LookupEntry(records.adkj, new MethodRef(fwaj))
			},
			{
				records.adow.aebs(),
				new LookupEntry(records.adow, new MethodRef(fvoj))
			},
			{
				records.adiz.aebs(),
				new LookupEntry(records.adiz, new MethodRef(fvqr))
			},
			{
				records.adlm.aebs(),
				new LookupEntry(records.adlm, new MethodRef(fvyx))
			},
			{
				records.adoa.aebs(),
				new LookupEntry(records.adoa, new MethodRef(fvqw))
			},
			{
				records.adoi.aebs(),
				new LookupEntry(records.adoi, new MethodRef(fvsv))
			},
			{
				records.adla.aebs(),
				new LookupEntry(records.adla, new MethodRef(fvqu))
			},
			{
				records.adiw.aebs(),
				new LookupEntry(records.adiw, new MethodRef(fvyr))
			},
			{
				records.admp.aebs(),
				new LookupEntry(records.admp, new MethodRef(fvuz))
			},
			{
				records.adnz.aebs(),
				new LookupEntry(records.adnz, new MethodRef(fvxo))
			},
			{
				records.adjt.aebs(),
				new LookupEntry(records.adjt, new MethodRef(fwan))
			},
			{
				records.adpu.aebs(),
				new LookupEntry(records.adpu, new MethodRef(fvpa))
			},
			{
				records.adpl.aebs(),
				new LookupEntry(records.adpl, new MethodRef(fvzd))
			},
			{
				records.adiq.aebs(),
				new LookupEntry(records.adiq, new MethodRef(fvzm))
			},
			{
				records.adlt.aebs(),
				new LookupEntry(records.adlt, new MethodRef(fvqo))
			},
			{
				records.adoc.aebs(),
				new LookupEntry(records.adoc, new MethodRef(fvsw))
			},
			{
				records.admz.aebs(),
				new LookupEntry(records.admz, new MethodRef(fvvt))
			},
			{
				records.adju.aebs(),
				new LookupEntry(records.adju, new MethodRef(fvrm))
			},
			{
				records.adli.aebs(),
				new LookupEntry(records.adli, new MethodRef(fvyk))
			},
			{
				records.adkq.aebs(),
				new LookupEntry(records.adkq, new MethodRef(fvud))
			},
			{
				records.adoq.aebs(),
				new LookupEntry(records.adoq, new MethodRef(fvtf))
			},
			{
				records.adkg.aebs(),
				new LookupEntry(records.adkg, new MethodRef(fvnv))
			},
			{
				records.adlr.aebs(),
				new LookupEntry(records.adlr, new MethodRef(fvpy))
			},
			{
				records.adpc.aebs(),
				new LookupEntry(records.adpc, new MethodRef(fvtg))
			},
			{
				records.adqj.aebs(),
				new LookupEntry(records.adqj, new MethodRef(fvwt))
			},
			{
				records.adpj.aebs(),
				new LookupEntry(records.adpj, new MethodRef(fvnl))
			},
			{
				records.admd.aebs(),
				new LookupEntry(records.admd, new MethodRef(fvnu))
			},
			{
				records.adqh.aebs(),
				new LookupEntry(records.adqh, new MethodRef(fvph))
			},
			{
				records.admg.aebs(),
				new LookupEntry(records.admg, new MethodRef(fvug))
			},
			{
				records.adnk.aebs(),
				new LookupEntry(records.adnk, new MethodRef(fvul))
			},
			{
				records.adph.aebs(),
				new LookupEntry(records.adph, new MethodRef(fwag))
			},
			{
				records.adkw.aebs(),
				new LookupEntry(records.adkw, new MethodRef(fvrl))
			},
			{
				records.adoy.aebs(),
				new LookupEntry(records.adoy, new MethodRef(fvxm))
			},
			{
				records.adok.aebs(),
				new LookupEntry(records.adok, new MethodRef(fvqj))
			},
			{
				records.adnt.aebs(),
				new LookupEntry(records.adnt, new MethodRef(fvxd))
			},
			{
				records.adiv.aebs(),
				new LookupEntry(records.adiv, new MethodRef(fvwg))
			},
			{
				records.admj.aebs(),
				new LookupEntry(records.admj, new MethodRef(fvpe))
			},
			{
				records.adjq.aebs(),
				new LookupEntry(records.adjq, new MethodRef(fvyd))
			},
			{
				records.adpw.aebs(),
				new LookupEntry(records.adpw, new MethodRef(fvtz))
			},
			{
				records.adkp.aebs(),
				new LookupEntry(records.adkp, new MethodRef(fvsc))
			},
			{
				records.adol.aebs(),
				new LookupEntry(records.adol, new MethodRef(fvoi))
			},
			{
				records.adji.aebs(),
				new LookupEntry(records.adji, new MethodRef(fvnz))
			},
			{
				records.adod.aebs(),
				new LookupEntry(records.adod, new MethodRef(fvwu))
			},
			{
				records.admt.aebs(),
				new LookupEntry(records.admt, new MethodRef(fvod))
			},
			{
				records.adme.aebs(),
				new LookupEntry(records.adme, new MethodRef(fvvz))
			},
			{
				records.adlw.aebs(),
				new LookupEntry(records.adlw, new MethodRef(fvum))
			},
			{
				records.adim.aebs(),
				new LookupEntry(records.adim, new MethodRef(fvrr))
			},
			{
				records.adjs.aebs(),
				new LookupEntry(records.adjs, new MethodRef(fvto))
			},
			{
				records.adpk.aebs(),
				new LookupEntry(records.adpk, new MethodRef(fvzc))
			},
			{
				records.adpe.aebs(),
				new LookupEntry(records.adpe, new MethodRef(fwah))
			},
			{
				records.adqd.aebs(),
				new LookupEntry(records.adqd, new MethodRef(fvsf))
			},
			{
				records.adlp.aebs(),
				new LookupEntry(records.adlp, new MethodRef(fvne))
			},
			{
				records.adja.aebs(),
				new LookupEntry(records.adja, new MethodRef(fvnx))
			},
			{
				records.adin.aebs(),
				new LookupEntry(records.adin, new MethodRef(fvte))
			},
			{
				records.adqc.aebs(),
				new LookupEntry(records.adqc, new MethodRef(fvut))
			},
			{
				records.adqt.aebs(),
				new LookupEntry(records.adqt, new MethodRef(fwat))
			},
			{
				records.adly.aebs(),
				new LookupEntry(records.adly, new MethodRef(fvyj))
			},
			{
				records.adnf.aebs(),
				new LookupEntry(records.adnf, new MethodRef(fvog))
			},
			{
				records.adms.aebs(),
				new LookupEntry(records.adms, new MethodRef(fvrx))
			},
			{
				records.adox.aebs(),
				new LookupEntry(records.adox, new MethodRef(fvwh))
			},
			{
				records.adpa.aebs(),
				new LookupEntry(records.adpa, new MethodRef(fvxr))
			},
			{
				records.adpt.aebs(),
				new LookupEntry(records.adpt, new MethodRef(fvyv))
			},
			{
				records.adpo.aebs(),
				new LookupEntry(records.adpo, new MethodRef(fvnk))
			},
			{
				records.adqf.aebs(),
				new LookupEntry(records.adqf, new MethodRef(fvnb))
			},
			{
				records.adoh.aebs(),
				new LookupEntry(records.adoh, new MethodRef(fvtv))
			},
			{
				records.adlv.aebs(),
				new LookupEntry(records.adlv, new MethodRef(fvol))
			},
			{
				records.adio.aebs(),
				new LookupEntry(records.adio, new MethodRef(fvxz))
			},
			{
				records.adpg.aebs(),
				new LookupEntry(records.adpg, new MethodRef(fvyq))
			},
			{
				records.adog.aebs(),
				new LookupEntry(records.adog, new MethodRef(fvwq))
			},
			{
				records.adpn.aebs(),
				new LookupEntry(records.adpn, new MethodRef(fvse))
			},
			{
				records.adjd.aebs(),
				new LookupEntry(records.adjd, new MethodRef(fvsx))
			},
			{
				records.adjf.aebs(),
				new LookupEntry(records.adjf, new MethodRef(fvvr))
			},
			{
				records.adps.aebs(),
				new LookupEntry(records.adps, new MethodRef(fvzh))
			},
			{
				records.adiu.aebs(),
				new LookupEntry(records.adiu, new MethodRef(fvvs))
			},
			{
				records.adke.aebs(),
				new LookupEntry(records.adke, new MethodRef(fvqx))
			},
			{
				records.adoz.aebs(),
				new LookupEntry(records.adoz, new MethodRef(fvye))
			},
			{
				records.adkk.aebs(),
				new LookupEntry(records.adkk, new MethodRef(fvsm))
			},
			{
				records.adkz.aebs(),
				new LookupEntry(records.adkz, new MethodRef(fvtu))
			},
			{
				records.adpv.aebs(),
				new LookupEntry(records.adpv, new MethodRef(fvxt))
			},
			{
				records.adlg.aebs(),
				new LookupEntry(records.adlg, new MethodRef(fvxs))
			},
			{
				records.adjo.aebs(),
				new LookupEntry(records.adjo, new MethodRef(fvsy))
			},
			{
				records.adnb.aebs(),
				new LookupEntry(records.adnb, new MethodRef(fvrg))
			},
			{
				records.adll.aebs(),
				new LookupEntry(records.adll, new MethodRef(fvqh))
			},
			{
				records.adlk.aebs(),
				new LookupEntry(records.adlk, new MethodRef(fvtc))
			},
			{
				records.adko.aebs(),
				new LookupEntry(records.adko, new MethodRef(fvua))
			},
			{
				records.adit.aebs(),
				new LookupEntry(records.adit, new MethodRef(fvql))
			},
			{
				records.admb.aebs(),
				new LookupEntry(records.admb, new MethodRef(fvnh))
			},
			{
				records.adki.aebs(),
				new LookupEntry(records.adki, new MethodRef(fvri))
			},
			{
				records.admf.aebs(),
				new LookupEntry(records.admf, new MethodRef(fvrh))
			},
			{
				records.adku.aebs(),
				new LookupEntry(records.adku, new MethodRef(fvtm))
			},
			{
				records.adob.aebs(),
				new LookupEntry(records.adob, new MethodRef(fvya))
			},
			{
				records.admy.aebs(),
				new LookupEntry(records.admy, new MethodRef(fvpg))
			},
			{
				records.adjz.aebs(),
				new LookupEntry(records.adjz, new MethodRef(fvsg))
			},
			{
				records.ador.aebs(),
				new LookupEntry(records.ador, new MethodRef(fvrc))
			},
			{
				records.adnr.aebs(),
				new LookupEntry(records.adnr, new MethodRef(fvwz))
			},
			{
				records.adnj.aebs(),
				new LookupEntry(records.adnj, new MethodRef(fvzb))
			},
			{
				records.adng.aebs(),
				new LookupEntry(records.adng, new MethodRef(fvtd))
			},
			{
				records.adpd.aebs(),
				new LookupEntry(records.adpd, new MethodRef(fvzk))
			},
			{
				records.adlb.aebs(),
				new LookupEntry(records.adlb, new MethodRef(fvnr))
			},
			{
				records.adpm.aebs(),
				new LookupEntry(records.adpm, new MethodRef(fvyf))
			},
			{
				records.adle.aebs(),
				new LookupEntry(records.adle, new MethodRef(fvsl))
			},
			{
				records.adkl.aebs(),
				new LookupEntry(records.adkl, new MethodRef(fvuj))
			},
			{
				records.adou.aebs(),
				new LookupEntry(records.adou, new MethodRef(fvvx))
			},
			{
				records.adkv.aebs(),
				new LookupEntry(records.adkv, new MethodRef(fvyc))
			},
			{
				records.adlc.aebs(),
				new LookupEntry(records.adlc, new MethodRef(fvrv))
			},
			{
				records.adjn.aebs(),
				new LookupEntry(records.adjn, new MethodRef(fvwp))
			},
			{
				records.adjj.aebs(),
				new LookupEntry(records.adjj, new MethodRef(fvpl))
			},
			{
				records.adjb.aebs(),
				new LookupEntry(records.adjb, new MethodRef(fvyw))
			},
			{
				records.adpr.aebs(),
				new LookupEntry(records.adpr, new MethodRef(fvsn))
			},
			{
				records.admr.aebs(),
				new LookupEntry(records.admr, new MethodRef(fvxa))
			},
			{
				records.adkn.aebs(),
				new LookupEntry(records.adkn, new MethodRef(fvwk))
			},
			{
				records.adkx.aebs(),
				new LookupEntry(records.adkx, new MethodRef(fwab))
			},
			{
				records.adof.aebs(),
				new LookupEntry(records.adof, new MethodRef(fvxp))
			},
			{
				records.adqg.aebs(),
				new LookupEntry(records.adqg, new MethodRef(fvns))
			},
			{
				records.adqo.aebs(),
				new LookupEntry(records.adqo, new MethodRef(fvpo))
			},
			{
				records.adqp.aebs(),
				new LookupEntry(records.adqp, new MethodRef(fvoq))
			},
			{
				records.adoj.aebs(),
				new LookupEntry(records.adoj, new MethodRef(fvys))
			},
			{
				records.adjh.aebs(),
				new LookupEntry(records.adjh, new MethodRef(fvyu))
			},
			{
				records.adiy.aebs(),
				new LookupEntry(records.adiy, new MethodRef(fvsp))
			},
			{
				records.adpp.aebs(),
				new LookupEntry(records.adpp, new MethodRef(fvwm))
			},
			{
				records.adpx.aebs(),
				new LookupEntry(records.adpx, new MethodRef(fvqs))
			},
			{
				records.adot.aebs(),
				new LookupEntry(records.adot, new MethodRef(fvuo))
			},
			{
				records.adjc.aebs(),
				new LookupEntry(records.adjc, new MethodRef(fvsu))
			},
			{
				records.adls.aebs(),
				new LookupEntry(records.adls, new MethodRef(fvqq))
			},
			{
				records.adqr.aebs(),
				new LookupEntry(records.adqr, new MethodRef(fvvl))
			},
			{
				records.adnx.aebs(),
				new LookupEntry(records.adnx, new MethodRef(fvno))
			},
			{
				records.admh.aebs(),
				new LookupEntry(records.admh, new MethodRef(fvzj))
			},
			{
				records.adna.aebs(),
				new LookupEntry(records.adna, new MethodRef(fvwy))
			},
			{
				records.adlf.aebs(),
				new LookupEntry(records.adlf, new MethodRef(fvzt))
			},
			{
				records.adnq.aebs(),
				new LookupEntry(records.adnq, new MethodRef(fvqi))
			},
			{
				records.admu.aebs(),
				new LookupEntry(records.admu, new MethodRef(fvqn))
			},
			{
				records.adkh.aebs(),
				new LookupEntry(records.adkh, new MethodRef(fvvi))
			},
			{
				records.adjg.aebs(),
				new LookupEntry(records.adjg, new MethodRef(fvvw))
			},
			{
				records.adis.aebs(),
				new LookupEntry(records.adis, new MethodRef(fvza))
			},
			{
				records.adni.aebs(),
				new LookupEntry(records.adni, new MethodRef(fvpr))
			},
			{
				records.adnc.aebs(),
				new LookupEntry(records.adnc, new MethodRef(fvzs))
			},
			{
				records.adqn.aebs(),
				new LookupEntry(records.adqn, new MethodRef(fvxe))
			},
			{
				records.admq.aebs(),
				new LookupEntry(records.admq, new MethodRef(fvtk))
			},
			{
				records.adnl.aebs(),
				new LookupEntry(records.adnl, new MethodRef(fvpz))
			},
			{
				records.adjw.aebs(),
				new LookupEntry(records.adjw, new MethodRef(fvup))
			},
			{
				records.adjx.aebs(),
				new LookupEntry(records.adjx, new MethodRef(fvpu))
			},
			{
				records.adpq.aebs(),
				new LookupEntry(records.adpq, new MethodRef(fvtj))
			},
			{
				records.adqe.aebs(),
				new LookupEntry(records.adqe, new MethodRef(fvwe))
			},
			{
				records.adpb.aebs(),
				new LookupEntry(records.adpb, new MethodRef(fwaf))
			},
			{
				records.adqa.aebs(),
				new LookupEntry(records.adqa, new MethodRef(fvww))
			},
			{
				records.adlj.aebs(),
				new LookupEntry(records.adlj, new MethodRef(fvuw))
			},
			{
				records.adks.aebs(),
				new LookupEntry(records.adks, new MethodRef(fwak))
			},
			{
				records.adld.aebs(),
				new LookupEntry(records.adld, new MethodRef(fwaa))
			}
		};
	}
}
