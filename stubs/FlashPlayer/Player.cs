// Stand-in for FlashPlayer.Player, a WinForms control over the Flash ActiveX, which is gone:
// it shows the address it was asked to play, and clears it when closed.
using System.Windows.Forms;

namespace FlashPlayer
{
    public class Player : Control
    {
        private readonly Label address = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public Player()
        {
            Controls.Add(address);
        }

        public void Load(string url)
        {
            address.Text = url;
        }

        public void CloseFlash()
        {
            address.Text = string.Empty;
        }
    }
}
