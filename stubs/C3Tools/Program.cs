// Stand-in for the maker's C3 tool programs (SysInfo, Helper, ProfileViewer, MotorManager,
// HydraulicsManager, modem configurator, NetScan), which the plug-in starts by the file names in
// SYSCONST 100-107. One program serves for all: copied under each tool's file name, it shows a
// window with that name and its arguments. Under a name containing "NetScan" it is the TCP scan
// tool: the user picks or enters an IP, and OK stores it where C3KomDlg reads it when the tool
// exits: HKCU\Software\Seldelio Fennotor GmbH\EMD COMMON\PrcID\<process id>\NetScan, value
// SelectedIP. With VALMEMEX_NETSCAN_IP set, the NetScan tool stores that IP and exits without a
// window (for unattended runs).

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Seldelio.Valmemex.Stubs
{
    /// <summary>
    /// A C3 tool program stand-in.
    /// </summary>
    public static class C3Tool
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string name = Path.GetFileName(Assembly.GetEntryAssembly().Location);
            bool netScan = name.IndexOf("NetScan", StringComparison.OrdinalIgnoreCase) >= 0;
            string unattendedIP = Environment.GetEnvironmentVariable("VALMEMEX_NETSCAN_IP");
            if (netScan && !string.IsNullOrEmpty(unattendedIP))
                return StoreSelectedIP(unattendedIP) ? 0 : 1;

            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = name;
            form.ClientSize = new System.Drawing.Size(320, netScan ? 100 : 60);
            Label label = new Label();
            label.SetBounds(10, 10, 300, 40);
            label.Text = name + "\n" + string.Join(" ", args);
            form.Controls.Add(label);
            if (netScan)
            {
                ComboBox ip = new ComboBox();
                ip.SetBounds(10, 60, 200, 24);
                ip.Items.Add(IPAddress.Loopback.ToString());
                ip.SelectedIndex = 0;
                Button ok = new Button();
                ok.SetBounds(220, 59, 90, 24);
                ok.Text = "OK";
                ok.Click += delegate
                {
                    if (StoreSelectedIP(ip.Text))
                        form.Close();
                };
                form.Controls.Add(ip);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
            }
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// Stores a valid IPv4 address as this process's NetScan selection; false for anything else.
        /// </summary>
        private static bool StoreSelectedIP(string text)
        {
            IPAddress address;
            if (!IPAddress.TryParse(text, out address) || address.AddressFamily != AddressFamily.InterNetwork || text.Split('.').Length != 4)
                return false;
            string subkey = string.Format("Software\\Seldelio Fennotor GmbH\\EMD COMMON\\PrcID\\{0}\\NetScan", Process.GetCurrentProcess().Id);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subkey))
            {
                key.SetValue("SelectedIP", address.ToString());
                key.Flush();
            }
            return true;
        }
    }
}
