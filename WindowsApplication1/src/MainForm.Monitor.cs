using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for device monitor, ladder monitor, force and set.
    /// </summary>
    public partial class MainForm
    {
        // The monitor step (TransferType) and SendPt that a force or set job paused; -1 when the
        // job did not pause the monitor.
        private int resumeTransferType = -1;
        private uint resumeSendPt;

        private void InitMonitor()
        {
            BitSet = new SetBitDlg(this);
            ValSet = new SetValDlg(this);
            // Disposed with the main window: a message box it owned, finalized at exit, would lay it
            // out after its font is gone.
            FormClosed += delegate { ValSet.Dispose(); };
        }

        private void MmDevMonitor_Click(object sender, EventArgs e)
        {
            if (DevMont == null)
            {
                DevMont = new DevMoniDlg(this);
                DevMont.MdiParent = this;
                DevMont.FormClosed += delegate
                {
                    DevMont = null;
                    PLCMenuInit(false);
                };
            }
            DevMont.Show();
            DevMont.Activate();
        }

        /// <summary>
        /// Pastes into the device monitor list when it is the active window.
        /// </summary>
        private void MmPaste_Click(object sender, EventArgs e)
        {
            if (MainData.EdDlgFlag == 7 && DevMont != null)
            {
                DevMont.PopPaste_Click(sender, e);
            }
        }

        /// <summary>
        /// Starts monitoring the devices of the device monitor list, opening the list if needed;
        /// pressed while monitoring, stops it.
        /// </summary>
        private void BnMonitorDev_Click(object sender, EventArgs e)
        {
            if (MainData.DeviceMonitorFlag)
            {
                TransData.ComForceClose();
                return;
            }
            MmDevMonitor_Click(sender, e);
            if (!MonitorLinkFree() || !TransData.ComPortTest())
            {
                return;
            }
            MainData.DeviceMonitorFlag = true;
            BnMonitorDev.Checked = true;
            MonitorStart();
        }

        /// <summary>
        /// Starts monitoring the devices of the active ladder window; pressed while monitoring,
        /// stops it.
        /// </summary>
        private void BnMonitorLad_Click(object sender, EventArgs e)
        {
            LadderForm ldb = GetActiveLDB();
            if (MainData.MonitorFlag)
            {
                TransData.ComForceClose();
            }
            else if (ldb != null && MonitorLinkFree() && TransData.ComPortTest())
            {
                MainData.MonitorFlag = true;
                BnMonitorLad.Checked = true;
                MonitorStart();
            }
            if (ldb != null)
            {
                ldb.Invalidate();
            }
        }

        /// <summary>
        /// The monitor, force and set share the link only with a monitor; another transfer
        /// keeps it.
        /// </summary>
        private bool MonitorLinkFree()
        {
            if (TransData.CommunicationType != 0 && TransData.CommunicationType != 1)
            {
                MessageBox.Show(MainData.MsgList[439].ToString());
                return false;
            }
            return true;
        }

        private void MonitorStart()
        {
            BnForceX.Enabled = true;
            StaBar.Items[3].Text = MainData.MonitorFlag ? BnMonitorLad.Text : BnMonitorDev.Text;
            MonitorRestart();
        }

        /// <summary>
        /// Sends the monitored devices to the PLC again and goes on monitoring them, as the device
        /// monitor does after its list changes.
        /// </summary>
        public void MonitorRestart()
        {
            TransData.DevStateList.Clear();
            TransData.MonitorDeviceAdd();
            TransData.CommunicationType = 1;
            TransData.TransferType = 15;
            TransData.MonitorTmr.Enabled = true;
        }

        /// <summary>
        /// Force X: with it on, the X inputs can be set on and off like the other bits.
        /// </summary>
        private void BnForceX_Click(object sender, EventArgs e)
        {
            MainData.ForceX_Flag = !MainData.ForceX_Flag;
            BnForceX.Checked = MainData.ForceX_Flag;
        }

        /// <summary>
        /// Starts a force or set job (TransferDlg CommunicationType 10 or 11) at the given step; a
        /// running monitor is paused and goes on when DeviceJobEnd is called. Returns true also when
        /// that job runs already (the caller has queued its write), false when the link is busy
        /// with another transfer or the port does not open.
        /// </summary>
        public bool DeviceJobStart(int communicationType, int transferType)
        {
            if (TransData.CommunicationType == communicationType)
            {
                return true;
            }
            if (!MonitorLinkFree())
            {
                return false;
            }
            resumeTransferType = -1;
            if (TransData.CommunicationType == 1)
            {
                resumeTransferType = TransData.TransferType;
                resumeSendPt = TransData.SendPt;
                TransData.MonitorTmr.Enabled = false;
            }
            else if (!TransData.ComPortTest())
            {
                return false;
            }
            TransData.CommunicationType = communicationType;
            TransData.TransferType = transferType;
            TransData.ComTmr.Enabled = true;
            return true;
        }

        /// <summary>
        /// Ends a force or set job: the monitor it paused goes on where it stopped; without one
        /// the link is closed.
        /// </summary>
        public void DeviceJobEnd()
        {
            if (resumeTransferType >= 0 && (MainData.MonitorFlag || MainData.DeviceMonitorFlag))
            {
                TransData.CommunicationType = 1;
                TransData.TransferType = resumeTransferType;
                TransData.SendPt = resumeSendPt;
            }
            else
            {
                TransData.ComForceClose();
            }
            resumeTransferType = -1;
        }

        /// <summary>
        /// Sends a frame of the register and bit tables for a device code and word offset: with no
        /// words a read of one word (0x1005), else a write of the words (0x2009), each big-endian.
        /// </summary>
        public void DeviceFrameSend(int code, int word, params ushort[] words)
        {
            for (int i = 0; i < words.Length; i++)
            {
                TransData.DataBuf[2 * i] = (byte)(words[i] >> 8);
                TransData.DataBuf[2 * i + 1] = (byte)words[i];
            }
            TransData.DataBufPt = (uint)(2 * words.Length);
            TransData.BuildFrameHeader((ushort)(words.Length == 0 ? 0x1005 : 0x2009), (ushort)Math.Max(2, 2 * words.Length), (ushort)word, (short)code);
        }

        /// <summary>
        /// The transfer and password commands are off while b, that is while the device monitor
        /// is open.
        /// </summary>
        public void PLCMenuInit(bool b)
        {
            MmTrans.Enabled = !b;
            MmPassWd.Enabled = !b;
        }

        /// <summary>
        /// Puts the device monitor where it was last closed (AppSettings DevMntLast*), back into the
        /// main window's client area if that place lies outside it.
        /// </summary>
        public void WindowReOpenState(Form f)
        {
            Point place = AppSettings.Settings.Default.DevMntLastPosition;
            if (place.X < 0 || place.Y < 0 || place.X >= ClientSize.Width || place.Y >= ClientSize.Height)
            {
                place = Point.Empty;
            }
            f.ClientSize = AppSettings.Settings.Default.DevMntLastSize;
            f.Location = place;
        }

        /// <summary>
        /// Records the device monitor's place and size in AppSettings (DevMntLast*).
        /// </summary>
        public void WindowSizeRecord(Form f)
        {
            AppSettings.Settings.Default.DevMntLastPosition = f.Location;
            AppSettings.Settings.Default.DevMntLastSize = f.ClientSize;
        }
    }
}
