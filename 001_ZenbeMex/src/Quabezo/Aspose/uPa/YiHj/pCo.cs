/*
 * Wraps the given string in a yCo and returns what jCo.c yields for it.
 */
namespace Quabezo.Aspose.uPa.YiHj
{
sealed class pCo : IUy
{
    public mUy IUyiFd(string d)
    {
return jCo.c(new yCo(d));
}
}
}
