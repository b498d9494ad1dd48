namespace SB3Utility
{
	partial class xaView
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.ListView listViewAnimationClip;
		private System.Windows.Forms.ColumnHeader columnHeaderClipName;
		private System.Windows.Forms.ColumnHeader columnHeaderClipStart;
		private System.Windows.Forms.ColumnHeader columnHeaderClipEnd;
		private System.Windows.Forms.ColumnHeader columnHeaderClipNext;
		private System.Windows.Forms.Button buttonAnimationClipPlayPause;
		public System.Windows.Forms.NumericUpDown numericAnimationClipSpeed;
		private System.Windows.Forms.Label labelAnimationClipSpeed;
		public System.Windows.Forms.CheckBox checkBoxAnimationClipLoadNextClip;
		private System.Windows.Forms.Label labelAnimationClipKeyframe;
		private System.Windows.Forms.Label labelAnimationClipKeyframeNum;
		private System.Windows.Forms.ListView listViewMorphKeyframeRef;
		private System.Windows.Forms.ColumnHeader columnHeaderMorphClip;
		private System.Windows.Forms.ColumnHeader columnHeaderMorphKeyframe;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.listViewAnimationClip = new System.Windows.Forms.ListView();
			this.columnHeaderClipName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderClipStart = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderClipEnd = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderClipNext = new System.Windows.Forms.ColumnHeader();
			this.buttonAnimationClipPlayPause = new System.Windows.Forms.Button();
			this.numericAnimationClipSpeed = new System.Windows.Forms.NumericUpDown();
			this.labelAnimationClipSpeed = new System.Windows.Forms.Label();
			this.checkBoxAnimationClipLoadNextClip = new System.Windows.Forms.CheckBox();
			this.labelAnimationClipKeyframe = new System.Windows.Forms.Label();
			this.labelAnimationClipKeyframeNum = new System.Windows.Forms.Label();
			this.listViewMorphKeyframeRef = new System.Windows.Forms.ListView();
			this.columnHeaderMorphClip = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderMorphKeyframe = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.numericAnimationClipSpeed)).BeginInit();
			this.SuspendLayout();
			// 
			// listViewAnimationClip
			// 
			this.listViewAnimationClip.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderClipName,
			this.columnHeaderClipStart,
			this.columnHeaderClipEnd,
			this.columnHeaderClipNext});
			this.listViewAnimationClip.FullRowSelect = true;
			this.listViewAnimationClip.HideSelection = false;
			this.listViewAnimationClip.Location = new System.Drawing.Point(3, 3);
			this.listViewAnimationClip.MultiSelect = false;
			this.listViewAnimationClip.Name = "listViewAnimationClip";
			this.listViewAnimationClip.Size = new System.Drawing.Size(300, 250);
			this.listViewAnimationClip.View = System.Windows.Forms.View.Details;
			this.listViewAnimationClip.SelectedIndexChanged += new System.EventHandler(this.listViewAnimationClip_SelectedIndexChanged);
			// 
			// columnHeaderClipName
			// 
			this.columnHeaderClipName.Text = "Clip";
			this.columnHeaderClipName.Width = 120;
			// 
			// columnHeaderClipStart
			// 
			this.columnHeaderClipStart.Text = "Start";
			// 
			// columnHeaderClipEnd
			// 
			this.columnHeaderClipEnd.Text = "End";
			// 
			// columnHeaderClipNext
			// 
			this.columnHeaderClipNext.Text = "Next";
			// 
			// buttonAnimationClipPlayPause
			// 
			this.buttonAnimationClipPlayPause.Location = new System.Drawing.Point(3, 259);
			this.buttonAnimationClipPlayPause.Name = "buttonAnimationClipPlayPause";
			this.buttonAnimationClipPlayPause.Size = new System.Drawing.Size(60, 23);
			this.buttonAnimationClipPlayPause.Text = "Play";
			this.buttonAnimationClipPlayPause.UseVisualStyleBackColor = true;
			this.buttonAnimationClipPlayPause.Click += new System.EventHandler(this.buttonAnimationClipPlayPause_Click);
			// 
			// numericAnimationClipSpeed
			// 
			this.numericAnimationClipSpeed.DecimalPlaces = 1;
			this.numericAnimationClipSpeed.Location = new System.Drawing.Point(69, 261);
			this.numericAnimationClipSpeed.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.numericAnimationClipSpeed.Name = "numericAnimationClipSpeed";
			this.numericAnimationClipSpeed.Size = new System.Drawing.Size(50, 20);
			this.numericAnimationClipSpeed.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// labelAnimationClipSpeed
			// 
			this.labelAnimationClipSpeed.AutoSize = true;
			this.labelAnimationClipSpeed.Location = new System.Drawing.Point(122, 264);
			this.labelAnimationClipSpeed.Name = "labelAnimationClipSpeed";
			this.labelAnimationClipSpeed.Text = "Speed";
			// 
			// checkBoxAnimationClipLoadNextClip
			// 
			this.checkBoxAnimationClipLoadNextClip.AutoSize = true;
			this.checkBoxAnimationClipLoadNextClip.Location = new System.Drawing.Point(170, 263);
			this.checkBoxAnimationClipLoadNextClip.Name = "checkBoxAnimationClipLoadNextClip";
			this.checkBoxAnimationClipLoadNextClip.Text = "Load next clip";
			this.checkBoxAnimationClipLoadNextClip.UseVisualStyleBackColor = true;
			// 
			// labelAnimationClipKeyframe
			// 
			this.labelAnimationClipKeyframe.AutoSize = true;
			this.labelAnimationClipKeyframe.Location = new System.Drawing.Point(3, 290);
			this.labelAnimationClipKeyframe.Name = "labelAnimationClipKeyframe";
			this.labelAnimationClipKeyframe.Text = "Keyframe";
			// 
			// labelAnimationClipKeyframeNum
			// 
			this.labelAnimationClipKeyframeNum.AutoSize = true;
			this.labelAnimationClipKeyframeNum.Location = new System.Drawing.Point(69, 290);
			this.labelAnimationClipKeyframeNum.Name = "labelAnimationClipKeyframeNum";
			this.labelAnimationClipKeyframeNum.Text = "0";
			// 
			// listViewMorphKeyframeRef
			// 
			this.listViewMorphKeyframeRef.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderMorphClip,
			this.columnHeaderMorphKeyframe});
			this.listViewMorphKeyframeRef.FullRowSelect = true;
			this.listViewMorphKeyframeRef.HideSelection = false;
			this.listViewMorphKeyframeRef.Location = new System.Drawing.Point(3, 313);
			this.listViewMorphKeyframeRef.MultiSelect = false;
			this.listViewMorphKeyframeRef.Name = "listViewMorphKeyframeRef";
			this.listViewMorphKeyframeRef.Size = new System.Drawing.Size(300, 200);
			this.listViewMorphKeyframeRef.View = System.Windows.Forms.View.Details;
			this.listViewMorphKeyframeRef.SelectedIndexChanged += new System.EventHandler(this.listViewMorphKeyframeRef_SelectedIndexChanged);
			// 
			// columnHeaderMorphClip
			// 
			this.columnHeaderMorphClip.Text = "Morph clip";
			this.columnHeaderMorphClip.Width = 120;
			// 
			// columnHeaderMorphKeyframe
			// 
			this.columnHeaderMorphKeyframe.Text = "Keyframe";
			this.columnHeaderMorphKeyframe.Width = 120;
			// 
			// xaView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewAnimationClip);
			this.Controls.Add(this.buttonAnimationClipPlayPause);
			this.Controls.Add(this.numericAnimationClipSpeed);
			this.Controls.Add(this.labelAnimationClipSpeed);
			this.Controls.Add(this.checkBoxAnimationClipLoadNextClip);
			this.Controls.Add(this.labelAnimationClipKeyframe);
			this.Controls.Add(this.labelAnimationClipKeyframeNum);
			this.Controls.Add(this.listViewMorphKeyframeRef);
			this.Name = "xaView";
			this.Size = new System.Drawing.Size(310, 520);
			((System.ComponentModel.ISupportInitialize)(this.numericAnimationClipSpeed)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
