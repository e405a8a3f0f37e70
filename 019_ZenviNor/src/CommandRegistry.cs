/*
 * Builds the lookup table that maps each opcode's integer key to a handler entry. The single
 * static method fdnu reads named OpcodeId fields from the OpcodeSet it is given and turns each one
 * into an int key by calling zvm. It stores that same OpcodeId, together with a zsj built from one
 * of this class's methods, inside a zsk value. A new Dictionary is built on every call, so the
 * method keeps no state and nothing is shared between calls. Every entry goes in through
 * Dictionary.Add, so two opcodes that produce the same key stop the build with an exception
 * instead of one silently replacing the other.
 */
using System.Collections.Generic;

internal sealed partial class CommandRegistry
{
	/// <summary>
	/// Returns a Dictionary with 205 entries, one for each Add call below, keyed by what zvm
	/// returns for each registered opcode. Lookups work only through that int key. The zsk value
	/// keeps the OpcodeId next to its handler, so an entry found by key still carries both.
	/// </summary>
	private static Dictionary<int, zsk> fdnu(OpcodeSet opcodes)
	{
		// A capacity of 256 is above the 205 entries added, so the table fills without the
		// Dictionary growing and rehashing. Going past 256 entries would still work, but with one
		// resize along the way.
		Dictionary<int, zsk> dictionary = new Dictionary<int, zsk>(256);
		// item only holds the current OpcodeId. Before each of the first thirty Add calls it is
		// reassigned and read once for its key, and the same field is passed again to the zsk
		// constructor.
		OpcodeId item = opcodes.aavs;
		// The key and the value must come from the same opcode field, and here both use
		// opcodes.aavs. If an edit made the two fields differ, looking up one opcode's key would
		// return another opcode's handler, and no error would be raised.
		dictionary.Add(item.zvm(), new zsk(opcodes.aavs, new zsj(fdtv)));
		item = opcodes.aavb;
		dictionary.Add(item.zvm(), new zsk(opcodes.aavb, new zsj(fdkz)));
		item = opcodes.abab;
		dictionary.Add(item.zvm(), new zsk(opcodes.abab, new zsj(fdoj)));
		item = opcodes.aawk;
		dictionary.Add(item.zvm(), new zsk(opcodes.aawk, new zsj(fdrw)));
		item = opcodes.aazv;
		dictionary.Add(item.zvm(), new zsk(opcodes.aazv, new zsj(fdsa)));
		item = opcodes.aazt;
		dictionary.Add(item.zvm(), new zsk(opcodes.aazt, new zsj(fdty)));
		item = opcodes.aaut;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaut, new zsj(fdtm)));
		item = opcodes.aasz;
		dictionary.Add(item.zvm(), new zsk(opcodes.aasz, new zsj(fdwn)));
		item = opcodes.aaux;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaux, new zsj(fdpm)));
		item = opcodes.aaxb;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaxb, new zsj(fdox)));
		item = opcodes.aawo;
		dictionary.Add(item.zvm(), new zsk(opcodes.aawo, new zsj(fdwe)));
		item = opcodes.aaxk;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaxk, new zsj(fdof)));
		item = opcodes.aaun;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaun, new zsj(fdqz)));
		item = opcodes.aaus;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaus, new zsj(fdqy)));
		item = opcodes.aauz;
		dictionary.Add(item.zvm(), new zsk(opcodes.aauz, new zsj(fdle)));
		item = opcodes.aatn;
		dictionary.Add(item.zvm(), new zsk(opcodes.aatn, new zsj(fdwm)));
		item = opcodes.aauv;
		dictionary.Add(item.zvm(), new zsk(opcodes.aauv, new zsj(fdwx)));
		item = opcodes.aawd;
		dictionary.Add(item.zvm(), new zsk(opcodes.aawd, new zsj(fdpp)));
		item = opcodes.aatf;
		dictionary.Add(item.zvm(), new zsk(opcodes.aatf, new zsj(fdwh)));
		item = opcodes.aaue;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaue, new zsj(fdte)));
		item = opcodes.aatw;
		dictionary.Add(item.zvm(), new zsk(opcodes.aatw, new zsj(fdxf)));
		item = opcodes.aato;
		dictionary.Add(item.zvm(), new zsk(opcodes.aato, new zsj(fdnf)));
		item = opcodes.aawh;
		dictionary.Add(item.zvm(), new zsk(opcodes.aawh, new zsj(fdlm)));
		item = opcodes.aaxg;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaxg, new zsj(fdvw)));
		item = opcodes.aaso;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaso, new zsj(fdsd)));
		item = opcodes.aaxw;
		dictionary.Add(item.zvm(), new zsk(opcodes.aaxw, new zsj(fdxd)));
		item = opcodes.aavw;
		dictionary.Add(item.zvm(), new zsk(opcodes.aavw, new zsj(fdwq)));
		item = opcodes.aazf;
		dictionary.Add(item.zvm(), new zsk(opcodes.aazf, new zsj(fdkl)));
		item = opcodes.aazk;
		dictionary.Add(item.zvm(), new zsk(opcodes.aazk, new zsj(fdmo)));
		item = opcodes.abar;
		dictionary.Add(item.zvm(), new zsk(opcodes.abar, new zsj(fdrp)));
		// From here on, each entry reads the field straight from opcodes instead of going through
		// item. The effect is the same: one zvm call for the key, and one zsk holding that opcode
		// and its handler.
		dictionary.Add(opcodes.aawj.zvm(), new zsk(opcodes.aawj, new zsj(fdrn)));
		dictionary.Add(opcodes.aavd.zvm(), new zsk(opcodes.aavd, new zsj(fdnk)));
		dictionary.Add(opcodes.aavq.zvm(), new zsk(opcodes.aavq, new zsj(fdvg)));
		dictionary.Add(opcodes.aaye.zvm(), new zsk(opcodes.aaye, new zsj(fdml)));
		dictionary.Add(opcodes.aazz.zvm(), new zsk(opcodes.aazz, new zsj(fdwf)));
		dictionary.Add(opcodes.aawa.zvm(), new zsk(opcodes.aawa, new zsj(fdwi)));
		dictionary.Add(opcodes.aawy.zvm(), new zsk(opcodes.aawy, new zsj(fdqc)));
		dictionary.Add(opcodes.aatq.zvm(), new zsk(opcodes.aatq, new zsj(fdkr)));
		dictionary.Add(opcodes.aaul.zvm(), new zsk(opcodes.aaul, new zsj(fdsh)));
		dictionary.Add(opcodes.aawl.zvm(), new zsk(opcodes.aawl, new zsj(fdmm)));
		dictionary.Add(opcodes.aaty.zvm(), new zsk(opcodes.aaty, new zsj(fdsn)));
		dictionary.Add(opcodes.aatr.zvm(), new zsk(opcodes.aatr, new zsj(fdvf)));
		dictionary.Add(opcodes.aauf.zvm(), new zsk(opcodes.aauf, new zsj(fdmi)));
		dictionary.Add(opcodes.aaub.zvm(), new zsk(opcodes.aaub, new zsj(fdmy)));
		dictionary.Add(opcodes.aayf.zvm(), new zsk(opcodes.aayf, new zsj(fdvy)));
		dictionary.Add(opcodes.aawp.zvm(), new zsk(opcodes.aawp, new zsj(fdpw)));
		dictionary.Add(opcodes.aawf.zvm(), new zsk(opcodes.aawf, new zsj(fdry)));
		dictionary.Add(opcodes.aatj.zvm(), new zsk(opcodes.aatj, new zsj(fdua)));
		dictionary.Add(opcodes.aawn.zvm(), new zsk(opcodes.aawn, new zsj(fdxo)));
		dictionary.Add(opcodes.aayc.zvm(), new zsk(opcodes.aayc, new zsj(fdlf)));
		dictionary.Add(opcodes.aaxt.zvm(), new zsk(opcodes.aaxt, new zsj(fdwj)));
		dictionary.Add(opcodes.aayu.zvm(), new zsk(opcodes.aayu, new zsj(fdrr)));
		dictionary.Add(opcodes.aazc.zvm(), new zsk(opcodes.aazc, new zsj(fdxq)));
		dictionary.Add(opcodes.aayi.zvm(), new zsk(opcodes.aayi, new zsj(fdwg)));
		dictionary.Add(opcodes.aayq.zvm(), new zsk(opcodes.aayq, new zsj(fdou)));
		dictionary.Add(opcodes.aaxe.zvm(), new zsk(opcodes.aaxe, new zsj(fdrb)));
		dictionary.Add(opcodes.aayp.zvm(), new zsk(opcodes.aayp, new zsj(fdup)));
		dictionary.Add(opcodes.aasp.zvm(), new zsk(opcodes.aasp, new zsj(fdvp)));
		dictionary.Add(opcodes.aavo.zvm(), new zsk(opcodes.aavo, new zsj(fduw)));
		dictionary.Add(opcodes.aazr.zvm(), new zsk(opcodes.aazr, new zsj(fdks)));
		dictionary.Add(opcodes.aaxv.zvm(), new zsk(opcodes.aaxv, new zsj(fdwa)));
		// Each handler method named here, such as fdol, must have a signature that building a zsj
		// accepts. A method with another signature stops compilation, so it cannot fail later at
		// run time.
		dictionary.Add(opcodes.abao.zvm(), new zsk(opcodes.abao, new zsj(fdol)));
		dictionary.Add(opcodes.aaze.zvm(), new zsk(opcodes.aaze, new zsj(fdxk)));
		dictionary.Add(opcodes.aaxq.zvm(), new zsk(opcodes.aaxq, new zsj(fdnz)));
		dictionary.Add(opcodes.aatl.zvm(), new zsk(opcodes.aatl, new zsj(fdtd)));
		dictionary.Add(opcodes.aaxo.zvm(), new zsk(opcodes.aaxo, new zsj(fdwp)));
		dictionary.Add(opcodes.aaug.zvm(), new zsk(opcodes.aaug, new zsj(fdrs)));
		dictionary.Add(opcodes.aatm.zvm(), new zsk(opcodes.aatm, new zsj(fdon)));
		dictionary.Add(opcodes.aaym.zvm(), new zsk(opcodes.aaym, new zsj(fdrx)));
		dictionary.Add(opcodes.aayd.zvm(), new zsk(opcodes.aayd, new zsj(fdxt)));
		dictionary.Add(opcodes.aavt.zvm(), new zsk(opcodes.aavt, new zsj(fdqv)));
		dictionary.Add(opcodes.aatk.zvm(), new zsk(opcodes.aatk, new zsj(fdrl)));
		dictionary.Add(opcodes.aatx.zvm(), new zsk(opcodes.aatx, new zsj(fdsy)));
		dictionary.Add(opcodes.aaxy.zvm(), new zsk(opcodes.aaxy, new zsj(fdna)));
		dictionary.Add(opcodes.aawm.zvm(), new zsk(opcodes.aawm, new zsj(fdog)));
		dictionary.Add(opcodes.aava.zvm(), new zsk(opcodes.aava, new zsj(fdoe)));
		dictionary.Add(opcodes.aauj.zvm(), new zsk(opcodes.aauj, new zsj(fdwu)));
		dictionary.Add(opcodes.aasw.zvm(), new zsk(opcodes.aasw, new zsj(fdlu)));
		dictionary.Add(opcodes.aazd.zvm(), new zsk(opcodes.aazd, new zsj(fdln)));
		dictionary.Add(opcodes.aavh.zvm(), new zsk(opcodes.aavh, new zsj(fdmc)));
		dictionary.Add(opcodes.aaur.zvm(), new zsk(opcodes.aaur, new zsj(fdpy)));
		// For example, if two different fields both returned 7 from zvm, the first Add with key 7
		// would succeed and the second would throw ArgumentException. No dictionary would be
		// returned at all, not even one missing that entry.
		dictionary.Add(opcodes.aazl.zvm(), new zsk(opcodes.aazl, new zsj(fdsw)));
		dictionary.Add(opcodes.aatu.zvm(), new zsk(opcodes.aatu, new zsj(fdkk)));
		dictionary.Add(opcodes.aaxj.zvm(), new zsk(opcodes.aaxj, new zsj(fdmt)));
		dictionary.Add(opcodes.aayj.zvm(), new zsk(opcodes.aayj, new zsj(fdpv)));
		dictionary.Add(opcodes.aats.zvm(), new zsk(opcodes.aats, new zsj(fdos)));
		dictionary.Add(opcodes.aayh.zvm(), new zsk(opcodes.aayh, new zsj(fdpo)));
		dictionary.Add(opcodes.abac.zvm(), new zsk(opcodes.abac, new zsj(fdnj)));
		dictionary.Add(opcodes.aaxx.zvm(), new zsk(opcodes.aaxx, new zsj(fdvt)));
		dictionary.Add(opcodes.aavl.zvm(), new zsk(opcodes.aavl, new zsj(fdnr)));
		dictionary.Add(opcodes.abaf.zvm(), new zsk(opcodes.abaf, new zsj(fdxc)));
		dictionary.Add(opcodes.aaua.zvm(), new zsk(opcodes.aaua, new zsj(fdls)));
		dictionary.Add(opcodes.aaxf.zvm(), new zsk(opcodes.aaxf, new zsj(fdvs)));
		dictionary.Add(opcodes.aaud.zvm(), new zsk(opcodes.aaud, new zsj(fdmx)));
		dictionary.Add(opcodes.aayb.zvm(), new zsk(opcodes.aayb, new zsj(fdpd)));
		dictionary.Add(opcodes.aask.zvm(), new zsk(opcodes.aask, new zsj(fdxw)));
		dictionary.Add(opcodes.aaxd.zvm(), new zsk(opcodes.aaxd, new zsj(fdlq)));
		dictionary.Add(opcodes.aaxn.zvm(), new zsk(opcodes.aaxn, new zsj(fdop)));
		dictionary.Add(opcodes.aazw.zvm(), new zsk(opcodes.aazw, new zsj(fdxh)));
		dictionary.Add(opcodes.aavm.zvm(), new zsk(opcodes.aavm, new zsj(fdtw)));
		dictionary.Add(opcodes.aauu.zvm(), new zsk(opcodes.aauu, new zsj(fdpj)));
		dictionary.Add(opcodes.aaxu.zvm(), new zsk(opcodes.aaxu, new zsj(fdtl)));
		dictionary.Add(opcodes.aazq.zvm(), new zsk(opcodes.aazq, new zsj(fdru)));
		dictionary.Add(opcodes.aaxr.zvm(), new zsk(opcodes.aaxr, new zsj(fdpe)));
		dictionary.Add(opcodes.aazn.zvm(), new zsk(opcodes.aazn, new zsj(fdtq)));
		dictionary.Add(opcodes.abam.zvm(), new zsk(opcodes.abam, new zsj(fdni)));
		dictionary.Add(opcodes.aazx.zvm(), new zsk(opcodes.aazx, new zsj(fdll)));
		dictionary.Add(opcodes.aawt.zvm(), new zsk(opcodes.aawt, new zsj(fdqj)));
		dictionary.Add(opcodes.aawz.zvm(), new zsk(opcodes.aawz, new zsj(fdng)));
		dictionary.Add(opcodes.aass.zvm(), new zsk(opcodes.aass, new zsj(fdod)));
		dictionary.Add(opcodes.aauc.zvm(), new zsk(opcodes.aauc, new zsj(fdpi)));
		// To register a new opcode, add one more Add line that uses its OpcodeSet field in both
		// places and names its handler method. Where the line goes in the list does not change any
		// lookup, because a Dictionary finds entries by key, not by position.
		dictionary.Add(opcodes.aazu.zvm(), new zsk(opcodes.aazu, new zsj(fdnl)));
		dictionary.Add(opcodes.aaxc.zvm(), new zsk(opcodes.aaxc, new zsj(fdwk)));
		dictionary.Add(opcodes.aazo.zvm(), new zsk(opcodes.aazo, new zsj(fdxr)));
		dictionary.Add(opcodes.aazj.zvm(), new zsk(opcodes.aazj, new zsj(fdom)));
		dictionary.Add(opcodes.aauk.zvm(), new zsk(opcodes.aauk, new zsj(fdxx)));
		dictionary.Add(opcodes.aatz.zvm(), new zsk(opcodes.aatz, new zsj(fdli)));
		dictionary.Add(opcodes.aaxl.zvm(), new zsk(opcodes.aaxl, new zsj(fdnt)));
		dictionary.Add(opcodes.aavr.zvm(), new zsk(opcodes.aavr, new zsj(fdxv)));
		dictionary.Add(opcodes.aavy.zvm(), new zsk(opcodes.aavy, new zsj(fdkg)));
		dictionary.Add(opcodes.aaww.zvm(), new zsk(opcodes.aaww, new zsj(fdrf)));
		dictionary.Add(opcodes.aban.zvm(), new zsk(opcodes.aban, new zsj(fdla)));
		dictionary.Add(opcodes.aavn.zvm(), new zsk(opcodes.aavn, new zsj(fdwo)));
		dictionary.Add(opcodes.aavi.zvm(), new zsk(opcodes.aavi, new zsj(fdse)));
		dictionary.Add(opcodes.aawu.zvm(), new zsk(opcodes.aawu, new zsj(fdqg)));
		dictionary.Add(opcodes.aasy.zvm(), new zsk(opcodes.aasy, new zsj(fdxa)));
		dictionary.Add(opcodes.aayz.zvm(), new zsk(opcodes.aayz, new zsj(fdpc)));
		dictionary.Add(opcodes.aatg.zvm(), new zsk(opcodes.aatg, new zsj(fdwd)));
		dictionary.Add(opcodes.aaxm.zvm(), new zsk(opcodes.aaxm, new zsj(fdoo)));
		dictionary.Add(opcodes.abah.zvm(), new zsk(opcodes.abah, new zsj(fdud)));
		dictionary.Add(opcodes.aasl.zvm(), new zsk(opcodes.aasl, new zsj(fdlr)));
		dictionary.Add(opcodes.aavf.zvm(), new zsk(opcodes.aavf, new zsj(fdtc)));
		dictionary.Add(opcodes.abaq.zvm(), new zsk(opcodes.abaq, new zsj(fdve)));
		dictionary.Add(opcodes.aaza.zvm(), new zsk(opcodes.aaza, new zsj(fdrh)));
		dictionary.Add(opcodes.aaxs.zvm(), new zsk(opcodes.aaxs, new zsj(fdnm)));
		dictionary.Add(opcodes.aavg.zvm(), new zsk(opcodes.aavg, new zsj(fdqx)));
		// A caller that looks up an int which no registered opcode produces finds nothing here.
		// TryGetValue reports false for such a key, and the indexer throws KeyNotFoundException.
		dictionary.Add(opcodes.aast.zvm(), new zsk(opcodes.aast, new zsj(fdxs)));
		dictionary.Add(opcodes.aayk.zvm(), new zsk(opcodes.aayk, new zsj(fdvv)));
		dictionary.Add(opcodes.aavu.zvm(), new zsk(opcodes.aavu, new zsj(fduy)));
		dictionary.Add(opcodes.aaxa.zvm(), new zsk(opcodes.aaxa, new zsj(fdtt)));
		dictionary.Add(opcodes.aayr.zvm(), new zsk(opcodes.aayr, new zsj(fdsc)));
		dictionary.Add(opcodes.aasu.zvm(), new zsk(opcodes.aasu, new zsj(fdor)));
		dictionary.Add(opcodes.aauw.zvm(), new zsk(opcodes.aauw, new zsj(fdxi)));
		dictionary.Add(opcodes.abaj.zvm(), new zsk(opcodes.abaj, new zsj(fdxb)));
		dictionary.Add(opcodes.aasn.zvm(), new zsk(opcodes.aasn, new zsj(fdwv)));
		dictionary.Add(opcodes.aazg.zvm(), new zsk(opcodes.aazg, new zsj(fdrd)));
		dictionary.Add(opcodes.abal.zvm(), new zsk(opcodes.abal, new zsj(fdmk)));
		dictionary.Add(opcodes.aatv.zvm(), new zsk(opcodes.aatv, new zsj(fdrv)));
		dictionary.Add(opcodes.aayo.zvm(), new zsk(opcodes.aayo, new zsj(fdpt)));
		dictionary.Add(opcodes.aayw.zvm(), new zsk(opcodes.aayw, new zsj(fdkw)));
		dictionary.Add(opcodes.aayg.zvm(), new zsk(opcodes.aayg, new zsj(fdtj)));
		dictionary.Add(opcodes.aatd.zvm(), new zsk(opcodes.aatd, new zsj(fdkm)));
		dictionary.Add(opcodes.abaa.zvm(), new zsk(opcodes.abaa, new zsj(fdmb)));
		dictionary.Add(opcodes.aawv.zvm(), new zsk(opcodes.aawv, new zsj(fdwr)));
		dictionary.Add(opcodes.aavz.zvm(), new zsk(opcodes.aavz, new zsj(fdlk)));
		dictionary.Add(opcodes.aazi.zvm(), new zsk(opcodes.aazi, new zsj(fdnd)));
		dictionary.Add(opcodes.aayn.zvm(), new zsk(opcodes.aayn, new zsj(fdsz)));
		dictionary.Add(opcodes.aasv.zvm(), new zsk(opcodes.aasv, new zsj(fdnh)));
		dictionary.Add(opcodes.aaum.zvm(), new zsk(opcodes.aaum, new zsj(fdke)));
		dictionary.Add(opcodes.aaxz.zvm(), new zsk(opcodes.aaxz, new zsj(fdvc)));
		dictionary.Add(opcodes.aauh.zvm(), new zsk(opcodes.aauh, new zsj(fduo)));
		// If opcodes is null, reading the first field at the top throws before any entry is added.
		// Likewise, an exception from any zvm call or zsk constructor abandons the partly built
		// dictionary, which is still a local and has not been returned.
		dictionary.Add(opcodes.aati.zvm(), new zsk(opcodes.aati, new zsj(fdpn)));
		dictionary.Add(opcodes.abak.zvm(), new zsk(opcodes.abak, new zsj(fdno)));
		dictionary.Add(opcodes.aawg.zvm(), new zsk(opcodes.aawg, new zsj(fdok)));
		dictionary.Add(opcodes.aatc.zvm(), new zsk(opcodes.aatc, new zsj(fdvr)));
		dictionary.Add(opcodes.aauo.zvm(), new zsk(opcodes.aauo, new zsj(fdqd)));
		dictionary.Add(opcodes.aave.zvm(), new zsk(opcodes.aave, new zsj(fdug)));
		dictionary.Add(opcodes.abae.zvm(), new zsk(opcodes.abae, new zsj(fdlj)));
		dictionary.Add(opcodes.aayl.zvm(), new zsk(opcodes.aayl, new zsj(fdoa)));
		dictionary.Add(opcodes.aaui.zvm(), new zsk(opcodes.aaui, new zsj(fdmn)));
		dictionary.Add(opcodes.aavp.zvm(), new zsk(opcodes.aavp, new zsj(fdob)));
		dictionary.Add(opcodes.aavj.zvm(), new zsk(opcodes.aavj, new zsj(fdmq)));
		dictionary.Add(opcodes.aawx.zvm(), new zsk(opcodes.aawx, new zsj(fdmz)));
		dictionary.Add(opcodes.aawb.zvm(), new zsk(opcodes.aawb, new zsj(fdlb)));
		dictionary.Add(opcodes.aayy.zvm(), new zsk(opcodes.aayy, new zsj(fdkp)));
		dictionary.Add(opcodes.abai.zvm(), new zsk(opcodes.abai, new zsj(fdrc)));
		dictionary.Add(opcodes.aasm.zvm(), new zsk(opcodes.aasm, new zsj(fduz)));
		dictionary.Add(opcodes.aaup.zvm(), new zsk(opcodes.aaup, new zsj(fdvz)));
		dictionary.Add(opcodes.aate.zvm(), new zsk(opcodes.aate, new zsj(fdnc)));
		dictionary.Add(opcodes.aayx.zvm(), new zsk(opcodes.aayx, new zsj(fdqq)));
		dictionary.Add(opcodes.aaya.zvm(), new zsk(opcodes.aaya, new zsj(fdto)));
		dictionary.Add(opcodes.aayv.zvm(), new zsk(opcodes.aayv, new zsj(fdmg)));
		dictionary.Add(opcodes.aatt.zvm(), new zsk(opcodes.aatt, new zsj(fdva)));
		dictionary.Add(opcodes.aauq.zvm(), new zsk(opcodes.aauq, new zsj(fdqs)));
		dictionary.Add(opcodes.aaxi.zvm(), new zsk(opcodes.aaxi, new zsj(fdlg)));
		dictionary.Add(opcodes.aasx.zvm(), new zsk(opcodes.aasx, new zsj(fdoz)));
		dictionary.Add(opcodes.aazm.zvm(), new zsk(opcodes.aazm, new zsj(fdlt)));
		dictionary.Add(opcodes.aawc.zvm(), new zsk(opcodes.aawc, new zsj(fdkq)));
		dictionary.Add(opcodes.aazy.zvm(), new zsk(opcodes.aazy, new zsj(fdsk)));
		dictionary.Add(opcodes.aatb.zvm(), new zsk(opcodes.aatb, new zsj(fdus)));
		dictionary.Add(opcodes.aawq.zvm(), new zsk(opcodes.aawq, new zsj(fdun)));
		dictionary.Add(opcodes.aays.zvm(), new zsk(opcodes.aays, new zsj(fdsp)));
		dictionary.Add(opcodes.aaxh.zvm(), new zsk(opcodes.aaxh, new zsj(fdlz)));
		dictionary.Add(opcodes.aauy.zvm(), new zsk(opcodes.aauy, new zsj(fdlh)));
		dictionary.Add(opcodes.abag.zvm(), new zsk(opcodes.abag, new zsj(fdsg)));
		dictionary.Add(opcodes.aawr.zvm(), new zsk(opcodes.aawr, new zsj(fdnq)));
		dictionary.Add(opcodes.abap.zvm(), new zsk(opcodes.abap, new zsj(fdrt)));
		dictionary.Add(opcodes.aata.zvm(), new zsk(opcodes.aata, new zsj(fdlx)));
		dictionary.Add(opcodes.aayt.zvm(), new zsk(opcodes.aayt, new zsj(fduk)));
		dictionary.Add(opcodes.aavv.zvm(), new zsk(opcodes.aavv, new zsj(fdqo)));
		dictionary.Add(opcodes.aaws.zvm(), new zsk(opcodes.aaws, new zsj(fdms)));
		dictionary.Add(opcodes.aaxp.zvm(), new zsk(opcodes.aaxp, new zsj(fdub)));
		dictionary.Add(opcodes.aath.zvm(), new zsk(opcodes.aath, new zsj(fdpl)));
		dictionary.Add(opcodes.aavc.zvm(), new zsk(opcodes.aavc, new zsj(fdtk)));
		// This is the last registration. A duplicate key anywhere, this final line included, makes
		// Add throw, and the stack trace points at the later of the two colliding lines because
		// the earlier one was already stored.
		dictionary.Add(opcodes.aatp.zvm(), new zsk(opcodes.aatp, new zsj(fdtf)));
		// The caller receives the only reference to this dictionary. Since each call builds a new
		// one, changes a caller makes to it do not reach the dictionaries returned by other calls.
		return dictionary;
	}
}
