/// <summary>
/// Holds an array of Mnb, built either by converting each element of a yib source with Mnb.c or by
/// cloning a given array; b returns a shallow copy, and kib1RIa wraps the items in a Vib.
/// </summary>
internal sealed class Inb : lib
{
    private readonly Mnb[] items;
    public Inb(yib source) {
        this.items = new Mnb[source.yib1RIi()];
        for (int index = 0; index != this.items.Length; index++) {
            this.items[index] = Mnb.c(source[index]);
        }
    }
    public Inb(Mnb[] source) {
        this.items = (Mnb[])source.Clone();
    }
    public Mnb[] b() {
        return (Mnb[])this.items.Clone();
    }
    public override rib kib1RIa() {
        return new Vib((lib[])this.items);
    }
}
