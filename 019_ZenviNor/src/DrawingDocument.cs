/*
 * Stores the parts of a drawing document: a primary info object, a color table, a layer table,
 * four record lists and a map from integer keys to record lists. Each member is a plain get/set
 * pair with no checks, so the document holds whatever a caller assigns, including null. Nothing
 * here builds or links the parts; callers fill them in and read them back.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the tables and lists of a drawing document.
/// </summary>
internal sealed class DrawingDocument
{
    private DocumentProperties4 _primaryInfo;
    private NumericSlots _colorTable;
    private BinaryPackage _layerTable;
    /// <summary>
    /// The lists and the map stay null until their setters run. Each getter returns the same
    /// collection instance it holds, so a caller's Add or Remove on it changes the document's
    /// contents.
    /// </summary>
    private List<ImageRecord> _firstList;
    private List<DocumentProperties5> _secondList;
    /// <summary>
    /// Each integer key owns its own record list; no key is checked and no list is created on
    /// demand.
    /// </summary>
    private Dictionary<int, List<RecordBase6>> _indexedMap;
    private List<DrawingRecord> _thirdList;
    private List<TreeNode4> _fourthList;

    public DocumentProperties4 GetPrimaryInfo()
    {
        return _primaryInfo;
    }

    public void SetPrimaryInfo(DocumentProperties4 value)
    {
        _primaryInfo = value;
    }

    public NumericSlots GetColorTable()
    {
        return _colorTable;
    }

    public void SetColorTable(NumericSlots value)
    {
        _colorTable = value;
    }

    public BinaryPackage GetLayerTable()
    {
        return _layerTable;
    }

    public void SetLayerTable(BinaryPackage value)
    {
        _layerTable = value;
    }

    public List<ImageRecord> GetFirstList()
    {
        return _firstList;
    }

    public void SetFirstList(List<ImageRecord> value)
    {
        _firstList = value;
    }

    public List<DocumentProperties5> GetSecondList()
    {
        return _secondList;
    }

    public void SetSecondList(List<DocumentProperties5> value)
    {
        _secondList = value;
    }

    public Dictionary<int, List<RecordBase6>> GetIndexedMap()
    {
        return _indexedMap;
    }

    public void SetIndexedMap(Dictionary<int, List<RecordBase6>> value)
    {
        _indexedMap = value;
    }

    public List<DrawingRecord> GetThirdList()
    {
        return _thirdList;
    }

    public void SetThirdList(List<DrawingRecord> value)
    {
        _thirdList = value;
    }

    public List<TreeNode4> GetFourthList()
    {
        return _fourthList;
    }

    public void SetFourthList(List<TreeNode4> value)
    {
        _fourthList = value;
    }
}
