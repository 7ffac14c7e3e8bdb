using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Resources;


/******************************************************************************

    class      : C3KomDlg
    namespace  : Seldelio.Valmemex.TelnoVan
    purpose    : Dialog for selecting COM
*/

namespace Seldelio.Valmemex.TelnoVan {
    public partial class C3KomDlg : Form {

        /// <summary>
        /// Must be assigned before the dialog is used. Switching to TCP mode and every button
        /// handler call into it.
        /// </summary>
        public C3MgrHelper c3Helper;
        
        /******************************************************************************

            method      : C3KomDlg.C3KomDlg
            class       : C3KomDlg
            namespace   : Seldelio.Valmemex.TelnoVan
            purpose     : selection Dialog for Using of  dynamically Device
         
        */

        public EventHandler TcpScanClosed;

        public C3KomDlg() {
            InitializeComponent();
        }

        /******************************************************************************

            method      : KOM_SetNewMode
            class       : C3KomDlg
            namespace   : Seldelio.Valmemex.TelnoVan
            @param      : newmode (1 = COMx, 2 = modem, 3 = TCP)
            purpose     : shows the controls of the selected communication mode
         
        */
        public void KOM_SetNewMode( int newmode) {
            // Mode numbers follow Comm_GetMode: 1 = COM port, 2 = modem, 3 = TCP. Any other value
            // hides every mode-specific control.
            bool tcp = ( newmode == 3 ) ;
            txtIP.Visible = tcp;
            lblTCP.Visible = tcp;
            this.btnC3NetScan.Visible = tcp;
            txtTcpPort.Visible = tcp;
            lblTcpPort.Visible = tcp;
            
            bool modem = (newmode == 2 );
            btnModemCfg.Visible = modem;
            
            // The modem sits on a COM port, so its port is picked in modem mode too.
            bool COMx = newmode == ( 1 );
            cbxCOMx.Visible = COMx || modem; lblCOMx.Visible = COMx || modem; lblTimeout.Visible = COMx; txtTimeout.Visible = COMx;

            if ( tcp )
            {
                lblText3.BackColor = System.Drawing.Color.Yellow;
                lblText3.Text  = c3Helper.DbGetGuiStr(10099);
            } 
            else 
            {
                lblText3.BackColor = this.BackColor ; 
                lblText3.Text = string.Empty ;
            }
            // Visible inputs changed, so the OK state is recomputed for the new mode.
            CHK_OkButton();
        }

        /// <summary>
        /// Converts the combo index to a mode, e.g. index 2 gives 3 (TCP). With no selection (-1)
        /// this gives 0, which matches no mode, so OK stays disabled.
        /// </summary>
        public int Comm_GetMode() { return cbxKomMode.SelectedIndex+1 ; }


        private void cbxKomMode_SelectedIndexChanged(object sender, EventArgs e) {
            KOM_SetNewMode( Comm_GetMode() ) ;
        }



        private void btnModemCfg_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process applauncher = null;

            // The dialog stays hidden while the configurator runs. WaitForExit blocks the UI
            // thread until that tool closes; a tool that did not start is not waited for.
            this.Visible = false;
            c3Helper.ExeStartProcess( c3Helper.GetC3ModemConfiguratorPath(), "",ref applauncher);
            if (applauncher != null) applauncher.WaitForExit();
            this.Visible = true;
        }

