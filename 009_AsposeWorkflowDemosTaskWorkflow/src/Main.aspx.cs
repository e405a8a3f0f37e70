namespace Aspose.Workflow.Demos.TaskWorkflow
{
    using System;
    /// <summary>
    /// Main window.
    /// </summary>
    public class Main : System.Web.UI.Page
    {
        public Main()
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {    
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
        }
    }
}
