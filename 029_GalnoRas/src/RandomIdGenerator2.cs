/// <summary>
/// Provides service which generates anchor.
/// </summary>
/// <seealso cref="ILabelProvider" />
internal sealed class RandomIdGenerator2 : ILabelProvider
{
    /// <summary>
    /// Prevents a default instance of the <see cref="RandomIdGenerator2"/> class from being created.
    /// </summary>
    private RandomIdGenerator2()
    {
    }

    /// <summary>
    /// The instance.
    /// </summary>
    public static readonly ILabelProvider Instance = new RandomIdGenerator2();

    /// <summary>
    /// A single instance is shared by all calls and seeded once from the system clock.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    private string GenerateRandomString()
    {
        return this.GenerateRandomString(8);
    }

    private string GenerateRandomString(int length)
    {
        // 36 symbols over 8 positions give 36^8, about 2.8 trillion, possible strings; repeats are
        // unlikely but not ruled out.
        string charPool = "abcdefghijklmnopqrstuvwxyz0123456789";
        var stringChars = new char[length];

        for (var i = 0; i < stringChars.Length; i++)
        {
            stringChars[i] = charPool[random.Next(charPool.Length)];
        }

        return new string(stringChars);
    }

    /// <summary>
    /// Generates anchor for given page number.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <returns>
    /// Random string as anchor.
    /// </returns>
    public string GenerateAnchor(int pageNumber)
    {
        var randomString = this.GenerateRandomString();
        // For page 3 this gives a value such as "page3_" followed by eight pool characters.
        return string.Format("page{0}_{1}", pageNumber, randomString);
    }
}
