/// <summary>
/// Each of the 141 static methods builds a new PathAdapter around the Color2 value with the same
/// number and returns it as a DisposableResource. The methods differ only in which Color2 getter
/// they call, and the class keeps no state between calls.
/// </summary>
internal sealed class PrimitiveFactory
{
    /// <summary>
    /// Every call allocates a fresh PathAdapter, so two calls never return the same instance; the
    /// later methods follow the same pattern.
    /// </summary>
    public static DisposableResource CreateWrapper001()
    {
        return new PathAdapter(Color2.GetColor001());
    }

    public static DisposableResource CreateWrapper002()
    {
        return new PathAdapter(Color2.GetColor002());
    }

    public static DisposableResource CreateWrapper003()
    {
        return new PathAdapter(Color2.GetColor003());
    }

    public static DisposableResource CreateWrapper004()
    {
        return new PathAdapter(Color2.GetColor004());
    }

    public static DisposableResource CreateWrapper005()
    {
        return new PathAdapter(Color2.GetColor005());
    }

    public static DisposableResource CreateWrapper006()
    {
        return new PathAdapter(Color2.GetColor006());
    }

    public static DisposableResource CreateWrapper007()
    {
        return new PathAdapter(Color2.GetColor007());
    }

    public static DisposableResource CreateWrapper008()
    {
        return new PathAdapter(Color2.GetColor008());
    }

    public static DisposableResource CreateWrapper009()
    {
        return new PathAdapter(Color2.GetColor009());
    }

    public static DisposableResource CreateWrapper010()
    {
        return new PathAdapter(Color2.GetColor010());
    }

    public static DisposableResource CreateWrapper011()
    {
        return new PathAdapter(Color2.GetColor011());
    }

    public static DisposableResource CreateWrapper012()
    {
        return new PathAdapter(Color2.GetColor012());
    }

    public static DisposableResource CreateWrapper013()
    {
        return new PathAdapter(Color2.GetColor013());
    }

    public static DisposableResource CreateWrapper014()
    {
        return new PathAdapter(Color2.GetColor014());
    }

    public static DisposableResource CreateWrapper015()
    {
        return new PathAdapter(Color2.GetColor015());
    }

    public static DisposableResource CreateWrapper016()
    {
        return new PathAdapter(Color2.GetColor016());
    }

    public static DisposableResource CreateWrapper017()
    {
        return new PathAdapter(Color2.GetColor017());
    }

    public static DisposableResource CreateWrapper018()
    {
        return new PathAdapter(Color2.GetColor018());
    }

    public static DisposableResource CreateWrapper019()
    {
        return new PathAdapter(Color2.GetColor019());
    }

    public static DisposableResource CreateWrapper020()
    {
        return new PathAdapter(Color2.GetColor020());
    }

    public static DisposableResource CreateWrapper021()
    {
        return new PathAdapter(Color2.GetColor021());
    }

    public static DisposableResource CreateWrapper022()
    {
        return new PathAdapter(Color2.GetColor022());
    }

    public static DisposableResource CreateWrapper023()
    {
        return new PathAdapter(Color2.GetColor023());
    }

    public static DisposableResource CreateWrapper024()
    {
        return new PathAdapter(Color2.GetColor024());
    }

    public static DisposableResource CreateWrapper025()
    {
        return new PathAdapter(Color2.GetColor025());
    }

    public static DisposableResource CreateWrapper026()
    {
        return new PathAdapter(Color2.GetColor026());
    }

    public static DisposableResource CreateWrapper027()
    {
        return new PathAdapter(Color2.GetColor027());
    }

    public static DisposableResource CreateWrapper028()
    {
        return new PathAdapter(Color2.GetColor028());
    }

    public static DisposableResource CreateWrapper029()
    {
        return new PathAdapter(Color2.GetColor029());
    }

    public static DisposableResource CreateWrapper030()
    {
        return new PathAdapter(Color2.GetColor030());
    }

    public static DisposableResource CreateWrapper031()
    {
        return new PathAdapter(Color2.GetColor031());
    }

    public static DisposableResource CreateWrapper032()
    {
        return new PathAdapter(Color2.GetColor032());
    }

