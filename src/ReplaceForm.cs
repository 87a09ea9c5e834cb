/*
 * Dialog that collects a search string, a replacement, case sensitivity, direction and search
 * mode, and exposes most of its controls as public fields. The find-next button and F3 raise the
 * FindNext event with the form itself as the argument. The Regex property turns the current
 * entries into a Regex through RegexGenerator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace CyviRen.GalsaVia
{
	/// <summary>
	/// Summary description for ReplaceForm.
	/// </summary>
	public class ReplaceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button nextFindButton;
		private System.Windows.Forms.Button cancelButton;
		public System.Windows.Forms.TextBox findStringTextBox;
		public System.Windows.Forms.CheckBox matchCaseCheckBox;
		public System.Windows.Forms.RadioButton uppperRadioButton;
		public System.Windows.Forms.RadioButton lowerRadioButton;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.Button replaceButton;
		public System.Windows.Forms.Button replaceAllButton;
		public System.Windows.Forms.TextBox replaceStringTextBox;
		private System.Windows.Forms.ComboBox specialSearchStrategyComboBox;
		private System.Windows.Forms.CheckBox useSpecialSearchStrategyCheckBox;
		/// <summary>
		/// Backing delegate for FindNext; it is invoked directly, so at least one handler must be
		/// attached before the button or F3 is used.
		/// </summary>
		private FindNextEventHandler findNext;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ReplaceForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.findStringTextBox = new System.Windows.Forms.TextBox();
			this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lowerRadioButton = new System.Windows.Forms.RadioButton();
			this.uppperRadioButton = new System.Windows.Forms.RadioButton();
			this.nextFindButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.replaceStringTextBox = new System.Windows.Forms.TextBox();
			this.replaceButton = new System.Windows.Forms.Button();
			this.replaceAllButton = new System.Windows.Forms.Button();
			this.specialSearchStrategyComboBox = new System.Windows.Forms.ComboBox();
			this.useSpecialSearchStrategyCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "検索する文字列(&N)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// findStringTextBox
			// 
			this.findStringTextBox.Location = new System.Drawing.Point(128, 16);
			this.findStringTextBox.Name = "findStringTextBox";
			this.findStringTextBox.Size = new System.Drawing.Size(256, 19);
			this.findStringTextBox.TabIndex = 1;
			this.findStringTextBox.Text = "";
			// 
			// matchCaseCheckBox
			// 
			this.matchCaseCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.matchCaseCheckBox.Location = new System.Drawing.Point(16, 104);
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.Size = new System.Drawing.Size(184, 16);
			this.matchCaseCheckBox.TabIndex = 4;
			this.matchCaseCheckBox.Text = "大文字と小文字を区別する(&C)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lowerRadioButton);
			this.groupBox1.Controls.Add(this.uppperRadioButton);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(216, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(192, 56);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "検索する方向";
			// 
			// lowerRadioButton
			// 
			this.lowerRadioButton.Checked = true;
			this.lowerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lowerRadioButton.Location = new System.Drawing.Point(104, 24);
			this.lowerRadioButton.Name = "lowerRadioButton";
			this.lowerRadioButton.Size = new System.Drawing.Size(72, 24);
			this.lowerRadioButton.TabIndex = 1;
			this.lowerRadioButton.TabStop = true;
			this.lowerRadioButton.Text = "下へ(&D)";
			// 
			// uppperRadioButton
			// 
			this.uppperRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.uppperRadioButton.Location = new System.Drawing.Point(24, 24);
			this.uppperRadioButton.Name = "uppperRadioButton";
			this.uppperRadioButton.Size = new System.Drawing.Size(72, 24);
			this.uppperRadioButton.TabIndex = 0;
			this.uppperRadioButton.Text = "上へ(&U)";
			// 
			// nextFindButton
			// 
			this.nextFindButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.nextFindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.nextFindButton.Location = new System.Drawing.Point(424, 16);
			this.nextFindButton.Name = "nextFindButton";
			this.nextFindButton.Size = new System.Drawing.Size(104, 24);
			this.nextFindButton.TabIndex = 6;
			this.nextFindButton.Text = "次を検索(&F)";
			this.nextFindButton.Click += new System.EventHandler(this.nextFindButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.Location = new System.Drawing.Point(424, 112);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(104, 24);
			this.cancelButton.TabIndex = 9;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "置換後の文字列(&P)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// replaceStringTextBox
			// 
			this.replaceStringTextBox.Location = new System.Drawing.Point(128, 56);
			this.replaceStringTextBox.Name = "replaceStringTextBox";
			this.replaceStringTextBox.Size = new System.Drawing.Size(256, 19);
			this.replaceStringTextBox.TabIndex = 3;
			this.replaceStringTextBox.Text = "";
			// 
			// replaceButton
			// 
			this.replaceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.replaceButton.Location = new System.Drawing.Point(424, 48);
			this.replaceButton.Name = "replaceButton";
			this.replaceButton.Size = new System.Drawing.Size(104, 24);
			this.replaceButton.TabIndex = 7;
			this.replaceButton.Text = "置換して次に(&R)";
			// 
			// replaceAllButton
			// 
			this.replaceAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.replaceAllButton.Location = new System.Drawing.Point(424, 80);
			this.replaceAllButton.Name = "replaceAllButton";
			this.replaceAllButton.Size = new System.Drawing.Size(104, 24);
			this.replaceAllButton.TabIndex = 8;
			this.replaceAllButton.Text = "全て置換(&A)";
			// 
			// specialSearchStrategyComboBox
			// 
			this.specialSearchStrategyComboBox.Enabled = false;
			this.specialSearchStrategyComboBox.Items.AddRange(new object[] {
			                                                               	"ワイルドカード",
			                                                               	"正規表現"});
			this.specialSearchStrategyComboBox.Location = new System.Drawing.Point(72, 128);
			this.specialSearchStrategyComboBox.Name = "specialSearchStrategyComboBox";
			this.specialSearchStrategyComboBox.Size = new System.Drawing.Size(112, 20);
			this.specialSearchStrategyComboBox.TabIndex = 11;
			this.specialSearchStrategyComboBox.Text = "ワイルドカード";
			// 
			// useSpecialSearchStrategyCheckBox
			// 
			this.useSpecialSearchStrategyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.useSpecialSearchStrategyCheckBox.Location = new System.Drawing.Point(16, 128);
			this.useSpecialSearchStrategyCheckBox.Name = "useSpecialSearchStrategyCheckBox";
			this.useSpecialSearchStrategyCheckBox.Size = new System.Drawing.Size(48, 24);
			this.useSpecialSearchStrategyCheckBox.TabIndex = 10;
			this.useSpecialSearchStrategyCheckBox.Text = "条件";
			this.useSpecialSearchStrategyCheckBox.CheckedChanged += new System.EventHandler(this.useSpecialSearchStrategyCheckBox_CheckedChanged);
			// 
			// ReplaceForm
			// 
			this.AcceptButton = this.nextFindButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(536, 167);
			this.Controls.Add(this.specialSearchStrategyComboBox);
			this.Controls.Add(this.useSpecialSearchStrategyCheckBox);
			this.Controls.Add(this.replaceAllButton);
			this.Controls.Add(this.replaceButton);
			this.Controls.Add(this.replaceStringTextBox);
			this.Controls.Add(this.findStringTextBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextFindButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.matchCaseCheckBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReplaceForm";
			this.ShowInTaskbar = false;
			this.Text = "置換";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReplaceForm_KeyDown);
			this.Activated += new System.EventHandler(this.ReplaceForm_Activated);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public event FindNextEventHandler FindNext
		{
			// Synchronized locks the form instance while a handler is added or removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add		{ findNext += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove	{ findNext -= value; }
		}

		private void nextFindButton_Click(object sender, System.EventArgs e)
		{
			findNext(this);
		}

		/// <summary>
		/// KeyPreview lets the form see F3 before the focused control. Shift+F3 switches the
		/// direction to upward, plain F3 switches it to downward, and both then search.
		/// </summary>
		private void ReplaceForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F3)
			{
				if (e.Shift)
				{
					uppperRadioButton.Checked = true;
				}
				else
				{
					lowerRadioButton.Checked = true;
				}

				findNext(this);
			}
		}


		private void useSpecialSearchStrategyCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			specialSearchStrategyComboBox.Enabled = useSpecialSearchStrategyCheckBox.Checked;
		}

		private void ReplaceForm_Activated(object sender, System.EventArgs e)
		{
			// Each activation refocuses the search box and selects its text, so typing replaces
			// the previous search.
			findStringTextBox.Focus();
			findStringTextBox.SelectAll();
		}

		public Regex Regex
		{
			get
			{
				RegexGenerator.ConditionType conditionType;

				if (!useSpecialSearchStrategyCheckBox.Checked)
				{
					conditionType = RegexGenerator.ConditionType.None;
				}
				else
				{
					// Index 0 is the wildcard item; any other index, including -1 when no item is
					// selected, is treated as a regular expression.
					if (specialSearchStrategyComboBox.SelectedIndex == 0)
					{
						conditionType = RegexGenerator.ConditionType.WildCard;
					}
					else
					{
						conditionType = RegexGenerator.ConditionType.RegularExpression;
					}
				}

				// Whole-word matching is off, and singleLine false selects Multiline, so ^ and $
				// match at each line.
				return RegexGenerator.Create(findStringTextBox.Text, conditionType, matchCaseCheckBox.Checked, false, false);
			}
		}
	}
}
