namespace mjAutomationTools
{
    partial class mjControlOutputPin
    {
        private System.ComponentModel.IContainer components = null;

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
            this.LLName = new System.Windows.Forms.Label();
            this.CBCheck = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // LLName
            // 
            this.LLName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LLName.BackColor = System.Drawing.Color.Transparent;
            this.LLName.Location = new System.Drawing.Point(1, 1);
            this.LLName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LLName.Name = "LLName";
            this.LLName.Size = new System.Drawing.Size(262, 28);
            this.LLName.TabIndex = 1;
            this.LLName.Text = "output pin name";
            this.LLName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLName.Click += new System.EventHandler(this.LLName_Click);
            // 
            // CBCheck
            // 
            this.CBCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CBCheck.Font = new System.Drawing.Font("微軟正黑體", 12F);
            this.CBCheck.Location = new System.Drawing.Point(274, 6);
            this.CBCheck.Name = "CBCheck";
            this.CBCheck.Size = new System.Drawing.Size(20, 18);
            this.CBCheck.TabIndex = 2;
            this.CBCheck.UseVisualStyleBackColor = true;
            this.CBCheck.CheckedChanged += new System.EventHandler(this.CBCheck_CheckedChanged);
            // 
            // mjControlOutputPin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.CBCheck);
            this.Controls.Add(this.LLName);
            this.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "mjControlOutputPin";
            this.Size = new System.Drawing.Size(298, 30);
            this.Click += new System.EventHandler(this.mjControlOutputPin_Click);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label LLName;
        private System.Windows.Forms.CheckBox CBCheck;
    }
}
