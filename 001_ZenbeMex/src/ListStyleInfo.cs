/*
 * Holds the settings for one list: whether it uses bullets, its id, level, number and bullet
 * formats, template, start index, level count and whether numbering restarts. Only isBullet is
 * fixed once the object is built; every other value can be changed through its setter after
 * construction.
 */
using ZenbeMex.Lists;

internal sealed class ListStyleInfo
{
    private readonly bool isBullet;
    private ListLevel level;
    private int listId;
    private int startIndex;
    private FormatSpec numberFormat;
    private ListTemplate template;
    private int levelCount;
    private FormatSpec bulletFormat;
    private bool restartNumbering;

    /// <summary>
    /// The position argument becomes the list id and inList sets the bullet flag; numbering starts
    /// at 1 with the BulletDefault template, and the formats and level stay null until they are
    /// set.
    /// </summary>
    internal ListStyleInfo(int position, bool inList)
    {
        listId = position;
        isBullet = inList;
        startIndex = 1;
        template = ListTemplate.BulletDefault;
    }

    internal bool IsBullet()
    {
        return isBullet;
    }

    internal ListLevel GetLevel()
    {
        return level;
    }

    internal void SetLevel(ListLevel value)
    {
        level = value;
    }

    internal int GetListId()
    {
        return listId;
    }

    internal void SetListId(int value)
    {
        listId = value;
    }

    internal int GetStartIndex()
    {
        return startIndex;
    }

    internal void SetStartIndex(int value)
    {
        startIndex = value;
    }

    internal int GetLastIndex()
    {
        // This is the index of the last level when levels count up from the start index; for
        // example, start 1 with 3 levels gives 3, and a level count of 0 gives start-1.
        return GetStartIndex() + GetLevelCount() - 1;
    }

    internal FormatSpec GetNumberFormat()
    {
        return numberFormat;
    }

    internal void SetNumberFormat(FormatSpec value)
    {
        numberFormat = value;
    }

    internal ListTemplate GetTemplate()
    {
        return template;
    }

    internal void SetTemplate(ListTemplate value)
    {
        template = value;
    }

    internal int GetLevelCount()
    {
        return levelCount;
    }

    internal void SetLevelCount(int value)
    {
        levelCount = value;
    }

    internal FormatSpec GetBulletFormat()
    {
        return bulletFormat;
    }

    internal void SetBulletFormat(FormatSpec value)
    {
        bulletFormat = value;
    }

    internal bool GetRestartNumbering()
    {
        return restartNumbering;
    }

    internal void SetRestartNumbering(bool value)
    {
        restartNumbering = value;
    }
}
