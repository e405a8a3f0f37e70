/*
 * Lists the process instances of one process in a package, given by the packageId and processId
 * query values, and lets the user open one instance or remove the checked ones. The first request
 * shows both ids, HTML-encoded, in labels and binds the engine's instance list to Repeater1. Later
 * postbacks decode the ids back from those labels, so the labels carry the page's context between
 * requests. Repeater1_ItemDataBound fills in each instance's id, state and variable count.
 * Repeater1_ItemCommand either transfers to InstanceDetail or removes the checked instances and
 * rebinds.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Repository {
    using System;
    using System.Web;
	using System.Collections;
	using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Aspose.Workflow.Engine;
    /// <summary>
    ///		Summary description for InstanceList.
    ///	</summary>
	public class InstanceList : Page {
		private Repeater _Repeater1;
		protected Label lblPackageId;
		protected Label lblProcessId;
		protected HyperLink hlProcesses;
		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;
		protected HtmlForm Form1;
		private object designerPlaceholderDeclaration;

		public InstanceList() {
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Page_Init);
		}

		/// <summary>
		/// The setter moves both the ItemCommand and ItemDataBound handlers onto the new repeater,
		/// so row clicks and binding reach this page.
		/// </summary>
		protected virtual Repeater Repeater1 {
			get {
				return this._Repeater1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (this._Repeater1 != null) {
					this._Repeater1.ItemCommand -= new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
					this._Repeater1.ItemDataBound -= new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
				}
				this._Repeater1 = value;
				if (this._Repeater1 != null) {
					this._Repeater1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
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
		private void InitializeComponent() {
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e) {
			if (!IsPostBack) {
				string packageId = Request["packageId"];
				string processId = Request["processId"];
				hlProcesses.NavigateUrl = "PackageDetail.aspx?packageId=" + packageId;
				lblPackageId.Text = HttpUtility.HtmlEncode(packageId);
				lblProcessId.Text = HttpUtility.HtmlEncode(processId);
				Engine.IEngine engine = EngineManager.Instance.Engine;
				engine.Login("demouser", "PASSWORD_PLACEHOLDER");
				Engine.IInstanceAdmin instanceAdmin = engine.InstanceAdmin;
				// PackageDetail counts the list fetched with true as the active instances and the
				// list fetched with false as all instances, so this shows running and stopped
				// instances alike.
				Repeater1.DataSource = instanceAdmin.GetProcessInstanceList(packageId, processId, false);
				Repeater1.DataBind();
			}
			else {
				// On postback the package id is recovered from the label by undoing the HtmlEncode
				// applied on first load.
				hlProcesses.NavigateUrl = "PackageDetail.aspx?packageId=" + HttpUtility.HtmlDecode(lblPackageId.Text);
			}
		}

		private void Page_Init(object sender, EventArgs e) {
			InitializeComponent();
		}

		//绑定repeater显示信息
		readonly static string[] controlNames = { "btnName", "lblState", "lblVariablesCount" };
		private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e) {
			int i;
			//针对数据属性的itemtype
			if (e.Item.ItemType == ListItemType.AlternatingItem) {
				Engine.IProcessInstance instance = (Engine.IProcessInstance)e.Item.DataItem;
				// The "stopped" entry is only a starting value; the IsStopped check below always
				// sets the state.
				string[] keyValue = new string[] { instance.Id, "stopped", instance.Variables.Count.ToString() };
				if (instance.IsStopped) {
					keyValue[1] = "stopped";
				}
				else {
					keyValue[1] = "running";
				}
				LinkButton LinkButton1 = (LinkButton)e.Item.FindControl(controlNames[0]);

				//给linkbutton添加属性
				LinkButton1.CommandName = "Instance";
				// The instance id becomes the command argument, and clicking the link raises
				// Repeater1_ItemCommand with CommandName "Instance".
				LinkButton1.CommandArgument = instance.Id;
				LinkButton1.Text = keyValue[0];
				// Starts at 1 because index 0 went to the link button; lblState gets keyValue[1]
				// and lblVariablesCount gets keyValue[2].
				for (i = 1; i <= controlNames.Length - 1; i++) {
					Label label = (Label)e.Item.FindControl(controlNames[i]);
					label.Text = keyValue[i];
				}
			}
			else if (e.Item.ItemType == ListItemType.Item) {
				Engine.IProcessInstance instance = (Engine.IProcessInstance)e.Item.DataItem;
				string[] keyValue = new string[] { instance.Id, "stopped", instance.Variables.Count.ToString() };
				if (instance.IsStopped) {
					keyValue[1] = "stopped";
				}
				else {
					keyValue[1] = "running";
				}
				// Normal rows use the "2"-suffixed ids, such as btnName2 and lblState2.
				LinkButton LinkButton2 = (LinkButton)e.Item.FindControl(controlNames[0] + "2");

				//针对linkbutton添加属性
				LinkButton2.CommandName = "Instance";
				LinkButton2.CommandArgument = instance.Id;
				LinkButton2.Text = keyValue[0];
				for (i = 1; i <= controlNames.Length - 1; i++) {
					Label label = (Label)e.Item.FindControl(controlNames[i] + "2");
					label.Text = keyValue[i];
				}
			}
		}

		//响应repeater按钮事件
		private void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e) {
			//begin repeater里的button事件处理
			if (e.CommandName.Equals("Instance")) {
				// Server.Transfer runs InstanceDetail within the same request, which reads
				// instanceId from the query string built here; the browser's address stays
				// unchanged.
				Server.Transfer("InstanceDetail.aspx?instanceId=" + e.CommandArgument);
			}
			else {
				// Any command other than "Instance" is handled as removal of the checked rows, and
				// failures are gathered here.
				ArrayList error = new ArrayList();
				Engine.IEngine engine = EngineManager.Instance.Engine;
				engine.Login("demouser", "PASSWORD_PLACEHOLDER");
				foreach (RepeaterItem ri in Repeater1.Items) {
					// A row holds only one of the two checkbox ids, so both are tried in turn.
					object cbo = ri.FindControl("CheckBox1");
					if (cbo == null) {
						cbo = ri.FindControl("CheckBox2");
					}
					if (cbo != null) {
						CheckBox checkbox1 = (CheckBox)cbo;
						if (checkbox1.Checked) {
							cbo = ri.FindControl("btnName");
							if (cbo == null) {
								cbo = ri.FindControl("btnName2");
							}
							if (cbo != null) {
								LinkButton btnName = (LinkButton)cbo;
								// The instance id is read back from the link text set during data
								// binding.
								String instanceId = btnName.Text.Trim();
								Button btn = (Button)e.CommandSource;
								try {
									engine.InstanceAdmin.RemoveProcessInstance(instanceId,true);
								}
								catch (Engine.AsposeWorkflowException ex) {
									// Each failure is collected instead of rethrown, so the
									// remaining checked instances are still processed.
									error.Add(ex.Message);
								}								
							}
						}
					}
				}
				Engine.IInstanceAdmin instanceAdmin=engine.InstanceAdmin;
				// Rebinds from the engine so the list reflects the removals, using the ids decoded
				// from the labels.
				Repeater1.DataSource = instanceAdmin.GetProcessInstanceList(HttpUtility.HtmlDecode(lblPackageId.Text.Trim()), HttpUtility.HtmlDecode(lblProcessId.Text.Trim()),false);
				Repeater1.DataBind();
				if (error.Count > 0) {
					// The messages are joined with "; " and encoded, so failures "a" and "b" give
					// a paragraph "a; b" appended to the end of the form.
					Form1.Controls.Add(new LiteralControl("<p>" + HttpUtility.HtmlEncode(String.Join("; ", (string[])error.ToArray(typeof(string)))) + "</p>"));
				}
			}

		}
	}
}
