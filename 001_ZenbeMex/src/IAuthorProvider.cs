/// <summary>
/// Supplies an author as an AsyncState value through a single getter.
/// </summary>
internal interface IAuthorProvider
{
    AsyncState GetAuthor();
}
