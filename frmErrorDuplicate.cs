/*
 * Dialog that shows a single error message, chosen by the DuplicateErrorType passed to its
 * constructor, under a localized configuration-error title. The OK button closes it.
 */
using System;
using System.Windows.Forms;

namespace Zentadex
{
    public partial class frmErrorDuplicate : Form
    {
        public enum DuplicateErrorType
        {
            listentry,hotkey,AccessForbidden, TooManyRequests
        }
        public frmErrorDuplicate(DuplicateErrorType error)
        {
            InitializeComponent();

            Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConfigurationError);
            // Each known type maps to a localized string except TooManyRequests, whose text is
            // fixed in English. An int cast to DuplicateErrorType outside the four defined values
            // falls through to the unknown-error text.
            switch (error)
            {
                case DuplicateErrorType.hotkey:
                    label.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.DuplicateHotkey);
                    break;
                case DuplicateErrorType.listentry:
                    label.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.DuplicateEntry);
                    break;
                case DuplicateErrorType.AccessForbidden:
                    label.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.AccessForbidden);
                    break;
                case DuplicateErrorType.TooManyRequests:
                    label.Text = @"Too many requests to MS Graph. Please see ";
                    break;
                default:
                    label.Text = LocalizationUtil.GetLocString(LocalizationUtil.LocString.UnknownError);
                    break;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
