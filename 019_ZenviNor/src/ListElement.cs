/*
 * Holds one named entry with its settings, builder, two item-list pairs and a code page, and
 * creates a matching writer on first request. The code page is read from the settings' content in
 * the constructor unless hasPlaceholder is true, in which case it stays null. GetWriter calls
 * CreateWriter once and caches the result, and each writer it creates receives this element and
 * the file name.
 */
using System.Text;


/// <internal/>
internal sealed class ListElement
{
    private bool writerCreated;
    private EntityContextBase writer;
    private string fileName;
    private TreeNode7 settings;
    private SceneGraphBuilder2 logger;
    private ItemListPair2 counter;
    private ItemListPair cache;
    private string codePage;
    public ListElement(string name, TreeNode7 pdfImageObject, SceneGraphBuilder2 parent, bool hasPlaceholder = false)
    {
        SetFileName(name);
        SetSettings(pdfImageObject);
        SetLogger(parent);
        if (!hasPlaceholder)
        {
            // Skipped when hasPlaceholder is true, which leaves the code page null.
            SetCodePage(GetSettings().content.__nc6a06b0058f2c10e37c2a134(1));
        }
        SetCounter(new ItemListPair2());
        SetCache(new ItemListPair());
    }

    public string GetFileName()
    {
        return fileName;
    }

    private void SetFileName(string d)
    {
        fileName = d;
    }

    public TreeNode7 GetSettings()
    {
        return settings;
    }

    private void SetSettings(TreeNode7 d)
    {
        settings = d;
    }

    public SceneGraphBuilder2 GetLogger()
    {
        return logger;
    }

    private void SetLogger(SceneGraphBuilder2 d)
    {
        logger = d;
    }

    public ItemListPair2 GetCounter()
    {
        return counter;
    }

    private void SetCounter(ItemListPair2 d)
    {
        counter = d;
    }

    public ItemListPair GetCache()
    {
        return cache;
    }

    private void SetCache(ItemListPair d)
    {
        cache = d;
    }

    public string GetFormatName()
    {
        return GetSettings().cpeg;
    }

    public string GetCodePage()
    {
        return codePage;
    }

    private void SetCodePage(string d)
    {
        codePage = d;
    }

    /// <internal/>
    public EntityContextBase GetWriter()
    {
        // A flag, not a null check, records creation, so a null result is cached too and
        // CreateWriter never runs twice.
        if (!writerCreated)
        {
            writerCreated = true;
            writer = CreateWriter();
        }
        return writer;
    }

    private EntityContextBase CreateWriter()
    {
        string formatName = GetFormatName();
        if (formatName == ResourceStrings2.GetString(-923325973))
        {
            string page = GetCodePage();
            // Two code pages give no writer and a third gives ObjectGraph. Any other, including a
            // null code page, falls through to CollectionNode.
            if (page == ResourceStrings2.GetString(-923364358) || page == ResourceStrings2.GetString(-923364407))
            {
                return null;
            }
            if (page == ResourceStrings2.GetString(-923304535))
            {
                return new ObjectGraph(this, GetFileName());
            }
            return new CollectionNode(this, GetFileName());
        }
        if (formatName == ResourceStrings2.GetString(-923364375))
        {
            return new LoadOptions3(this, GetFileName());
        }
        // Any other format name has no writer.
        return null;
    }
}