        public bool IsValidIP(string IP)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(IP, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b"); 
        }
        private void btnDeviceManager_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("devmgmt.msc", "");
        }

        public string TCP_IpAdr
        {
            get { return txtIP.Text ; }
            set { txtIP.Text = value ; }
        }
        private void btnC3NetScan_Click(object sender, EventArgs e)
        {
             EXE_StartC3NetScan();
        }

        // start c3 netscan: return values
        // 0 OK
        // -1 Already running
        // -2 File Not found .. -3 CreateProcessError

        private int EXE_StartC3NetScan()
        {
            string path = c3Helper.GetC3NetScanPath();
            // Only one scan tool may run at a time. A running instance returns -1, and an exited
            // one is dropped so a new one can start.
            if ( c3Helper.C3NetScan != null ) 
            {       
                if (!c3Helper.C3NetScan.HasExited) return (-1); // already running      
                c3Helper.C3NetScan  = null;
            }
         

            if ( System.IO.File.Exists( path )==false) return (-2); // file not found

            try
            {
                c3Helper.C3NetScan  = new System.Diagnostics.Process();
                c3Helper.C3NetScan.StartInfo.FileName = path;
                // Exited is raised only with this flag set. It arrives on a worker thread, which
                // is why TCP_SetNewIpAdr marshals to the UI thread.
                c3Helper.C3NetScan.EnableRaisingEvents = true; // enable notification if process exits
                c3Helper.C3NetScan.Exited += new EventHandler( TcpIpScanClosed );
                c3Helper.C3NetScan.Start();
            }
            catch ( Exception exc )
            {
                System.Diagnostics.Debug.WriteLine("Couldn't start " + path.ToString()) ;
                System.Diagnostics.Debug.WriteLine(exc.Message) ;
                // The object of a tool that did not start has no process to ask about later.
                c3Helper.C3NetScan  = null;
                return (-3); // unknown error 
            }
            return 0;
        }

        private void C3KomDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (c3Helper.C3NetScan != null)
            {
                // Close releases the Process object only; the scan tool itself keeps running. The
                // released object is dropped, as it can no longer tell whether the tool runs.
                c3Helper.C3NetScan.Close();
                c3Helper.C3NetScan = null;
            }
        }

        private void systimer_Tick(object sender, EventArgs e)
        {
            // The timer disables itself on its first tick, so each enable gives at most one tick.
            systimer.Enabled = false;
        }

        private void TcpIpScanClosed(  object sender, EventArgs e ) 
        {   RegistryKey key = null;
            try {
                // The scan tool stores its selection under a key named by its own process id, so
                // the Id of this very instance is needed.
                string subkeystr = string.Format("Software\\Seldelio Fennotor GmbH\\EMD COMMON\\PrcID\\{0}\\NetScan",c3Helper.C3NetScan.Id) ;
                key =  Registry.CurrentUser.OpenSubKey(subkeystr);
                // A missing key or value throws here and lands in the catch, leaving txtIP
                // unchanged; the key is closed either way.
                TCP_SetNewIpAdr(key.GetValue("SelectedIP").ToString());
            }
            catch (Exception exc)
            {
                System.Diagnostics.Debug.WriteLine(exc.Message);
            }
            finally
            {
                if (key != null) key.Close();
            }
        }
        private void TCP_SetNewIpAdr(string SelectedIpAdr)
        {
            // When called off the UI thread, the call re-enters once through Invoke and then takes
            // the else branch.
            if (txtIP.InvokeRequired)
            {
                MethodInvoker method = new MethodInvoker(() =>
                {
                    TCP_SetNewIpAdr(SelectedIpAdr);
                });
                txtIP.Invoke(method);
            }
            else
            {
                // Setting Text raises TextChanged, which re-runs the OK check.
                txtIP.Text = SelectedIpAdr;
            }
        }
        private void CHK_OkButton() {
            // OK starts disabled, and a mode outside 1 to 3 leaves it that way.
            btnOK.Enabled= false;
            if ( Comm_GetMode() == 3  ) {
                btnOK.Enabled = IsValidIP(txtIP.Text) ;
                // In TCP mode the address field is editable only while the gateway box is checked.
                // In other modes it is always editable.
                txtADR.Enabled = ckbUseGateway.Checked;
            } else {
                txtADR.Enabled = true;
                if ( Comm_GetMode() == 2 )
                {
                    btnOK.Enabled = ( cbxCOMx.SelectedIndex >=0 ) ;
                }
                else if (Comm_GetMode() == 1)
                {
                    btnOK.Enabled = cbxCOMx.SelectedIndex >=0;
                }
            }
        }

        private void txtIP_TextChanged(object sender, EventArgs e) {
            CHK_OkButton();
        }

        private void cbxCOMx_SelectedIndexChanged(object sender, EventArgs e)
        {
            CHK_OkButton();
        }

        private void btnOK_Click(object sender, EventArgs e) {
             try
            {
                // Any failure during the check shows the same message and keeps the dialog open.
                if (Comm_GetMode() == 3)
                {
                    if (IsValidIP(txtIP.Text) == false)
                    {
                        c3Helper.ERROR_ShowMessageBox(3000, 3001);
                        return;
                    }
                }
            }
            catch
            {
                c3Helper.ERROR_ShowMessageBox(3000, 3001);
                return;
            }
            // DialogResult is set before Close so that ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ckbUseGateway_CheckedChanged(object sender, EventArgs e) {
            CHK_OkButton();
        }
    }
}
