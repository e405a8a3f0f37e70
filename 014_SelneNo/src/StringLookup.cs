/*
 * Maps integer keys to strings, and a read of a missing key yields null instead of throwing. A new
 * instance is empty until LoadDefaults fills it from pairs of decoded strings. The first string of
 * each pair is an octal number that AddOctalEntry parses into the key. Every write path replaces
 * any existing value, so a repeated key or a second load keeps the last value.
 */
using System;
using System.Collections.Generic;

internal sealed class StringLookup : Dictionary<int, string>
{
    public void SetEntry(int key, string value)
    {
        // Uses the indexer's setter, which adds the key or overwrites its value.
        this[key] = value;
    }
        
    /// <summary>
    /// This indexer hides the Dictionary indexer, so the null-on-missing read applies only through
    /// a StringLookup reference. Through a Dictionary&lt;int, string&gt; reference, a missing key
    /// still throws KeyNotFoundException.
    /// </summary>
    public string this[int lastKey]
    {
        // Checks ContainsKey before reading, so on an empty lookup this[5] returns null instead of
        // throwing.
        get => ContainsKey(lastKey) ? base[lastKey] : null;
        set => base[lastKey] = value;
    }
        
    /// <summary>
    /// Entries are added in call order through AddOctalEntry. If a decoded key is not a valid octal
    /// number, the call throws partway through and the entries already added stay in place.
    /// </summary>
    public void LoadDefaults()
    {
        AddOctalEntry(StringDecoder.DecodeString(312478954), StringDecoder.DecodeString(312676896));
        AddOctalEntry(StringDecoder.DecodeString(312478944), StringDecoder.DecodeString(312669467));
        AddOctalEntry(StringDecoder.DecodeString(312478966), StringDecoder.DecodeString(312641505));
        AddOctalEntry(StringDecoder.DecodeString(312478860), StringDecoder.DecodeString(312713502));
        AddOctalEntry(StringDecoder.DecodeString(312478850), StringDecoder.DecodeString(312713392));
        AddOctalEntry(StringDecoder.DecodeString(312478872), StringDecoder.DecodeString(312713223));
        AddOctalEntry(StringDecoder.DecodeString(312478894), StringDecoder.DecodeString(312641529));
        AddOctalEntry(StringDecoder.DecodeString(312478884), StringDecoder.DecodeString(312641521));
        AddOctalEntry(StringDecoder.DecodeString(312478906), StringDecoder.DecodeString(312641417));
        AddOctalEntry(StringDecoder.DecodeString(312478896), StringDecoder.DecodeString(312641409));
        AddOctalEntry(StringDecoder.DecodeString(312478790), StringDecoder.DecodeString(312641433));
        AddOctalEntry(StringDecoder.DecodeString(312478812), StringDecoder.DecodeString(312641425));
        AddOctalEntry(StringDecoder.DecodeString(312478802), StringDecoder.DecodeString(312713815));
        AddOctalEntry(StringDecoder.DecodeString(312478824), StringDecoder.DecodeString(312642486));
        AddOctalEntry(StringDecoder.DecodeString(312478846), StringDecoder.DecodeString(312713789));
        AddOctalEntry(StringDecoder.DecodeString(312478836), StringDecoder.DecodeString(312714745));
        AddOctalEntry(StringDecoder.DecodeString(312478730), StringDecoder.DecodeString(312714521));
        AddOctalEntry(StringDecoder.DecodeString(312478720), StringDecoder.DecodeString(312642396));
        AddOctalEntry(StringDecoder.DecodeString(312478742), StringDecoder.DecodeString(312642379));
        AddOctalEntry(StringDecoder.DecodeString(312478764), StringDecoder.DecodeString(312714532));
        AddOctalEntry(StringDecoder.DecodeString(312478754), StringDecoder.DecodeString(312641449));
        AddOctalEntry(StringDecoder.DecodeString(312478776), StringDecoder.DecodeString(312714401));
        AddOctalEntry(StringDecoder.DecodeString(312479694), StringDecoder.DecodeString(312714343));
        AddOctalEntry(StringDecoder.DecodeString(312479684), StringDecoder.DecodeString(312715140));
        AddOctalEntry(StringDecoder.DecodeString(312479706), StringDecoder.DecodeString(312715152));
        AddOctalEntry(StringDecoder.DecodeString(312479696), StringDecoder.DecodeString(312641441));
        AddOctalEntry(StringDecoder.DecodeString(312479718), StringDecoder.DecodeString(312641465));
        AddOctalEntry(StringDecoder.DecodeString(312479740), StringDecoder.DecodeString(312641457));
        AddOctalEntry(StringDecoder.DecodeString(312479730), StringDecoder.DecodeString(312715048));
        AddOctalEntry(StringDecoder.DecodeString(312479624), StringDecoder.DecodeString(312641353));
        AddOctalEntry(StringDecoder.DecodeString(312479646), StringDecoder.DecodeString(312641337));
        AddOctalEntry(StringDecoder.DecodeString(312479636), StringDecoder.DecodeString(312641661));
        AddOctalEntry(StringDecoder.DecodeString(312479658), StringDecoder.DecodeString(312642400));
        AddOctalEntry(StringDecoder.DecodeString(312479648), StringDecoder.DecodeString(312640788));
        AddOctalEntry(StringDecoder.DecodeString(312479670), StringDecoder.DecodeString(312641290));
        AddOctalEntry(StringDecoder.DecodeString(312479564), StringDecoder.DecodeString(312641068));
        AddOctalEntry(StringDecoder.DecodeString(312479554), StringDecoder.DecodeString(312640722));
        AddOctalEntry(StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312641512));
        AddOctalEntry(StringDecoder.DecodeString(312479598), StringDecoder.DecodeString(312641329));
        AddOctalEntry(StringDecoder.DecodeString(312479588), StringDecoder.DecodeString(312641391));
        AddOctalEntry(StringDecoder.DecodeString(312479610), StringDecoder.DecodeString(312641033));
        AddOctalEntry(StringDecoder.DecodeString(312479600), StringDecoder.DecodeString(312641145));
        AddOctalEntry(StringDecoder.DecodeString(312479494), StringDecoder.DecodeString(312641055));
        AddOctalEntry(StringDecoder.DecodeString(312479516), StringDecoder.DecodeString(312641345));
        AddOctalEntry(StringDecoder.DecodeString(312479506), StringDecoder.DecodeString(312641407));
        AddOctalEntry(StringDecoder.DecodeString(312479528), StringDecoder.DecodeString(312641575));
        AddOctalEntry(StringDecoder.DecodeString(312479550), StringDecoder.DecodeString(312641770));
        AddOctalEntry(StringDecoder.DecodeString(312479540), StringDecoder.DecodeString(312641225));
        AddOctalEntry(StringDecoder.DecodeString(312479434), StringDecoder.DecodeString(312642435));
        AddOctalEntry(StringDecoder.DecodeString(312479424), StringDecoder.DecodeString(312642513));
        AddOctalEntry(StringDecoder.DecodeString(312479446), StringDecoder.DecodeString(312641994));
        AddOctalEntry(StringDecoder.DecodeString(312479468), StringDecoder.DecodeString(312641649));
        AddOctalEntry(StringDecoder.DecodeString(312479458), StringDecoder.DecodeString(312640536));
        AddOctalEntry(StringDecoder.DecodeString(312479480), StringDecoder.DecodeString(312640760));
        AddOctalEntry(StringDecoder.DecodeString(312479374), StringDecoder.DecodeString(312641948));
        AddOctalEntry(StringDecoder.DecodeString(312479364), StringDecoder.DecodeString(312641217));
        AddOctalEntry(StringDecoder.DecodeString(312479386), StringDecoder.DecodeString(312641836));
        AddOctalEntry(StringDecoder.DecodeString(312479376), StringDecoder.DecodeString(312641825));
        AddOctalEntry(StringDecoder.DecodeString(312479398), StringDecoder.DecodeString(312642507));
        AddOctalEntry(StringDecoder.DecodeString(312479420), StringDecoder.DecodeString(312640881));
        AddOctalEntry(StringDecoder.DecodeString(312479410), StringDecoder.DecodeString(312641595));
        AddOctalEntry(StringDecoder.DecodeString(312479304), StringDecoder.DecodeString(312642425));
        AddOctalEntry(StringDecoder.DecodeString(312479326), StringDecoder.DecodeString(312641241));
        AddOctalEntry(StringDecoder.DecodeString(312479316), StringDecoder.DecodeString(312640625));
        AddOctalEntry(StringDecoder.DecodeString(312479338), StringDecoder.DecodeString(312638924));
        AddOctalEntry(StringDecoder.DecodeString(312479328), StringDecoder.DecodeString(312642455));
        AddOctalEntry(StringDecoder.DecodeString(312479350), StringDecoder.DecodeString(312641819));
        AddOctalEntry(StringDecoder.DecodeString(312479244), StringDecoder.DecodeString(312640563));
        AddOctalEntry(StringDecoder.DecodeString(312479234), StringDecoder.DecodeString(312640860));
        AddOctalEntry(StringDecoder.DecodeString(312479256), StringDecoder.DecodeString(312641085));
        AddOctalEntry(StringDecoder.DecodeString(312479278), StringDecoder.DecodeString(312641233));
        AddOctalEntry(StringDecoder.DecodeString(312479268), StringDecoder.DecodeString(312641805));
        AddOctalEntry(StringDecoder.DecodeString(312479290), StringDecoder.DecodeString(312640592));
        AddOctalEntry(StringDecoder.DecodeString(312479280), StringDecoder.DecodeString(312641794));
        AddOctalEntry(StringDecoder.DecodeString(312480198), StringDecoder.DecodeString(312642041));
        AddOctalEntry(StringDecoder.DecodeString(312480220), StringDecoder.DecodeString(312640605));
        AddOctalEntry(StringDecoder.DecodeString(312480210), StringDecoder.DecodeString(312642000));
        AddOctalEntry(StringDecoder.DecodeString(312480232), StringDecoder.DecodeString(312641257));
        AddOctalEntry(StringDecoder.DecodeString(312480254), StringDecoder.DecodeString(312642343));
        AddOctalEntry(StringDecoder.DecodeString(312480244), StringDecoder.DecodeString(312641641));
        AddOctalEntry(StringDecoder.DecodeString(312480138), StringDecoder.DecodeString(312641479));
        AddOctalEntry(StringDecoder.DecodeString(312480128), StringDecoder.DecodeString(312641864));
        AddOctalEntry(StringDecoder.DecodeString(312480150), StringDecoder.DecodeString(312641699));
        AddOctalEntry(StringDecoder.DecodeString(312480172), StringDecoder.DecodeString(312641876));
        AddOctalEntry(StringDecoder.DecodeString(312480162), StringDecoder.DecodeString(312641888));
        AddOctalEntry(StringDecoder.DecodeString(312480184), StringDecoder.DecodeString(312641249));
        AddOctalEntry(StringDecoder.DecodeString(312480078), StringDecoder.DecodeString(312642531));
        AddOctalEntry(StringDecoder.DecodeString(312480068), StringDecoder.DecodeString(312640652));
        AddOctalEntry(StringDecoder.DecodeString(312480090), StringDecoder.DecodeString(312641273));
        AddOctalEntry(StringDecoder.DecodeString(312480080), StringDecoder.DecodeString(312641265));
        AddOctalEntry(StringDecoder.DecodeString(312480102), StringDecoder.DecodeString(312693310));
        AddOctalEntry(StringDecoder.DecodeString(312480124), StringDecoder.DecodeString(312641161));
        AddOctalEntry(StringDecoder.DecodeString(312480114), StringDecoder.DecodeString(312640572));
        AddOctalEntry(StringDecoder.DecodeString(312480008), StringDecoder.DecodeString(312642312));
        AddOctalEntry(StringDecoder.DecodeString(312480030), StringDecoder.DecodeString(312641153));
        AddOctalEntry(StringDecoder.DecodeString(312480020), StringDecoder.DecodeString(312641554));
        AddOctalEntry(StringDecoder.DecodeString(312480042), StringDecoder.DecodeString(312641177));
        AddOctalEntry(StringDecoder.DecodeString(312480032), StringDecoder.DecodeString(312640517));
        AddOctalEntry(StringDecoder.DecodeString(312480054), StringDecoder.DecodeString(312640864));
        AddOctalEntry(StringDecoder.DecodeString(312479948), StringDecoder.DecodeString(312641169));
        AddOctalEntry(StringDecoder.DecodeString(312479938), StringDecoder.DecodeString(312642350));
        AddOctalEntry(StringDecoder.DecodeString(312479960), StringDecoder.DecodeString(312642446));
        AddOctalEntry(StringDecoder.DecodeString(312479982), StringDecoder.DecodeString(312640701));
        AddOctalEntry(StringDecoder.DecodeString(312479972), StringDecoder.DecodeString(312642472));
        AddOctalEntry(StringDecoder.DecodeString(312479994), StringDecoder.DecodeString(312642389));
        AddOctalEntry(StringDecoder.DecodeString(312479984), StringDecoder.DecodeString(312642333));
        AddOctalEntry(StringDecoder.DecodeString(312479878), StringDecoder.DecodeString(312641193));
        AddOctalEntry(StringDecoder.DecodeString(312479900), StringDecoder.DecodeString(312641754));
        AddOctalEntry(StringDecoder.DecodeString(312479890), StringDecoder.DecodeString(312640821));
        AddOctalEntry(StringDecoder.DecodeString(312479912), StringDecoder.DecodeString(312640709));
        AddOctalEntry(StringDecoder.DecodeString(312479934), StringDecoder.DecodeString(312640770));
        AddOctalEntry(StringDecoder.DecodeString(312479924), StringDecoder.DecodeString(312640641));
        AddOctalEntry(StringDecoder.DecodeString(312479818), StringDecoder.DecodeString(312641841));
        AddOctalEntry(StringDecoder.DecodeString(312479808), StringDecoder.DecodeString(312641612));
        AddOctalEntry(StringDecoder.DecodeString(312479830), StringDecoder.DecodeString(312640741));
        AddOctalEntry(StringDecoder.DecodeString(312479852), StringDecoder.DecodeString(312641185));
        AddOctalEntry(StringDecoder.DecodeString(312479842), StringDecoder.DecodeString(312641497));
        AddOctalEntry(StringDecoder.DecodeString(312479864), StringDecoder.DecodeString(312641626));
        AddOctalEntry(StringDecoder.DecodeString(312479758), StringDecoder.DecodeString(312640849));
        AddOctalEntry(StringDecoder.DecodeString(312479748), StringDecoder.DecodeString(312641672));
        AddOctalEntry(StringDecoder.DecodeString(312479770), StringDecoder.DecodeString(312641981));
        AddOctalEntry(StringDecoder.DecodeString(312479760), StringDecoder.DecodeString(312641687));
        AddOctalEntry(StringDecoder.DecodeString(312479782), StringDecoder.DecodeString(312641321));
        AddOctalEntry(StringDecoder.DecodeString(312479804), StringDecoder.DecodeString(312640804));
        AddOctalEntry(StringDecoder.DecodeString(312479794), StringDecoder.DecodeString(312641791));
        AddOctalEntry(StringDecoder.DecodeString(312480712), StringDecoder.DecodeString(312641967));
        AddOctalEntry(StringDecoder.DecodeString(312480734), StringDecoder.DecodeString(312641209));
        AddOctalEntry(StringDecoder.DecodeString(312480724), StringDecoder.DecodeString(312642522));
        AddOctalEntry(StringDecoder.DecodeString(312480746), StringDecoder.DecodeString(312696196));
        AddOctalEntry(StringDecoder.DecodeString(312480736), StringDecoder.DecodeString(312641930));
        AddOctalEntry(StringDecoder.DecodeString(312480758), StringDecoder.DecodeString(312640556));
        AddOctalEntry(StringDecoder.DecodeString(312480652), StringDecoder.DecodeString(312640637));
        AddOctalEntry(StringDecoder.DecodeString(312480642), StringDecoder.DecodeString(312640615));
        AddOctalEntry(StringDecoder.DecodeString(312480664), StringDecoder.DecodeString(312640658));
        AddOctalEntry(StringDecoder.DecodeString(312480686), StringDecoder.DecodeString(312695711));
        AddOctalEntry(StringDecoder.DecodeString(312480676), StringDecoder.DecodeString(312641985));
        AddOctalEntry(StringDecoder.DecodeString(312480698), StringDecoder.DecodeString(312641201));
        AddOctalEntry(StringDecoder.DecodeString(312480688), StringDecoder.DecodeString(312640585));
        AddOctalEntry(StringDecoder.DecodeString(312480582), StringDecoder.DecodeString(312641566));
        AddOctalEntry(StringDecoder.DecodeString(312480604), StringDecoder.DecodeString(312640691));
        AddOctalEntry(StringDecoder.DecodeString(312480594), StringDecoder.DecodeString(312641097));
        AddOctalEntry(StringDecoder.DecodeString(312480616), StringDecoder.DecodeString(312641304));
        AddOctalEntry(StringDecoder.DecodeString(312480638), StringDecoder.DecodeString(312641089));
        AddOctalEntry(StringDecoder.DecodeString(312480628), StringDecoder.DecodeString(312641113));
        AddOctalEntry(StringDecoder.DecodeString(312480522), StringDecoder.DecodeString(312641105));
        AddOctalEntry(StringDecoder.DecodeString(312480512), StringDecoder.DecodeString(312641129));
        AddOctalEntry(StringDecoder.DecodeString(312480534), StringDecoder.DecodeString(312642019));
        AddOctalEntry(StringDecoder.DecodeString(312480556), StringDecoder.DecodeString(312641121));
        AddOctalEntry(StringDecoder.DecodeString(312480546), StringDecoder.DecodeString(312640678));
    }

    /// <summary>
    /// Parses key in base 8 and stores value under the resulting integer, replacing any value
    /// already held for it.
    /// </summary>
    protected void AddOctalEntry(string key, string value)
    {
        // Convert.ToInt32 with base 8 turns "17" into 15. A digit 8 or 9 raises FormatException,
        // and a number wider than 32 bits raises OverflowException. Base-8 input is read as raw
        // 32-bit two's complement, so "37777777777" gives -1.
        var lastValue = Convert.ToInt32(key, 8);

        this[lastValue] = value;
    }
}
