using System.Windows.Forms;
using LocalizeExtension;

namespace Tracker
{
    partial class SettingsTip
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbHideMessage = new System.Windows.Forms.CheckBox();
            this.Ok = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.BackgroundImage = Tracker.Properties.Resources.yellownote;
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.cbHideMessage);
            this.panel1.Controls.Add(this.Ok);
            this.panel1.Location = new System.Drawing.Point(26, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(402, 357);
            this.panel1.TabIndex = 33;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Gautami", 9F);
            this.label7.Location = new System.Drawing.Point(19, 41);
            this.label7.Name = "label7";
            this.label7.Text = Tracker.Properties.Resources.Tip;
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label7.Size = new System.Drawing.Size(402, 300);
            // 
            // label6
            // 
            LocManager.SetLocString(this.label6, "SettingsTip");
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Gautami", 12F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(16, 8);
            this.label6.Name = "label6";
            this.label6.Text = Tracker.Properties.Resources.SettingsTip;
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Size = new System.Drawing.Size(340, 25);
            // 
            // cbHideMessage
            // 
            LocManager.SetLocString(this.cbHideMessage, "SettingsTipDisplay");
            this.cbHideMessage.AutoSize = true;
            this.cbHideMessage.BackColor = System.Drawing.Color.Transparent;
            this.cbHideMessage.Location = new System.Drawing.Point(19, 330);
            this.cbHideMessage.Name = "cbHideMessage";
            this.cbHideMessage.Size = new System.Drawing.Size(147, 20);
            this.cbHideMessage.TabIndex = 6;
            this.cbHideMessage.Text = Tracker.Properties.Resources.SettingsTipDisplay;
            this.cbHideMessage.Font = new System.Drawing.Font("Gautami", 9F);
            this.cbHideMessage.UseVisualStyleBackColor = false;
            // 
            // Ok
            // 
            LocManager.SetLocString(this.Ok, "OK");
            this.Ok.Location = new System.Drawing.Point(313, 328);
            this.Ok.Name = "Ok";
            this.Ok.Size = new System.Drawing.Size(75, 23);
            this.Ok.TabIndex = 14;
            this.Ok.Text = Tracker.Properties.Resources.OK;
            this.Ok.BackColor = System.Drawing.Color.Blue;
            this.Ok.ForeColor = System.Drawing.Color.White;
            this.Ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Ok.Font = new System.Drawing.Font("Gautami", 9F);
            this.Ok.FlatAppearance.MouseDownBackColor = System.Drawing.Color.RoyalBlue;
            this.Ok.FlatAppearance.MouseOverBackColor = System.Drawing.Color.RoyalBlue;
            this.Ok.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // SettingsTip
            // 
            this.ClientSize = new System.Drawing.Size(454, 424);
            this.Controls.Add(this.panel1);
            this.Name = "SettingsTips";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.BackColor = System.Drawing.Color.Blue;
            this.BackgroundImage = Tracker.Properties.Resources.BlueLineResized;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbHideMessage;
        private Button Ok;
        private Label label7;
        private Label label6;
    }
}
