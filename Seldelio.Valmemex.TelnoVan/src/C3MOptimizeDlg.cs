using System;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;

namespace Seldelio.Valmemex.TelnoVan {
    /// <summary>
    /// The optimization screen of a device; only one is open at a time, and closing it tells the
    /// helper so that another may open.
    /// </summary>
    public class C3MOptimizeDlg : Form {
        private C3MgrHelper c3Helper;

        public C3MOptimizeDlg(C3MgrHelper helper, Device device) {
            c3Helper = helper;
            Text = device.Name;
            }

        protected override void OnFormClosed(FormClosedEventArgs e) {
            base.OnFormClosed(e);
            c3Helper.C3M_OpenOptimizeScreenClosed();
            }
        }
    }
