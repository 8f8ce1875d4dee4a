namespace ZENDETRA
{
    partial class calibration_wave_panel
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel zGraph4Panel;
        private System.Windows.Forms.Panel zGraph2Panel;
        private System.Windows.Forms.Panel zGraph3Panel;
        private System.Windows.Forms.Panel zGraph1Panel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void old_InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.zGraph4Panel = new System.Windows.Forms.Panel();
            this.zGraph2Panel = new System.Windows.Forms.Panel();
            this.zGraph3Panel = new System.Windows.Forms.Panel();
            this.zGraph1Panel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(684, 2);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 34);
            this.button1.TabIndex = 5;
            this.button1.Text = "保存";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.zGraph4Panel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.zGraph2Panel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.zGraph3Panel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.zGraph1Panel, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 43);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1487, 943);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // zGraph4Panel
            // 
            this.zGraph4Panel.Location = new System.Drawing.Point(746, 474);
            this.zGraph4Panel.Name = "zGraph4Panel";
            this.zGraph4Panel.Size = new System.Drawing.Size(737, 465);
            this.zGraph4Panel.TabIndex = 3;
            // 
            // zGraph2Panel
            // 
            this.zGraph2Panel.Location = new System.Drawing.Point(3, 474);
            this.zGraph2Panel.Name = "zGraph2Panel";
            this.zGraph2Panel.Size = new System.Drawing.Size(737, 465);
            this.zGraph2Panel.TabIndex = 2;
            // 
            // zGraph3Panel
            // 
            this.zGraph3Panel.Location = new System.Drawing.Point(746, 3);
            this.zGraph3Panel.Name = "zGraph3Panel";
            this.zGraph3Panel.Size = new System.Drawing.Size(737, 465);
            this.zGraph3Panel.TabIndex = 1;
            // 
            // zGraph1Panel
            // 
            this.zGraph1Panel.Location = new System.Drawing.Point(3, 3);
            this.zGraph1Panel.Name = "zGraph1Panel";
            this.zGraph1Panel.Size = new System.Drawing.Size(737, 465);
            this.zGraph1Panel.TabIndex = 0;
            // 
            // calibration_wave_panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1487, 985);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.button1);
            this.Name = "calibration_wave_panel";
            this.Text = "calibration_wave_panel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.zGraph1Panel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.zGraph1Panel, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 43);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1487, 985);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // zGraph1Panel
            // 
            this.zGraph1Panel.Location = new System.Drawing.Point(3, 3);
            this.zGraph1Panel.Name = "zGraph1Panel";
            this.zGraph1Panel.Size = new System.Drawing.Size(1487, 985);
            this.zGraph1Panel.TabIndex = 0;
            // 
            // calibration_wave_panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1487, 985);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "calibration_wave_panel";
            this.Text = "calibration_wave_panel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
