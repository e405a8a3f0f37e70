/*
 * Shows the variables of one workflow process instance, chosen by the instanceId query value, as
 * name/value rows. It also links back to that instance's package and to the instance list for its
 * process. On the first request Page_Load logs in to the shared engine, loads the instance and
 * binds its Variables collection to Repeater1. Repeater1_ItemDataBound then fills the two labels
 * of each row. Postbacks skip the engine entirely.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Repository
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;
	using Engine;

	/// <summary>
	///		Summary description for InstanceDetail.
	/// </summary>
	public class InstanceDetail : Page
	{
		private Repeater _Repeater1;
		protected HyperLink hlProcesses;
		protected HyperLink hlInstanceList;
		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;
		protected HtmlForm Form1;
		private object designerPlaceholderDeclaration;

		public InstanceDetail()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Page_Init);
		}

		/// <summary>
		/// Setting the repeater detaches ItemDataBound from the old instance before attaching it to
		/// the new one, so only the current repeater raises Repeater1_ItemDataBound.
		/// </summary>
		protected virtual Repeater Repeater1 {
			get {
				return this._Repeater1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (this._Repeater1 != null) {
					this._Repeater1.ItemDataBound -= new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
				}
				this._Repeater1 = value;
				if (this._Repeater1 != null) {
					this._Repeater1.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
				}
			}
		}


		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{    
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (!IsPostBack) 
			{
				string instanceId=Request["instanceId"];
				Engine.IEngine engine=EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");
				Engine.IInstanceAdmin instanceAdmin=engine.InstanceAdmin;
				Engine.IProcessInstance processInstance=instanceAdmin.GetProcessInstance(instanceId);
				// Both links reuse the instance's own package and process ids, so they lead back
				// to where the instance belongs.
				hlProcesses.NavigateUrl="PackageDetail.aspx?packageId=" + processInstance.PackageId;
				hlInstanceList.NavigateUrl="InstanceList.aspx?packageId=" + processInstance.PackageId + "&processId=" +  processInstance.ProcessId;				
				Repeater1.DataSource = processInstance.Variables; 
				Repeater1.DataBind();
			}			
		}

		private void Page_Init(object sender, EventArgs e)
		{
			InitializeComponent();
		}
	
		//绑定repeater显示信息
		static readonly string[]  controlNames={"lblName","lblValue"};
		private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			int i;
			//针对属性的itemtype
			if (e.Item.ItemType==ListItemType.AlternatingItem)
			{
				// The cast requires Variables to enumerate DictionaryEntry pairs, as a Hashtable
				// does.
				DictionaryEntry item = (DictionaryEntry)e.Item.DataItem;
				string[] keyValue=new string[]{item.Key.ToString(),""};
				// A null value shows as an empty string; any other value uses its string form, so
				// the number 5 becomes "5".
				if (item.Value != null) 
				{
					keyValue[1]=item.Value + "";
				}
				// controlNames[i] pairs with keyValue[i]: lblName gets the key and lblValue the
				// value.
				for ( i=0;i<=controlNames.Length-1;i++)
				{
					Label label = (Label)e.Item.FindControl(controlNames[i]);
					label.Text = keyValue[i];
				}
			}
			else if (e.Item.ItemType==ListItemType.Item)
			{
				// Header and footer items match neither branch and are left as the template
				// defines them.
				DictionaryEntry item = (DictionaryEntry)e.Item.DataItem;
				string[] keyValue=new string[]{item.Key.ToString(),""};
				if (item.Value != null) 
				{
					keyValue[1]=item.Value + "";
				}
				for ( i=0;i<=controlNames.Length-1;i++)
				{
					// Normal rows look up the ids with a "2" suffix, so their template must
					// declare lblName2 and lblValue2.
					Label label = (Label)e.Item.FindControl(controlNames[i] + "2");
					label.Text = keyValue[i];
				}
			}
		}

	}
}
