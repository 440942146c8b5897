/*
 * A docked panel that auto-hides at the bottom and collects text messages. Resizing stretches the
 * read-only box to fill the panel, and ShowPureInfo appends each message to what is already shown.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
    public partial class InformationForm : DockContent
    {
        public InformationForm()
        {
            InitializeComponent();
            this.Text = "信息面板";
        }

        private void InformationForm_OnResized(object sender, EventArgs e)
        {
            txInfo.Top = 0;
            txInfo.Left = 3;
            txInfo.Width = this.Width - 3;
            txInfo.Height = this.Height;
        }
        public void ShowPureInfo(string sInfo)
        {
            string sSource = txInfo.Text;
            int nLength = sSource.Length;
            if (nLength > 0)
            {
                // Existing text gets a blank line before the new message; an empty box takes the
                // message as is, so there is no leading blank line.
                txInfo.Text = sSource + "\r\n\r\n" + sInfo;
            }
            else
            {
                txInfo.Text = sInfo;
            }
        }
    }
}
