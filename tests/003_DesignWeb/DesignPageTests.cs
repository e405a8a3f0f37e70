using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace EnterpriseApplications.Tests.DesignWeb
{
    // Each test is a designer driving design.aspx as the site serves it, with the command in the request.
    public class DesignPageTests : IClassFixture<DesignSite>
    {
        private readonly Designer designer;

        public DesignPageTests(DesignSite site) { designer = new Designer(site); }

        [Fact]
        public void LoadFile_SetsPresetStyleAndOptions_AndTheyStay()
        {
            designer.Get("cmd=LoadFile&presetStyle=Colorful&ShowHeaderBar=false&ShowDefaultGridLine=false&MinRow=2&MinColumn=3");
            string html = designer.Get("");
            Assert.Contains("<td style=\"background-color:#fffff0\"", html);
            Assert.DoesNotContain("<th", html);
            Assert.Contains("<table border=\"0\"", html);
        }

        [Fact]
        public void LoadFile_CustomStyle_IsLaidOverThePreset()
        {
            string html = designer.Get("cmd=LoadFile&presetStyle=Custom&customString=" + System.Uri.EscapeDataString("HeaderBar{color:#123456}"));
            Assert.Contains("<th style=\"color:#123456\">A</th>", html);
            Assert.Equal("Sheet1", Designer.ActiveTab(html));
        }

        [Fact]
        public void ImportFile_ReplacesTheSheets_AndReportsTheirNames()
        {
            string file = Path.Combine(Path.GetTempPath(), "h5-import-" + System.Guid.NewGuid() + ".xlsx");
            XSSFWorkbook book = new XSSFWorkbook();
            book.CreateSheet("Fruit").CreateRow(0).CreateCell(0).SetCellValue("Apple");
            book.CreateSheet("Veg");
            using (FileStream fs = File.Create(file)) book.Write(fs);

            string html = designer.Get("cmd=ImportFile&fileName=" + System.Uri.EscapeDataString(file));
            Assert.Equal("Fruit,Veg", Designer.Reported(html, "sheets"));
            Assert.Equal(new[] { "Fruit", "Veg" }, Designer.Tabs(html));
            Assert.Contains(">Apple</td>", html);
            File.Delete(file);
        }

        [Fact]
        public void SaveFile_WritesTheSheetsAndEditedCells()
        {
            string file = Path.Combine(Path.GetTempPath(), "h5-save-" + System.Guid.NewGuid() + ".xlsx");
            designer.Get("cmd=CellEdit&EditMode=true");
            designer.Post("GridWeb1$0_0", "hello", "__EVENTTARGET", "");
            designer.Get("cmd=AddSheet");
            designer.Get("cmd=SaveFile&fileName=" + System.Uri.EscapeDataString(file));

            using (FileStream fs = File.OpenRead(file))
            {
                IWorkbook book = WorkbookFactory.Create(fs);
                Assert.Equal(2, book.NumberOfSheets);
                Assert.Equal("Sheet2", book.GetSheetAt(1).SheetName);
                Assert.Equal("hello", book.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
            }
            File.Delete(file);
        }

        [Fact]
        public void New_LeavesOneFreshSheet()
        {
            designer.Get("cmd=AddSheet");
            designer.Get("cmd=RenameSheet&sheetName=Old");
            Assert.Equal(new[] { "Sheet1" }, Designer.Tabs(designer.Get("cmd=New")));
        }

        [Fact]
        public void AddSheet_AddsATab()
        {
            designer.Get("cmd=AddSheet");
            Assert.Equal(new[] { "Sheet1", "Sheet2", "Sheet3" }, Designer.Tabs(designer.Get("cmd=AddSheet")));
        }

        [Fact]
        public void CopySheet_CopiesTheActiveSheetWithItsCells()
        {
            designer.Get("cmd=AddSheet");
            designer.ClickTab(1);
            designer.Get("cmd=CellEdit&EditMode=true");
            designer.Post("GridWeb1$2_1", "copied", "__EVENTTARGET", "");
            Assert.Equal(new[] { "Sheet1", "Sheet2", "Sheet2 (2)" }, Designer.Tabs(designer.Get("cmd=CopySheet")));
            Assert.Contains("value=\"copied\"", designer.ClickTab(2));
        }

        [Fact]
        public void TabClick_AfterCopySheet_DoesNotCopyAgain()
        {
            designer.Get("cmd=CopySheet");
            Assert.Equal(new[] { "Sheet1", "Sheet1 (2)" }, Designer.Tabs(designer.ClickTab(1)));
        }

        [Fact]
        public void DelSheet_RemovesTheActiveSheet()
        {
            designer.Get("cmd=AddSheet");
            designer.Get("cmd=AddSheet");
            designer.ClickTab(1);
            string html = designer.Get("cmd=DelSheet");
            Assert.Equal(new[] { "Sheet1", "Sheet3" }, Designer.Tabs(html));
            Assert.Equal("Sheet3", Designer.ActiveTab(html));
        }

        [Fact]
        public void DelSheet_OfTheOnlySheet_LeavesAFreshOne()
        {
            designer.Get("cmd=RenameSheet&sheetName=Only");
            Assert.Equal(new[] { "Sheet1" }, Designer.Tabs(designer.Get("cmd=DelSheet")));
        }

        [Fact]
        public void RenameSheet_RenamesTheActiveSheet()
        {
            designer.Get("cmd=AddSheet");
            designer.ClickTab(1);
            Assert.Equal(new[] { "Sheet1", "Totals" }, Designer.Tabs(designer.Get("cmd=RenameSheet&sheetName=Totals")));
        }

        [Fact]
        public void CellEdit_SetsTheOptions_AndLeavesTheStyle()
        {
            designer.Get("cmd=LoadFile&presetStyle=Colorful");
            string html = designer.Get("cmd=CellEdit&EditMode=true&ShowHeaderBar=false&presetStyle=Standard");
            Assert.Contains("<input name=\"GridWeb1$0_0\"", html);
            Assert.DoesNotContain("<th", html);
            Assert.Contains("<td style=\"background-color:#fffff0\"", html);
        }

        [Fact]
        public void Hyperlink_IsAddedAtTheClickedCell_AndRemoved()
        {
            designer.ClickCell(1, 2);
            string html = designer.Get("cmd=AddHyperlink&Url=http://localhost/a&Text=Go&Target=_blank&ToolTip=tip");
            Assert.Contains("cell:1:1&#39;)\"></td><td style=\"background-color:#cce5ff\"><a href=\"http://localhost/a\" target=\"_blank\" title=\"tip\">Go</a>", html);
            Assert.DoesNotContain("<a href=\"http://localhost/a\"", designer.Get("cmd=RemoveHyperlink"));
        }

        [Fact]
        public void Hyperlink_WithoutASelectedCell_AsksForOne()
        {
            Assert.Equal(new[] { "Please select a cell first!" }, Designer.Messages(designer.Get("cmd=AddHyperlink&Url=http://localhost/a")));
            Assert.Equal(new[] { "Please select a cell first!" }, Designer.Messages(designer.Get("cmd=RemoveHyperlink")));
        }

        [Fact]
        public void TabClick_ReportsTheNewActiveSheet()
        {
            designer.Get("cmd=AddSheet");
            string html = designer.ClickTab(1);
            Assert.Equal("1", Designer.Reported(html, "activesheet"));
            Assert.Equal("Sheet2", Designer.ActiveTab(html));
        }

        [Fact]
        public void FailingCommand_IsReportedOnce_AndTheGridStays()
        {
            designer.Get("cmd=AddSheet");
            string html = designer.Get("cmd=ImportFile&fileName=/nonexistent/book.xlsx");
            Assert.Single(Designer.Messages(html));
            Assert.Contains("/nonexistent/book.xlsx", Designer.Messages(html)[0]);
            Assert.Equal(new[] { "Sheet1", "Sheet2" }, Designer.Tabs(html));
        }

        [Fact]
        public void SheetNames_RebuildTheSheetsOnAFirstRequestOnly()
        {
            Assert.Equal(new[] { "A", "B" }, Designer.Tabs(designer.Get("SheetNames=A,B")));
            Assert.Equal(new[] { "A", "B" }, Designer.Tabs(designer.Post("SheetNames", "X", "__EVENTTARGET", "")));
        }
    }
}
