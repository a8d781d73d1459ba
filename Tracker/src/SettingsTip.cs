/*
 * Tip form whose OK button saves the checkbox state as "True" or "False" under the
 * SettingsTip.Hide setting and then closes.
 */
using System;
using System.Windows.Forms;

namespace Tracker
{
    public partial class SettingsTip : Form
    {
        public SettingsTip()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            new Tracker.BusinessLayer.Settings().SetSetting("SettingsTip.Hide", cbHideMessage.Checked.ToString());
            this.Close();
        }
    }
}
