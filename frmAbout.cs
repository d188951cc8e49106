using System;
using System.Linq;
using System.Windows.Forms;
using Busylight;

namespace Zentadex
{
    /// <summary>
    /// Shows the version and the attached devices, each with its stored name in place of its
    /// ProductID. A name typed for the selected device is stored as
    /// BusylightDevices\&lt;UniqueID&gt;\devicename.
    /// </summary>
    public partial class frmAbout : Form
    {
        public frmAbout(DaldebexSDK sdk)
        {
            InitializeComponent();
            pbAbout.Image = Properties.Resources.about_box;
            lblVersion.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.Software_found_header) + " " + Logger.ProductVersion;
            lblDevices.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices);

            var names = Config.ReadRegistryDevicesList();
            dgvDevices.DataSource = sdk.GetAttachedBusylightDeviceList().Select(device => new bldata
            {
                ProductID = names.ContainsKey(device.UniqueID ?? string.Empty) ? names[device.UniqueID].ProductID : device.ProductID,
                FirmwareRelease = device.FirmwareRelease,
                UniqueID = device.UniqueID
            }).ToList();
        }

        private bldata SelectedDevice => dgvDevices.CurrentRow?.DataBoundItem as bldata;

        private void dgvDevices_SelectionChanged(object sender, EventArgs e)
        {
            txtDeviceName.Text = SelectedDevice?.ProductID ?? string.Empty;
        }

        /// <summary>
        /// Devices without a UniqueID can't be told apart, so their names are not stored.
        /// </summary>
        private void btnSaveName_Click(object sender, EventArgs e)
        {
            bldata device = SelectedDevice;
            if (device == null || string.IsNullOrEmpty(device.UniqueID))
                return;
            device.ProductID = txtDeviceName.Text;
            Registry.SetStringValue("BusylightDevices\\" + device.UniqueID, "devicename", device.ProductID);
            dgvDevices.Refresh();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
