/*
 * Shows a fixed-size information dialog with an image and text read from resources. It has a
 * single Close button that is both the accept and the cancel button, so Enter and Escape also
 * close it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SyvoRix.VS10X.SelectionPopup
{
	public class FInfo : Form
	{
		private IContainer components;

		private GroupBox grpPicture;

		private PictureBox pictureBox1;

		private Button btnCancel;

		private Label lblInfo;

		private GroupBox grpSeparator;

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
			this.grpPicture = new GroupBox();
			this.pictureBox1 = new PictureBox();
			this.btnCancel = new Button();
			this.lblInfo = new Label();
			this.grpSeparator = new GroupBox();
			this.grpPicture.SuspendLayout();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.grpPicture.BackColor = SystemColors.Control;
			this.grpPicture.Controls.Add(this.pictureBox1);
			this.grpPicture.Location = new Point(8, 3);
			this.grpPicture.Name = "grpPicture";
			this.grpPicture.Size = new Size(320, 85);
			this.grpPicture.TabIndex = 18;
			this.grpPicture.TabStop = false;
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
			this.lblInfo.Location = new Point(7, 97);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(320, 73);
			this.lblInfo.TabIndex = 19;
			this.lblInfo.Text = componentResourceManager.GetString("lblInfo.Text");
			this.lblInfo.UseMnemonic = false;
			this.grpSeparator.Location = new Point(-86, 172);
			this.grpSeparator.Name = "grpSeparator";
			this.grpSeparator.Size = new Size(636, 4);
			this.grpSeparator.TabIndex = 15;
			this.grpSeparator.TabStop = false;
			base.AcceptButton = this.btnCancel;
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(336, 214);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.grpPicture);
			base.Controls.Add(this.grpSeparator);
			base.Controls.Add(this.btnCancel);
			base.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FInfo";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "VS10x Selection Popup";
			this.grpPicture.ResumeLayout(false);
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
		}
	}
}