    public static DisposableResource CreateWrapper033()
    {
        return new PathAdapter(Color2.GetColor033());
    }

    public static DisposableResource CreateWrapper034()
    {
        return new PathAdapter(Color2.GetColor034());
    }

    public static DisposableResource CreateWrapper035()
    {
        return new PathAdapter(Color2.GetColor035());
    }

    public static DisposableResource CreateWrapper036()
    {
        return new PathAdapter(Color2.GetColor036());
    }

    public static DisposableResource CreateWrapper037()
    {
        return new PathAdapter(Color2.GetColor037());
    }

    public static DisposableResource CreateWrapper038()
    {
        return new PathAdapter(Color2.GetColor038());
    }

    public static DisposableResource CreateWrapper039()
    {
        return new PathAdapter(Color2.GetColor039());
    }

    public static DisposableResource CreateWrapper040()
    {
        return new PathAdapter(Color2.GetColor040());
    }

    public static DisposableResource CreateWrapper041()
    {
        return new PathAdapter(Color2.GetColor041());
    }

    public static DisposableResource CreateWrapper042()
    {
        return new PathAdapter(Color2.GetColor042());
    }

    public static DisposableResource CreateWrapper043()
    {
        return new PathAdapter(Color2.GetColor043());
    }

    public static DisposableResource CreateWrapper044()
    {
        return new PathAdapter(Color2.GetColor044());
    }

    public static DisposableResource CreateWrapper045()
    {
        return new PathAdapter(Color2.GetColor045());
    }

    public static DisposableResource CreateWrapper046()
    {
        return new PathAdapter(Color2.GetColor046());
    }

    public static DisposableResource CreateWrapper047()
    {
        return new PathAdapter(Color2.GetColor047());
    }

    public static DisposableResource CreateWrapper048()
    {
        return new PathAdapter(Color2.GetColor048());
    }

    public static DisposableResource CreateWrapper049()
    {
        return new PathAdapter(Color2.GetColor049());
    }

    public static DisposableResource CreateWrapper050()
    {
        return new PathAdapter(Color2.GetColor050());
    }

    public static DisposableResource CreateWrapper051()
    {
        return new PathAdapter(Color2.GetColor051());
    }

    public static DisposableResource CreateWrapper052()
    {
        return new PathAdapter(Color2.GetColor052());
    }

    public static DisposableResource CreateWrapper053()
    {
        return new PathAdapter(Color2.GetColor053());
    }

    public static DisposableResource CreateWrapper054()
    {
        return new PathAdapter(Color2.GetColor054());
    }

    public static DisposableResource CreateWrapper055()
    {
        return new PathAdapter(Color2.GetColor055());
    }

    public static DisposableResource CreateWrapper056()
    {
        return new PathAdapter(Color2.GetColor056());
    }

    public static DisposableResource CreateWrapper057()
    {
        return new PathAdapter(Color2.GetColor057());
    }

    public static DisposableResource CreateWrapper058()
    {
        return new PathAdapter(Color2.GetColor058());
    }

    public static DisposableResource CreateWrapper059()
    {
        return new PathAdapter(Color2.GetColor059());
    }

    public static DisposableResource CreateWrapper060()
    {
        return new PathAdapter(Color2.GetColor060());
    }

    public static DisposableResource CreateWrapper061()
    {
        return new PathAdapter(Color2.GetColor061());
    }

    public static DisposableResource CreateWrapper062()
    {
        return new PathAdapter(Color2.GetColor062());
    }

    public static DisposableResource CreateWrapper063()
    {
        return new PathAdapter(Color2.GetColor063());
    }

    public static DisposableResource CreateWrapper064()
    {
        return new PathAdapter(Color2.GetColor064());
    }

    public static DisposableResource CreateWrapper065()
    {
        return new PathAdapter(Color2.GetColor065());
    }

    public static DisposableResource CreateWrapper066()
    {
        return new PathAdapter(Color2.GetColor066());
    }

    public static DisposableResource CreateWrapper067()
    {
        return new PathAdapter(Color2.GetColor067());
    }

    public static DisposableResource CreateWrapper068()
    {
        return new PathAdapter(Color2.GetColor068());
    }

    public static DisposableResource CreateWrapper069()
    {
        return new PathAdapter(Color2.GetColor069());
    }

