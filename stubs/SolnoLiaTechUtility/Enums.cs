// Stand-in for the vendor library's user-action and data-collection types (enums and log models) that 011_PDFConvert calls.
using System.Collections.Generic;

namespace SolnoLiaTech.Enums
{
    public enum UserActionsEnum
    {
        Upgrade,
        GotoBuy
    }
}

namespace SolnoLiaTech.Model
{
    public enum DataCollectionLogTypeEnum
    {
        行为事件
    }

    /// <summary>
    /// BtnClick and Click are the names the file list and the stamp dialog send for a click; they are
    /// the same event as 点击.
    /// </summary>
    public enum DataCollectionLogContentTypeEnum
    {
        点击,
        会员开通请求,
        BtnClick = 点击,
        Click = 点击
    }

    public class DataCollectionModel
    {
        public DataCollectionModel(DataCollectionLogTypeEnum logType, DataCollectionLogContentTypeEnum contentType)
        {
            log_type = logType;
            log_content = new LogContentModel { content_type = contentType };
        }

        public DataCollectionLogTypeEnum log_type { get; set; }

        public LogContentModel log_content { get; set; }

        public override string ToString()
        {
            return log_type + " " + log_content.content_type + " " + log_content.window + " " + log_content.button;
        }
    }

    public class LogContentModel
    {
        public DataCollectionLogContentTypeEnum content_type { get; set; }
        public object ext_data { get; set; }
        public string button { get; set; }
        public string window { get; set; }
    }

    public class ClickDataExtDataModel
    {
        public string function_module { get; set; }
        public string export_format { get; set; }
        public string output_mode { get; set; }
        public string output_quality { get; set; }
        public string export_mode { get; set; }
        public string split_mode { get; set; }
    }

    public class PaymentRequestDataExtDataModel
    {
        public string function_module { get; set; }
        public string trigger_position { get; set; }
    }
}

namespace SolnoLiaTech.Utility.Qiniu
{
    internal static class NamespaceMarker
    {
    }
}
