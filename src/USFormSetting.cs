/*
 * Edits two caller-supplied settings objects through a two-tab dialog: the update schedule
 * (check-only or install mode, weekday, hour) and the message display (shown once or never, hour).
 * The caller must assign SettingUpdate and SettingMsg before showing the form, because OnFormLoad
 * reads both to fill the radio buttons and drop-downs. Apply copies the controls back into those
 * same objects, sets IsSettingApplied and closes with OK. Cancel closes with Cancel and leaves the
 * objects as they were. Minutes are always stored as 0, since only whole hours can be picked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeNo
{
    public class USFormSetting : Form
    {
		private USDataSettingMessage settingMsg;
		private USDataSettingUpdate settingUpdate;
		/// <summary>
		/// This flag is reset on every load and set only by Apply, so the caller can tell whether
		/// the objects were written.
		/// </summary>
		private bool bsettingApply = false;

		private Button btnApply;
        private Button btnCancel;
        private TabControl tabCtrl;
        private TabPage tabPageUpdate;
        private GroupBox groupBox2;
        private ComboBox comboBox_UpdateTime;
        private ComboBox comboBox_UpdateDate;
        private Label label2;
        private Label label1;
        private GroupBox groupBox1;
        private RadioButton rdoBtnAction_UpdateNotInd;
        private RadioButton rdoBtnAction_UpdateInd;
        private TabPage tabPageMessage;
        private GroupBox groupBox4;
        private ComboBox comboBox_MsgTime;
        private Label label3;
        private GroupBox groupBox3;
        private RadioButton rdoBtnMsg_NotDisplay;
        private RadioButton rdoBtnMsg_Display;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;

		public USDataSettingMessage SettingMsg
		{
			get{ return settingMsg; }
			set{ settingMsg = value; }
		}

		public USDataSettingUpdate SettingUpdate
		{
			get{ return settingUpdate; }
			set{ settingUpdate = value; }
		}

		public bool IsSettingApplied
		{
			get{ return bsettingApply; }
		}

		/// <summary>
		/// The display strings are in the same order as intDateIdList, and a combo index is used to
		/// look up the day id in that array, so both arrays must keep equal length and order.
		/// </summary>
		private readonly string[] strDateList =
			{	QuadeNo.Properties.Resources.IDS_EVERYDAY, QuadeNo.Properties.Resources.IDS_MONDAY, QuadeNo.Properties.Resources.IDS_TUESDAY, QuadeNo.Properties.Resources.IDS_WEDNESDAY,
				QuadeNo.Properties.Resources.IDS_THURSDAY, QuadeNo.Properties.Resources.IDS_FRIDAY, QuadeNo.Properties.Resources.IDS_SATURDAY, QuadeNo.Properties.Resources.IDS_SUNDAY
			};

		private readonly int[] intDateIdList =
			{	(int)USDataSettingUpdate.USDayIdCheck.USDAY_EVERYDAY, (int)USDataSettingUpdate.USDayIdCheck.USDAY_MONDAY,
				(int)USDataSettingUpdate.USDayIdCheck.USDAY_TUESDAY, (int)USDataSettingUpdate.USDayIdCheck.USDAY_WEDNESDAY,
				(int)USDataSettingUpdate.USDayIdCheck.USDAY_THURSDAY, (int)USDataSettingUpdate.USDayIdCheck.USDAY_FRIDAY,
				(int)USDataSettingUpdate.USDayIdCheck.USDAY_SATURDAY, (int)USDataSettingUpdate.USDayIdCheck.USDAY_SUNDAY
			};

        private IContainer components = null;

        public USFormSetting()
        {
			InitializeComponent();
        }

		private void InitUpdateControls()
		{
			// Any mode other than the check-only id shows as the install option. Saving then
			// stores the install id, so an unknown mode becomes install after Apply.
			if ( settingUpdate.ActionMode == (int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_CHECK )
			{
				rdoBtnAction_UpdateInd.Checked = true;
				rdoBtnAction_UpdateNotInd.Checked = false;
			}
			else
			{
				rdoBtnAction_UpdateNotInd.Checked = true;
				rdoBtnAction_UpdateInd.Checked = false;
			}

			comboBox_UpdateDate.Items.Clear();
			for ( int i=0; i<strDateList.Length; i++ )
			{
				comboBox_UpdateDate.Items.Add( strDateList[i] );
			}

			// This selects the entry whose id equals CheckDay; if none matches, the combo is left
			// with no selection.
			for ( int i=0; i<intDateIdList.Length; i++ )
			{
				if ( settingUpdate.CheckDay ==  intDateIdList[i] )
				{
					comboBox_UpdateDate.SelectedIndex = i;
					break;
				}
			}

			comboBox_UpdateTime.Items.Clear();
			// Builds 24 entries whose index equals the hour, e.g. i=9 gives "09:00 AM" and i=14
			// gives "14:00 PM". The hour keeps its 24-hour form and only the suffix changes.
			for ( int i=0; i<=23; i++ )
			{
				string strTime = string.Format( "{0:00}:{1:00} {2}", i, 0, i < 12 ? "AM" : "PM" );
				comboBox_UpdateTime.Items.Add( strTime );
			}

			// The hour is used directly as the index, so it must lie in 0–23.
			comboBox_UpdateTime.SelectedIndex = settingUpdate.CheckTime.Hour;

		}

		private void InitMsgControls()
		{
			// Only the display-once mode checks the display button; every other value shows as
			// not-displayed and is saved as the no-display mode.
			if ( settingMsg.DispMode == (int)USDataSettingMessage.USMessageModeIdCheck.USMESSAGE_MODE_ONCE )
			{
				rdoBtnMsg_Display.Checked = true;
				rdoBtnMsg_NotDisplay.Checked = false;
			}
			else
			{
				rdoBtnMsg_NotDisplay.Checked = true;
				rdoBtnMsg_Display.Checked = false;
			}

			comboBox_MsgTime.Items.Clear();
			for ( int i=0; i<=23; i++ )
			{
				string strTime = string.Format( "{0:00}:{1:00} {2}", i, 0, i < 12 ? "AM" : "PM" );
				comboBox_MsgTime.Items.Add( strTime );
			}
			comboBox_MsgTime.SelectedIndex = settingMsg.DispTime.Hour;
        }


		private void OnFormLoad(object sender, EventArgs e)
		{
			// Cleared here so a reused form reports false until Apply is pressed again.
			bsettingApply = false;

			InitUpdateControls();

			InitMsgControls();
		}



		private void GetSettingUpdate()
		{
			if ( rdoBtnAction_UpdateInd.Checked )
			{
				settingUpdate.ActionMode = (int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_CHECK;
			}
			else
			{
				settingUpdate.ActionMode = (int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_INSTALL;
			}
			settingUpdate.CheckDay = intDateIdList[comboBox_UpdateDate.SelectedIndex];
			// The index and the hour coincide because the list was built from 0 to 23.
			settingUpdate.CheckTime.Hour = comboBox_UpdateTime.SelectedIndex;
			settingUpdate.CheckTime.Minute = 0;
		}


		private void GetSettingMessage()
		{
			if ( rdoBtnMsg_Display.Checked )
			{
				settingMsg.DispMode = (int)USDataSettingMessage.USMessageModeIdCheck.USMESSAGE_MODE_ONCE;
			}
			else
			{
				settingMsg.DispMode = (int)USDataSettingMessage.USMessageModeIdCheck.USMESSAGE_MODE_NO_DISP;
			}

			settingMsg.DispTime.Hour = comboBox_MsgTime.SelectedIndex;
			settingMsg.DispTime.Minute = 0;
        }

		private void GetSettings()
		{
			GetSettingUpdate();
			GetSettingMessage();
        }

		private void OnBtnApplyClick(object sender, EventArgs e)
		{
			GetSettings();

			// Set after the objects are updated, so a true value means the new settings are
			// already in them.
			bsettingApply = true;

			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnBtnCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

        #region Visual Studio Generated Codes

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormSetting));
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tabPageUpdate = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBox_UpdateTime = new System.Windows.Forms.ComboBox();
            this.comboBox_UpdateDate = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoBtnAction_UpdateNotInd = new System.Windows.Forms.RadioButton();
            this.rdoBtnAction_UpdateInd = new System.Windows.Forms.RadioButton();
            this.tabPageMessage = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.comboBox_MsgTime = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdoBtnMsg_NotDisplay = new System.Windows.Forms.RadioButton();
            this.rdoBtnMsg_Display = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tabCtrl.SuspendLayout();
            this.tabPageUpdate.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageMessage.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.OnBtnApplyClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tabPageUpdate);
            this.tabCtrl.Controls.Add(this.tabPageMessage);
            resources.ApplyResources(this.tabCtrl, "tabCtrl");
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            // 
            // tabPageUpdate
            // 
            this.tabPageUpdate.Controls.Add(this.groupBox2);
            this.tabPageUpdate.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPageUpdate, "tabPageUpdate");
            this.tabPageUpdate.Name = "tabPageUpdate";
            this.tabPageUpdate.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBox_UpdateTime);
            this.groupBox2.Controls.Add(this.comboBox_UpdateDate);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // comboBox_UpdateTime
            // 
            this.comboBox_UpdateTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_UpdateTime.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_UpdateTime, "comboBox_UpdateTime");
            this.comboBox_UpdateTime.Name = "comboBox_UpdateTime";
            // 
            // comboBox_UpdateDate
            // 
            this.comboBox_UpdateDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_UpdateDate.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_UpdateDate, "comboBox_UpdateDate");
            this.comboBox_UpdateDate.Name = "comboBox_UpdateDate";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoBtnAction_UpdateNotInd);
            this.groupBox1.Controls.Add(this.rdoBtnAction_UpdateInd);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rdoBtnAction_UpdateNotInd
            // 
            resources.ApplyResources(this.rdoBtnAction_UpdateNotInd, "rdoBtnAction_UpdateNotInd");
            this.rdoBtnAction_UpdateNotInd.Name = "rdoBtnAction_UpdateNotInd";
            this.rdoBtnAction_UpdateNotInd.UseVisualStyleBackColor = true;
            // 
            // rdoBtnAction_UpdateInd
            // 
            this.rdoBtnAction_UpdateInd.Checked = true;
            resources.ApplyResources(this.rdoBtnAction_UpdateInd, "rdoBtnAction_UpdateInd");
            this.rdoBtnAction_UpdateInd.Name = "rdoBtnAction_UpdateInd";
            this.rdoBtnAction_UpdateInd.TabStop = true;
            this.rdoBtnAction_UpdateInd.UseVisualStyleBackColor = true;
            // 
            // tabPageMessage
            // 
            this.tabPageMessage.Controls.Add(this.groupBox4);
            this.tabPageMessage.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabPageMessage, "tabPageMessage");
            this.tabPageMessage.Name = "tabPageMessage";
            this.tabPageMessage.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.comboBox_MsgTime);
            this.groupBox4.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // comboBox_MsgTime
            // 
            this.comboBox_MsgTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_MsgTime.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_MsgTime, "comboBox_MsgTime");
            this.comboBox_MsgTime.Name = "comboBox_MsgTime";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdoBtnMsg_NotDisplay);
            this.groupBox3.Controls.Add(this.rdoBtnMsg_Display);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // rdoBtnMsg_NotDisplay
            // 
            resources.ApplyResources(this.rdoBtnMsg_NotDisplay, "rdoBtnMsg_NotDisplay");
            this.rdoBtnMsg_NotDisplay.Name = "rdoBtnMsg_NotDisplay";
            this.rdoBtnMsg_NotDisplay.TabStop = true;
            this.rdoBtnMsg_NotDisplay.UseVisualStyleBackColor = true;
            // 
            // rdoBtnMsg_Display
            // 
            resources.ApplyResources(this.rdoBtnMsg_Display, "rdoBtnMsg_Display");
            this.rdoBtnMsg_Display.Name = "rdoBtnMsg_Display";
            this.rdoBtnMsg_Display.TabStop = true;
            this.rdoBtnMsg_Display.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tabCtrl, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnApply, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // USFormSetting
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "USFormSetting";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.tabCtrl.ResumeLayout(false);
            this.tabPageUpdate.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabPageMessage.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
