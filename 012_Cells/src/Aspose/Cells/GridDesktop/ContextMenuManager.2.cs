/*
 * Holds a context menu strip and a set of availability flags, one per menu entry: cut, copy,
 * paste, the insert, delete, comment, hyperlink and hide commands, and three separators. The
 * MenuItemAvailable_ properties only read or write flags in menuEdit and set no item's Visible
 * themselves. UpdateItemVisibility is where the flags take effect. A caller passes a menu item,
 * its flag and the visibility it wants, and a cleared flag hides the item regardless. Changing a
 * flag therefore affects the next UpdateItemVisibility call for that item.
 */
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
   public class ContextMenuManager
    {
        /// <summary>
        /// The strip handed in at construction. The manager never creates or replaces it, and
        /// exposes it read-only through ContextMenu.
        /// </summary>
        ContextMenuStrip contextMenu;
        /// <summary>
        /// Internal, so only code inside the assembly can build a manager. The strip is stored as
        /// given, with no null check.
        /// </summary>
        internal ContextMenuManager(ContextMenuStrip toolstrip)
        {
            this.contextMenu = toolstrip;
        }

        /// <summary>
        /// Returns the same strip reference passed to the constructor, so changes made through it
        /// act on the managed menu.
        /// </summary>
        public ContextMenuStrip ContextMenu
        {
            get { return this.contextMenu; }
        }

        /// <summary>
        /// Availability flags keyed by FlagIndex, shared by every MenuItemAvailable_ property and
        /// read by UpdateItemVisibility. It is created once per manager.
        /// </summary>
        FlagSet3 menuEdit = new FlagSet3();
        /// <summary>
        /// Visibility is the logical AND of the stored flag and bVisible. With the Cut flag
        /// cleared, a call with bVisible true still hides the item; with it set, the item shows
        /// only if bVisible is true. A disabled entry can't be made visible through this method.
        /// </summary>
        internal void UpdateItemVisibility(ToolStripMenuItem item, FlagIndex menuFlag, bool bVisible)
        {
            if (menuEdit.GetFlag(menuFlag))
                item.Visible = bVisible;
            else
                item.Visible = false;
        }

        /// <summary>
        /// 获取/设置 剪切菜单是否可用。
        /// </summary>
        public bool MenuItemAvailable_Cut { get { return menuEdit.GetFlag(FlagIndex.Cut); } set { menuEdit.SetFlag(FlagIndex.Cut, value); } }
        /// <summary>
        /// 获取/设置 复制菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Copy { get { return menuEdit.GetFlag(FlagIndex.Copy); } set { menuEdit.SetFlag(FlagIndex.Copy, value); } }
        /// <summary>
        /// 获取/设置 粘贴复制区菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Paste { get { return menuEdit.GetFlag(FlagIndex.Paste); } set { menuEdit.SetFlag(FlagIndex.Paste, value); } }
        /// <summary>
        /// 获取/设置 分割线1 是否可用
        /// </summary>
        public bool MenuItemAvailable_Separator1 { get { return menuEdit.GetFlag(FlagIndex.Separator1); } set { menuEdit.SetFlag(FlagIndex.Separator1, value); } }

        /// <summary>
        /// 获取/设置 添加行菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_AddRow { get { return menuEdit.GetFlag(FlagIndex.AddRow); } set { menuEdit.SetFlag(FlagIndex.AddRow, value); } }
        /// <summary>
        /// 获取/设置 插入菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Insert { get { return menuEdit.GetFlag(FlagIndex.Insert); } set { menuEdit.SetFlag(FlagIndex.Insert, value); } }
        /// <summary>
        /// 获取/设置 插入行菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_InsertRow { get { return menuEdit.GetFlag(FlagIndex.InsertRow); } set { menuEdit.SetFlag(FlagIndex.InsertRow, value); } }
        /// <summary>
        /// 获取/设置 插入列菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_InsertColumn { get { return menuEdit.GetFlag(FlagIndex.InsertColumn); } set { menuEdit.SetFlag(FlagIndex.InsertColumn, value); } }

        /// <summary>
        /// 获取/设置 删除菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Delete { get { return menuEdit.GetFlag(FlagIndex.Delete); } set { menuEdit.SetFlag(FlagIndex.Delete, value); } }
        /// <summary>
        /// 获取/设置 删除行菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_DeleteRow { get { return menuEdit.GetFlag(FlagIndex.DeleteRow); } set { menuEdit.SetFlag(FlagIndex.DeleteRow, value); } }
        /// <summary>
        /// 获取/设置 删除列菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_DeleteColumn { get { return menuEdit.GetFlag(FlagIndex.DeleteColumn); } set { menuEdit.SetFlag(FlagIndex.DeleteColumn, value); } }
        /// <summary>
        /// 获取/设置 清除内容菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_ClearContents { get { return menuEdit.GetFlag(FlagIndex.ClearContents); } set { menuEdit.SetFlag(FlagIndex.ClearContents, value); } }

        /// <summary>
        /// 获取/设置 分割线2 是否可用
        /// </summary>
        public bool MenuItemAvailable_Separator2 { get { return menuEdit.GetFlag(FlagIndex.Separator2); } set { menuEdit.SetFlag(FlagIndex.Separator2, value); } }

        /// <summary>
        /// 获取/设置 插入批注菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_InsertComment { get { return menuEdit.GetFlag(FlagIndex.InsertComment); } set { menuEdit.SetFlag(FlagIndex.InsertComment, value); } }
        /// <summary>
        /// 获取/设置 删除批注内容菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_DeleteComment { get { return menuEdit.GetFlag(FlagIndex.DeleteComment); } set { menuEdit.SetFlag(FlagIndex.DeleteComment, value); } }

        /// <summary>
        /// 获取/设置 分割线3 是否可用
        /// </summary>
        public bool MenuItemAvailable_Separator3 { get { return menuEdit.GetFlag(FlagIndex.Separator3); } set { menuEdit.SetFlag(FlagIndex.Separator3, value); } }

        /// <summary>
        /// 获取/设置 格式化单元格菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_FormatCells { get { return menuEdit.GetFlag(FlagIndex.FormatCells); } set { menuEdit.SetFlag(FlagIndex.FormatCells, value); } }
        /// <summary>
        /// 获取/设置 创建超链接菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Hyperlink { get { return menuEdit.GetFlag(FlagIndex.Hyperlink); } set { menuEdit.SetFlag(FlagIndex.Hyperlink, value); } }
        /// <summary>
        /// 获取/设置 编辑超链接菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_EditHyperlink { get { return menuEdit.GetFlag(FlagIndex.EditHyperlink); } set { menuEdit.SetFlag(FlagIndex.EditHyperlink, value); } }
        /// <summary>
        /// 获取/设置 打开超链接菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_OpenHyperlink { get { return menuEdit.GetFlag(FlagIndex.OpenHyperlink); } set { menuEdit.SetFlag(FlagIndex.OpenHyperlink, value); } }
        /// <summary>
        /// 获取/设置 移除超链接菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_RemoveHyperlink { get { return menuEdit.GetFlag(FlagIndex.RemoveHyperlink); } set { menuEdit.SetFlag(FlagIndex.RemoveHyperlink, value); } }

        /// <summary>
        /// 获取/设置 隐藏菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_Hide { get { return menuEdit.GetFlag(FlagIndex.Hide); } set { menuEdit.SetFlag(FlagIndex.Hide, value); } }
        /// <summary>
        /// 获取/设置 取消隐藏菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_UnHide { get { return menuEdit.GetFlag(FlagIndex.UnHide); } set { menuEdit.SetFlag(FlagIndex.UnHide, value); } }
        /// <summary>
        /// 获取/设置 全部菜单是否可用
        /// </summary>
        public bool MenuItemAvailable_All
        {
            // Write-only, with no getter. To check a single entry, read its own property.
            set
            {
                // Sets every flag in menuEdit to value at once, overwriting individual properties
                // set earlier. Set single entries after this call to make exceptions.
                menuEdit.SetAll(value);
            }
        }
    }
}