    public static DisposableResource CreateWrapper070()
    {
        return new PathAdapter(Color2.GetColor070());
    }

    public static DisposableResource CreateWrapper071()
    {
        return new PathAdapter(Color2.GetColor071());
    }

    public static DisposableResource CreateWrapper072()
    {
        return new PathAdapter(Color2.GetColor072());
    }

    public static DisposableResource CreateWrapper073()
    {
        return new PathAdapter(Color2.GetColor073());
    }

    public static DisposableResource CreateWrapper074()
    {
        return new PathAdapter(Color2.GetColor074());
    }

    public static DisposableResource CreateWrapper075()
    {
        return new PathAdapter(Color2.GetColor075());
    }

    public static DisposableResource CreateWrapper076()
    {
        return new PathAdapter(Color2.GetColor076());
    }

    public static DisposableResource CreateWrapper077()
    {
        return new PathAdapter(Color2.GetColor077());
    }

    public static DisposableResource CreateWrapper078()
    {
        return new PathAdapter(Color2.GetColor078());
    }

    public static DisposableResource CreateWrapper079()
    {
        return new PathAdapter(Color2.GetColor079());
    }

    public static DisposableResource CreateWrapper080()
    {
        return new PathAdapter(Color2.GetColor080());
    }

    public static DisposableResource CreateWrapper081()
    {
        return new PathAdapter(Color2.GetColor081());
    }

    public static DisposableResource CreateWrapper082()
    {
        return new PathAdapter(Color2.GetColor082());
    }

    public static DisposableResource CreateWrapper083()
    {
        return new PathAdapter(Color2.GetColor083());
    }

    public static DisposableResource CreateWrapper084()
    {
        return new PathAdapter(Color2.GetColor084());
    }

    public static DisposableResource CreateWrapper085()
    {
        return new PathAdapter(Color2.GetColor085());
    }

    public static DisposableResource CreateWrapper086()
    {
        return new PathAdapter(Color2.GetColor086());
    }

    public static DisposableResource CreateWrapper087()
    {
        return new PathAdapter(Color2.GetColor087());
    }

    public static DisposableResource CreateWrapper088()
    {
        return new PathAdapter(Color2.GetColor088());
    }

    public static DisposableResource CreateWrapper089()
    {
        return new PathAdapter(Color2.GetColor089());
    }

    public static DisposableResource CreateWrapper090()
    {
        return new PathAdapter(Color2.GetColor090());
    }

    public static DisposableResource CreateWrapper091()
    {
        return new PathAdapter(Color2.GetColor091());
    }

    public static DisposableResource CreateWrapper092()
    {
        return new PathAdapter(Color2.GetColor092());
    }

    public static DisposableResource CreateWrapper093()
    {
        return new PathAdapter(Color2.GetColor093());
    }

    public static DisposableResource CreateWrapper094()
    {
        return new PathAdapter(Color2.GetColor094());
    }

    public static DisposableResource CreateWrapper095()
    {
        return new PathAdapter(Color2.GetColor095());
    }

    public static DisposableResource CreateWrapper096()
    {
        return new PathAdapter(Color2.GetColor096());
    }

    public static DisposableResource CreateWrapper097()
    {
        return new PathAdapter(Color2.GetColor097());
    }

    public static DisposableResource CreateWrapper098()
    {
        return new PathAdapter(Color2.GetColor098());
    }

    public static DisposableResource CreateWrapper099()
    {
        return new PathAdapter(Color2.GetColor099());
    }

    public static DisposableResource CreateWrapper100()
    {
        return new PathAdapter(Color2.GetColor100());
    }

    public static DisposableResource CreateWrapper101()
    {
        return new PathAdapter(Color2.GetColor101());
    }

    public static DisposableResource CreateWrapper102()
    {
        return new PathAdapter(Color2.GetColor102());
    }

    public static DisposableResource CreateWrapper103()
    {
        return new PathAdapter(Color2.GetColor103());
    }

    public static DisposableResource CreateWrapper104()
    {
        return new PathAdapter(Color2.GetColor104());
    }

    public static DisposableResource CreateWrapper105()
    {
        return new PathAdapter(Color2.GetColor105());
    }

