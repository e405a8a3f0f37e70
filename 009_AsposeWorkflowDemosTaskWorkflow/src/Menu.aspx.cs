/*
 * User control whose only state is the ParentURL string, which a hosting page or its markup can
 * set and read; its Load handler does nothing and Init only runs the empty designer setup.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow
{
    using System;
    /// <summary>
    /// Menu control class.
    /// </summary>
    public class Menu : System.Web.UI.UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Menu()
        {
            // Both handlers are attached in the constructor, before the control joins the page
            // life cycle, so both fire; Init still runs before Load whatever the order of these
            // two lines.
            this.Load += new EventHandler(this.Page_Load);
            this.Init += new EventHandler(this.Page_Init);
        }

        private string parentURL_;

        public string ParentURL
        {
            get { return this.parentURL_; }
            set { this.parentURL_ = value; }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {    
        }
        #endregion

        private void Page_Init(object sender, System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
        }
    }
}
