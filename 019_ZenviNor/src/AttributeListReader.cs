/// <summary>
/// Reads a persistent subentity manager with its attribute list.
/// </summary>
internal sealed class AttributeListReader : PersSubentManagerObject
{
    /// <summary>
    /// clim() runs before the base body is read, so whatever state it sets is in place before any
    /// attribute is read.
    /// </summary>
    public override void ReadBody()
    {
        clim();
        base.ReadBody();
    }

    protected override void ReadAttribute90List()
    {
        // One attribute is read per pass until ffkz() comes within two of clhu(). With clhu() at
        // 20, reading stops once ffkz() reaches 18 or more.
        while (ffkz() < clhu() - 2L)
        {
            this.manager.Attribute90List.Add(this.__ncc14a03a69cc10fd9bfa4222());
            if (clhu() - ffkz() == 1L)
            {
                break;
            }
        }
    }

    internal override string ReadText()
    {
        return clij();
    }

    protected override void ReadTail()
    {
        // clik() runs before the base tail is read.
        clik();
        base.ReadTail();
    }
}
