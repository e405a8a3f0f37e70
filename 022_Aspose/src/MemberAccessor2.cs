/*
 * Stores a reflected member after passing it to ArgumentCheck.NotNull; the key selector and pair
 * action fields start unset.
 */
using System.Reflection;
using System.Reflection.Emit;

internal sealed class MemberAccessor2 : IKeyValueStore
{
    private readonly MemberInfo member;
    private KeySelector<object, object> keySelector;
    private PairAction<object, object> pairAction;

    public MemberAccessor2(MemberInfo member) : base()
    {
        ArgumentCheck.NotNull(member,StringTable.DecodeString(2109224512));
        this.member = member;
    }
}
