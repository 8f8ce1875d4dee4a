using System;
using System.Diagnostics;

namespace IAP_Download_USART
{
    /// <summary>
    /// The about page's links (webSiteLink, forumLink, StoreLink) hand their address to the system's opener.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// Windows opens the address itself through Process.Start(url). Mono 6 on Linux no longer passes
        /// an address to xdg-open that way (it throws "Cannot find the specified file", mono/mono#19836),
        /// so there xdg-open (Debian's xdg-utils) is started with the address.
        /// </summary>
        private static void OpenAddress(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + url + "\"")?.Dispose();
            else
                Process.Start(url);
        }
    }
}