    public static DisposableResource CreateWrapper106()
    {
        return new PathAdapter(Color2.GetColor106());
    }

    public static DisposableResource CreateWrapper107()
    {
        return new PathAdapter(Color2.GetColor107());
    }

    public static DisposableResource CreateWrapper108()
    {
        return new PathAdapter(Color2.GetColor108());
    }

    public static DisposableResource CreateWrapper109()
    {
        return new PathAdapter(Color2.GetColor109());
    }

    public static DisposableResource CreateWrapper110()
    {
        return new PathAdapter(Color2.GetColor110());
    }

    public static DisposableResource CreateWrapper111()
    {
        return new PathAdapter(Color2.GetColor111());
    }

    public static DisposableResource CreateWrapper112()
    {
        return new PathAdapter(Color2.GetColor112());
    }

    public static DisposableResource CreateWrapper113()
    {
        return new PathAdapter(Color2.GetColor113());
    }

    public static DisposableResource CreateWrapper114()
    {
        return new PathAdapter(Color2.GetColor114());
    }

    public static DisposableResource CreateWrapper115()
    {
        return new PathAdapter(Color2.GetColor115());
    }

    public static DisposableResource CreateWrapper116()
    {
        return new PathAdapter(Color2.GetColor116());
    }

    public static DisposableResource CreateWrapper117()
    {
        return new PathAdapter(Color2.GetColor117());
    }

    public static DisposableResource CreateWrapper118()
    {
        return new PathAdapter(Color2.GetColor118());
    }

    public static DisposableResource CreateWrapper119()
    {
        return new PathAdapter(Color2.GetColor119());
    }

    public static DisposableResource CreateWrapper120()
    {
        return new PathAdapter(Color2.GetColor120());
    }

    public static DisposableResource CreateWrapper121()
    {
        return new PathAdapter(Color2.GetColor121());
    }

    public static DisposableResource CreateWrapper122()
    {
        return new PathAdapter(Color2.GetColor122());
    }

    public static DisposableResource CreateWrapper123()
    {
        return new PathAdapter(Color2.GetColor123());
    }

    public static DisposableResource CreateWrapper124()
    {
        return new PathAdapter(Color2.GetColor124());
    }

    public static DisposableResource CreateWrapper125()
    {
        return new PathAdapter(Color2.GetColor125());
    }

    public static DisposableResource CreateWrapper126()
    {
        return new PathAdapter(Color2.GetColor126());
    }

    public static DisposableResource CreateWrapper127()
    {
        return new PathAdapter(Color2.GetColor127());
    }

    public static DisposableResource CreateWrapper128()
    {
        return new PathAdapter(Color2.GetColor128());
    }

    public static DisposableResource CreateWrapper129()
    {
        return new PathAdapter(Color2.GetColor129());
    }

    public static DisposableResource CreateWrapper130()
    {
        return new PathAdapter(Color2.GetColor130());
    }

    public static DisposableResource CreateWrapper131()
    {
        return new PathAdapter(Color2.GetColor131());
    }

    public static DisposableResource CreateWrapper132()
    {
        return new PathAdapter(Color2.GetColor132());
    }

    public static DisposableResource CreateWrapper133()
    {
        return new PathAdapter(Color2.GetColor133());
    }

    public static DisposableResource CreateWrapper134()
    {
        return new PathAdapter(Color2.GetColor134());
    }

    public static DisposableResource CreateWrapper135()
    {
        return new PathAdapter(Color2.GetColor135());
    }

    public static DisposableResource CreateWrapper136()
    {
        return new PathAdapter(Color2.GetColor136());
    }

    public static DisposableResource CreateWrapper137()
    {
        return new PathAdapter(Color2.GetColor137());
    }

    public static DisposableResource CreateWrapper138()
    {
        return new PathAdapter(Color2.GetColor138());
    }

    public static DisposableResource CreateWrapper139()
    {
        return new PathAdapter(Color2.GetColor139());
    }

    public static DisposableResource CreateWrapper140()
    {
        return new PathAdapter(Color2.GetColor140());
    }

    public static DisposableResource CreateWrapper141()
    {
        return new PathAdapter(Color2.GetColor141());
    }
}
