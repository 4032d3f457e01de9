using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SyvoRix.VS10X.SelectionPopup
{
	/// <summary>
	/// About dialog. Close is both the accept and the cancel button, so Enter and Esc both dismiss
	/// it.
	/// </summary>
	public class FInfo : Form
	{
		private IContainer components;

		private GroupBox grpgroupBox2;

		private PictureBox pictureBox1;

		private Button btnCancel;

		private Label lbllabel1;

		private GroupBox grpgroupBox1;

		public FInfo()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FInfo));
			this.grpgroupBox2 = new GroupBox();
			this.pictureBox1 = new PictureBox();
			this.btnCancel = new Button();
			this.lbllabel1 = new Label();
			this.grpgroupBox1 = new GroupBox();
			this.grpgroupBox2.SuspendLayout();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.grpgroupBox2.BackColor = SystemColors.Control;
			this.grpgroupBox2.Controls.Add(this.pictureBox1);
			this.grpgroupBox2.Location = new Point(8, 3);
			this.grpgroupBox2.Name = "grpgroupBox2";
			this.grpgroupBox2.Size = new Size(320, 85);
			this.grpgroupBox2.TabIndex = 18;
			this.grpgroupBox2.TabStop = false;
			this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new Point(3, 10);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(314, 72);
			this.pictureBox1.TabIndex = 14;
			this.pictureBox1.TabStop = false;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(241, 182);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(87, 25);
			this.btnCancel.TabIndex = 17;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.lbllabel1.Location = new Point(7, 97);
			this.lbllabel1.Name = "lbllabel1";
			this.lbllabel1.Size = new Size(320, 73);
			this.lbllabel1.TabIndex = 19;
			this.lbllabel1.Text = componentResourceManager.GetString("lbllabel1.Text");
			this.lbllabel1.UseMnemonic = false;
			this.grpgroupBox1.Location = new Point(-86, 172);
			this.grpgroupBox1.Name = "grpgroupBox1";
			this.grpgroupBox1.Size = new Size(636, 4);
			this.grpgroupBox1.TabIndex = 15;
			this.grpgroupBox1.TabStop = false;
			base.AcceptButton = this.btnCancel;
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(336, 214);
			base.Controls.Add(this.lbllabel1);
			base.Controls.Add(this.grpgroupBox2);
			base.Controls.Add(this.grpgroupBox1);
			base.Controls.Add(this.btnCancel);
			base.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FInfo";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "VS10x Selection Popup";
			this.grpgroupBox2.ResumeLayout(false);
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
		}
	}
}
