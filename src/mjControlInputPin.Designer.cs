namespace mjAutomationTools
{
    partial class mjControlInputPin
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.LLName = new System.Windows.Forms.Label();
            this.LLState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LLName
            // 
            this.LLName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LLName.Location = new System.Drawing.Point(1, 1);
            this.LLName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LLName.Name = "LLName";
            this.LLName.Size = new System.Drawing.Size(262, 28);
            this.LLName.TabIndex = 0;
            this.LLName.Text = "input pin name";
            this.LLName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLState
            // 
            this.LLState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LLState.BackColor = System.Drawing.Color.Silver;
            this.LLState.Location = new System.Drawing.Point(265, 1);
            this.LLState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LLState.Name = "LLState";
            this.LLState.Size = new System.Drawing.Size(30, 28);
            this.LLState.TabIndex = 1;
            this.LLState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mjControlInputPin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.LLState);
            this.Controls.Add(this.LLName);
            this.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "mjControlInputPin";
            this.Size = new System.Drawing.Size(298, 30);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label LLName;
        private System.Windows.Forms.Label LLState;
    }
}
