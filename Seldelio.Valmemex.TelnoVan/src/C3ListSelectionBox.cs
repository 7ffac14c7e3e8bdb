/*
 * Shows the file names of one folder in a list box so the user can pick one: .fwp files through
 * DIR_CreateFwpList, or .pro files through DIR_CreateIecList. The run mode passed to the
 * constructor decides what the other buttons do. Mode 10 works on firmware packages and mode 100
 * on projects. Import and delete call the c3Helper object and then rebuild the list from the
 * folder stored by the last DIR_Create call. The caller must set c3Helper and fill the list before
 * it shows the dialog. It reads the choice from lbx once the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Seldelio.Valmemex.Framework ;

////////////////////////////////////////////////////////////////////
// Purpose: Dialog box to handle input for the device Manager   ///
// its possible to use a .fwp(c3 firmware package) or .pro (C3   //
// IEC61131 Project)file                                        //
////////////////////////////////////////////////////////////////


namespace Seldelio.Valmemex.TelnoVan
{
    public partial class C3ListSelectionBox : Form
    {
       /// <summary>
       /// Must be assigned by the caller; Load, import and delete all call through it.
       /// </summary>
       public C3MgrHelper c3Helper;
        string  directorypath;
        int     runMode;
        string  usedFile;
        string  deviceName ;

        /// <summary>
        /// Only run modes 10 and 100 enable the import button; any other value leaves it disabled.
        /// </summary>
        public C3ListSelectionBox (int runmode /* 10 = fwp_mode */, string usedfile, string devicename )
        {
            InitializeComponent();
         
            runMode = runmode ;
            usedFile = usedfile ;
            deviceName = devicename;
            if (runMode == 10 )
            {
                this.button3.Enabled = true;
            }
            if ( runMode == 100 ) {
                this.button3.Enabled = true;
            }
            TopMost = true;
           
        }

 


        /// <summary>
        /// Clears the list before adding, so items hold bare file names without folder. Returns the
        /// count, e.g. 2 for a folder with two .fwp files. The stored path lets import and delete
        /// rebuild the list later.
        /// </summary>
        public int DIR_CreateFwpList(string path)
        {
            this.directorypath = path; // store path in private var
               
            string[] pfadedateien = System.IO.Directory.GetFiles(directorypath, "*.fwp");
            lbx.Items.Clear();
            for (int n = 0; n < pfadedateien.Length; n++)
            {
                lbx.Items.Add(Path.GetFileName(pfadedateien[n]));
            }
            return pfadedateien.Length;
        }

        public int DIR_CreateIecList(string path)
        {
            this.directorypath = path; // store path in private var
               
            string[] pfadedateien = System.IO.Directory.GetFiles(directorypath, "*.pro");
            lbx.Items.Clear();
            for (int n = 0; n < pfadedateien.Length; n++)
            {
                lbx.Items.Add(Path.GetFileName(pfadedateien[n]));
            }
            return pfadedateien.Length;
        }
        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void lbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK becomes usable on any selection, but delete only in the two file modes.
            this.button2.Enabled = true ;
            this.button4.Enabled = (runMode == 10 ) || ( runMode == 100 ) ;
        }

        private void button3_Click(object sender, EventArgs e)
        {
           // Rebuilding after import makes newly imported files show up. It relies on
           // directorypath set by an earlier DIR_Create call.
           if ( runMode == 10 )
           {
               c3Helper.IMPORT_ImportFirmwarePackage(false, null);
               DIR_CreateFwpList(directorypath);
            }
            
           if ( runMode == 100 ) {
               c3Helper.IMPORT_ImportIec61131_Project() ;
               DIR_CreateIecList(directorypath);
            }
        }

        

        private void button4_Click(object sender, EventArgs e)
        {
            if (lbx.SelectedItem == null)
            {
                return;
            }

            if (runMode == 10)
            {
                string filename = lbx.SelectedItem.ToString() ;
                DialogResult result = MessageBox.Show(c3Helper.DbGetGuiStr(10721)  + filename , c3Helper.DbGetGuiStr(10720) , MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // The bare list name is turned into a full firmware path by the helper, not
                    // joined with directorypath.
                    c3Helper.FILE_DeleteFile(c3Helper.EME_FirmwarePath(filename));
                    DIR_CreateFwpList(directorypath);
                }
            }

            if (runMode == 100)
            {
                string filename = lbx.SelectedItem.ToString() ;
                DialogResult result = MessageBox.Show( c3Helper.DbGetGuiStr(14021)  + filename, c3Helper.DbGetGuiStr(14020), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // Errors from deleting the project are swallowed, so the list is rebuilt in
                    // any case.
                    try
                    {
                        c3Helper.IMPORT_DeleteIec61131_Project(filename);
                    }
                    catch
                    {}
                    DIR_CreateIecList(directorypath);
                }
            }
        }

        private void C3ListSelectionBox_Load(object sender, EventArgs e)
        {
            // A used file name longer than 3 characters, e.g. "a.pro" with 5, shows the yellow
            // status banner. A shorter name leaves the label empty.
            if ( this.usedFile.Length > 3 )
            {
                this.lblDeviceStatus.BackColor = System.Drawing.Color.Yellow;
                this.lblDeviceStatus.Text  = c3Helper.DbGetGuiStr(10999 ) + ": " + usedFile + " <-> [" + deviceName + "]";
            }
        }



     
    }
}
