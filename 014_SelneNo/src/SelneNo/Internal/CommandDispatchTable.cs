/*
 * Builds a lookup from integer command ids to entries that pair each command key from a command
 * set with its execute handler. CreateCommandMap fills a new dictionary by passing each of the
 * set's 205 commands, with its matching ExecuteCommand method, to AddCommand. AddCommand takes the
 * id from the key itself and stores the key and handler together under it. Because the insert
 * rejects a repeated id, the whole build fails if any two keys report the same id. A fresh
 * dictionary is made on every call, so nothing is shared between maps built from different command
 * sets.
 */
using System.Collections.Generic;

namespace SelneNo.Internal
{
    internal sealed partial class CommandDispatchTable
    {
        /// <summary>
        /// Creates the map from command identifiers to their entries.
        /// </summary>
        /// <param name="commands">The command set.</param>
        /// <returns>The command map.</returns>
        private static Dictionary<int, CommandEntry> CreateCommandMap(CommandSet commands)
        {
            // The starting capacity of 256 is above the 205 entries added below, which leaves 51
            // spare slots, so the dictionary does not need to grow while it is being filled.
            // Adding more commands than 256 still works; the dictionary then resizes itself as
            // entries are inserted, at the cost of rehashing the entries already present.
            var map = new Dictionary<int, CommandEntry>(256);

            // Each call pairs a command set member with the ExecuteCommand method of the same
            // number. The method group converts to a CommandHandler delegate, so each handler's
            // signature must match that delegate type. The numeric suffix only serves as a naming
            // match between the two. The dictionary key comes from the command's own GetId result,
            // not from its position in this list or its suffix, so Command001 need not have id 1.
            AddCommand(map, commands.Command001, ExecuteCommand001);
            AddCommand(map, commands.Command002, ExecuteCommand002);
            AddCommand(map, commands.Command003, ExecuteCommand003);
            AddCommand(map, commands.Command004, ExecuteCommand004);
            AddCommand(map, commands.Command005, ExecuteCommand005);
            AddCommand(map, commands.Command006, ExecuteCommand006);
            AddCommand(map, commands.Command007, ExecuteCommand007);
            AddCommand(map, commands.Command008, ExecuteCommand008);
            AddCommand(map, commands.Command009, ExecuteCommand009);
            AddCommand(map, commands.Command010, ExecuteCommand010);
            AddCommand(map, commands.Command011, ExecuteCommand011);
            AddCommand(map, commands.Command012, ExecuteCommand012);
            AddCommand(map, commands.Command013, ExecuteCommand013);
            AddCommand(map, commands.Command014, ExecuteCommand014);
            AddCommand(map, commands.Command015, ExecuteCommand015);
            AddCommand(map, commands.Command016, ExecuteCommand016);
            AddCommand(map, commands.Command017, ExecuteCommand017);
            AddCommand(map, commands.Command018, ExecuteCommand018);
            AddCommand(map, commands.Command019, ExecuteCommand019);
            AddCommand(map, commands.Command020, ExecuteCommand020);
            AddCommand(map, commands.Command021, ExecuteCommand021);
            AddCommand(map, commands.Command022, ExecuteCommand022);
            AddCommand(map, commands.Command023, ExecuteCommand023);
            AddCommand(map, commands.Command024, ExecuteCommand024);
            AddCommand(map, commands.Command025, ExecuteCommand025);
            AddCommand(map, commands.Command026, ExecuteCommand026);
            AddCommand(map, commands.Command027, ExecuteCommand027);
            AddCommand(map, commands.Command028, ExecuteCommand028);
            AddCommand(map, commands.Command029, ExecuteCommand029);
            AddCommand(map, commands.Command030, ExecuteCommand030);
            AddCommand(map, commands.Command031, ExecuteCommand031);
            AddCommand(map, commands.Command032, ExecuteCommand032);
            AddCommand(map, commands.Command033, ExecuteCommand033);
            AddCommand(map, commands.Command034, ExecuteCommand034);
            AddCommand(map, commands.Command035, ExecuteCommand035);
            AddCommand(map, commands.Command036, ExecuteCommand036);
            AddCommand(map, commands.Command037, ExecuteCommand037);
            AddCommand(map, commands.Command038, ExecuteCommand038);
            AddCommand(map, commands.Command039, ExecuteCommand039);
            AddCommand(map, commands.Command040, ExecuteCommand040);
            AddCommand(map, commands.Command041, ExecuteCommand041);
            AddCommand(map, commands.Command042, ExecuteCommand042);
            AddCommand(map, commands.Command043, ExecuteCommand043);
            AddCommand(map, commands.Command044, ExecuteCommand044);
            AddCommand(map, commands.Command045, ExecuteCommand045);
            AddCommand(map, commands.Command046, ExecuteCommand046);
            AddCommand(map, commands.Command047, ExecuteCommand047);
            AddCommand(map, commands.Command048, ExecuteCommand048);
            AddCommand(map, commands.Command049, ExecuteCommand049);
            AddCommand(map, commands.Command050, ExecuteCommand050);
            AddCommand(map, commands.Command051, ExecuteCommand051);
            AddCommand(map, commands.Command052, ExecuteCommand052);
            AddCommand(map, commands.Command053, ExecuteCommand053);
            AddCommand(map, commands.Command054, ExecuteCommand054);
            AddCommand(map, commands.Command055, ExecuteCommand055);
            AddCommand(map, commands.Command056, ExecuteCommand056);
            AddCommand(map, commands.Command057, ExecuteCommand057);
            AddCommand(map, commands.Command058, ExecuteCommand058);
            AddCommand(map, commands.Command059, ExecuteCommand059);
            AddCommand(map, commands.Command060, ExecuteCommand060);
            AddCommand(map, commands.Command061, ExecuteCommand061);
            AddCommand(map, commands.Command062, ExecuteCommand062);
            AddCommand(map, commands.Command063, ExecuteCommand063);
            AddCommand(map, commands.Command064, ExecuteCommand064);
            AddCommand(map, commands.Command065, ExecuteCommand065);
            AddCommand(map, commands.Command066, ExecuteCommand066);
            AddCommand(map, commands.Command067, ExecuteCommand067);
            AddCommand(map, commands.Command068, ExecuteCommand068);
            AddCommand(map, commands.Command069, ExecuteCommand069);
            AddCommand(map, commands.Command070, ExecuteCommand070);
            AddCommand(map, commands.Command071, ExecuteCommand071);
            AddCommand(map, commands.Command072, ExecuteCommand072);
            AddCommand(map, commands.Command073, ExecuteCommand073);
            AddCommand(map, commands.Command074, ExecuteCommand074);
            AddCommand(map, commands.Command075, ExecuteCommand075);
            AddCommand(map, commands.Command076, ExecuteCommand076);
            AddCommand(map, commands.Command077, ExecuteCommand077);
            AddCommand(map, commands.Command078, ExecuteCommand078);
            AddCommand(map, commands.Command079, ExecuteCommand079);
            AddCommand(map, commands.Command080, ExecuteCommand080);
            AddCommand(map, commands.Command081, ExecuteCommand081);
            AddCommand(map, commands.Command082, ExecuteCommand082);
            AddCommand(map, commands.Command083, ExecuteCommand083);
            AddCommand(map, commands.Command084, ExecuteCommand084);
            AddCommand(map, commands.Command085, ExecuteCommand085);
            AddCommand(map, commands.Command086, ExecuteCommand086);
            AddCommand(map, commands.Command087, ExecuteCommand087);
            AddCommand(map, commands.Command088, ExecuteCommand088);
            AddCommand(map, commands.Command089, ExecuteCommand089);
            AddCommand(map, commands.Command090, ExecuteCommand090);
            AddCommand(map, commands.Command091, ExecuteCommand091);
            AddCommand(map, commands.Command092, ExecuteCommand092);
            AddCommand(map, commands.Command093, ExecuteCommand093);
            AddCommand(map, commands.Command094, ExecuteCommand094);
            AddCommand(map, commands.Command095, ExecuteCommand095);
            AddCommand(map, commands.Command096, ExecuteCommand096);
            AddCommand(map, commands.Command097, ExecuteCommand097);
            AddCommand(map, commands.Command098, ExecuteCommand098);
            AddCommand(map, commands.Command099, ExecuteCommand099);
            AddCommand(map, commands.Command100, ExecuteCommand100);
            // Insertion order has no effect on lookups. It only decides which command triggers the
            // failure when ids collide. If Command101 reported the same id as Command003, this
            // line would throw and the map would never be returned.
            AddCommand(map, commands.Command101, ExecuteCommand101);
            AddCommand(map, commands.Command102, ExecuteCommand102);
            AddCommand(map, commands.Command103, ExecuteCommand103);
            AddCommand(map, commands.Command104, ExecuteCommand104);
            AddCommand(map, commands.Command105, ExecuteCommand105);
            AddCommand(map, commands.Command106, ExecuteCommand106);
            AddCommand(map, commands.Command107, ExecuteCommand107);
            AddCommand(map, commands.Command108, ExecuteCommand108);
            AddCommand(map, commands.Command109, ExecuteCommand109);
            AddCommand(map, commands.Command110, ExecuteCommand110);
            AddCommand(map, commands.Command111, ExecuteCommand111);
            AddCommand(map, commands.Command112, ExecuteCommand112);
            AddCommand(map, commands.Command113, ExecuteCommand113);
            AddCommand(map, commands.Command114, ExecuteCommand114);
            AddCommand(map, commands.Command115, ExecuteCommand115);
            AddCommand(map, commands.Command116, ExecuteCommand116);
            AddCommand(map, commands.Command117, ExecuteCommand117);
            AddCommand(map, commands.Command118, ExecuteCommand118);
            AddCommand(map, commands.Command119, ExecuteCommand119);
            AddCommand(map, commands.Command120, ExecuteCommand120);
            AddCommand(map, commands.Command121, ExecuteCommand121);
            AddCommand(map, commands.Command122, ExecuteCommand122);
            AddCommand(map, commands.Command123, ExecuteCommand123);
            AddCommand(map, commands.Command124, ExecuteCommand124);
            AddCommand(map, commands.Command125, ExecuteCommand125);
            AddCommand(map, commands.Command126, ExecuteCommand126);
            AddCommand(map, commands.Command127, ExecuteCommand127);
            AddCommand(map, commands.Command128, ExecuteCommand128);
            AddCommand(map, commands.Command129, ExecuteCommand129);
            AddCommand(map, commands.Command130, ExecuteCommand130);
            AddCommand(map, commands.Command131, ExecuteCommand131);
            AddCommand(map, commands.Command132, ExecuteCommand132);
            AddCommand(map, commands.Command133, ExecuteCommand133);
            AddCommand(map, commands.Command134, ExecuteCommand134);
            AddCommand(map, commands.Command135, ExecuteCommand135);
            AddCommand(map, commands.Command136, ExecuteCommand136);
            AddCommand(map, commands.Command137, ExecuteCommand137);
            AddCommand(map, commands.Command138, ExecuteCommand138);
            AddCommand(map, commands.Command139, ExecuteCommand139);
            AddCommand(map, commands.Command140, ExecuteCommand140);
            AddCommand(map, commands.Command141, ExecuteCommand141);
            AddCommand(map, commands.Command142, ExecuteCommand142);
            AddCommand(map, commands.Command143, ExecuteCommand143);
            AddCommand(map, commands.Command144, ExecuteCommand144);
            AddCommand(map, commands.Command145, ExecuteCommand145);
            AddCommand(map, commands.Command146, ExecuteCommand146);
            AddCommand(map, commands.Command147, ExecuteCommand147);
            AddCommand(map, commands.Command148, ExecuteCommand148);
            AddCommand(map, commands.Command149, ExecuteCommand149);
            AddCommand(map, commands.Command150, ExecuteCommand150);
            AddCommand(map, commands.Command151, ExecuteCommand151);
            AddCommand(map, commands.Command152, ExecuteCommand152);
            AddCommand(map, commands.Command153, ExecuteCommand153);
            AddCommand(map, commands.Command154, ExecuteCommand154);
            AddCommand(map, commands.Command155, ExecuteCommand155);
            AddCommand(map, commands.Command156, ExecuteCommand156);
            AddCommand(map, commands.Command157, ExecuteCommand157);
            AddCommand(map, commands.Command158, ExecuteCommand158);
            AddCommand(map, commands.Command159, ExecuteCommand159);
            AddCommand(map, commands.Command160, ExecuteCommand160);
            AddCommand(map, commands.Command161, ExecuteCommand161);
            AddCommand(map, commands.Command162, ExecuteCommand162);
            AddCommand(map, commands.Command163, ExecuteCommand163);
            AddCommand(map, commands.Command164, ExecuteCommand164);
            AddCommand(map, commands.Command165, ExecuteCommand165);
            AddCommand(map, commands.Command166, ExecuteCommand166);
            AddCommand(map, commands.Command167, ExecuteCommand167);
            AddCommand(map, commands.Command168, ExecuteCommand168);
            AddCommand(map, commands.Command169, ExecuteCommand169);
            AddCommand(map, commands.Command170, ExecuteCommand170);
            AddCommand(map, commands.Command171, ExecuteCommand171);
            AddCommand(map, commands.Command172, ExecuteCommand172);
            AddCommand(map, commands.Command173, ExecuteCommand173);
            AddCommand(map, commands.Command174, ExecuteCommand174);
            AddCommand(map, commands.Command175, ExecuteCommand175);
            AddCommand(map, commands.Command176, ExecuteCommand176);
            AddCommand(map, commands.Command177, ExecuteCommand177);
            AddCommand(map, commands.Command178, ExecuteCommand178);
            AddCommand(map, commands.Command179, ExecuteCommand179);
            AddCommand(map, commands.Command180, ExecuteCommand180);
            AddCommand(map, commands.Command181, ExecuteCommand181);
            AddCommand(map, commands.Command182, ExecuteCommand182);
            AddCommand(map, commands.Command183, ExecuteCommand183);
            AddCommand(map, commands.Command184, ExecuteCommand184);
            AddCommand(map, commands.Command185, ExecuteCommand185);
            AddCommand(map, commands.Command186, ExecuteCommand186);
            AddCommand(map, commands.Command187, ExecuteCommand187);
            AddCommand(map, commands.Command188, ExecuteCommand188);
            AddCommand(map, commands.Command189, ExecuteCommand189);
            AddCommand(map, commands.Command190, ExecuteCommand190);
            AddCommand(map, commands.Command191, ExecuteCommand191);
            AddCommand(map, commands.Command192, ExecuteCommand192);
            AddCommand(map, commands.Command193, ExecuteCommand193);
            AddCommand(map, commands.Command194, ExecuteCommand194);
            AddCommand(map, commands.Command195, ExecuteCommand195);
            AddCommand(map, commands.Command196, ExecuteCommand196);
            AddCommand(map, commands.Command197, ExecuteCommand197);
            AddCommand(map, commands.Command198, ExecuteCommand198);
            AddCommand(map, commands.Command199, ExecuteCommand199);
            AddCommand(map, commands.Command200, ExecuteCommand200);
            AddCommand(map, commands.Command201, ExecuteCommand201);
            AddCommand(map, commands.Command202, ExecuteCommand202);
            AddCommand(map, commands.Command203, ExecuteCommand203);
            AddCommand(map, commands.Command204, ExecuteCommand204);
            // This is the last of the 205 registrations. A new command needs its own line here,
            // with both a CommandSet member and a handler method. Leaving out the line means that
            // command's id has no entry in the returned map.
            AddCommand(map, commands.Command205, ExecuteCommand205);

            // The map is returned only after every registration above has succeeded. A duplicate
            // id stops the method with an exception partway through, so a caller never receives a
            // partly filled map.
            return map;
        }

        /// <summary>
        /// Builds each entry from both the key and its handler, so a lookup by id gets back the
        /// original key object as well as the code to run. It takes the target dictionary as a
        /// parameter and holds no state of its own. Because of that, it can be used on any map
        /// without side effects elsewhere.
        /// </summary>
        private static void AddCommand(Dictionary<int, CommandEntry> map, CommandKey command, CommandHandler handler)
        {
            // Dictionary.Add, unlike the indexer, throws ArgumentException when the id is already
            // present rather than overwriting the earlier entry. A collision between two command
            // ids is therefore reported at build time instead of one handler silently replacing
            // another. GetId is called once per command, and its result at that moment becomes the
            // fixed key for the entry.
            map.Add(command.GetId(), new CommandEntry(command, handler));
        }
    }
}
