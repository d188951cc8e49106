using Microsoft.Toolkit.Uwp.Notifications;

namespace Zentadex
{
    internal partial class MSGraphClient
    {
        /// <summary>
        /// Tells the user that Graph keeps refusing requests at the slowest poll rate, so presence
        /// now follows with a delay.
        /// </summary>
        private void ShowGraphLimitationToast()
        {
            new ToastContentBuilder()
                .AddText(LocalizationUtil.GetLocString(LocalizationUtil.LocString.Software_found_header))
                .AddText("Too many requests to MS Graph. Your presence is now shown with a delay.")
                .Show();
        }
    }
}
