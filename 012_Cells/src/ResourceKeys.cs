/*
 * Declares a fixed table of identifier constants, each built during type initialization from a
 * string that StringPool.Lookup returns for an integer id. Most are standalone roots made with the
 * ObjectIdentifier constructor. The rest are children made by calling Branch on an earlier key,
 * forming small trees under ResourceKey001, ResourceKey055, ResourceKey056, ResourceKey063 and
 * ResourceKey086. A few fields take another field's value instead of building their own. Static
 * field initializers run in declaration order, so every parent must stay declared above the keys
 * derived from it, or those keys would read null.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// Abstract, with all 130 fields static readonly, so it cannot be instantiated directly and is read
/// through its type name. Each key is fixed once the type is initialized and cannot be reassigned
/// later.
/// </summary>
internal abstract class ResourceKeys
{
    /// <summary>
    /// The only field with internal rather than public access. The sixteen keys ResourceKey002 to
    /// ResourceKey017 below all branch from it.
    /// </summary>
    internal static readonly ObjectIdentifier ResourceKey001 = new ObjectIdentifier(StringPool.Lookup(-188349411));
    /// <summary>
    /// Each child calls Branch on ResourceKey001 with its own pooled string. ResourceKey001 is
    /// assigned before these initializers run because it is declared first; moving it lower would
    /// hand Branch a null receiver.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey002 = ResourceKey001.Branch(StringPool.Lookup(-187720485));
    public static readonly ObjectIdentifier ResourceKey003 = ResourceKey001.Branch(StringPool.Lookup(-187711090));
    public static readonly ObjectIdentifier ResourceKey004 = ResourceKey001.Branch(StringPool.Lookup(-187771430));
    public static readonly ObjectIdentifier ResourceKey005 = ResourceKey001.Branch(StringPool.Lookup(-187771486));
    public static readonly ObjectIdentifier ResourceKey006 = ResourceKey001.Branch(StringPool.Lookup(-187771478));
    public static readonly ObjectIdentifier ResourceKey007 = ResourceKey001.Branch(StringPool.Lookup(-187769318));
    public static readonly ObjectIdentifier ResourceKey008 = ResourceKey001.Branch(StringPool.Lookup(-187771470));
    public static readonly ObjectIdentifier ResourceKey009 = ResourceKey001.Branch(StringPool.Lookup(-187769118));
    public static readonly ObjectIdentifier ResourceKey010 = ResourceKey001.Branch(StringPool.Lookup(-187769110));
    public static readonly ObjectIdentifier ResourceKey011 = ResourceKey001.Branch(StringPool.Lookup(-187769102));
    public static readonly ObjectIdentifier ResourceKey012 = ResourceKey001.Branch(StringPool.Lookup(-187771462));
    public static readonly ObjectIdentifier ResourceKey013 = ResourceKey001.Branch(StringPool.Lookup(-187769147));
    public static readonly ObjectIdentifier ResourceKey014 = ResourceKey001.Branch(StringPool.Lookup(-187944129));
    public static readonly ObjectIdentifier ResourceKey015 = ResourceKey001.Branch(StringPool.Lookup(-187769140));
    public static readonly ObjectIdentifier ResourceKey016 = ResourceKey001.Branch(StringPool.Lookup(-188350104));
    public static readonly ObjectIdentifier ResourceKey017 = ResourceKey001.Branch(StringPool.Lookup(-187769129));
    /// <summary>
    /// ResourceKey018 to ResourceKey062 are independent roots, each built straight from a pooled
    /// string with no parent.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey018 = new ObjectIdentifier(StringPool.Lookup(-188349196));
    public static readonly ObjectIdentifier ResourceKey019 = new ObjectIdentifier(StringPool.Lookup(-188349239));
    public static readonly ObjectIdentifier ResourceKey020 = new ObjectIdentifier(StringPool.Lookup(-188349278));
    public static readonly ObjectIdentifier ResourceKey021 = new ObjectIdentifier(StringPool.Lookup(-188349305));
    public static readonly ObjectIdentifier ResourceKey022 = new ObjectIdentifier(StringPool.Lookup(-188349288));
    public static readonly ObjectIdentifier ResourceKey023 = new ObjectIdentifier(StringPool.Lookup(-188348547));
    public static readonly ObjectIdentifier ResourceKey024 = new ObjectIdentifier(StringPool.Lookup(-188348591));
    public static readonly ObjectIdentifier ResourceKey025 = new ObjectIdentifier(StringPool.Lookup(-188348619));
    public static readonly ObjectIdentifier ResourceKey026 = new ObjectIdentifier(StringPool.Lookup(-188348663));
    public static readonly ObjectIdentifier ResourceKey027 = new ObjectIdentifier(StringPool.Lookup(-188348435));
    public static readonly ObjectIdentifier ResourceKey028 = new ObjectIdentifier(StringPool.Lookup(-188348476));
    public static readonly ObjectIdentifier ResourceKey029 = new ObjectIdentifier(StringPool.Lookup(-188348449));
    public static readonly ObjectIdentifier ResourceKey030 = new ObjectIdentifier(StringPool.Lookup(-188348490));
    public static readonly ObjectIdentifier ResourceKey031 = new ObjectIdentifier(StringPool.Lookup(-188348535));
    public static readonly ObjectIdentifier ResourceKey032 = new ObjectIdentifier(StringPool.Lookup(-187698246));
    public static readonly ObjectIdentifier ResourceKey033 = new ObjectIdentifier(StringPool.Lookup(-188348832));
    public static readonly ObjectIdentifier ResourceKey034 = new ObjectIdentifier(StringPool.Lookup(-188348805));
    public static readonly ObjectIdentifier ResourceKey035 = new ObjectIdentifier(StringPool.Lookup(-188348846));
    public static readonly ObjectIdentifier ResourceKey036 = new ObjectIdentifier(StringPool.Lookup(-188348875));
    public static readonly ObjectIdentifier ResourceKey037 = new ObjectIdentifier(StringPool.Lookup(-188348913));
    public static readonly ObjectIdentifier ResourceKey038 = new ObjectIdentifier(StringPool.Lookup(-188348703));
    public static readonly ObjectIdentifier ResourceKey039 = new ObjectIdentifier(StringPool.Lookup(-188348678));
    public static readonly ObjectIdentifier ResourceKey040 = new ObjectIdentifier(StringPool.Lookup(-188348705));
    public static readonly ObjectIdentifier ResourceKey041 = new ObjectIdentifier(StringPool.Lookup(-188348752));
    public static readonly ObjectIdentifier ResourceKey042 = new ObjectIdentifier(StringPool.Lookup(-188348779));
    public static readonly ObjectIdentifier ResourceKey043 = new ObjectIdentifier(StringPool.Lookup(-188343954));
    public static readonly ObjectIdentifier ResourceKey044 = new ObjectIdentifier(StringPool.Lookup(-188343997));
    public static readonly ObjectIdentifier ResourceKey045 = new ObjectIdentifier(StringPool.Lookup(-188344028));
    public static readonly ObjectIdentifier ResourceKey046 = new ObjectIdentifier(StringPool.Lookup(-188344007));
    public static readonly ObjectIdentifier ResourceKey047 = new ObjectIdentifier(StringPool.Lookup(-188344046));
    public static readonly ObjectIdentifier ResourceKey048 = new ObjectIdentifier(StringPool.Lookup(-188343817));
    public static readonly ObjectIdentifier ResourceKey049 = new ObjectIdentifier(StringPool.Lookup(-188343864));
    public static readonly ObjectIdentifier ResourceKey050 = new ObjectIdentifier(StringPool.Lookup(-188343891));
    public static readonly ObjectIdentifier ResourceKey051 = new ObjectIdentifier(StringPool.Lookup(-188343930));
    public static readonly ObjectIdentifier ResourceKey052 = new ObjectIdentifier(StringPool.Lookup(-188343909));
    public static readonly ObjectIdentifier ResourceKey053 = new ObjectIdentifier(StringPool.Lookup(-188344196));
    public static readonly ObjectIdentifier ResourceKey054 = new ObjectIdentifier(StringPool.Lookup(-188344240));
    public static readonly ObjectIdentifier ResourceKey055 = new ObjectIdentifier(StringPool.Lookup(-188344268));
    public static readonly ObjectIdentifier ResourceKey056 = new ObjectIdentifier(StringPool.Lookup(-188344312));
    public static readonly ObjectIdentifier ResourceKey057 = new ObjectIdentifier(StringPool.Lookup(-188344084));
    public static readonly ObjectIdentifier ResourceKey058 = new ObjectIdentifier(StringPool.Lookup(-188344128));
    public static readonly ObjectIdentifier ResourceKey059 = new ObjectIdentifier(StringPool.Lookup(-188344156));
    /// <summary>
    /// Built from the same pool id as ResourceKey059. The two fields come from separate constructor
    /// calls on that string.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey060 = new ObjectIdentifier(StringPool.Lookup(-188344156));
    public static readonly ObjectIdentifier ResourceKey061 = new ObjectIdentifier(StringPool.Lookup(-188344134));
    public static readonly ObjectIdentifier ResourceKey062 = new ObjectIdentifier(StringPool.Lookup(-188344168));
    /// <summary>
    /// ResourceKey063 branches from ResourceKey056, which is declared above it, and its own
    /// children follow directly. This makes ResourceKey056, then ResourceKey063, then
    /// ResourceKey064 to ResourceKey070 a three-level chain that relies on this order. Its pool id
    /// matches the one ResourceKey004 uses under ResourceKey001, so one branch string appears under
    /// two parents.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey063 = ResourceKey056.Branch(StringPool.Lookup(-187771430));
    /// <summary>
    /// ResourceKey064 to ResourceKey069 reuse the pool ids of ResourceKey006, 007, 008, 010, 011
    /// and 015, placing those branch strings under ResourceKey063 instead of ResourceKey001.
    /// ResourceKey070's id appears nowhere else in this class.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey064 = ResourceKey063.Branch(StringPool.Lookup(-187771478));
    public static readonly ObjectIdentifier ResourceKey065 = ResourceKey063.Branch(StringPool.Lookup(-187769318));
    public static readonly ObjectIdentifier ResourceKey066 = ResourceKey063.Branch(StringPool.Lookup(-187771470));
    public static readonly ObjectIdentifier ResourceKey067 = ResourceKey063.Branch(StringPool.Lookup(-187769110));
    public static readonly ObjectIdentifier ResourceKey068 = ResourceKey063.Branch(StringPool.Lookup(-187769102));
    public static readonly ObjectIdentifier ResourceKey069 = ResourceKey063.Branch(StringPool.Lookup(-187769140));
    public static readonly ObjectIdentifier ResourceKey070 = ResourceKey063.Branch(StringPool.Lookup(-187769122));
    /// <summary>
    /// ResourceKey071 to ResourceKey073 hang under ResourceKey055 and repeat the pool ids of
    /// ResourceKey002, 003 and 004, the first three children of ResourceKey001.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey071 = ResourceKey055.Branch(StringPool.Lookup(-187720485));
    public static readonly ObjectIdentifier ResourceKey072 = ResourceKey055.Branch(StringPool.Lookup(-187711090));
    public static readonly ObjectIdentifier ResourceKey073 = ResourceKey055.Branch(StringPool.Lookup(-187771430));
    /// <summary>
    /// A second child of ResourceKey056 next to ResourceKey063, with a pool id used nowhere else
    /// here.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey074 = ResourceKey056.Branch(StringPool.Lookup(-188222003));
    /// <summary>
    /// ResourceKey075 to ResourceKey107 are standalone roots again, built the same way as
    /// ResourceKey018 to ResourceKey062.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey075 = new ObjectIdentifier(StringPool.Lookup(-188343426));
    public static readonly ObjectIdentifier ResourceKey076 = new ObjectIdentifier(StringPool.Lookup(-188343458));
    public static readonly ObjectIdentifier ResourceKey077 = new ObjectIdentifier(StringPool.Lookup(-188343490));
    public static readonly ObjectIdentifier ResourceKey078 = new ObjectIdentifier(StringPool.Lookup(-188343522));
    public static readonly ObjectIdentifier ResourceKey079 = new ObjectIdentifier(StringPool.Lookup(-188343303));
    public static readonly ObjectIdentifier ResourceKey080 = new ObjectIdentifier(StringPool.Lookup(-188343336));
    public static readonly ObjectIdentifier ResourceKey081 = new ObjectIdentifier(StringPool.Lookup(-188343368));
    public static readonly ObjectIdentifier ResourceKey082 = new ObjectIdentifier(StringPool.Lookup(-188343400));
    public static readonly ObjectIdentifier ResourceKey083 = new ObjectIdentifier(StringPool.Lookup(-188343688));
    public static readonly ObjectIdentifier ResourceKey084 = new ObjectIdentifier(StringPool.Lookup(-188343720));
    public static readonly ObjectIdentifier ResourceKey085 = new ObjectIdentifier(StringPool.Lookup(-188343752));
    public static readonly ObjectIdentifier ResourceKey086 = new ObjectIdentifier(StringPool.Lookup(-188343784));
    public static readonly ObjectIdentifier ResourceKey087 = new ObjectIdentifier(StringPool.Lookup(-188343554));
    public static readonly ObjectIdentifier ResourceKey088 = new ObjectIdentifier(StringPool.Lookup(-188343586));
    public static readonly ObjectIdentifier ResourceKey089 = new ObjectIdentifier(StringPool.Lookup(-188343618));
    public static readonly ObjectIdentifier ResourceKey090 = new ObjectIdentifier(StringPool.Lookup(-188343655));
    public static readonly ObjectIdentifier ResourceKey091 = new ObjectIdentifier(StringPool.Lookup(-188342920));
    public static readonly ObjectIdentifier ResourceKey092 = new ObjectIdentifier(StringPool.Lookup(-188342949));
    public static readonly ObjectIdentifier ResourceKey093 = new ObjectIdentifier(StringPool.Lookup(-188342982));
    public static readonly ObjectIdentifier ResourceKey094 = new ObjectIdentifier(StringPool.Lookup(-188343014));
    public static readonly ObjectIdentifier ResourceKey095 = new ObjectIdentifier(StringPool.Lookup(-188342843));
    public static readonly ObjectIdentifier ResourceKey096 = new ObjectIdentifier(StringPool.Lookup(-188342876));
    public static readonly ObjectIdentifier ResourceKey097 = new ObjectIdentifier(StringPool.Lookup(-188342905));
    public static readonly ObjectIdentifier ResourceKey098 = new ObjectIdentifier(StringPool.Lookup(-188343194));
    public static readonly ObjectIdentifier ResourceKey099 = new ObjectIdentifier(StringPool.Lookup(-188343231));
    public static readonly ObjectIdentifier ResourceKey100 = new ObjectIdentifier(StringPool.Lookup(-188343264));
    public static readonly ObjectIdentifier ResourceKey101 = new ObjectIdentifier(StringPool.Lookup(-188343293));
    public static readonly ObjectIdentifier ResourceKey102 = new ObjectIdentifier(StringPool.Lookup(-188343070));
    public static readonly ObjectIdentifier ResourceKey103 = new ObjectIdentifier(StringPool.Lookup(-188343091));
    public static readonly ObjectIdentifier ResourceKey104 = new ObjectIdentifier(StringPool.Lookup(-188343124));
    public static readonly ObjectIdentifier ResourceKey105 = new ObjectIdentifier(StringPool.Lookup(-188343153));
    public static readonly ObjectIdentifier ResourceKey106 = new ObjectIdentifier(StringPool.Lookup(-188342418));
    public static readonly ObjectIdentifier ResourceKey107 = new ObjectIdentifier(StringPool.Lookup(-188342455));
    /// <summary>
    /// ResourceKey108 to ResourceKey112 are children of ResourceKey086, declared earlier in the
    /// root run. Their pool ids appear nowhere else in this class.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey108 = ResourceKey086.Branch(StringPool.Lookup(-188342488));
    public static readonly ObjectIdentifier ResourceKey109 = ResourceKey086.Branch(StringPool.Lookup(-188342477));
    public static readonly ObjectIdentifier ResourceKey110 = ResourceKey086.Branch(StringPool.Lookup(-188342470));
    public static readonly ObjectIdentifier ResourceKey111 = ResourceKey086.Branch(StringPool.Lookup(-188342515));
    public static readonly ObjectIdentifier ResourceKey112 = ResourceKey086.Branch(StringPool.Lookup(-188342508));
    /// <summary>
    /// ResourceKey113 to ResourceKey116 take the values of ResourceKey095, 096, 097 and 099 instead
    /// of building new identifiers, so each pair holds the same value. ResourceKey098 is not
    /// mirrored. These copies need their sources initialized first, which holds because the sources
    /// are declared earlier.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey113 = ResourceKey095;
    public static readonly ObjectIdentifier ResourceKey114 = ResourceKey096;
    public static readonly ObjectIdentifier ResourceKey115 = ResourceKey097;
    public static readonly ObjectIdentifier ResourceKey116 = ResourceKey099;
    /// <summary>
    /// ResourceKey117 to ResourceKey130 are standalone roots built from their own pool ids, with no
    /// further branching or aliasing.
    /// </summary>
    public static readonly ObjectIdentifier ResourceKey117 = new ObjectIdentifier(StringPool.Lookup(-188342497));
    public static readonly ObjectIdentifier ResourceKey118 = new ObjectIdentifier(StringPool.Lookup(-188342273));
    public static readonly ObjectIdentifier ResourceKey119 = new ObjectIdentifier(StringPool.Lookup(-188342305));
    public static readonly ObjectIdentifier ResourceKey120 = new ObjectIdentifier(StringPool.Lookup(-188342338));
    public static readonly ObjectIdentifier ResourceKey121 = new ObjectIdentifier(StringPool.Lookup(-188342375));
    public static readonly ObjectIdentifier ResourceKey122 = new ObjectIdentifier(StringPool.Lookup(-188342664));
    public static readonly ObjectIdentifier ResourceKey123 = new ObjectIdentifier(StringPool.Lookup(-188342693));
    public static readonly ObjectIdentifier ResourceKey124 = new ObjectIdentifier(StringPool.Lookup(-188342726));
    public static readonly ObjectIdentifier ResourceKey125 = new ObjectIdentifier(StringPool.Lookup(-188342555));
    public static readonly ObjectIdentifier ResourceKey126 = new ObjectIdentifier(StringPool.Lookup(-188342533));
    public static readonly ObjectIdentifier ResourceKey127 = new ObjectIdentifier(StringPool.Lookup(-188342567));
    public static readonly ObjectIdentifier ResourceKey128 = new ObjectIdentifier(StringPool.Lookup(-188342593));
    public static readonly ObjectIdentifier ResourceKey129 = new ObjectIdentifier(StringPool.Lookup(-188342627));
    public static readonly ObjectIdentifier ResourceKey130 = new ObjectIdentifier(StringPool.Lookup(-188345997));
}
