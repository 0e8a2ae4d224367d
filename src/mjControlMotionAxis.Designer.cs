namespace mjAutomationTools
{
    partial class mjControlMotionAxis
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mjControlMotionAxis));
            this.FLPNLMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.LLNowPos = new System.Windows.Forms.Label();
            this.LLNowCmd = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.LLAxisName = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.LLServo = new System.Windows.Forms.Label();
            this.ILSignal = new System.Windows.Forms.ImageList(this.components);
            this.LLReady = new System.Windows.Forms.Label();
            this.LLOrg = new System.Windows.Forms.Label();
            this.LLPel = new System.Windows.Forms.Label();
            this.LLNel = new System.Windows.Forms.Label();
            this.LLAlarm = new System.Windows.Forms.Label();
            this.LLEmg = new System.Windows.Forms.Label();
            this.LLInp = new System.Windows.Forms.Label();
            this.LLMotionDone = new System.Windows.Forms.Label();
            this.PNLFunction = new System.Windows.Forms.Panel();
            this.BTNServoOn = new System.Windows.Forms.Button();
            this.BTNServoOff = new System.Windows.Forms.Button();
            this.BTNHome = new System.Windows.Forms.Button();
            this.BTNResetAlarm = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.TBSpeedDccRange = new System.Windows.Forms.TextBox();
            this.TBSpeedDccTime = new System.Windows.Forms.TextBox();
            this.TBSpeedAccRange = new System.Windows.Forms.TextBox();
            this.TBSpeedAccTime = new System.Windows.Forms.TextBox();
            this.TBSpeedMaxV = new System.Windows.Forms.TextBox();
            this.TBSpeedStartV = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.CBSpeed = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.PNLMove = new System.Windows.Forms.Panel();
            this.BTNMoveRel = new System.Windows.Forms.Button();
            this.BTNMoveAbs = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.TBMoveRel = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.TBMoveAbs = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.PNLLoop = new System.Windows.Forms.Panel();
            this.BTNLoopStop = new System.Windows.Forms.Button();
            this.BTNLoopStart = new System.Windows.Forms.Button();
            this.LLLoopNowTimes = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.TBLoopSleep = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.NUDLoopTimes = new System.Windows.Forms.NumericUpDown();
            this.TBLoopB = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.TBLoopA = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.BTNEmgStop = new System.Windows.Forms.Button();
            this.BTNDecStop = new System.Windows.Forms.Button();
            this.LLErrorMessage = new System.Windows.Forms.Label();
            this.TimerLoopAB = new System.Windows.Forms.Timer(this.components);
            this.FLPNLMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.PNLFunction.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.PNLMove.SuspendLayout();
            this.PNLLoop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDLoopTimes)).BeginInit();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // FLPNLMain
            // 
            this.FLPNLMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.FLPNLMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FLPNLMain.Controls.Add(this.panel1);
            this.FLPNLMain.Controls.Add(this.flowLayoutPanel1);
            this.FLPNLMain.Controls.Add(this.PNLFunction);
            this.FLPNLMain.Controls.Add(this.panel3);
            this.FLPNLMain.Controls.Add(this.PNLMove);
            this.FLPNLMain.Controls.Add(this.PNLLoop);
            this.FLPNLMain.Controls.Add(this.panel6);
            this.FLPNLMain.Controls.Add(this.LLErrorMessage);
            this.FLPNLMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FLPNLMain.Location = new System.Drawing.Point(0, 0);
            this.FLPNLMain.Name = "FLPNLMain";
            this.FLPNLMain.Size = new System.Drawing.Size(429, 558);
            this.FLPNLMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.LLNowPos);
            this.panel1.Controls.Add(this.LLNowCmd);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.LLAxisName);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(429, 67);
            this.panel1.TabIndex = 0;
            // 
            // LLNowPos
            // 
            this.LLNowPos.BackColor = System.Drawing.Color.LemonChiffon;
            this.LLNowPos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LLNowPos.Location = new System.Drawing.Point(285, 35);
            this.LLNowPos.Name = "LLNowPos";
            this.LLNowPos.Size = new System.Drawing.Size(84, 27);
            this.LLNowPos.TabIndex = 5;
            this.LLNowPos.Text = "999.999";
            this.LLNowPos.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LLNowCmd
            // 
            this.LLNowCmd.BackColor = System.Drawing.Color.LemonChiffon;
            this.LLNowCmd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LLNowCmd.Location = new System.Drawing.Point(285, 5);
            this.LLNowCmd.Name = "LLNowCmd";
            this.LLNowCmd.Size = new System.Drawing.Size(84, 27);
            this.LLNowCmd.TabIndex = 4;
            this.LLNowCmd.Text = "999.999";
            this.LLNowCmd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(375, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 27);
            this.label1.TabIndex = 3;
            this.label1.Text = "mm";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(216, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 27);
            this.label3.TabIndex = 2;
            this.label3.Text = "回朔位置";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(216, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 27);
            this.label2.TabIndex = 1;
            this.label2.Text = "命令位置";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LLAxisName
            // 
            this.LLAxisName.Font = new System.Drawing.Font("微軟正黑體", 12F);
            this.LLAxisName.Location = new System.Drawing.Point(3, 10);
            this.LLAxisName.Name = "LLAxisName";
            this.LLAxisName.Size = new System.Drawing.Size(189, 46);
            this.LLAxisName.TabIndex = 0;
            this.LLAxisName.Text = "Axis name";
            this.LLAxisName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.flowLayoutPanel1.Controls.Add(this.LLServo);
            this.flowLayoutPanel1.Controls.Add(this.LLReady);
            this.flowLayoutPanel1.Controls.Add(this.LLOrg);
            this.flowLayoutPanel1.Controls.Add(this.LLPel);
            this.flowLayoutPanel1.Controls.Add(this.LLNel);
            this.flowLayoutPanel1.Controls.Add(this.LLAlarm);
            this.flowLayoutPanel1.Controls.Add(this.LLEmg);
            this.flowLayoutPanel1.Controls.Add(this.LLInp);
            this.flowLayoutPanel1.Controls.Add(this.LLMotionDone);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 67);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(429, 59);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // LLServo
            // 
            this.LLServo.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLServo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLServo.ImageIndex = 0;
            this.LLServo.ImageList = this.ILSignal;
            this.LLServo.Location = new System.Drawing.Point(3, 0);
            this.LLServo.Name = "LLServo";
            this.LLServo.Size = new System.Drawing.Size(76, 27);
            this.LLServo.TabIndex = 1;
            this.LLServo.Text = "     激磁";
            this.LLServo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ILSignal
            // 
            this.ILSignal.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILSignal.ImageStream")));
            this.ILSignal.TransparentColor = System.Drawing.Color.Transparent;
            this.ILSignal.Images.SetKeyName(0, "off.png");
            this.ILSignal.Images.SetKeyName(1, "on.png");
            // 
            // LLReady
            // 
            this.LLReady.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLReady.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLReady.ImageIndex = 0;
            this.LLReady.ImageList = this.ILSignal;
            this.LLReady.Location = new System.Drawing.Point(85, 0);
            this.LLReady.Name = "LLReady";
            this.LLReady.Size = new System.Drawing.Size(76, 27);
            this.LLReady.TabIndex = 2;
            this.LLReady.Text = "     待命";
            this.LLReady.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLOrg
            // 
            this.LLOrg.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLOrg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLOrg.ImageIndex = 0;
            this.LLOrg.ImageList = this.ILSignal;
            this.LLOrg.Location = new System.Drawing.Point(167, 0);
            this.LLOrg.Name = "LLOrg";
            this.LLOrg.Size = new System.Drawing.Size(76, 27);
            this.LLOrg.TabIndex = 3;
            this.LLOrg.Text = "     原点";
            this.LLOrg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLPel
            // 
            this.LLPel.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLPel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLPel.ImageIndex = 0;
            this.LLPel.ImageList = this.ILSignal;
            this.LLPel.Location = new System.Drawing.Point(249, 0);
            this.LLPel.Name = "LLPel";
            this.LLPel.Size = new System.Drawing.Size(76, 27);
            this.LLPel.TabIndex = 4;
            this.LLPel.Text = "     正极限";
            this.LLPel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLNel
            // 
            this.LLNel.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLNel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLNel.ImageIndex = 0;
            this.LLNel.ImageList = this.ILSignal;
            this.LLNel.Location = new System.Drawing.Point(331, 0);
            this.LLNel.Name = "LLNel";
            this.LLNel.Size = new System.Drawing.Size(76, 27);
            this.LLNel.TabIndex = 5;
            this.LLNel.Text = "     负极限";
            this.LLNel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLAlarm
            // 
            this.LLAlarm.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLAlarm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLAlarm.ImageIndex = 0;
            this.LLAlarm.ImageList = this.ILSignal;
            this.LLAlarm.Location = new System.Drawing.Point(3, 27);
            this.LLAlarm.Name = "LLAlarm";
            this.LLAlarm.Size = new System.Drawing.Size(76, 27);
            this.LLAlarm.TabIndex = 6;
            this.LLAlarm.Text = "     警报";
            this.LLAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLEmg
            // 
            this.LLEmg.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLEmg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLEmg.ImageIndex = 0;
            this.LLEmg.ImageList = this.ILSignal;
            this.LLEmg.Location = new System.Drawing.Point(85, 27);
            this.LLEmg.Name = "LLEmg";
            this.LLEmg.Size = new System.Drawing.Size(76, 27);
            this.LLEmg.TabIndex = 7;
            this.LLEmg.Text = "     紧急";
            this.LLEmg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLInp
            // 
            this.LLInp.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLInp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLInp.ImageIndex = 0;
            this.LLInp.ImageList = this.ILSignal;
            this.LLInp.Location = new System.Drawing.Point(167, 27);
            this.LLInp.Name = "LLInp";
            this.LLInp.Size = new System.Drawing.Size(76, 27);
            this.LLInp.TabIndex = 8;
            this.LLInp.Text = "     到位";
            this.LLInp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LLMotionDone
            // 
            this.LLMotionDone.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.LLMotionDone.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LLMotionDone.ImageIndex = 0;
            this.LLMotionDone.ImageList = this.ILSignal;
            this.LLMotionDone.Location = new System.Drawing.Point(249, 27);
            this.LLMotionDone.Name = "LLMotionDone";
            this.LLMotionDone.Size = new System.Drawing.Size(133, 27);
            this.LLMotionDone.TabIndex = 9;
            this.LLMotionDone.Text = "     移动完成";
            this.LLMotionDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PNLFunction
            // 
            this.PNLFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNLFunction.BackColor = System.Drawing.Color.WhiteSmoke;
            this.PNLFunction.Controls.Add(this.BTNServoOn);
            this.PNLFunction.Controls.Add(this.BTNServoOff);
            this.PNLFunction.Controls.Add(this.BTNHome);
            this.PNLFunction.Controls.Add(this.BTNResetAlarm);
            this.PNLFunction.Location = new System.Drawing.Point(0, 126);
            this.PNLFunction.Margin = new System.Windows.Forms.Padding(0);
            this.PNLFunction.Name = "PNLFunction";
            this.PNLFunction.Size = new System.Drawing.Size(429, 58);
            this.PNLFunction.TabIndex = 4;
            // 
            // BTNServoOn
            // 
            this.BTNServoOn.Location = new System.Drawing.Point(14, 7);
            this.BTNServoOn.Name = "BTNServoOn";
            this.BTNServoOn.Size = new System.Drawing.Size(95, 45);
            this.BTNServoOn.TabIndex = 0;
            this.BTNServoOn.Text = "激磁";
            this.BTNServoOn.UseVisualStyleBackColor = true;
            this.BTNServoOn.Click += new System.EventHandler(this.BTNServoOn_Click);
            // 
            // BTNServoOff
            // 
            this.BTNServoOff.Location = new System.Drawing.Point(115, 7);
            this.BTNServoOff.Name = "BTNServoOff";
            this.BTNServoOff.Size = new System.Drawing.Size(95, 45);
            this.BTNServoOff.TabIndex = 1;
            this.BTNServoOff.Text = "解除激磁";
            this.BTNServoOff.UseVisualStyleBackColor = true;
            this.BTNServoOff.Click += new System.EventHandler(this.BTNServoOff_Click);
            // 
            // BTNHome
            // 
            this.BTNHome.Location = new System.Drawing.Point(317, 7);
            this.BTNHome.Name = "BTNHome";
            this.BTNHome.Size = new System.Drawing.Size(95, 45);
            this.BTNHome.TabIndex = 3;
            this.BTNHome.Text = "原点复归";
            this.BTNHome.UseVisualStyleBackColor = true;
            this.BTNHome.Click += new System.EventHandler(this.BTNHome_Click);
            // 
            // BTNResetAlarm
            // 
            this.BTNResetAlarm.Location = new System.Drawing.Point(216, 7);
            this.BTNResetAlarm.Name = "BTNResetAlarm";
            this.BTNResetAlarm.Size = new System.Drawing.Size(95, 45);
            this.BTNResetAlarm.TabIndex = 2;
            this.BTNResetAlarm.Text = "重置警报";
            this.BTNResetAlarm.UseVisualStyleBackColor = true;
            this.BTNResetAlarm.Click += new System.EventHandler(this.BTNResetAlarm_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panel3.Controls.Add(this.panel7);
            this.panel3.Controls.Add(this.CBSpeed);
            this.panel3.Controls.Add(this.label15);
            this.panel3.Location = new System.Drawing.Point(0, 184);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(429, 121);
            this.panel3.TabIndex = 5;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.TBSpeedDccRange);
            this.panel7.Controls.Add(this.TBSpeedDccTime);
            this.panel7.Controls.Add(this.TBSpeedAccRange);
            this.panel7.Controls.Add(this.TBSpeedAccTime);
            this.panel7.Controls.Add(this.TBSpeedMaxV);
            this.panel7.Controls.Add(this.TBSpeedStartV);
            this.panel7.Controls.Add(this.label25);
            this.panel7.Controls.Add(this.label24);
            this.panel7.Controls.Add(this.label23);
            this.panel7.Controls.Add(this.label22);
            this.panel7.Controls.Add(this.label21);
            this.panel7.Controls.Add(this.label20);
            this.panel7.Controls.Add(this.label19);
            this.panel7.Controls.Add(this.label18);
            this.panel7.Location = new System.Drawing.Point(141, 4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(285, 114);
            this.panel7.TabIndex = 8;
            // 
            // TBSpeedDccRange
            // 
            this.TBSpeedDccRange.Location = new System.Drawing.Point(167, 84);
            this.TBSpeedDccRange.Name = "TBSpeedDccRange";
            this.TBSpeedDccRange.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedDccRange.TabIndex = 15;
            this.TBSpeedDccRange.Text = "000.00";
            // 
            // TBSpeedDccTime
            // 
            this.TBSpeedDccTime.Location = new System.Drawing.Point(167, 57);
            this.TBSpeedDccTime.Name = "TBSpeedDccTime";
            this.TBSpeedDccTime.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedDccTime.TabIndex = 14;
            this.TBSpeedDccTime.Text = "000.00";
            // 
            // TBSpeedAccRange
            // 
            this.TBSpeedAccRange.Location = new System.Drawing.Point(107, 84);
            this.TBSpeedAccRange.Name = "TBSpeedAccRange";
            this.TBSpeedAccRange.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedAccRange.TabIndex = 13;
            this.TBSpeedAccRange.Text = "000.00";
            // 
            // TBSpeedAccTime
            // 
            this.TBSpeedAccTime.Location = new System.Drawing.Point(107, 57);
            this.TBSpeedAccTime.Name = "TBSpeedAccTime";
            this.TBSpeedAccTime.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedAccTime.TabIndex = 12;
            this.TBSpeedAccTime.Text = "000.00";
            // 
            // TBSpeedMaxV
            // 
            this.TBSpeedMaxV.Location = new System.Drawing.Point(107, 30);
            this.TBSpeedMaxV.Name = "TBSpeedMaxV";
            this.TBSpeedMaxV.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedMaxV.TabIndex = 11;
            this.TBSpeedMaxV.Text = "000.00";
            // 
            // TBSpeedStartV
            // 
            this.TBSpeedStartV.Location = new System.Drawing.Point(107, 3);
            this.TBSpeedStartV.Name = "TBSpeedStartV";
            this.TBSpeedStartV.Size = new System.Drawing.Size(60, 23);
            this.TBSpeedStartV.TabIndex = 10;
            this.TBSpeedStartV.Text = "000.00";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(227, 84);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(55, 27);
            this.label25.TabIndex = 9;
            this.label25.Text = "mm/s";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(227, 57);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(55, 27);
            this.label24.TabIndex = 8;
            this.label24.Text = "s";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(227, 30);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(55, 27);
            this.label23.TabIndex = 7;
            this.label23.Text = "mm/s";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(227, 3);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(55, 27);
            this.label22.TabIndex = 6;
            this.label22.Text = "mm/s";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(2, 84);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(105, 27);
            this.label21.TabIndex = 5;
            this.label21.Text = "加减速范围";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(2, 57);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(105, 27);
            this.label20.TabIndex = 4;
            this.label20.Text = "加减速时间";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(2, 30);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(105, 27);
            this.label19.TabIndex = 3;
            this.label19.Text = "目标速度";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(2, 3);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(105, 27);
            this.label18.TabIndex = 2;
            this.label18.Text = "启动速度";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CBSpeed
            // 
            this.CBSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBSpeed.FormattingEnabled = true;
            this.CBSpeed.Location = new System.Drawing.Point(14, 34);
            this.CBSpeed.Name = "CBSpeed";
            this.CBSpeed.Size = new System.Drawing.Size(121, 24);
            this.CBSpeed.TabIndex = 7;
            this.CBSpeed.SelectedIndexChanged += new System.EventHandler(this.CBSpeed_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(4, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(60, 27);
            this.label15.TabIndex = 6;
            this.label15.Text = "速度";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PNLMove
            // 
            this.PNLMove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNLMove.BackColor = System.Drawing.Color.WhiteSmoke;
            this.PNLMove.Controls.Add(this.BTNMoveRel);
            this.PNLMove.Controls.Add(this.BTNMoveAbs);
            this.PNLMove.Controls.Add(this.label29);
            this.PNLMove.Controls.Add(this.label28);
            this.PNLMove.Controls.Add(this.TBMoveRel);
            this.PNLMove.Controls.Add(this.label27);
            this.PNLMove.Controls.Add(this.TBMoveAbs);
            this.PNLMove.Controls.Add(this.label26);
            this.PNLMove.Controls.Add(this.label16);
            this.PNLMove.Location = new System.Drawing.Point(0, 305);
            this.PNLMove.Margin = new System.Windows.Forms.Padding(0);
            this.PNLMove.Name = "PNLMove";
            this.PNLMove.Size = new System.Drawing.Size(429, 72);
            this.PNLMove.TabIndex = 6;
            // 
            // BTNMoveRel
            // 
            this.BTNMoveRel.Location = new System.Drawing.Point(294, 39);
            this.BTNMoveRel.Name = "BTNMoveRel";
            this.BTNMoveRel.Size = new System.Drawing.Size(95, 31);
            this.BTNMoveRel.TabIndex = 16;
            this.BTNMoveRel.Text = "移动";
            this.BTNMoveRel.UseVisualStyleBackColor = true;
            this.BTNMoveRel.Click += new System.EventHandler(this.BTNMoveRel_Click);
            // 
            // BTNMoveAbs
            // 
            this.BTNMoveAbs.Location = new System.Drawing.Point(294, 3);
            this.BTNMoveAbs.Name = "BTNMoveAbs";
            this.BTNMoveAbs.Size = new System.Drawing.Size(95, 31);
            this.BTNMoveAbs.TabIndex = 4;
            this.BTNMoveAbs.Text = "移动";
            this.BTNMoveAbs.UseVisualStyleBackColor = true;
            this.BTNMoveAbs.Click += new System.EventHandler(this.BTNMoveAbs_Click);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(226, 41);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(55, 27);
            this.label29.TabIndex = 15;
            this.label29.Text = "mm";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(226, 5);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(55, 27);
            this.label28.TabIndex = 14;
            this.label28.Text = "mm";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBMoveRel
            // 
            this.TBMoveRel.Location = new System.Drawing.Point(137, 41);
            this.TBMoveRel.Name = "TBMoveRel";
            this.TBMoveRel.Size = new System.Drawing.Size(82, 23);
            this.TBMoveRel.TabIndex = 13;
            this.TBMoveRel.Text = "000.00";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(71, 41);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(60, 27);
            this.label27.TabIndex = 12;
            this.label27.Text = "相对";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBMoveAbs
            // 
            this.TBMoveAbs.Location = new System.Drawing.Point(137, 5);
            this.TBMoveAbs.Name = "TBMoveAbs";
            this.TBMoveAbs.Size = new System.Drawing.Size(82, 23);
            this.TBMoveAbs.TabIndex = 11;
            this.TBMoveAbs.Text = "000.00";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(71, 5);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(60, 27);
            this.label26.TabIndex = 8;
            this.label26.Text = "绝对";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(4, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(60, 27);
            this.label16.TabIndex = 7;
            this.label16.Text = "移动";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PNLLoop
            // 
            this.PNLLoop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNLLoop.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.PNLLoop.Controls.Add(this.BTNLoopStop);
            this.PNLLoop.Controls.Add(this.BTNLoopStart);
            this.PNLLoop.Controls.Add(this.LLLoopNowTimes);
            this.PNLLoop.Controls.Add(this.label33);
            this.PNLLoop.Controls.Add(this.TBLoopSleep);
            this.PNLLoop.Controls.Add(this.label32);
            this.PNLLoop.Controls.Add(this.NUDLoopTimes);
            this.PNLLoop.Controls.Add(this.TBLoopB);
            this.PNLLoop.Controls.Add(this.label31);
            this.PNLLoop.Controls.Add(this.TBLoopA);
            this.PNLLoop.Controls.Add(this.label30);
            this.PNLLoop.Controls.Add(this.label17);
            this.PNLLoop.Location = new System.Drawing.Point(0, 377);
            this.PNLLoop.Margin = new System.Windows.Forms.Padding(0);
            this.PNLLoop.Name = "PNLLoop";
            this.PNLLoop.Size = new System.Drawing.Size(429, 72);
            this.PNLLoop.TabIndex = 6;
            // 
            // BTNLoopStop
            // 
            this.BTNLoopStop.Location = new System.Drawing.Point(345, 37);
            this.BTNLoopStop.Name = "BTNLoopStop";
            this.BTNLoopStop.Size = new System.Drawing.Size(60, 31);
            this.BTNLoopStop.TabIndex = 22;
            this.BTNLoopStop.Text = "停止";
            this.BTNLoopStop.UseVisualStyleBackColor = true;
            this.BTNLoopStop.Click += new System.EventHandler(this.BTNLoopStop_Click);
            // 
            // BTNLoopStart
            // 
            this.BTNLoopStart.Location = new System.Drawing.Point(285, 37);
            this.BTNLoopStart.Name = "BTNLoopStart";
            this.BTNLoopStart.Size = new System.Drawing.Size(60, 31);
            this.BTNLoopStart.TabIndex = 17;
            this.BTNLoopStart.Text = "开始";
            this.BTNLoopStart.UseVisualStyleBackColor = true;
            this.BTNLoopStart.Click += new System.EventHandler(this.BTNLoopStart_Click);
            // 
            // LLLoopNowTimes
            // 
            this.LLLoopNowTimes.Location = new System.Drawing.Point(225, 39);
            this.LLLoopNowTimes.Name = "LLLoopNowTimes";
            this.LLLoopNowTimes.Size = new System.Drawing.Size(60, 27);
            this.LLLoopNowTimes.TabIndex = 21;
            this.LLLoopNowTimes.Text = "-";
            this.LLLoopNowTimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(382, 5);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(32, 27);
            this.label33.TabIndex = 20;
            this.label33.Text = "ms";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBLoopSleep
            // 
            this.TBLoopSleep.Location = new System.Drawing.Point(300, 5);
            this.TBLoopSleep.Name = "TBLoopSleep";
            this.TBLoopSleep.Size = new System.Drawing.Size(82, 23);
            this.TBLoopSleep.TabIndex = 19;
            this.TBLoopSleep.Text = "500.0";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(61, 39);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(60, 27);
            this.label32.TabIndex = 17;
            this.label32.Text = "次数";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NUDLoopTimes
            // 
            this.NUDLoopTimes.Location = new System.Drawing.Point(121, 39);
            this.NUDLoopTimes.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.NUDLoopTimes.Name = "NUDLoopTimes";
            this.NUDLoopTimes.Size = new System.Drawing.Size(104, 23);
            this.NUDLoopTimes.TabIndex = 16;
            this.NUDLoopTimes.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // TBLoopB
            // 
            this.TBLoopB.Location = new System.Drawing.Point(183, 5);
            this.TBLoopB.Name = "TBLoopB";
            this.TBLoopB.Size = new System.Drawing.Size(82, 23);
            this.TBLoopB.TabIndex = 15;
            this.TBLoopB.Text = "000.00";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(163, 5);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(20, 27);
            this.label31.TabIndex = 14;
            this.label31.Text = "b";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBLoopA
            // 
            this.TBLoopA.Location = new System.Drawing.Point(81, 5);
            this.TBLoopA.Name = "TBLoopA";
            this.TBLoopA.Size = new System.Drawing.Size(82, 23);
            this.TBLoopA.TabIndex = 13;
            this.TBLoopA.Text = "000.00";
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(61, 5);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(20, 27);
            this.label30.TabIndex = 12;
            this.label30.Text = "a";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(4, 4);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(71, 27);
            this.label17.TabIndex = 8;
            this.label17.Text = "循环移动";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel6.Controls.Add(this.BTNEmgStop);
            this.panel6.Controls.Add(this.BTNDecStop);
            this.panel6.Location = new System.Drawing.Point(0, 449);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(429, 56);
            this.panel6.TabIndex = 7;
            // 
            // BTNEmgStop
            // 
            this.BTNEmgStop.Location = new System.Drawing.Point(216, 6);
            this.BTNEmgStop.Name = "BTNEmgStop";
            this.BTNEmgStop.Size = new System.Drawing.Size(172, 45);
            this.BTNEmgStop.TabIndex = 2;
            this.BTNEmgStop.Text = "紧急停止";
            this.BTNEmgStop.UseVisualStyleBackColor = true;
            this.BTNEmgStop.Click += new System.EventHandler(this.BTNEmgStop_Click);
            // 
            // BTNDecStop
            // 
            this.BTNDecStop.Location = new System.Drawing.Point(38, 6);
            this.BTNDecStop.Name = "BTNDecStop";
            this.BTNDecStop.Size = new System.Drawing.Size(172, 45);
            this.BTNDecStop.TabIndex = 1;
            this.BTNDecStop.Text = "减速停止";
            this.BTNDecStop.UseVisualStyleBackColor = true;
            this.BTNDecStop.Click += new System.EventHandler(this.BTNDecStop_Click);
            // 
            // LLErrorMessage
            // 
            this.LLErrorMessage.AutoSize = true;
            this.LLErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.LLErrorMessage.Location = new System.Drawing.Point(3, 505);
            this.LLErrorMessage.Name = "LLErrorMessage";
            this.LLErrorMessage.Size = new System.Drawing.Size(0, 16);
            this.LLErrorMessage.TabIndex = 8;
            // 
            // TimerLoopAB
            // 
            this.TimerLoopAB.Tick += new System.EventHandler(this.TimerLoopAB_Tick);
            // 
            // mjControlMotionAxis
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.FLPNLMain);
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "mjControlMotionAxis";
            this.Size = new System.Drawing.Size(429, 558);
            this.FLPNLMain.ResumeLayout(false);
            this.FLPNLMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.PNLFunction.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.PNLMove.ResumeLayout(false);
            this.PNLMove.PerformLayout();
            this.PNLLoop.ResumeLayout(false);
            this.PNLLoop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDLoopTimes)).EndInit();
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.FlowLayoutPanel FLPNLMain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label LLNowPos;
        private System.Windows.Forms.Label LLNowCmd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label LLAxisName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label LLServo;
        private System.Windows.Forms.ImageList ILSignal;
        private System.Windows.Forms.Label LLReady;
        private System.Windows.Forms.Label LLOrg;
        private System.Windows.Forms.Label LLPel;
        private System.Windows.Forms.Label LLNel;
        private System.Windows.Forms.Label LLAlarm;
        private System.Windows.Forms.Label LLEmg;
        private System.Windows.Forms.Label LLInp;
        private System.Windows.Forms.Label LLMotionDone;
        private System.Windows.Forms.Panel PNLFunction;
        private System.Windows.Forms.Button BTNServoOn;
        private System.Windows.Forms.Button BTNServoOff;
        private System.Windows.Forms.Button BTNHome;
        private System.Windows.Forms.Button BTNResetAlarm;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.TextBox TBSpeedDccRange;
        private System.Windows.Forms.TextBox TBSpeedDccTime;
        private System.Windows.Forms.TextBox TBSpeedAccRange;
        private System.Windows.Forms.TextBox TBSpeedAccTime;
        private System.Windows.Forms.TextBox TBSpeedMaxV;
        private System.Windows.Forms.TextBox TBSpeedStartV;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox CBSpeed;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Panel PNLMove;
        private System.Windows.Forms.Button BTNMoveRel;
        private System.Windows.Forms.Button BTNMoveAbs;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox TBMoveRel;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox TBMoveAbs;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel PNLLoop;
        private System.Windows.Forms.Button BTNLoopStop;
        private System.Windows.Forms.Button BTNLoopStart;
        private System.Windows.Forms.Label LLLoopNowTimes;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox TBLoopSleep;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.NumericUpDown NUDLoopTimes;
        private System.Windows.Forms.TextBox TBLoopB;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox TBLoopA;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button BTNEmgStop;
        private System.Windows.Forms.Button BTNDecStop;
        private System.Windows.Forms.Timer TimerLoopAB;
        private System.Windows.Forms.Label LLErrorMessage;
    }
}
