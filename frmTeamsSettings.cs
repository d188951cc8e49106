using System;
using System.Windows.Forms;
using OfficeIMLib;

namespace Zentadex
{
    /// <summary>
    /// Shown when Teams is not the default IM app: explains how to register it, with a picture in
    /// the UI language, and offers to make Teams the default IM app.
    /// </summary>
    public partial class frmTeamsSettings : Form
    {
        public frmTeamsSettings()
        {
            InitializeComponent();
            lblInfo.Text = Properties.Resources.TeamsNotSelected;
            pbInstructions.Image = LocalizationUtil.GetGUIlanguage() == "de"
                ? Properties.Resources.Pop_up_For_Teams_Users_Croped_German
                : Properties.Resources.Pop_up_For_Teams_Users_Croped;
        }

        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            OfficeIMClient.DefaultIMApp = "MsTeams";
            lblInfo.Text = Properties.Resources.DefaultIMChanged;
            btnSetDefault.Enabled = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
