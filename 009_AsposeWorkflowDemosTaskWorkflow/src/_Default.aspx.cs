namespace Aspose.Workflow.Demos.TaskWorkflow
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	///		Summary description for _Default.
	/// </summary>
	public class _Default : System.Web.UI.Page 
	{
		#region Code to under init
		private void Page_Init(object sender, System.EventArgs e)
		{
			// Required for Visual Studio .NET
			InitializeComponent();
		}
		#endregion

		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;

		public _Default()
		{			
			// Required for Visual Studio .NET - Initialise the event handler
			this.Load += new EventHandler(Page_Load);
			this.Init += new EventHandler(Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{    
            
		}
	}
}
