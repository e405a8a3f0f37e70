// Stand-in for the grid designer's command object: the designer's settings and one pending command; the callbacks record what the page reports back.
using System.Collections.Generic;
using Aspose.Cells.GridWeb.Data;

namespace Aspose.Cells.GridWeb.Design
{
    public enum DesignCmd
    {
        None, LoadFile, DoubleClick, ImportFile, DoImport, SaveFile, DoSave, New, CellEdit,
        AddSheet, CopySheet, DelSheet, RenameSheet, AddHyperlink, RemoveHyperlink
    }

    public class DesignParameters
    {
        public DesignCmd cmd;
        public string[] SheetNames;
        public PresetStyle presetStyle;
        public string customString;
        public bool EditMode, ForceValid, ShowDefaultGridLine = true, ShowSubmitButton = true, ShowSaveButton, ShowUndoButton,
            ShowHeaderBar = true, ShowTabBar = true, EnableDoubleClickEvent, EnablePaging, EnableStyleDialogbox, EnableClientFreeze,
            EnableClientRowOperations, EnableClientColumnOperations, EnableClientMergeOperations;
        public int MinColumn = 6, MaxColumn = 100, MinRow = 10, MaxRow = 1000, PageSize = 20;
        public string fileName, sheetName;
        public HyperlinkActionType ActionType;
        public string CellCommand, ImageUrl, Target, Text, ToolTip, Url;

        // What the page reported back: messages, the grid's sheet names after an import, the clicked tab.
        public readonly List<string> Messages = new List<string>();
        public int ActiveSheetIndex { get; private set; } = -1;

        public void clearCmd() { cmd = DesignCmd.None; }
        public void showMessage(string message) { Messages.Add(message); }
        public void loadNewSheets(string[] names) { SheetNames = names; }
        public void changeActiveSheetIndex(int index) { ActiveSheetIndex = index; }
    }
}
