namespace Aspose.Workflow.Demos.TaskWorkflow
{
    using System;
    using Aspose.Workflow.Engine;
    /// <summary>
    /// Close package event.
    /// </summary>
    public class ClosePackage : System.Web.UI.Page
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ClosePackage()
        {
            this.Init += new EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                IEngine engine = EngineManager.Instance.Engine;
                engine.Login("demouser","PASSWORD_PLACEHOLDER");
                IPackage[] packages = engine.PackageAdmin.GetAllPackages();
                foreach(IPackage pkg in packages)
                {
                    engine.PackageAdmin.RemovePackage(pkg);
                }
            }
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
