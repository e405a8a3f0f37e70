using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Base abstract class for formatting blocks
/// </summary>
abstract class ComparisonNode3
{
    #region Fields

    string _changeId;
    List<string> _state;
    int _stateIndex = 0;
    ChangeType _changeType;
    /// <summary>
    /// Each *Read flag records whether the matching snapshot field holds a captured value, so a
    /// captured null is still told apart from "not read yet".
    /// </summary>
    bool _changeTypeRead = false;
    List<StyleChangeInfo> newStyle;
    bool _styleChangesRead = false;
    List<ComparisonNode3> _newElements;
    bool _newElementsRead = false;
    /// <summary>
    /// Starts as an empty list, so GetChildNodes returns a list before any child is added.
    /// </summary>
    protected List<ComparisonNode3> childNodes = new List<ComparisonNode3>();


    #endregion

    #region Changes properties

    public abstract string GetDisplayText();

    /// <summary>
    /// Internal change type field getter
    /// </summary>
    internal abstract ChangeType ReadChangeType();

    /// <summary>
    /// Internal change type field setter
    /// </summary>
    internal abstract void WriteChangeType(ChangeType type);

    /// <summary>
    /// Changed elements getter.
    /// </summary>
    internal abstract List<ComparisonNode3> ReadChildren();

    /// <summary>
    /// Changed elements setter.
    /// </summary>
    internal abstract void WriteChildren(List<ComparisonNode3> elements);

    /// <summary>
    /// Changed element setter.
    /// </summary>
    internal abstract void AttachChild(ComparisonNode3 element);

    /// <summary>
    /// New style getter
    /// </summary>
    internal abstract List<StyleChangeInfo> ReadStyleChanges();

    /// <summary>
    /// New style setter
    /// </summary>
    internal abstract void WriteStyleChanges(List<StyleChangeInfo> newStyle);

    /// <summary>
    /// Internal document style object getter
    /// </summary>
    internal abstract object ReadSource();

    /// <summary>
    /// Style change field getter
    /// </summary>
    internal abstract string GetKey();

    #endregion

    #region Internal methods

    /// <summary>
    /// Internal block getter
    /// </summary>
    internal List<ComparisonNode3> GetChildNodes()
    {
        return childNodes;
    }

    /// <summary>
    /// Internal document style getter
    /// </summary>
    internal abstract ChartTitleStyle ReadStyleTarget();

    /// <summary>
    /// Internal document style setter
    /// </summary>
    internal abstract void WriteStyleTarget(ChartTitleStyle docStyle);

    /// <summary>
    /// Internal bounding box getter
    /// </summary>
    internal abstract RectangleF ReadBounds();

    /// <summary>
    /// Internal bounding box setter
    /// </summary>
    internal abstract void WriteBounds(RectangleF box);

    internal string GetText()
    {
        return _changeId;
    }

    internal void SetText(string value)
    {
        _changeId = value;
    }

    internal List<string> GetLabels()
    {
        return _state;
    }

    internal void SetLabels(List<string> value)
    {
        _state = value;
    }

    internal int GetOrdinal()
    {
        return _stateIndex;
    }

    internal void SetOrdinal(int value)
    {
        _stateIndex = value;
    }

    #endregion

    #region Methods overrides

    /// <summary>
    /// Re-Read overriden properties
    /// </summary>
    internal virtual void EnsureLoaded()
    {
        // Reading change type
        if (!_changeTypeRead)
        {
            // Each value is captured once. Repeated calls keep the first snapshot until Rollback
            // clears the flag.
            _changeType = ReadChangeType();
            _changeTypeRead = true;
        }

        // Reading new style info
        if (!_styleChangesRead)
        {
            newStyle = ReadStyleChanges();
            _styleChangesRead = true;
        }

        // Reading new elements
        if (!_newElementsRead)
        {
            _newElements = ReadChildren();
            _newElementsRead = true;
        }
    }

    /// <summary>
    /// Rollback overriden properties
    /// </summary>
    internal virtual void Rollback()
    {
        // Rollback change type
        if (_changeTypeRead)
        {
            // Restores the captured change type and clears the flag so that a later EnsureLoaded
            // takes a fresh snapshot.
            WriteChangeType(_changeType);
            _changeTypeRead = false;
        }

        // Rollback style
        if (_styleChangesRead)
        {
            // The snapshot is written back first, so the reapply loop below reads the restored
            // list.
            WriteStyleChanges(newStyle);
            newStyle = null;
            _styleChangesRead = false;

            if (ReadStyleChanges() != null)
            {
                if (ReadStyleTarget() != null)
                {
                    // Each NewValue is set on the public property of the same name on the style
                    // target. Names with no such property or no public setter are skipped
                    // silently, and a value of the wrong type makes Invoke throw.
                    foreach (StyleChangeInfo info in ReadStyleChanges())
                        ReadStyleTarget().GetType().GetProperty(info.PropertyName)?.GetSetMethod()?.Invoke(ReadStyleTarget(), new object[] { info.NewValue });
                }
            }
        }

        // Rollback new elements
        if (_newElementsRead)
        {
            // Restores the captured children and clears the flag so that the next EnsureLoaded
            // reads them again.
            WriteChildren(_newElements);
            _newElements = null;
            _newElementsRead = false;
        }
    }

    #endregion
}
