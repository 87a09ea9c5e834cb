/*
 * Lists compile errors in a tool window and reports which one the user double-clicks. Assigning
 * CompileErrors refreshes the list, showing a line or column of -1 as blank. A double-click parses
 * the row's text back into numbers and raises ErrorSelected along with the TabPage the caller
 * stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviRen.GalsaVia {
	public class CompileErrorForm : System.Windows.Forms.Form {
		private TabPage tabPage = null;

		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeaderLine;
		private System.Windows.Forms.ColumnHeader columnHeaderColumn;
		private System.Windows.Forms.ColumnHeader columnHeaderMessage;

		public delegate void ErrorSelectEventHandler(object sender, TabPage tabPage, int lineNum, int columnNum);
		private ErrorSelectEventHandler ErrorSelectEvent;
		public event ErrorSelectEventHandler ErrorSelected {
			add {
				ErrorSelectEvent += value;
			}
			remove {
				ErrorSelectEvent -= value;
			}
		}
		private CompileError[] compileErrors = null;

		private System.ComponentModel.Container components = null;

		public CompileErrorForm() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeaderLine = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderColumn = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeaderLine,
																					   this.columnHeaderColumn,
																					   this.columnHeaderMessage});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(640, 134);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			// 
			// columnHeaderLine
			// 
			this.columnHeaderLine.Text = "行";
			this.columnHeaderLine.Width = 40;
			// 
			// columnHeaderColumn
			// 
			this.columnHeaderColumn.Text = "列";
			this.columnHeaderColumn.Width = 40;
			// 
			// columnHeaderMessage
			// 
			this.columnHeaderMessage.Text = "メッセージ";
			this.columnHeaderMessage.Width = 550;
			// 
			// CompileErrorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(640, 134);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CompileErrorForm";
			this.ShowInTaskbar = false;
			this.Text = "コンパイルエラー";
			this.ResumeLayout(false);

		}


		public void UpdateCompileErrorList() {
			listView.Items.Clear();
			// A null error array just leaves the list empty.
			if (compileErrors == null) {
				return ;
			}

			string line;
			string column;
			for (int i = 0; i < CompileErrors.Length; ++i) {
				if (compileErrors[i].Line == -1) {
					line = String.Empty;
				} else {
					line = compileErrors[i].Line.ToString();
				}
				if (compileErrors[i].Column == -1) {
					column = String.Empty;
				} else {
					column = compileErrors[i].Column.ToString();
				}
				ListViewItem listViewItem = new ListViewItem(new string[] {
																			  line,
																			  column,
																			  compileErrors[i].Message});
				listView.Items.Add(listViewItem);
			}
		}


		private void listView_DoubleClick(object sender, System.EventArgs e) {
			if (listView.SelectedItems.Count > 0 && ErrorSelectEvent != null) {
				int line = 1;
				int column = 1;

				if (listView.SelectedItems[0].SubItems[0].Text.Length > 0) {
					line = int.Parse(listView.SelectedItems[0].SubItems[0].Text);
				}
				if (listView.SelectedItems[0].SubItems[1].Text.Length > 0) {
					column = int.Parse(listView.SelectedItems[0].SubItems[1].Text);
				}
				ErrorSelectEvent.Invoke(this, tabPage, line, column);
			}
		}


		public TabPage TabPage {
			get {
				return tabPage;
			}
			set {
				tabPage = value;
			}
		}

		/// <summary>
		/// The setter keeps the given array reference and redraws the list at once.
		/// </summary>
		public CompileError[] CompileErrors {
			get {
				return compileErrors;
			}
			set {
				compileErrors = value;
				UpdateCompileErrorList();
			}
		}
	}
}
