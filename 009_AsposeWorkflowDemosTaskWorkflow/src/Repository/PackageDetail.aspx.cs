/*
 * Shows the processes of one workflow package, named by the packageId query value. Each row gives
 * the process's version, category, description, enabled state and counts of active and closed
 * instances. The first request puts the encoded package id in lblPackage and binds the package's
 * processes to Repeater1, and postbacks decode that label to know which package to act on.
 * Repeater1_ItemCommand starts a new instance of every checked process or purges its instances,
 * depending on which button was pressed. It then shows any engine errors through Repeater2, or it
 * transfers to InstanceList when a process link is clicked.
 */
namespace Aspose.Workflow.Demos.TaskWorkflow.Repository
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Engine;
	using System.Collections;

	/// <summary>
	/// Summary description for PackageDetail.
	/// </summary>
	public class PackageDetail : Page
	{
		private Repeater _Repeater2;
		private Repeater _Repeater1;
		protected Label lblPackage;
		protected Aspose.Workflow.Demos.TaskWorkflow.Controls.ServerInclude Serverinclude1;
		protected HtmlForm Form1;
		private object designerPlaceholderDeclaration;

		public PackageDetail()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Page_Init);
		}

		/// <summary>
		/// The setter moves both the ItemDataBound and ItemCommand handlers onto the new repeater.
		/// </summary>
		protected virtual Repeater Repeater1 {
			get {
				return this._Repeater1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (this._Repeater1 != null) {
					this._Repeater1.ItemDataBound -= new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
					this._Repeater1.ItemCommand -= new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
				}
				this._Repeater1 = value;
				if (this._Repeater1 != null) {
					this._Repeater1.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
					this._Repeater1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
				}
			}
		}


		/// <summary>
		/// Repeater2 only displays messages, so only its ItemDataBound handler is attached.
		/// </summary>
		protected virtual Repeater Repeater2 {
			get {
				return this._Repeater2;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				if (this._Repeater2 != null) {
					this._Repeater2.ItemDataBound -= new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater2_ItemDataBound);
				}
				this._Repeater2 = value;
				if (this._Repeater2 != null) {
					this._Repeater2.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater2_ItemDataBound);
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
				string packageId=Request["packageId"];
				// Encoded for display; Repeater1_ItemCommand decodes the label again to get the
				// raw id.
				this.lblPackage.Text=HttpUtility.HtmlEncode(packageId);
				Engine.IEngine engine=EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");
				Engine.IPackage package=engine.PackageAdmin.GetPackage(packageId);
				Repeater1.DataSource = package.GetAllProcesses(); 
				Repeater1.DataBind();
			}			
		}

		private void Page_Init(object sender, EventArgs e)
		{
			InitializeComponent();
		}
	
		//绑定repeater显示信息
		readonly static string[]  controlNames={"btnName","lblVersion","lblCategory","lblDescription","lblActiveProcCount","lblClosedProcCount","lblState"};
		/// <summary>
		/// Fills one row per process, and each row makes two instance-list queries, so a package
		/// with 4 processes makes 8 queries per bind.
		/// </summary>
		private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			int i;
			//针对数据属性的itemtype
			if (e.Item.ItemType==ListItemType.AlternatingItem) 
			{
				Engine.IProcess proc=(Engine.IProcess)e.Item.DataItem;
				Engine.IEngine engine=EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");

				int active=engine.InstanceAdmin.GetProcessInstanceList(proc.PackageId,proc.Id,true).Length;
				// Closed is the full list minus the active ones: with 5 instances of which 2 are
				// active, closed is 3.
				int closed=engine.InstanceAdmin.GetProcessInstanceList(proc.PackageId,proc.Id,false).Length-active;
				// keyValue lines up with controlNames by index, and index 6 holds the state set
				// just below.
				string[] keyValue=new string[]{proc.Id,proc.PackageVersion,proc.Category,proc.Description,active.ToString(),closed.ToString(),"",proc.PackageId};
				if(proc.Enabled)
				{
					keyValue[6]= "enabled";
				}
				else
				{
					keyValue[6]= "disabled";
				}
				LinkButton LinkButton1=(LinkButton)e.Item.FindControl(controlNames[0]);
				
				//linkbutton里添加属性
				LinkButton1.CommandName="Instance";
				// The process id becomes the command argument that the "Instance" branch of
				// Repeater1_ItemCommand puts into the InstanceList URL.
				LinkButton1.CommandArgument=proc.Id;   
				LinkButton1.Text=keyValue[0];
				// Starts at 1 because index 0 is the link button's text; it runs through lblState
				// at index 6.
				for(i=1;i<=controlNames.Length-1;i++)
				{
					Label label=(Label)e.Item.FindControl(controlNames[i]);					
					label.Text=keyValue[i];					
				}
			}
			else if (e.Item.ItemType==ListItemType.Item) 
			{
				Engine.IProcess proc=(Engine.IProcess)e.Item.DataItem;
				Engine.IEngine engine=EngineManager.Instance.Engine;
				engine.Login("demouser","PASSWORD_PLACEHOLDER");
				int active=engine.InstanceAdmin.GetProcessInstanceList(proc.PackageId,proc.Id,true).Length;
				int closed=engine.InstanceAdmin.GetProcessInstanceList(proc.PackageId,proc.Id,false).Length-active;
				string[] keyValue=new string[]{proc.Id,proc.PackageVersion,proc.Category,proc.Description,active.ToString(),closed.ToString(),"enabled",proc.PackageId};
				if(proc.Enabled)
				{
					keyValue[6]= "enabled";
				}
				else
				{
					keyValue[6]= "disabled";
				}
				// Normal rows use the "2"-suffixed ids, such as btnName2 and lblVersion2.
				LinkButton LinkButton2=(LinkButton)e.Item.FindControl(controlNames[0] + "2");
				
				//linkbutton里添加属性
				LinkButton2.CommandName="Instance";
				LinkButton2.CommandArgument=proc.Id;   
				LinkButton2.Text=keyValue[0];
				for(i=1;i<=controlNames.Length-1;i++)
				{
					Label label=(Label)e.Item.FindControl(controlNames[i]  + "2");					
					label.Text=keyValue[i];					
				}
			}
		}

		//响应repeater按钮事件
		private void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			//repeater里的button事件处理
			ArrayList resultList=new System.Collections.ArrayList();
			// The package id comes from the label set on first load, decoded back to its raw form.
			string packageId=HttpUtility.HtmlDecode(lblPackage.Text.Trim());
			Engine.IEngine engine=EngineManager.Instance.Engine;
			engine.Login("demouser","PASSWORD_PLACEHOLDER");
			
			//循环每个repeateritem以确定checkbox是否被选中			
			if (e.CommandSource is Button) 
			{
				foreach (RepeaterItem repeateritem in Repeater1.Items) 
				{					
					object CheckBoxObj1 = repeateritem.FindControl("CheckBox1");
					if ((CheckBoxObj1 == null)) 
					{
						CheckBoxObj1 = repeateritem.FindControl("CheckBox2");
					}
					if ((CheckBoxObj1 != null)) 
					{
						CheckBox checkbox1 = (CheckBox)CheckBoxObj1;
						if (checkbox1.Checked) 
						{
							//checkbox选中
							object selectItemObj = repeateritem.FindControl("btnName");
							if ((selectItemObj == null)) 
							{
								selectItemObj = repeateritem.FindControl("btnName2");
							}
							if ((selectItemObj != null)) 
							{
								LinkButton linkbutton1 = (LinkButton)selectItemObj;
								// The process id is read back from the link text bound in
								// Repeater1_ItemDataBound.
								String processId = linkbutton1.Text.Trim();
								Button button = (Button)e.CommandSource;
								try 
								{
									//process启动时创建instance
									if (button.ID.Equals("btnStartProcess"))
									{
										engine.InstanceAdmin.CreateProcessInstance(packageId, processId);
									}
									//process结束时消灭instance
									else
									{
										engine.InstanceAdmin.PurgeProcessInstances(packageId,processId,true);
									}
								}
								catch (Engine.AsposeWorkflowException ex) 
								{
									// Engine failures are collected so the remaining checked
									// processes are still handled; the messages appear afterwards
									// through Repeater2.
									resultList.Add(ex.Message);
									
								}								
							}
						}
					}					
				}
				// Rebinding refreshes the active and closed counts after the changes.
				Engine.IPackage package=engine.PackageAdmin.GetPackage(packageId);
				Repeater1.DataSource = package.GetAllProcesses(); 
				Repeater1.DataBind();
				// When the list is empty Repeater2 renders no message rows.
				Repeater2.DataSource=resultList;
				Repeater2.DataBind();
			}
			else if ((e.CommandSource is LinkButton) && e.CommandName.Equals("Instance")) 
			{				
				// InstanceList reads packageId and processId from this query string in its
				// Page_Load.
				Server.Transfer("InstanceList.aspx?packageId=" + packageId + "&" + "processId=" + e.CommandArgument);
			}
		}
	
		//绑定repeater显示信息
		private void Repeater2_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			// Only data rows carry a message; header and footer items are skipped.
			if (e.Item.ItemType==ListItemType.AlternatingItem | e.Item.ItemType==ListItemType.Item) 
			{
				String lblErrorMsg = (String)e.Item.DataItem;
				Label lblError=(Label)e.Item.FindControl("lblError");
				// A row template without lblError leaves that message unshown.
				if ((lblError != null)) 
				{            
					lblError.Text = lblErrorMsg;
				}
			}
		}
	}
}
