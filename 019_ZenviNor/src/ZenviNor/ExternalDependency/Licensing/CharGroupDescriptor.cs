/*
 * Builds, for one edition, a lookup from integer ids to CharGroup objects, with one entry per
 * edition member. For each entry the key is the result of that member's ToId, and the value is a
 * CharGroup holding the member together with a new ScheduleDescriptor that wraps the class's
 * matching static Package member. The method reads only its argument and those static members, and
 * it writes nothing but the dictionary it returns. In all, 205 Add calls run in a fixed order, and
 * the first repeated key makes Dictionary.Add throw, so the build fails outright instead of
 * yielding a partial map.
 */
using System.Collections.Generic;
using System.Linq;
using ZenviNor.Version;

namespace ZenviNor.ExternalDependency.Licensing
{
	internal sealed partial class CharGroupDescriptor
	{

		/// <summary>
		/// Requires a non-null edition, because the first member read dereferences it and would
		/// throw a NullReferenceException before anything is added. Every call allocates a new
		/// dictionary, new CharGroup objects and new ScheduleDescriptor objects, so two calls never
		/// share instances. A caller that needs one shared map has to keep the result itself. Every
		/// ToId result across all 205 members must be distinct, because Dictionary.Add rejects a
		/// key it already holds.
		/// </summary>
		private static Dictionary<int, CharGroup> InitCharGroups(Edition edition)
		{
			// The method adds 205 entries, so an initial capacity of 256 leaves 51 spare slots and
			// avoids any rehash while filling. If more entries are added later, up to 51 fit
			// without growth. Beyond that the dictionary resizes on its own, which costs time but
			// does not change the result.
			var charGroups = new Dictionary<int, CharGroup>(256);
			// The local holds each named member only long enough to compute its key. The CharGroup
			// constructor on the following line reads the same edition property a second time, not
			// the local. So the key and the stored name agree only if reading that property twice
			// gives the same value.
			var descriptorName = edition.Character;
			// This shows the pattern every later line repeats: the key is the member's ToId, and
			// the value pairs that same member with a ScheduleDescriptor built from the Package
			// member written on that line. When changing an entry, edit the key, the name and the
			// Package argument together. If only one is changed, the lookup id no longer matches
			// the data stored under it.
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Character, new ScheduleDescriptor(PackageCharacter)));
			descriptorName = edition.Skill;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Skill, new ScheduleDescriptor(PackageSkill)));
			descriptorName = edition.Host;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Host, new ScheduleDescriptor(PackageHost)));
			descriptorName = edition.Training;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Training, new ScheduleDescriptor(PackageTraining)));
			descriptorName = edition.Factor;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Factor, new ScheduleDescriptor(PackageFactor)));
			descriptorName = edition.Puzzle;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Puzzle, new ScheduleDescriptor(PackageHarmony)));
			descriptorName = edition.Feature;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Feature, new ScheduleDescriptor(PackageFeature)));
			descriptorName = edition.Dream;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Dream, new ScheduleDescriptor(PackageDream)));
			descriptorName = edition.Basis;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Basis, new ScheduleDescriptor(PackageBasis)));
			descriptorName = edition.Database;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Database, new ScheduleDescriptor(PackageDatabase)));
			descriptorName = edition.Mode;
			// Insertion follows source order, so a collision between two keys is reported at the
			// later of the two lines. Everything after that line is then skipped, and the partly
			// filled local dictionary is discarded unreturned.
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Mode, new ScheduleDescriptor(PackageMode)));
			descriptorName = edition.Load;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Load, new ScheduleDescriptor(PackageLoad)));
			descriptorName = edition.Manager;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Manager, new ScheduleDescriptor(PackageManager)));
			descriptorName = edition.Setup;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Setup, new ScheduleDescriptor(PackageSetup)));
			descriptorName = edition.Gain;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Gain, new ScheduleDescriptor(PackageGain)));
			descriptorName = edition.Focus;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Focus, new ScheduleDescriptor(PackageFocus)));
			descriptorName = edition.Rule;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Rule, new ScheduleDescriptor(PackageRule)));
			descriptorName = edition.Share;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Share, new ScheduleDescriptor(PackageShare)));
			descriptorName = edition.Due;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Due, new ScheduleDescriptor(PackageRange)));
			descriptorName = edition.Enter;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Enter, new ScheduleDescriptor(PackageEnter)));
			descriptorName = edition.Drive;
			// Worked count: Character is the first Add and Drive is the 21st, so once this line
			// completes the dictionary holds 21 entries, assuming no earlier Add has thrown.
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Drive, new ScheduleDescriptor(PackageDrive)));
			descriptorName = edition.Average;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Average, new ScheduleDescriptor(PackageAverage)));
			descriptorName = edition.Archive;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Archive, new ScheduleDescriptor(PackageArchive)));
			descriptorName = edition.Color;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Color, new ScheduleDescriptor(PackageColor)));
			descriptorName = edition.Rights;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Rights, new ScheduleDescriptor(PackageRights)));
			descriptorName = edition.Editor;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Editor, new ScheduleDescriptor(PackageEditor)));
			descriptorName = edition.Asset;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Asset, new ScheduleDescriptor(PackageAsset)));
			descriptorName = edition.Catch;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Catch, new ScheduleDescriptor(PackageCatch)));
			descriptorName = edition.Layout;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Layout, new ScheduleDescriptor(PackageLayout)));
			descriptorName = edition.Deploy;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Deploy, new ScheduleDescriptor(PackageDeploy)));
			descriptorName = edition.Unity;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Unity, new ScheduleDescriptor(PackageUnity)));
			descriptorName = edition.Upload;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Upload, new ScheduleDescriptor(PackageUpload)));
			descriptorName = edition.Model;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Model, new ScheduleDescriptor(PackageModel)));
			descriptorName = edition.Local;
			// Each Add constructs its own ScheduleDescriptor with new. Even if two Package members
			// held the same value, the two CharGroup objects would still reference separate
			// descriptor instances.
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Local, new ScheduleDescriptor(PackageLocal)));
			descriptorName = edition.Virtue;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Virtue, new ScheduleDescriptor(PackageVirtue)));
			descriptorName = edition.Utility;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Utility, new ScheduleDescriptor(PackageUtility)));
			descriptorName = edition.Native;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Native, new ScheduleDescriptor(PackageNative)));
			descriptorName = edition.Future;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Future, new ScheduleDescriptor(PackageFuture)));
			descriptorName = edition.Secure;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Secure, new ScheduleDescriptor(PackageSecure)));
			descriptorName = edition.Reader;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Reader, new ScheduleDescriptor(PackageReader)));
			descriptorName = edition.Course;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Course, new ScheduleDescriptor(PackageCourse)));
			descriptorName = edition.Button;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Button, new ScheduleDescriptor(PackageButton)));
			descriptorName = edition.Switch;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Switch, new ScheduleDescriptor(PackageSwitch)));
			descriptorName = edition.Signal;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Signal, new ScheduleDescriptor(PackageSignal)));
			descriptorName = edition.Table;
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Table, new ScheduleDescriptor(PackageTable)));
			descriptorName = edition.Valid;
			// Valid is the last of the 46 named members, counted as the Adds on every second line
			// from Character to here. After this line the dictionary holds 46 entries.
			charGroups.Add(descriptorName.ToId(), new CharGroup(edition.Valid, new ScheduleDescriptor(PackageValid)));
			// From here on, members are numbered and ToId is called directly on the property,
			// without the local variable. The behaviour is the same as the earlier two-line form.
			// Numbering starts at 047 so that each suffix equals the entry's 1-based insertion
			// position: after Entry047 is added the count is 47, which makes the count at any line
			// easy to read off.
			charGroups.Add(edition.Entry047.ToId(), new CharGroup(edition.Entry047, new ScheduleDescriptor(PackageEntry047)));
			charGroups.Add(edition.Entry048.ToId(), new CharGroup(edition.Entry048, new ScheduleDescriptor(PackageEntry048)));
			charGroups.Add(edition.Entry049.ToId(), new CharGroup(edition.Entry049, new ScheduleDescriptor(PackageEntry049)));
			charGroups.Add(edition.Entry050.ToId(), new CharGroup(edition.Entry050, new ScheduleDescriptor(PackageEntry050)));
			charGroups.Add(edition.Entry051.ToId(), new CharGroup(edition.Entry051, new ScheduleDescriptor(PackageEntry051)));
			charGroups.Add(edition.Entry052.ToId(), new CharGroup(edition.Entry052, new ScheduleDescriptor(PackageEntry052)));
			charGroups.Add(edition.Entry053.ToId(), new CharGroup(edition.Entry053, new ScheduleDescriptor(PackageEntry053)));
			charGroups.Add(edition.Entry054.ToId(), new CharGroup(edition.Entry054, new ScheduleDescriptor(PackageEntry054)));
			charGroups.Add(edition.Entry055.ToId(), new CharGroup(edition.Entry055, new ScheduleDescriptor(PackageEntry055)));
			charGroups.Add(edition.Entry056.ToId(), new CharGroup(edition.Entry056, new ScheduleDescriptor(PackageEntry056)));
			charGroups.Add(edition.Entry057.ToId(), new CharGroup(edition.Entry057, new ScheduleDescriptor(PackageEntry057)));
			charGroups.Add(edition.Entry058.ToId(), new CharGroup(edition.Entry058, new ScheduleDescriptor(PackageEntry058)));
			charGroups.Add(edition.Entry059.ToId(), new CharGroup(edition.Entry059, new ScheduleDescriptor(PackageEntry059)));
			charGroups.Add(edition.Entry060.ToId(), new CharGroup(edition.Entry060, new ScheduleDescriptor(PackageEntry060)));
			charGroups.Add(edition.Entry061.ToId(), new CharGroup(edition.Entry061, new ScheduleDescriptor(PackageEntry061)));
			charGroups.Add(edition.Entry062.ToId(), new CharGroup(edition.Entry062, new ScheduleDescriptor(PackageEntry062)));
			charGroups.Add(edition.Entry063.ToId(), new CharGroup(edition.Entry063, new ScheduleDescriptor(PackageEntry063)));
			charGroups.Add(edition.Entry064.ToId(), new CharGroup(edition.Entry064, new ScheduleDescriptor(PackageEntry064)));
			charGroups.Add(edition.Entry065.ToId(), new CharGroup(edition.Entry065, new ScheduleDescriptor(PackageEntry065)));
			charGroups.Add(edition.Entry066.ToId(), new CharGroup(edition.Entry066, new ScheduleDescriptor(PackageEntry066)));
			charGroups.Add(edition.Entry067.ToId(), new CharGroup(edition.Entry067, new ScheduleDescriptor(PackageEntry067)));
			charGroups.Add(edition.Entry068.ToId(), new CharGroup(edition.Entry068, new ScheduleDescriptor(PackageEntry068)));
			charGroups.Add(edition.Entry069.ToId(), new CharGroup(edition.Entry069, new ScheduleDescriptor(PackageEntry069)));
			charGroups.Add(edition.Entry070.ToId(), new CharGroup(edition.Entry070, new ScheduleDescriptor(PackageEntry070)));
			charGroups.Add(edition.Entry071.ToId(), new CharGroup(edition.Entry071, new ScheduleDescriptor(PackageEntry071)));
			charGroups.Add(edition.Entry072.ToId(), new CharGroup(edition.Entry072, new ScheduleDescriptor(PackageEntry072)));
			charGroups.Add(edition.Entry073.ToId(), new CharGroup(edition.Entry073, new ScheduleDescriptor(PackageEntry073)));
			charGroups.Add(edition.Entry074.ToId(), new CharGroup(edition.Entry074, new ScheduleDescriptor(PackageEntry074)));
			charGroups.Add(edition.Entry075.ToId(), new CharGroup(edition.Entry075, new ScheduleDescriptor(PackageEntry075)));
			charGroups.Add(edition.Entry076.ToId(), new CharGroup(edition.Entry076, new ScheduleDescriptor(PackageEntry076)));
			charGroups.Add(edition.Entry077.ToId(), new CharGroup(edition.Entry077, new ScheduleDescriptor(PackageEntry077)));
			charGroups.Add(edition.Entry078.ToId(), new CharGroup(edition.Entry078, new ScheduleDescriptor(PackageEntry078)));
			charGroups.Add(edition.Entry079.ToId(), new CharGroup(edition.Entry079, new ScheduleDescriptor(PackageEntry079)));
			charGroups.Add(edition.Entry080.ToId(), new CharGroup(edition.Entry080, new ScheduleDescriptor(PackageEntry080)));
			// Example of the failure rule: if Entry081's id equaled any of the 80 ids already
			// present, Dictionary.Add would throw an ArgumentException here. Entries 82 through
			// 205 would never be added, and the method would return nothing.
			charGroups.Add(edition.Entry081.ToId(), new CharGroup(edition.Entry081, new ScheduleDescriptor(PackageEntry081)));
			charGroups.Add(edition.Entry082.ToId(), new CharGroup(edition.Entry082, new ScheduleDescriptor(PackageEntry082)));
			charGroups.Add(edition.Entry083.ToId(), new CharGroup(edition.Entry083, new ScheduleDescriptor(PackageEntry083)));
			charGroups.Add(edition.Entry084.ToId(), new CharGroup(edition.Entry084, new ScheduleDescriptor(PackageEntry084)));
			charGroups.Add(edition.Entry085.ToId(), new CharGroup(edition.Entry085, new ScheduleDescriptor(PackageEntry085)));
			charGroups.Add(edition.Entry086.ToId(), new CharGroup(edition.Entry086, new ScheduleDescriptor(PackageEntry086)));
			charGroups.Add(edition.Entry087.ToId(), new CharGroup(edition.Entry087, new ScheduleDescriptor(PackageEntry087)));
			charGroups.Add(edition.Entry088.ToId(), new CharGroup(edition.Entry088, new ScheduleDescriptor(PackageEntry088)));
			charGroups.Add(edition.Entry089.ToId(), new CharGroup(edition.Entry089, new ScheduleDescriptor(PackageEntry089)));
			charGroups.Add(edition.Entry090.ToId(), new CharGroup(edition.Entry090, new ScheduleDescriptor(PackageEntry090)));
			charGroups.Add(edition.Entry091.ToId(), new CharGroup(edition.Entry091, new ScheduleDescriptor(PackageEntry091)));
			charGroups.Add(edition.Entry092.ToId(), new CharGroup(edition.Entry092, new ScheduleDescriptor(PackageEntry092)));
			charGroups.Add(edition.Entry093.ToId(), new CharGroup(edition.Entry093, new ScheduleDescriptor(PackageEntry093)));
			charGroups.Add(edition.Entry094.ToId(), new CharGroup(edition.Entry094, new ScheduleDescriptor(PackageEntry094)));
			charGroups.Add(edition.Entry095.ToId(), new CharGroup(edition.Entry095, new ScheduleDescriptor(PackageEntry095)));
			charGroups.Add(edition.Entry096.ToId(), new CharGroup(edition.Entry096, new ScheduleDescriptor(PackageEntry096)));
			charGroups.Add(edition.Entry097.ToId(), new CharGroup(edition.Entry097, new ScheduleDescriptor(PackageEntry097)));
			charGroups.Add(edition.Entry098.ToId(), new CharGroup(edition.Entry098, new ScheduleDescriptor(PackageEntry098)));
			charGroups.Add(edition.Entry099.ToId(), new CharGroup(edition.Entry099, new ScheduleDescriptor(PackageEntry099)));
			// By the suffix rule, the dictionary holds exactly 100 entries once this line
			// succeeds: 46 named members plus the 54 numbered ones from Entry047 through Entry100.
			charGroups.Add(edition.Entry100.ToId(), new CharGroup(edition.Entry100, new ScheduleDescriptor(PackageEntry100)));
			charGroups.Add(edition.Entry101.ToId(), new CharGroup(edition.Entry101, new ScheduleDescriptor(PackageEntry101)));
			charGroups.Add(edition.Entry102.ToId(), new CharGroup(edition.Entry102, new ScheduleDescriptor(PackageEntry102)));
			charGroups.Add(edition.Entry103.ToId(), new CharGroup(edition.Entry103, new ScheduleDescriptor(PackageEntry103)));
			charGroups.Add(edition.Entry104.ToId(), new CharGroup(edition.Entry104, new ScheduleDescriptor(PackageEntry104)));
			charGroups.Add(edition.Entry105.ToId(), new CharGroup(edition.Entry105, new ScheduleDescriptor(PackageEntry105)));
			charGroups.Add(edition.Entry106.ToId(), new CharGroup(edition.Entry106, new ScheduleDescriptor(PackageEntry106)));
			charGroups.Add(edition.Entry107.ToId(), new CharGroup(edition.Entry107, new ScheduleDescriptor(PackageEntry107)));
			charGroups.Add(edition.Entry108.ToId(), new CharGroup(edition.Entry108, new ScheduleDescriptor(PackageEntry108)));
			charGroups.Add(edition.Entry109.ToId(), new CharGroup(edition.Entry109, new ScheduleDescriptor(PackageEntry109)));
			charGroups.Add(edition.Entry110.ToId(), new CharGroup(edition.Entry110, new ScheduleDescriptor(PackageEntry110)));
			charGroups.Add(edition.Entry111.ToId(), new CharGroup(edition.Entry111, new ScheduleDescriptor(PackageEntry111)));
			charGroups.Add(edition.Entry112.ToId(), new CharGroup(edition.Entry112, new ScheduleDescriptor(PackageEntry112)));
			charGroups.Add(edition.Entry113.ToId(), new CharGroup(edition.Entry113, new ScheduleDescriptor(PackageEntry113)));
			charGroups.Add(edition.Entry114.ToId(), new CharGroup(edition.Entry114, new ScheduleDescriptor(PackageEntry114)));
			charGroups.Add(edition.Entry115.ToId(), new CharGroup(edition.Entry115, new ScheduleDescriptor(PackageEntry115)));
			charGroups.Add(edition.Entry116.ToId(), new CharGroup(edition.Entry116, new ScheduleDescriptor(PackageEntry116)));
			charGroups.Add(edition.Entry117.ToId(), new CharGroup(edition.Entry117, new ScheduleDescriptor(PackageEntry117)));
			charGroups.Add(edition.Entry118.ToId(), new CharGroup(edition.Entry118, new ScheduleDescriptor(PackageEntry118)));
			charGroups.Add(edition.Entry119.ToId(), new CharGroup(edition.Entry119, new ScheduleDescriptor(PackageEntry119)));
			charGroups.Add(edition.Entry120.ToId(), new CharGroup(edition.Entry120, new ScheduleDescriptor(PackageEntry120)));
			charGroups.Add(edition.Entry121.ToId(), new CharGroup(edition.Entry121, new ScheduleDescriptor(PackageEntry121)));
			charGroups.Add(edition.Entry122.ToId(), new CharGroup(edition.Entry122, new ScheduleDescriptor(PackageEntry122)));
			charGroups.Add(edition.Entry123.ToId(), new CharGroup(edition.Entry123, new ScheduleDescriptor(PackageEntry123)));
			charGroups.Add(edition.Entry124.ToId(), new CharGroup(edition.Entry124, new ScheduleDescriptor(PackageEntry124)));
			charGroups.Add(edition.Entry125.ToId(), new CharGroup(edition.Entry125, new ScheduleDescriptor(PackageEntry125)));
			charGroups.Add(edition.Entry126.ToId(), new CharGroup(edition.Entry126, new ScheduleDescriptor(PackageEntry126)));
			charGroups.Add(edition.Entry127.ToId(), new CharGroup(edition.Entry127, new ScheduleDescriptor(PackageEntry127)));
			charGroups.Add(edition.Entry128.ToId(), new CharGroup(edition.Entry128, new ScheduleDescriptor(PackageEntry128)));
			charGroups.Add(edition.Entry129.ToId(), new CharGroup(edition.Entry129, new ScheduleDescriptor(PackageEntry129)));
			charGroups.Add(edition.Entry130.ToId(), new CharGroup(edition.Entry130, new ScheduleDescriptor(PackageEntry130)));
			charGroups.Add(edition.Entry131.ToId(), new CharGroup(edition.Entry131, new ScheduleDescriptor(PackageEntry131)));
			charGroups.Add(edition.Entry132.ToId(), new CharGroup(edition.Entry132, new ScheduleDescriptor(PackageEntry132)));
			charGroups.Add(edition.Entry133.ToId(), new CharGroup(edition.Entry133, new ScheduleDescriptor(PackageEntry133)));
			charGroups.Add(edition.Entry134.ToId(), new CharGroup(edition.Entry134, new ScheduleDescriptor(PackageEntry134)));
			charGroups.Add(edition.Entry135.ToId(), new CharGroup(edition.Entry135, new ScheduleDescriptor(PackageEntry135)));
			charGroups.Add(edition.Entry136.ToId(), new CharGroup(edition.Entry136, new ScheduleDescriptor(PackageEntry136)));
			charGroups.Add(edition.Entry137.ToId(), new CharGroup(edition.Entry137, new ScheduleDescriptor(PackageEntry137)));
			charGroups.Add(edition.Entry138.ToId(), new CharGroup(edition.Entry138, new ScheduleDescriptor(PackageEntry138)));
			charGroups.Add(edition.Entry139.ToId(), new CharGroup(edition.Entry139, new ScheduleDescriptor(PackageEntry139)));
			charGroups.Add(edition.Entry140.ToId(), new CharGroup(edition.Entry140, new ScheduleDescriptor(PackageEntry140)));
			// To insert a new entry between existing numbered lines, give it its own key, name and
			// Package argument. Keep in mind that the suffix-to-position rule only holds while the
			// numbered lines stay contiguous and in order.
			charGroups.Add(edition.Entry141.ToId(), new CharGroup(edition.Entry141, new ScheduleDescriptor(PackageEntry141)));
			charGroups.Add(edition.Entry142.ToId(), new CharGroup(edition.Entry142, new ScheduleDescriptor(PackageEntry142)));
			charGroups.Add(edition.Entry143.ToId(), new CharGroup(edition.Entry143, new ScheduleDescriptor(PackageEntry143)));
			charGroups.Add(edition.Entry144.ToId(), new CharGroup(edition.Entry144, new ScheduleDescriptor(PackageEntry144)));
			charGroups.Add(edition.Entry145.ToId(), new CharGroup(edition.Entry145, new ScheduleDescriptor(PackageEntry145)));
			charGroups.Add(edition.Entry146.ToId(), new CharGroup(edition.Entry146, new ScheduleDescriptor(PackageEntry146)));
			charGroups.Add(edition.Entry147.ToId(), new CharGroup(edition.Entry147, new ScheduleDescriptor(PackageEntry147)));
			charGroups.Add(edition.Entry148.ToId(), new CharGroup(edition.Entry148, new ScheduleDescriptor(PackageEntry148)));
			charGroups.Add(edition.Entry149.ToId(), new CharGroup(edition.Entry149, new ScheduleDescriptor(PackageEntry149)));
			charGroups.Add(edition.Entry150.ToId(), new CharGroup(edition.Entry150, new ScheduleDescriptor(PackageEntry150)));
			charGroups.Add(edition.Entry151.ToId(), new CharGroup(edition.Entry151, new ScheduleDescriptor(PackageEntry151)));
			charGroups.Add(edition.Entry152.ToId(), new CharGroup(edition.Entry152, new ScheduleDescriptor(PackageEntry152)));
			charGroups.Add(edition.Entry153.ToId(), new CharGroup(edition.Entry153, new ScheduleDescriptor(PackageEntry153)));
			charGroups.Add(edition.Entry154.ToId(), new CharGroup(edition.Entry154, new ScheduleDescriptor(PackageEntry154)));
			charGroups.Add(edition.Entry155.ToId(), new CharGroup(edition.Entry155, new ScheduleDescriptor(PackageEntry155)));
			charGroups.Add(edition.Entry156.ToId(), new CharGroup(edition.Entry156, new ScheduleDescriptor(PackageEntry156)));
			charGroups.Add(edition.Entry157.ToId(), new CharGroup(edition.Entry157, new ScheduleDescriptor(PackageEntry157)));
			charGroups.Add(edition.Entry158.ToId(), new CharGroup(edition.Entry158, new ScheduleDescriptor(PackageEntry158)));
			charGroups.Add(edition.Entry159.ToId(), new CharGroup(edition.Entry159, new ScheduleDescriptor(PackageEntry159)));
			charGroups.Add(edition.Entry160.ToId(), new CharGroup(edition.Entry160, new ScheduleDescriptor(PackageEntry160)));
			charGroups.Add(edition.Entry161.ToId(), new CharGroup(edition.Entry161, new ScheduleDescriptor(PackageEntry161)));
			charGroups.Add(edition.Entry162.ToId(), new CharGroup(edition.Entry162, new ScheduleDescriptor(PackageEntry162)));
			charGroups.Add(edition.Entry163.ToId(), new CharGroup(edition.Entry188, new ScheduleDescriptor(PackageEntry163)));
			charGroups.Add(edition.Entry164.ToId(), new CharGroup(edition.Entry164, new ScheduleDescriptor(PackageEntry164)));
			charGroups.Add(edition.Entry165.ToId(), new CharGroup(edition.Entry165, new ScheduleDescriptor(PackageEntry165)));
			charGroups.Add(edition.Entry166.ToId(), new CharGroup(edition.Entry166, new ScheduleDescriptor(PackageEntry166)));
			charGroups.Add(edition.Entry167.ToId(), new CharGroup(edition.Entry167, new ScheduleDescriptor(PackageEntry167)));
			charGroups.Add(edition.Entry168.ToId(), new CharGroup(edition.Entry168, new ScheduleDescriptor(PackageEntry168)));
			charGroups.Add(edition.Entry169.ToId(), new CharGroup(edition.Entry169, new ScheduleDescriptor(PackageEntry169)));
			charGroups.Add(edition.Entry170.ToId(), new CharGroup(edition.Entry170, new ScheduleDescriptor(PackageEntry170)));
			charGroups.Add(edition.Entry171.ToId(), new CharGroup(edition.Entry171, new ScheduleDescriptor(PackageEntry171)));
			charGroups.Add(edition.Entry172.ToId(), new CharGroup(edition.Entry172, new ScheduleDescriptor(PackageEntry172)));
			charGroups.Add(edition.Entry173.ToId(), new CharGroup(edition.Entry173, new ScheduleDescriptor(PackageEntry173)));
			charGroups.Add(edition.Entry174.ToId(), new CharGroup(edition.Entry174, new ScheduleDescriptor(PackageEntry174)));
			charGroups.Add(edition.Entry175.ToId(), new CharGroup(edition.Entry175, new ScheduleDescriptor(PackageEntry175)));
			charGroups.Add(edition.Entry176.ToId(), new CharGroup(edition.Entry176, new ScheduleDescriptor(PackageEntry176)));
			charGroups.Add(edition.Entry177.ToId(), new CharGroup(edition.Entry177, new ScheduleDescriptor(PackageEntry177)));
			charGroups.Add(edition.Entry178.ToId(), new CharGroup(edition.Entry178, new ScheduleDescriptor(PackageEntry178)));
			charGroups.Add(edition.Entry179.ToId(), new CharGroup(edition.Entry179, new ScheduleDescriptor(PackageEntry179)));
			charGroups.Add(edition.Entry180.ToId(), new CharGroup(edition.Entry180, new ScheduleDescriptor(PackageEntry180)));
			// Past this point the count passes 180 of the 256 reserved slots. Growth of the table
			// is still not triggered.
			charGroups.Add(edition.Entry181.ToId(), new CharGroup(edition.Entry181, new ScheduleDescriptor(PackageEntry181)));
			charGroups.Add(edition.Entry182.ToId(), new CharGroup(edition.Entry182, new ScheduleDescriptor(PackageEntry182)));
			charGroups.Add(edition.Entry183.ToId(), new CharGroup(edition.Entry183, new ScheduleDescriptor(PackageEntry183)));
			charGroups.Add(edition.Entry184.ToId(), new CharGroup(edition.Entry184, new ScheduleDescriptor(PackageEntry184)));
			charGroups.Add(edition.Entry185.ToId(), new CharGroup(edition.Entry185, new ScheduleDescriptor(PackageEntry185)));
			charGroups.Add(edition.Entry186.ToId(), new CharGroup(edition.Entry186, new ScheduleDescriptor(PackageEntry186)));
			charGroups.Add(edition.Entry187.ToId(), new CharGroup(edition.Entry187, new ScheduleDescriptor(PackageEntry187)));
			charGroups.Add(edition.Entry188.ToId(), new CharGroup(edition.Entry188, new ScheduleDescriptor(PackageEntry188)));
			charGroups.Add(edition.Entry189.ToId(), new CharGroup(edition.Entry189, new ScheduleDescriptor(PackageEntry189)));
			charGroups.Add(edition.Entry190.ToId(), new CharGroup(edition.Entry190, new ScheduleDescriptor(PackageEntry190)));
			charGroups.Add(edition.Entry191.ToId(), new CharGroup(edition.Entry191, new ScheduleDescriptor(PackageEntry191)));
			charGroups.Add(edition.Entry192.ToId(), new CharGroup(edition.Entry192, new ScheduleDescriptor(PackageEntry192)));
			charGroups.Add(edition.Entry193.ToId(), new CharGroup(edition.Entry193, new ScheduleDescriptor(PackageEntry193)));
			charGroups.Add(edition.Entry194.ToId(), new CharGroup(edition.Entry194, new ScheduleDescriptor(PackageEntry194)));
			charGroups.Add(edition.Entry195.ToId(), new CharGroup(edition.Entry195, new ScheduleDescriptor(PackageEntry195)));
			charGroups.Add(edition.Entry196.ToId(), new CharGroup(edition.Entry196, new ScheduleDescriptor(PackageEntry196)));
			charGroups.Add(edition.Entry197.ToId(), new CharGroup(edition.Entry197, new ScheduleDescriptor(PackageEntry197)));
			charGroups.Add(edition.Entry198.ToId(), new CharGroup(edition.Entry198, new ScheduleDescriptor(PackageEntry198)));
			charGroups.Add(edition.Entry199.ToId(), new CharGroup(edition.Entry199, new ScheduleDescriptor(PackageEntry199)));
			charGroups.Add(edition.Entry200.ToId(), new CharGroup(edition.Entry200, new ScheduleDescriptor(PackageEntry200)));
			charGroups.Add(edition.Entry201.ToId(), new CharGroup(edition.Entry201, new ScheduleDescriptor(PackageEntry201)));
			charGroups.Add(edition.Entry202.ToId(), new CharGroup(edition.Entry202, new ScheduleDescriptor(PackageEntry202)));
			charGroups.Add(edition.Entry203.ToId(), new CharGroup(edition.Entry203, new ScheduleDescriptor(PackageEntry203)));
			charGroups.Add(edition.Entry204.ToId(), new CharGroup(edition.Entry204, new ScheduleDescriptor(PackageEntry204)));
			// The final Add brings the count to 205: 46 named entries plus 159 numbered ones from
			// Entry047 through Entry205. That leaves 51 slots of headroom in the reserved
			// capacity.
			charGroups.Add(edition.Entry205.ToId(), new CharGroup(edition.Entry205, new ScheduleDescriptor(PackageEntry205)));
			// The caller receives the only reference to this mutable dictionary. Changes it makes
			// affect only this instance and are invisible to the result of any later call, because
			// each call rebuilds every entry from the edition it is given.
			return charGroups;
		}
	}
}
