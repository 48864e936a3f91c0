/*
 * Runs serial-port jobs with a PLC from a dialog: writing the project's header, PI table and code
 * to the PLC, reading them back into the active project, and polling device states for monitoring.
 * Frames go one per timer tick. A *_Flow method, chosen by CommunicationType and TransferType,
 * builds a frame through BuildFrameHeader. send_to_PLC and Sumcheck_send then write it and block
 * in DataReceive for the reply, which PC_Receiving checks. DataReceiveTest hands an accepted reply
 * to the matching *_Merge or MonitReceiveData step, or schedules a resend. Those steps advance
 * SendPt and TransferType, and a re-enabled timer sends the next frame; ComForceClose resets the
 * shared state.
 */
namespace WindowsApplication1
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class TransferDlg : Form
    {
        /// <summary>
        /// Milliseconds DataReceive sleeps after sending before it reads the reply.
        /// </summary>
        private const int TransResptime = 50;
        /// <summary>
        /// Longer wait of 3000 ms, used by DataReceive only for the first header frame of a write,
        /// while FirstTransFg is set.
        /// </summary>
        private const int WriteFirstTransResptime = 0xbb8;
        private const int RecData = 4;
        private const int RecByteCNT = 2;
        /// <summary>
        /// Mode codes: sent as the data-type word of the 0x200a and 0x1006 monitor frames and
        /// stored as TDEVSTATE.DeviceMode; Bit_Val_Mode puts a device in both BitList and ValList.
        /// </summary>
        private const int Monit_Flag = 0;
        private const int Bit_Mode = 1;
        private const int Val_Mode = 2;
        private const int Bit_Val_Mode = 3;
        private IContainer components;
        private CodeTransfer CTrans = new CodeTransfer();
        public ComboBox WorkType;
        private Memoper memoper = new Memoper();
        /// <summary>
        /// It is cleared over its whole length; a frame never uses more than 73 of its 420 bytes.
        /// </summary>
        public byte[] RecvBuffer = new byte[420];
        /// <summary>
        /// Outgoing frame as written to the port: the header bytes copied from RecvBuffer, then the
        /// DataBuf payload, then the checksum; SendBufPt counts its bytes.
        /// </summary>
        private byte[] SendBuffer = new byte[420];
        /// <summary>
        /// Frame payload of 210 bytes; the send paths put at most 64 bytes (0x40) in it, and
        /// DataBufPt gives how many of them send_to_PLC appends.
        /// </summary>
        public byte[] DataBuf = new byte[0xd2];
        private Label Transfer_Lab;
        private GroupBox Range_Grp;
        private Label EndStep_Lab;
        private Label StartStep_Lab;
        private RadioButton Step_Rdo;
        private RadioButton Whole_Rdo;
        private TextBox EndStep_Txt;
        private TextBox StartStep_Txt;
        private Button OkBtn;
        private Button CancelBtn;
        private CheckBox Pwd_Chk;
        private TextBox Pwd_Txt;
        public SerialPort SeriPort;
        public System.Windows.Forms.Timer ComTmr;
        /// <summary>
        /// Failed replies allowed in a row before DataReceiveTest asks whether to keep retrying.
        /// </summary>
        public int TimeOutTryCount = 4;
        /// <summary>
        /// 256-byte header image whose length sets the header section size for both reading and
        /// writing, four 64-byte frames; Transfer_Load reallocates it.
        /// </summary>
        private byte[] PLCHeader = new byte[0x100];
        /// <summary>
        /// Reply data gathered across monitor frames, each frame's bytes stored at SendPt;
        /// MonitReceiveData reads bit states and values from it.
        /// </summary>
        private byte[] QBufferData = new byte[0x100];
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label1;
        private Label label2;
        private Button ClearBn;
        public System.Windows.Forms.Timer MonitorTmr;
        private MainForm MainF;
        private ConvertLadder ConvertLad;
        /// <summary>
        /// Selects the job: 1 monitor, 4 write, 5 read, while 9, 10, 11 and 23 are delegated to
        /// other views and 0 is idle; ComDispatcher and ReceiveDataDispatcher both switch on it.
        /// </summary>
        public int CommunicationType;
        /// <summary>
        /// Step within the job: 3, 4, 5 for writing header, PI table and code; 0xfc, 0xfe, 0xfd, 7
        /// for reading size, header, PI table and code; 15, 0x11, 0x13, 0x10, 0x12 and 20 for
        /// monitoring.
        /// </summary>
        public int TransferType;
        public bool CommSucess;
        /// <summary>
        /// Next free byte in RecvBuffer; it counts the staged header bytes while a frame is built
        /// and the received bytes while a reply is read.
        /// </summary>
        private int RecvBufPt;
        private int SendBufPt;
        /// <summary>
        /// Payload length in bytes that send_to_PLC appends from DataBuf; it is also sent as the
        /// length word of 0x2002 frames.
        /// </summary>
        public uint DataBufPt;
        /// <summary>
        /// Byte position within the current section (header, PI table, code, or a monitor address
        /// or reply block); reset to 0 at each section change.
        /// </summary>
        public uint SendPt;
        /// <summary>
        /// Byte length of the code section: set by CatchEnd for writing and from the PLC's size
        /// reply for reading.
        /// </summary>
        private uint EndPost;
        /// <summary>
        /// Bytes asked for or sent in the current monitor frame; MonitReceiveData advances SendPt
        /// by it.
        /// </summary>
        private ushort DataByteCount;
        /// <summary>
        /// 1 when PC_Receiving accepted the last reply, 0 otherwise; DataReceiveTest branches on
        /// it.
        /// </summary>
        private int RecMsg;
        /// <summary>
        /// Bytes requested by the current read frame, at most 64; the merge step copies and
        /// advances by this count.
        /// </summary>
        private uint ReadDataCount;
        /// <summary>
        /// Running byte offset across header, PI table and code while reading; BuildFrameHeader
        /// sends half of it as the word offset.
        /// </summary>
        public uint ReadOffsetPt;
        private byte checksum;
        /// <summary>
        /// Consecutive failed replies; each accepted reply sets it back to 0.
        /// </summary>
        public short ReTranTimes;
        /// <summary>
        /// Command word of the last frame built; a reply is accepted only if its first two bytes
        /// echo it.
        /// </summary>
        private uint CmdChk;
        /// <summary>
        /// Set by Write_PLC_Header on the first header frame so DataReceive waits the longer time;
        /// the first accepted reply clears it.
        /// </summary>
        private bool FirstTransFg;
        private byte[] PLCPITable;
        /// <summary>
        /// Device names that MonitorDeviceAdd classifies after it clears this list and calls the
        /// views' MonitorDeviceAdd.
        /// </summary>
        public ArrayList MonitorDeviceList;
        /// <summary>
        /// One TDEVSTATE per monitored device name, unique by name; nothing in this class clears
        /// it, so devices from earlier MonitorDeviceAdd calls stay.
        /// </summary>
        public ArrayList DevStateList;
        private ArrayList BitList;
        private ArrayList ValList;
        public uint MonitorSendPt;
        public uint MonitorRecvPt;
        /// <summary>
        /// Addresses of value devices, 2 bytes each or 4 for a C device numbered 0x40 or more; null
        /// when there are none.
        /// </summary>
        private byte[] DevValAddr;
        /// <summary>
        /// Two-byte addresses of bit devices in BitList order; null when there are none.
        /// </summary>
        private byte[] DevBitAddr;
        public ArrayList MonitorList;

        /// <summary>
        /// InitializeComponent assigns SeriPort again, so the port in use is the one it creates and
        /// adds to components, which Dispose disposes.
        /// </summary>
        public TransferDlg(MainForm mainform)
        {
            this.MainF = mainform;
            this.ConvertLad = new ConvertLadder(this.MainF);
            this.MonitorList = new ArrayList();
            this.MonitorDeviceList = new ArrayList();
            this.DevStateList = new ArrayList();
            this.BitList = new ArrayList();
            this.ValList = new ArrayList();
            this.SeriPort = new SerialPort();
            this.InitializeComponent();
        }

        /// <summary>
        /// Linear search of DevStateList by name; an unknown device reads as false.
        /// </summary>
        public bool BitStateReturn(string DevStr)
        {
            for (int i = 0; i < this.DevStateList.Count; i++)
            {
                TDEVSTATE tdevstate = (TDEVSTATE) this.DevStateList[i];
                if (tdevstate.DevName == DevStr)
                {
                    return tdevstate.BitState;
                }
            }
            return false;
        }

        /// <summary>
        /// Stages the frame header in RecvBuffer, not SendBuffer, then sends. It writes the command
        /// word; for 0x1002 it adds a byte count and a word offset, for 0x2002 the payload length
        /// and ComMode, and any other command gets the command word alone. Each word goes in as
        /// union.chnum[1] then chnum[0]. send_to_PLC copies the staged bytes into SendBuffer, so
        /// DataBuf and DataBufPt must be set before the call.
        /// </summary>
        public void BuildFrameHeader(ushort DevComd, ushort ComMode)
        {
            Uunion2 union = default(Uunion2);
            union.chnum = new byte[2];
            this.SendBufPt = 0;
            this.RecvBufPt = 0;
            Array.Clear(this.SendBuffer, 0, this.SendBuffer.Length);
            // Recorded so PC_Receiving can match the echoed command.
            this.CmdChk = DevComd;
            union.intnum[0] = DevComd;
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
            switch (DevComd)
            {
                case 0x1002:
                    // The size query (0xfc) asks for ReadDataCount bytes at offset 0xffff instead
                    // of a position; Read_PLC_DataLength sets the count to 2.
                    if (this.TransferType == 0xfc)
                    {
                        union.intnum[0] = (ushort)this.ReadDataCount;
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                        union.intnum[0] = 0xffff;
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                    }
                    else
                    {
                        union.intnum[0] = (ushort)this.ReadDataCount;
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                        // Word offset: ReadOffsetPt counts bytes, so 320 bytes already read gives
                        // offset 160.
                        union.intnum[0] = (ushort)(this.ReadOffsetPt / 2);
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                        this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                    }
                    break;

                case 0x2002:
                    // Write frames carry the payload length and a mode, not a position: mode 1
                    // marks the first header frame, 2 the last code frame, and 0 the rest.
                    union.intnum[0] = (ushort)this.DataBufPt;
                    this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                    this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                    union.intnum[0] = ComMode;
                    this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
                    this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
                    break;
            }
            this.send_to_PLC();
        }

        /// <summary>
        /// Monitor frame header of four words: command, byte count, word offset into the address or
        /// reply block, and a mode code from Bit_Mode, Val_Mode or Monit_Flag. Like the other
        /// overload it stages the header in RecvBuffer and sends at once.
        /// </summary>
        public void BuildFrameHeader(ushort DevComd, ushort ByteCounts, ushort WordOffset, short DataType)
        {
            Uunion2 union = default(Uunion2);
            union.chnum = new byte[2];
            this.SendBufPt = 0;
            this.RecvBufPt = 0;
            Array.Clear(this.SendBuffer, 0, this.SendBuffer.Length);
            this.CmdChk = DevComd;
            union.intnum[0] = DevComd;
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
            union.intnum[0] = ByteCounts;
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
            union.intnum[0] = WordOffset;
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
            union.intnum[0] = (ushort) DataType;
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[1];
            this.RecvBuffer[this.RecvBufPt++] = union.chnum[0];
            this.send_to_PLC();
        }

        /// <summary>
        /// Stops the frame timer, hides the progress bar and closes the dialog; the serial port is
        /// left as it is.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.WorkType.Enabled = true;
            this.ComTmr.Enabled = false;
            this.MainF.StatusLabel9.ProgressBar.Visible = false;
            this.Close();
        }

        /// <summary>
        /// Finds where the code ends in the active task by scanning PLCCode two bytes at a time for
        /// a word whose bytes are 0x00 then 0xEA. EndPost is set just past that word, or to PLCSize
        /// if none is found. The end step shown is EndPost/2, since each step is two bytes: a
        /// marker at byte 200 gives EndPost 202 and step 101. Only even offsets are checked.
        /// </summary>
        private void CatchEnd()
        {
            CPlcTask task = this.MainF.GetActiveTask();
            if (task != null)
            {
                bool found = false;
                uint plcSize = task.EncodeData.PLCSize;
                uint endPost = 0;
                byte[] plccode = task.EncodeData.PLCCode;
                for (uint i = 0; i < plcSize; i += 2)
                {
                    if ((plccode[i] == 0) && (plccode[i + 1] == 0xea))
                    {
                        endPost = i + 2;
                        found = true;
                        break;
                    }
                    found = false;
                }
                if (found)
                {
                    this.EndStep_Txt.Text = Convert.ToString((int) (endPost / 2));
                    this.EndPost = endPost;
                }
                else
                {
                    this.EndStep_Txt.Text = Convert.ToString((int) (plcSize / 2));
                    this.EndPost = plcSize;
                }
            }
        }

        private void ClearBn_Click(object sender, EventArgs e)
        {
            this.textBox1.Clear();
            this.textBox2.Clear();
        }

        /// <summary>
        /// Runs the send half of the current step; for 9, 10, 11 and 23 the view held by MainF
        /// builds and sends its own frame.
        /// </summary>
        public void ComDispatcher()
        {
            switch (this.CommunicationType)
            {
                case 1:
                    this.LadMonitor_Flow();
                    break;

                case 4:
                    this.WriteToPLC_Flow();
                    break;

                case 5:
                    this.ReadFromPLC_Flow();
                    break;

                case 9:
                    this.MainF.RegView.SendData();
                    break;

                case 10:
                    this.MainF.BitSet.SendData();
                    break;

                case 11:
                    this.MainF.ValSet.SendData();
                    break;

                case 23:
                    this.MainF.BitView.SendData();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the port with MainData's settings if it is closed. On failure it shows the
        /// exception text, resets everything through ComForceClose and returns false. An already
        /// open port is reused as it is.
        /// </summary>
        public bool ComPortTest()
        {
            this.CommSucess = false;
            this.ReTranTimes = 0;
            if (!this.SeriPort.IsOpen)
            {
                try
                {
                    this.setSerialPort();
                    this.SeriPort.Open();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message.ToString());
                    this.ComForceClose();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Disabled first: the next frame starts only when DataReceiveTest re-enables a timer after
        /// this exchange returns.
        /// </summary>
        private void ComTmr_Tick(object sender, EventArgs e)
        {
            this.ComTmr.Enabled = false;
            this.ComDispatcher();
            this.MainF.StaBar.Invalidate();
        }

        /// <summary>
        /// Waits a fixed time after sending, then takes whatever bytes have arrived in a single
        /// read, with no loop waiting for more. Bytes are stored at RecvBufPt, logged to textBox2
        /// as hex and checked by PC_Receiving. An empty input buffer or any exception counts as a
        /// failed reply.
        /// </summary>
        private void DataReceive()
        {
            string str = "";
            try
            {
                // Only the first header frame of a write waits 3000 ms; every other frame waits 50
                // ms.
                if (this.FirstTransFg && (this.CommunicationType == 4))
                {
                    Thread.Sleep(WriteFirstTransResptime);
                }
                else
                {
                    Thread.Sleep(TransResptime);
                }
                if (this.SeriPort.BytesToRead == 0)
                {
                    this.SeriPort.DiscardInBuffer();
                    this.RecMsg = 0;
                    this.DataReceiveTest();
                }
                else
                {
                    int bytesToRead = this.SeriPort.BytesToRead;
                    this.SeriPort.Read(this.RecvBuffer, this.RecvBufPt, this.SeriPort.BytesToRead);
                    // Hex log: bytes pair up as "AABB, ", six characters a pair, so the
                    // 48-character rule breaks lines every eight pairs. The first six bytes of a
                    // write reply, or four of a read reply, get a line of their own.
                    for (int i = this.RecvBufPt; i < (this.RecvBufPt + bytesToRead); i++)
                    {
                        if ((i % 2) == 1)
                        {
                            str = str + this.RecvBuffer[i].ToString("X2") + ", ";
                        }
                        else
                        {
                            str = str + this.RecvBuffer[i].ToString("X2");
                        }
                        if ((this.CommunicationType == 4) && (i == (this.RecvBufPt + 5)))
                        {
                            str = str + "\r\n";
                            this.textBox2.AppendText(str);
                            str = "";
                        }
                        else if ((this.CommunicationType == 5) && (i == (this.RecvBufPt + 3)))
                        {
                            str = str + "\r\n";
                            this.textBox2.AppendText(str);
                            str = "";
                        }
                        else if (str.Length == 0x30)
                        {
                            str = str + "\r\n";
                            this.textBox2.AppendText(str);
                            str = "";
                        }
                        else if (i == ((this.RecvBufPt + bytesToRead) - 1))
                        {
                            str = str + "\r\n";
                            this.textBox2.AppendText(str);
                            str = "";
                        }
                    }
                    // Advanced by the count read so PC_Receiving sees the reply length, which it
                    // uses to find the checksum as the last byte.
                    this.RecvBufPt += bytesToRead;
                    this.RecMsg = this.PC_Receiving();
                    // Leftover input is discarded so it cannot come in front of the next reply.
                    this.SeriPort.DiscardInBuffer();
                    this.DataReceiveTest();
                }
            }
            catch
            {
                this.RecMsg = 0;
                this.DataReceiveTest();
            }
        }

        /// <summary>
        /// Decides what follows a reply. An accepted reply is applied through
        /// ReceiveDataDispatcher, then MonitorTmr is re-enabled when monitoring, otherwise ComTmr.
        /// A rejected reply re-enables ComTmr without changing SendPt or TransferType, so the same
        /// frame is built and sent again. After TimeOutTryCount failures the user is asked whether
        /// to go on, and No shuts the job down.
        /// </summary>
        private void DataReceiveTest()
        {
            if (this.RecMsg == 1)
            {
                if (this.FirstTransFg)
                {
                    this.FirstTransFg = false;
                }
                this.CommSucess = true;
                this.ReTranTimes = 0;
                // With the port closed the reply is not applied and no timer is restarted.
                if (this.SeriPort.IsOpen)
                {
                    this.ReceiveDataDispatcher();
                    // Monitoring is paced by MonitorTmr at 50 ms; other jobs use ComTmr.
                    if (MainData.MonitorFlag || MainData.DeviceMonitorFlag)
                    {
                        this.MonitorTmr.Enabled = true;
                    }
                    else
                    {
                        this.ComTmr.Enabled = true;
                    }
                }
            }
            else
            {
                bool retry = true;
                // Runs at most once per answer, because Yes resets the count to 0 and ends the
                // loop. With TimeOutTryCount 4, the question comes on the fifth failed reply in a
                // row, after four resends.
                while (this.ReTranTimes == this.TimeOutTryCount)
                {
                    MessageBox.Show(MainData.MsgList[0xc7].ToString());
                    if (MessageBox.Show(MainData.MsgList[0x11d].ToString(), MessageText.GetNormalMessage(0x22), MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        retry = false;
                        break;
                    }
                    this.ReTranTimes = 0;
                }
                if (retry)
                {
                    if (this.SeriPort.IsOpen)
                    {
                        // Counts this resend toward TimeOutTryCount.
                        this.ReTranTimes++;
                        this.SeriPort.DiscardOutBuffer();
                        this.RecvBufPt = 0;
                        Array.Clear(this.RecvBuffer, 0, this.RecvBuffer.Length);
                        this.ComTmr.Enabled = true;
                    }
                }
                else
                {
                    this.ReTranTimes = 0;
                    this.ComForceClose();
                    this.CommunicationType = 0;
                    this.TransferType = 0;
                    MainData.TransferTypeBackup = 0;
                    MainData.TransferType = 0;
                    MainData.MTransferType = 0;
                }
                Array.Clear(this.RecvBuffer, 0, 100);
                this.RecvBufPt = 0;
            }
        }

        /// <summary>
        /// Ends any job. It closes the port unless MainData.OnlineModeFg is set, zeroes
        /// CommunicationType and TransferType here and in MainData, and stops ComTmr. It also
        /// clears the PLC status, turns monitoring off in the open views and resets the progress
        /// bar. Errors from closing are swallowed, so the reset below still runs.
        /// </summary>
        public void ComForceClose()
        {
            try
            {
                if (!MainData.OnlineModeFg && this.SeriPort.IsOpen)
                {
                    this.SeriPort.Close();
                }
            }
            catch
            {
            }
            this.CommSucess = false;
            this.ComTmr.Enabled = false;
            this.MainF.StaBar.Items[7].Text = "";
            MainData.PLCStatus = -1;
            MainData.PLCStatusFg = -1;
            this.MainF.StaBar.Invalidate();
            this.CommunicationType = 0;
            this.TransferType = 0;
            MainData.TransferType = 0;
            MainData.MTransferType = 0;
            if (this.MainF.DevMont != null)
            {
                MainData.DeviceMonitorFlag = false;
                this.MainF.BnMonitorDev.Checked = false;
                this.MainF.StaBar.Items[3].Text = "";
            }
            if (this.MainF.GetActiveLDB() != null)
            {
                this.MainF.GetActiveLDB().TransferType = 0;
                MainData.MonitorFlag = false;
                this.MainF.BnMonitorLad.Checked = false;
                this.MainF.BnForceX.Enabled = false;
                this.MainF.StaBar.Items[3].Text = "";
            }
            if (this.MainF.RegView != null)
            {
                this.MainF.RegView.TransferType = 0;
            }
            if (this.MainF.BitView != null)
            {
                this.MainF.BitView.TransferType = 0;
            }
            if (this.MonitorList.Count > 0)
            {
                this.MonitorList.Clear();
            }
            this.MainF.StatusLabel9.ProgressBar.Visible = false;
            this.MainF.StatusLabel9.ProgressBar.Value = 0;
        }

        /// <summary>
        /// Writes the two-byte PLC address of a device name into DevBuf at DevBufPt. The number
        /// after the first letter is parsed as decimal, so a non-numeric suffix throws. Each letter
        /// adds its own base: D10 gives 0x295 + 10 = 0x29F, and V3 gives 0x895 + 6 = 0x89B. A C
        /// device numbered 0x40 or more in value mode takes two words: C65 gives 0x275 + 2 = 0x277,
        /// then 0x278. B, U and W set no address.
        /// </summary>
        private void DevceTypeConvert(string DevStr, ref byte[] DevBuf, uint DevBufPt, byte DevType)
        {
            Uunion2 union = default(Uunion2);
            union.chnum = new byte[2];
            int devNum = Convert.ToInt32(DevStr.Remove(0, 1));
            switch (DevStr[0])
            {
                case 'C':
                    if (DevType == Bit_Mode)
                    {
                        union.intnum[0] = (ushort) (0x2300 + devNum);
                    }
                    else if (DevType == Val_Mode)
                    {
                        if (devNum > 0x3f)
                        {
                            union.intnum[0] = (ushort) (0x275 + ((devNum - 0x40) * 2));
                        }
                        else
                        {
                            union.intnum[0] = (ushort) (0x235 + devNum);
                        }
                    }
                    break;

                case 'T':
                    if (DevType == Bit_Mode)
                    {
                        union.intnum[0] = (ushort) (0x1200 + devNum);
                    }
                    else if (DevType == Val_Mode)
                    {
                        union.intnum[0] = (ushort) (0x130 + devNum);
                    }
                    break;

                case 'D':
                    union.intnum[0] = (ushort) (0x295 + devNum);
                    break;

                case 'V':
                    union.intnum[0] = (ushort) (0x895 + (devNum * 2));
                    break;

                case 'Z':
                    union.intnum[0] = (ushort) (0x896 + (devNum * 2));
                    break;

                case 'M':
                    union.intnum[0] = (ushort) (0x400 + devNum);
                    break;

                case 'X':
                    union.intnum[0] = (ushort) devNum;
                    break;

                case 'Y':
                    union.intnum[0] = (ushort) (0x200 + devNum);
                    break;

                case 'A':
                    union.intnum[0] = (ushort) (0x1000 + devNum);
                    break;

                case 'B':
                case 'U':
                case 'W':
                    break;
            }
            Array.Copy(union.chnum, 0, DevBuf, DevBufPt, 2L);
            // The second word, one past the first, goes right after it; callers reserve 4 bytes
            // for such devices.
            if (((DevStr[0] == 'C') && (devNum >= 0x40)) && (DevType == Val_Mode))
            {
                union.intnum[0] = (ushort) (union.intnum[0] + 1);
                Array.Copy(union.chnum, 0, DevBuf, DevBufPt + 2, 2L);
            }
        }

        /// <summary>
        /// Adds a device to DevStateList with cleared state unless the name is already there; a
        /// duplicate keeps its first mode.
        /// </summary>
        private void DevState_Add(string DevStr, ushort mode)
        {
            for (int i = 0; i < this.DevStateList.Count; i++)
            {
                TDEVSTATE tdevstate = (TDEVSTATE) this.DevStateList[i];
                if (tdevstate.DevName == DevStr)
                {
                    return;
                }
            }
            TDEVSTATE newState = new TDEVSTATE();
            newState.DevName = DevStr;
            newState.DeviceMode = mode;
            newState.BitState = false;
            newState.ValState.uintnum[0] = 0;
            this.DevStateList.Add(newState);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Splits DevStateList into BitList and ValList by mode, keeping list order; a Bit_Val_Mode
        /// device goes into both. This order sets the order of the addresses sent and of the bits
        /// and values in replies.
        /// </summary>
        private void DecomposeDevice()
        {
            this.BitList.Clear();
            this.ValList.Clear();
            for (int i = 0; i < this.DevStateList.Count; i++)
            {
                TDEVSTATE tdevstate = (TDEVSTATE) this.DevStateList[i];
                if ((tdevstate.DeviceMode == Bit_Mode) || (tdevstate.DeviceMode == Bit_Val_Mode))
                {
                    this.BitList.Add(tdevstate.DevName);
                }
                if ((tdevstate.DeviceMode == Val_Mode) || (tdevstate.DeviceMode == Bit_Val_Mode))
                {
                    this.ValList.Add(tdevstate.DevName);
                }
            }
        }

        private void Transfer_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Fixes the section sizes before any transfer: a 256-byte header (four 64-byte frames) and
        /// a 0x500 = 1280-byte PI table (twenty frames).
        /// </summary>
        private void Transfer_Load(object sender, EventArgs e)
        {
            this.PLCPITable = new byte[0x500];
            this.PLCHeader = new byte[0x100];
            this.ReadOffsetPt = 0;
            this.FirstTransFg = false;
        }

        /// <summary>
        /// Resets the password controls and both logs each time the dialog is shown, and calls
        /// WorkType_Click so the controls match the project.
        /// </summary>
        private void Transfer_Shown(object sender, EventArgs e)
        {
            this.Pwd_Txt.Clear();
            this.Pwd_Chk.Checked = false;
            this.Pwd_Txt.Enabled = false;
            this.WorkType_Click(sender, e);
            this.textBox1.Clear();
            this.textBox2.Clear();
        }

        /// <summary>
        /// Builds the controls and wires the events: WorkType's selection change to WorkType_Click,
        /// Whole_Rdo and Step_Rdo to TransGroupClick, and the ComTmr and MonitorTmr (50 ms) ticks
        /// to their handlers. textBox1 gets the hex of sent frames and textBox2 the hex of replies.
        /// Range_Grp, Pwd_Chk and Pwd_Txt start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Transfer_Lab = new Label();
            this.WorkType = new ComboBox();
            this.Range_Grp = new GroupBox();
            this.EndStep_Txt = new TextBox();
            this.StartStep_Txt = new TextBox();
            this.EndStep_Lab = new Label();
            this.StartStep_Lab = new Label();
            this.Step_Rdo = new RadioButton();
            this.Whole_Rdo = new RadioButton();
            this.OkBtn = new Button();
            this.CancelBtn = new Button();
            this.Pwd_Chk = new CheckBox();
            this.Pwd_Txt = new TextBox();
            this.ComTmr = new System.Windows.Forms.Timer(this.components);
            this.SeriPort = new SerialPort(this.components);
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.ClearBn = new Button();
            this.MonitorTmr = new System.Windows.Forms.Timer(this.components);
            this.Range_Grp.SuspendLayout();
            base.SuspendLayout();
            this.Transfer_Lab.AutoSize = true;
            this.Transfer_Lab.Font = new Font("Times New Roman", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Transfer_Lab.Location = new Point(3, 9);
            this.Transfer_Lab.Name = "Transfer_Lab";
            this.Transfer_Lab.Size = new Size(87, 15);
            this.Transfer_Lab.TabIndex = 0;
            this.Transfer_Lab.Text = "Select Operation";
            this.WorkType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.WorkType.FormattingEnabled = true;
            this.WorkType.Items.AddRange(new object[] { "Read from PLC", "Write to  PLC" });
            this.WorkType.Location = new Point(6, 0x1f);
            this.WorkType.Name = "WorkType";
            this.WorkType.Size = new Size(150, 20);
            this.WorkType.TabIndex = 1;
            this.WorkType.SelectedIndexChanged += new EventHandler(this.WorkType_Click);
            this.Range_Grp.Controls.Add(this.EndStep_Txt);
            this.Range_Grp.Controls.Add(this.StartStep_Txt);
            this.Range_Grp.Controls.Add(this.EndStep_Lab);
            this.Range_Grp.Controls.Add(this.StartStep_Lab);
            this.Range_Grp.Controls.Add(this.Step_Rdo);
            this.Range_Grp.Controls.Add(this.Whole_Rdo);
            this.Range_Grp.Location = new Point(0x8d, 0x56);
            this.Range_Grp.Name = "Range_Grp";
            this.Range_Grp.Size = new Size(0x65, 0x26);
            this.Range_Grp.TabIndex = 2;
            this.Range_Grp.TabStop = false;
            this.Range_Grp.Text = "Range Setup";
            this.Range_Grp.Visible = false;
            this.EndStep_Txt.Enabled = false;
            this.EndStep_Txt.Location = new Point(0x30, 100);
            this.EndStep_Txt.Name = "EndStep_Txt";
            this.EndStep_Txt.Size = new Size(0x58, 0x16);
            this.EndStep_Txt.TabIndex = 5;
            this.StartStep_Txt.Enabled = false;
            this.StartStep_Txt.Location = new Point(0x30, 0x41);
            this.StartStep_Txt.Name = "StartStep_Txt";
            this.StartStep_Txt.Size = new Size(0x58, 0x16);
            this.StartStep_Txt.TabIndex = 4;
            this.EndStep_Lab.AutoSize = true;
            this.EndStep_Lab.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.EndStep_Lab.Location = new Point(2, 0x62);
            this.EndStep_Lab.Name = "EndStep_Lab";
            this.EndStep_Lab.Size = new Size(0x21, 0x13);
            this.EndStep_Lab.TabIndex = 3;
            this.EndStep_Lab.Text = "End";
            this.StartStep_Lab.AutoSize = true;
            this.StartStep_Lab.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.StartStep_Lab.Location = new Point(2, 0x44);
            this.StartStep_Lab.Name = "StartStep_Lab";
            this.StartStep_Lab.Size = new Size(0x26, 0x13);
            this.StartStep_Lab.TabIndex = 2;
            this.StartStep_Lab.Text = "Start";
            this.Step_Rdo.AutoSize = true;
            this.Step_Rdo.Checked = true;
            this.Step_Rdo.Location = new Point(6, 0x2b);
            this.Step_Rdo.Name = "Step_Rdo";
            this.Step_Rdo.Size = new Size(0x8b, 0x10);
            this.Step_Rdo.TabIndex = 1;
            this.Step_Rdo.TabStop = true;
            this.Step_Rdo.Text = "Step Range Specification";
            this.Step_Rdo.UseVisualStyleBackColor = true;
            this.Step_Rdo.Click += new EventHandler(this.TransGroupClick);
            this.Whole_Rdo.AutoSize = true;
            this.Whole_Rdo.Location = new Point(6, 0x15);
            this.Whole_Rdo.Name = "Whole_Rdo";
            this.Whole_Rdo.Size = new Size(0x57, 0x10);
            this.Whole_Rdo.TabIndex = 0;
            this.Whole_Rdo.Text = "Whole Range";
            this.Whole_Rdo.UseVisualStyleBackColor = true;
            this.Whole_Rdo.Click += new EventHandler(this.TransGroupClick);
            this.OkBtn.Location = new Point(0xa9, 0x17);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new Size(0x4c, 0x1c);
            this.OkBtn.TabIndex = 3;
            this.OkBtn.Text = "Execute";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(0xa9, 0x39);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(0x4c, 0x1c);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            this.Pwd_Chk.AutoSize = true;
            this.Pwd_Chk.Location = new Point(0x60, 8);
            this.Pwd_Chk.Name = "Pwd_Chk";
            this.Pwd_Chk.Size = new Size(0x43, 0x10);
            this.Pwd_Chk.TabIndex = 5;
            this.Pwd_Chk.Text = "Password";
            this.Pwd_Chk.UseVisualStyleBackColor = true;
            this.Pwd_Chk.Visible = false;
            this.Pwd_Chk.Click += new EventHandler(this.Pwd_Chk_Click);
            this.Pwd_Txt.Location = new Point(0x3f, 0x3e);
            this.Pwd_Txt.Name = "Pwd_Txt";
            this.Pwd_Txt.Size = new Size(0x65, 0x16);
            this.Pwd_Txt.TabIndex = 6;
            this.Pwd_Txt.Visible = false;
            this.ComTmr.Tick += new EventHandler(this.ComTmr_Tick);
            this.textBox1.Location = new Point(0xfd, 0x26);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(0x10c, 0xd6);
            this.textBox1.TabIndex = 7;
            this.textBox2.Location = new Point(6, 0x5b);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.ScrollBars = ScrollBars.Vertical;
            this.textBox2.Size = new Size(0xec, 0xa1);
            this.textBox2.TabIndex = 8;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("新細明體", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.label1.Location = new Point(0xfb, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x35, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "傳送資料";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("新細明體", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.label2.Location = new Point(4, 0x49);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x35, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "接收資料";
            this.ClearBn.Location = new Point(450, 12);
            this.ClearBn.Name = "ClearBn";
            this.ClearBn.Size = new Size(0x47, 0x15);
            this.ClearBn.TabIndex = 11;
            this.ClearBn.Text = "Clear";
            this.ClearBn.UseVisualStyleBackColor = true;
            this.ClearBn.Click += new EventHandler(this.ClearBn_Click);
            this.MonitorTmr.Interval = 50;
            this.MonitorTmr.Tick += new EventHandler(this.MonitorTmr_Tick);
            base.AcceptButton = this.OkBtn;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelBtn;
            base.ClientSize = new Size(0x213, 0x105);
            base.Controls.Add(this.ClearBn);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox2);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.Pwd_Txt);
            base.Controls.Add(this.Pwd_Chk);
            base.Controls.Add(this.CancelBtn);
            base.Controls.Add(this.OkBtn);
            base.Controls.Add(this.Range_Grp);
            base.Controls.Add(this.WorkType);
            base.Controls.Add(this.Transfer_Lab);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "TransferDlg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Transfer Setup";
            base.Load += new EventHandler(this.Transfer_Load);
            base.Shown += new EventHandler(this.Transfer_Shown);
            base.FormClosed += new FormClosedEventHandler(this.Transfer_FormClosed);
            this.Range_Grp.ResumeLayout(false);
            this.Range_Grp.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Builds the next monitor frame for TransferType. Setup: 15 sends the bit-device addresses
        /// and 0x11 the value-device addresses, 64 bytes a frame with command 0x200a, then 0x13
        /// sends the flag word 0x100. Polling: 0x10 asks with 0x1006 for the packed bit states and
        /// 0x12 for the values, and MonitReceiveData alternates them. State 20 sends flag word 0.
        /// An empty list moves to the next state through MonitorTmr without sending a frame.
        /// </summary>
        private void LadMonitor_Flow()
        {
            Uunion2 union = default(Uunion2);
            union.chnum = new byte[2];
            switch (this.TransferType)
            {
                case 15:
                    if (this.BitList.Count != 0)
                    {
                        // Chunking: with 100 address bytes, SendPt 0 sends 64 and SendPt 64 sends
                        // the remaining 36; MonitReceiveData then moves on to 0x11.
                        if ((SendPt + 0x40L) < this.DevBitAddr.Length)
                        {
                            this.DataByteCount = 0x40;
                            this.DataBufPt = this.DataByteCount;
                        }
                        else if (this.SendPt < this.DevBitAddr.Length)
                        {
                            this.DataByteCount = (ushort) (this.DevBitAddr.Length - SendPt);
                            this.DataBufPt = this.DataByteCount;
                        }
                        // Each two-byte address has its bytes swapped on the way into DataBuf.
                        for (int i = 0; i < this.DataBufPt; i += 2)
                        {
                            Array.Copy(this.DevBitAddr, (int) (SendPt + i), union.chnum, 0, 2);
                            Array.Reverse(union.chnum, 0, 2);
                            Array.Copy(union.chnum, 0, this.DataBuf, i, 2);
                        }
                        this.BuildFrameHeader(0x200a, this.DataByteCount, (ushort) (SendPt / 2), Bit_Mode);
                        break;
                    }
                    this.TransferType = 0x11;
                    this.MonitorTmr.Enabled = true;
                    break;

                case 0x11:
                    if (this.ValList.Count != 0)
                    {
                        if ((this.SendPt + 0x40L) < this.DevValAddr.Length)
                        {
                            this.DataByteCount = 0x40;
                            this.DataBufPt = this.DataByteCount;
                        }
                        else if (this.SendPt < this.DevValAddr.Length)
                        {
                            this.DataByteCount = (ushort) (this.DevValAddr.Length - this.SendPt);
                            this.DataBufPt = this.DataByteCount;
                        }
                        for (int j = 0; j < this.DataBufPt; j += 2)
                        {
                            Array.Copy(this.DevValAddr, (int) (this.SendPt + j), union.chnum, 0, 2);
                            Array.Reverse(union.chnum, 0, 2);
                            Array.Copy(union.chnum, 0, this.DataBuf, j, 2);
                        }
                        this.BuildFrameHeader(0x200a, this.DataByteCount, (ushort) (this.SendPt / 2), Val_Mode);
                        break;
                    }
                    this.TransferType = 0x13;
                    this.MonitorTmr.Enabled = true;
                    break;

                case 0x13:
                    union.intnum[0] = 0x100;
                    this.DataBufPt = 2;
                    Array.Copy(union.chnum, 0, this.DataBuf, 0, 2);
                    this.BuildFrameHeader(0x200a, 2, 0, Monit_Flag);
                    break;

                case 0x10:
                    if (this.BitList.Count != 0)
                    {
                        ushort wordCount;
                        // Bits are packed 16 to a word, rounded up: 20 bit devices need 2 words,
                        // so 4 bytes are asked for.
                        if ((this.BitList.Count % 0x10) == 0)
                        {
                            wordCount = (ushort) (this.BitList.Count / 0x10);
                        }
                        else
                        {
                            wordCount = (ushort) ((this.BitList.Count / 0x10) + 1);
                        }
                        if ((SendPt + 0x40L) < (wordCount * 2))
                        {
                            this.DataByteCount = 0x40;
                        }
                        else if (this.SendPt < (wordCount * 2))
                        {
                            this.DataByteCount = (ushort) ((wordCount * 2) - SendPt);
                        }
                        // No payload: this frame only asks for data.
                        this.DataBufPt = 0;
                        this.BuildFrameHeader(0x1006, this.DataByteCount, (ushort) (SendPt / 2), Bit_Mode);
                        break;
                    }
                    this.TransferType = 0x12;
                    this.MonitorTmr.Enabled = true;
                    break;

                case 0x12:
                {
                    // Comes to the same size as DevValAddr: 2 bytes per value device, or 4 for a C
                    // device numbered 0x40 or more.
                    uint valSize = 0;
                    for (int k = 0; k < this.ValList.Count; k++)
                    {
                        string str = (string) this.ValList[k];
                        if (str[0] == 'C')
                        {
                            int devNum = Convert.ToInt32(str.Remove(0, 1));
                            if (devNum >= 0x40)
                            {
                                valSize += 4;
                            }
                            else
                            {
                                valSize += 2;
                            }
                        }
                        else
                        {
                            valSize += 2;
                        }
                    }
                    if (this.ValList.Count == 0)
                    {
                        this.TransferType = 0x10;
                        this.MonitorTmr.Enabled = true;
                    }
                    else
                    {
                        if ((this.SendPt + 0x40) < valSize)
                        {
                            this.DataByteCount = 0x40;
                        }
                        else if (this.SendPt < valSize)
                        {
                            this.DataByteCount = (ushort) (valSize - this.SendPt);
                        }
                        this.DataBufPt = 0;
                        this.BuildFrameHeader(0x1006, this.DataByteCount, (ushort) (this.SendPt / 2), Val_Mode);
                    }
                    break;
                }
                case 20:
                    union.intnum[0] = 0;
                    this.DataBufPt = 2;
                    Array.Copy(union.chnum, 0, this.DataBuf, 0, 2);
                    this.BuildFrameHeader(0x200a, 2, 0, Monit_Flag);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the monitor set. It clears MonitorDeviceList, lets the active ladder view and
        /// the device monitor run their MonitorDeviceAdd while their flags are on, then classifies
        /// each name the list holds. X, Y and M become bits, T and C become both bit and value, and
        /// anything else becomes a value. DecomposeDevice and MonitorDeviceTransfer then rebuild
        /// the lists and address arrays.
        /// </summary>
        public void MonitorDeviceAdd()
        {
            this.MonitorDeviceList.Clear();
            this.SendPt = 0;
            if (MainData.MonitorFlag && (this.MainF.GetActiveLDB() != null))
            {
                this.MainF.GetActiveLDB().MonitorDeviceAdd();
            }
            if (MainData.DeviceMonitorFlag && (this.MainF.DevMont != null))
            {
                this.MainF.DevMont.MonitorDeviceAdd();
            }
            for (int i = 0; i < this.MonitorDeviceList.Count; i++)
            {
                string str = (string) this.MonitorDeviceList[i];
                if (((str[0] == 'X') || (str[0] == 'Y')) || (str[0] == 'M'))
                {
                    this.DevState_Add(str, Bit_Mode);
                }
                else if ((str[0] == 'T') || (str[0] == 'C'))
                {
                    this.DevState_Add(str, Bit_Val_Mode);
                }
                else
                {
                    this.DevState_Add(str, Val_Mode);
                }
            }
            this.DecomposeDevice();
            this.MonitorDeviceTransfer();
        }

        /// <summary>
        /// Turns BitList and ValList into the address blocks sent in states 15 and 0x11, using
        /// DevceTypeConvert. The value block is sized first: D0, C10 and C70 give 2 + 2 + 4 = 8
        /// bytes.
        /// </summary>
        private void MonitorDeviceTransfer()
        {
            if (this.DevBitAddr != null)
            {
                this.DevBitAddr = null;
            }
            if (this.BitList.Count > 0)
            {
                this.DevBitAddr = new byte[this.BitList.Count * 2];
            }
            uint bitOffset = 0;
            int valSize = 0;
            for (int i = 0; i < this.BitList.Count; i++)
            {
                this.DevceTypeConvert((string) this.BitList[i], ref this.DevBitAddr, bitOffset, Bit_Mode);
                bitOffset += 2;
            }
            if (this.DevValAddr != null)
            {
                this.DevValAddr = null;
            }
            if (this.ValList.Count > 0)
            {
                for (int j = 0; j < this.ValList.Count; j++)
                {
                    string str = (string) this.ValList[j];
                    int devNum = Convert.ToInt32(str.Remove(0, 1));
                    if ((str[0] == 'C') && (devNum >= 0x40))
                    {
                        valSize += 4;
                    }
                    else
                    {
                        valSize += 2;
                    }
                }
                this.DevValAddr = new byte[valSize];
            }
            uint valOffset = 0;
            for (int k = 0; k < this.ValList.Count; k++)
            {
                string str = (string) this.ValList[k];
                int devNum = Convert.ToInt32(str.Remove(0, 1));
                this.DevceTypeConvert(str, ref this.DevValAddr, valOffset, Val_Mode);
                if ((str[0] == 'C') && (devNum >= 0x40))
                {
                    valOffset += 4;
                }
                else
                {
                    valOffset += 2;
                }
            }
        }

        /// <summary>
        /// Same pattern as ComTmr_Tick, for monitoring: stop the timer, send one frame, and let
        /// DataReceiveTest restart it.
        /// </summary>
        private void MonitorTmr_Tick(object sender, EventArgs e)
        {
            this.MonitorTmr.Enabled = false;
            this.ComDispatcher();
            this.MainF.StaBar.Invalidate();
        }

        /// <summary>
        /// Applies an accepted monitor reply and picks the next state. For address frames it only
        /// advances SendPt. For reply frames it copies the data, taken from offset 4 of the reply
        /// with each byte pair swapped, into QBufferData at SendPt, then repaints the views. Bit
        /// states are updated on every frame; values are updated once the whole block has arrived.
        /// State 20 ends monitoring through ComForceClose.
        /// </summary>
        private void MonitReceiveData()
        {
            Uunion4 union = default(Uunion4);
            union.chnum = new byte[4];
            switch (this.TransferType)
            {
                case 15:
                    if (this.SendPt < this.DevBitAddr.Length)
                    {
                        // Address frames carry nothing to store, since the reply only confirms
                        // them, so SendPt just moves to the next chunk.
                        this.SendPt += this.DataByteCount;
                    }
                    if (this.SendPt >= this.DevBitAddr.Length)
                    {
                        this.SendPt = 0;
                        this.TransferType = 0x11;
                    }
                    break;

                case 0x11:
                    if (this.SendPt < this.DevValAddr.Length)
                    {
                        this.SendPt += this.DataByteCount;
                    }
                    if (this.SendPt >= this.DevValAddr.Length)
                    {
                        this.SendPt = 0;
                        this.TransferType = 0x13;
                    }
                    break;

                case 0x13:
                    this.SendPt = 0;
                    this.TransferType = 0x10;
                    break;

                case 0x10:
                    for (int i = 0; i < this.DataByteCount; i += 2)
                    {
                        Array.Copy(this.RecvBuffer, i + 4, union.chnum, 0, 2);
                        Array.Reverse(union.chnum, 0, 2);
                        Array.Copy(union.chnum, 0, this.QBufferData, (int) (this.SendPt + i), 2);
                    }
                    // Bit j of the block is bit j % 8 of byte j / 8 and belongs to BitList[j]; j =
                    // 10 reads byte 1 with mask 0x04. The range covers this frame's bits and stops
                    // at the last device.
                    for (int j = (int) (this.SendPt * 8); j < ((this.SendPt * 8) + (this.DataByteCount * 8)); j++)
                    {
                        if (j >= this.BitList.Count)
                        {
                            break;
                        }
                        for (int k = 0; k < this.DevStateList.Count; k++)
                        {
                            TDEVSTATE tdevstate = (TDEVSTATE) this.DevStateList[k];
                            if (tdevstate.DevName == this.BitList[j].ToString())
                            {
                                int byteIndex = j / 8;
                                int bitIndex = j % 8;
                                byte stateByte = this.QBufferData[byteIndex];
                                byte bitMask = (byte) (1 << bitIndex);
                                if ((stateByte & bitMask) == bitMask)
                                {
                                    tdevstate.BitState = true;
                                    break;
                                }
                                tdevstate.BitState = false;
                                break;
                            }
                        }
                    }
                    // DevBitAddr holds two bytes per bit device, so half its length is the bit
                    // count; the block is complete once SendPt * 8 reaches it.
                    if ((this.SendPt * 8) < (this.DevBitAddr.Length / 2))
                    {
                        this.SendPt += this.DataByteCount;
                    }
                    if ((this.SendPt * 8) >= (this.DevBitAddr.Length / 2))
                    {
                        this.SendPt = 0;
                        this.TransferType = 0x12;
                    }
                    if (this.MainF.GetActiveLDB() != null)
                    {
                        this.MainF.GetActiveLDB().Invalidate();
                    }
                    if (this.MainF.DevMont != null)
                    {
                        this.MainF.DevMont.Invalidate();
                    }
                    break;

                case 0x12:
                    for (int m = 0; m < this.DataByteCount; m += 2)
                    {
                        Array.Copy(this.RecvBuffer, m + 4, union.chnum, 0, 2);
                        Array.Reverse(union.chnum, 0, 2);
                        Array.Copy(union.chnum, 0, this.QBufferData, (int) (this.SendPt + m), 2);
                    }
                    if (this.SendPt < this.DevValAddr.Length)
                    {
                        this.SendPt += this.DataByteCount;
                    }
                    if (this.SendPt >= this.DevValAddr.Length)
                    {
                        // Values are handed out in ValList order from the start of QBufferData,
                        // matching the order of DevValAddr.
                        uint valPos = 0;
                        for (int n = 0; n < this.ValList.Count; n++)
                        {
                            for (int k = 0; k < this.DevStateList.Count; k++)
                            {
                                TDEVSTATE tdevstate = (TDEVSTATE) this.DevStateList[k];
                                if (tdevstate.DevName == ((string) this.ValList[n]))
                                {
                                    if ((tdevstate.DevName[0] == 'C') && (Convert.ToInt32(tdevstate.DevName.Remove(0, 1)) >= 0x40))
                                    {
                                        Array.Copy(this.QBufferData, valPos, tdevstate.ValState.chnum, 0, 4);
                                        valPos += 4;
                                        break;
                                    }
                                    Array.Copy(this.QBufferData, valPos, tdevstate.ValState.chnum, 0, 2);
                                    valPos += 2;
                                    break;
                                }
                            }
                        }
                        this.SendPt = 0;
                        this.TransferType = 0x10;
                    }
                    if (this.MainF.GetActiveLDB() != null)
                    {
                        this.MainF.GetActiveLDB().Invalidate();
                    }
                    if (this.MainF.DevMont != null)
                    {
                        this.MainF.DevMont.Invalidate();
                    }
                    break;

                // Reached once the stop frame of state 20 has been accepted.
                case 20:
                    this.SendPt = 0;
                    this.MonitorTmr.Enabled = false;
                    this.TransferType = 0;
                    this.CommunicationType = 0;
                    this.ComForceClose();
                    break;
            }
        }

        /// <summary>
        /// Starts the chosen job, which ComTmr then runs one frame per tick: a read (5) from the size
        /// query (0xfc), a write (4) from the header (3), with header and PI table filled from the
        /// project and the code sent up to the END word.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            // Nothing starts without a selected job and an open port.
            if ((this.WorkType.SelectedIndex < 0) || !this.ComPortTest())
            {
                return;
            }
            this.SendPt = 0;
            // Starts at 0 so the first read asks for word offset 0.
            this.ReadOffsetPt = 0;
            this.DataBufPt = 0;
            if (this.WorkType.SelectedIndex == 1)
            {
                this.ProjectToHeader();
                this.CatchEnd();
                // One progress scale covers header, PI table and code bytes together, for example
                // 256 + 1280 + 2560 = 4096.
                this.MainF.StatusLabel9.ProgressBar.Maximum = (this.PLCHeader.Length + this.PLCPITable.Length) + ((int) this.EndPost);
                this.CommunicationType = 4;
                this.TransferType = 3;
            }
            else
            {
                this.CommunicationType = 5;
                this.TransferType = 0xfc;
            }
            this.WorkType.Enabled = false;
            this.MainF.StaBar.Items[7].Text = this.WorkType.Text;
            this.MainF.StatusLabel9.Visible = true;
            this.MainF.StatusLabel9.ProgressBar.Visible = true;
            this.ComTmr.Enabled = true;
        }

        /// <summary>
        /// Fills the header and the PI table from the project where ReadFromPLC_Merge reads them:
        /// the machine type at 0x4a, title, company and designer as 20 text bytes at 14, 0x22 and
        /// 0x36, and the P label table big-endian from 0x40.
        /// </summary>
        private void ProjectToHeader()
        {
            CPlcTask task = this.MainF.GetActiveTask();
            union4 union = default(union4);
            union.chnum = new byte[4];
            string[] texts = new string[] { MainData.ProgramTitle, MainData.CompanyName, MainData.DesignerName };
            Array.Clear(this.PLCHeader, 0, this.PLCHeader.Length);
            // i / 20 picks the text and i % 20 its character, so i = 25 puts character 5 of
            // CompanyName at byte 39. Texts are cut at 20 characters, each character is cut to its
            // low byte, and a null text throws.
            for (int i = 0; i < 60; i++)
            {
                string text = texts[i / 20];
                if ((i % 20) < text.Length)
                {
                    this.PLCHeader[14 + i] = (byte) text[i % 20];
                }
            }
            union.intnum[0] = MainData.MachineType;
            Array.Copy(union.chnum, 0, this.PLCHeader, 0x4a, 2);
            Array.Clear(this.PLCPITable, 0, this.PLCPITable.Length);
            for (int j = 0; j < 0x100; j++)
            {
                union.intnum[0] = task.EncodeData.PTable[j];
                for (int k = 0; k < 4; k++)
                {
                    // Byte k of the union goes to position 3 - k of its entry, reversing the four
                    // bytes; entry j starts at 0x40 + 4j, so the 256 entries end at 0x440.
                    this.PLCPITable[0x40 + ((j * 4) + (3 - k))] = union.chnum[k];
                }
            }
        }

        /// <summary>
        /// Checks the reply in RecvBuffer: its first two bytes must echo CmdChk, and its last byte
        /// must make the byte sum 0 mod 256. Write replies (TransferType 3, 4, 5) also need at
        /// least seven bytes and a status word of 1 in bytes 4 and 5. Returns 1 to accept and 0
        /// otherwise; a TransferType not listed is always rejected.
        /// </summary>
        private int PC_Receiving()
        {
            Uunion2 union = default(Uunion2);
            union.chnum = new byte[2];
            this.checksum = 0;
            ushort cmdEcho = 0;
            switch (this.TransferType)
            {
                case 3:
                case 4:
                case 5:
                    // A reply shorter than seven bytes is rejected without a checksum test.
                    if (this.RecvBufPt >= 7)
                    {
                        union.chnum[1] = this.RecvBuffer[0];
                        union.chnum[0] = this.RecvBuffer[1];
                        cmdEcho = union.intnum[0];
                        union.chnum[1] = this.RecvBuffer[2];
                        union.chnum[0] = this.RecvBuffer[3];
                        union.chnum[1] = this.RecvBuffer[4];
                        union.chnum[0] = this.RecvBuffer[5];
                        ushort status = union.intnum[0];
                        Array.Copy(this.RecvBuffer, 4, union.chnum, 0, 2);
                        for (int i = 0; i < (this.RecvBufPt - 1); i++)
                        {
                            this.checksum = (byte) (this.checksum + this.RecvBuffer[i]);
                        }
                        // Same two's-complement rule as Sumcheck_send uses on the sending side.
                        this.checksum = (byte) (~this.checksum + 1);
                        if (((this.checksum == this.RecvBuffer[this.RecvBufPt - 1]) && (status == 1)) && (cmdEcho == this.CmdChk))
                        {
                            return 1;
                        }
                    }
                    return 0;

                case 7:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 0x12:
                case 0x13:
                case 20:
                case 0x48:
                case 0x49:
                case 0xfc:
                case 0xfd:
                case 0xfe:
                case 0xff:
                    union.chnum[1] = this.RecvBuffer[0];
                    union.chnum[0] = this.RecvBuffer[1];
                    cmdEcho = union.intnum[0];
                    for (int m = 0; m < (this.RecvBufPt - 1); m++)
                    {
                        this.checksum = (byte) (this.checksum + this.RecvBuffer[m]);
                    }
                    this.checksum = (byte) (~this.checksum + 1);
                    if ((this.checksum == this.RecvBuffer[this.RecvBufPt - 1]) && (cmdEcho == this.CmdChk))
                    {
                        return 1;
                    }
                    return 0;
            }
            return 0;
        }

        private void Pwd_Chk_Click(object sender, EventArgs e)
        {
            if (this.Pwd_Chk.Checked)
            {
                this.Pwd_Txt.Enabled = true;
                this.Pwd_Txt.Focus();
            }
            else
            {
                this.Pwd_Txt.Enabled = false;
                this.Pwd_Txt.Text = "";
            }
        }

        /// <summary>
        /// Requests the next code chunk: 64 bytes at a time, and when 64 or fewer remain it asks
        /// for just what is left. EndPost 2560 takes 40 frames.
        /// </summary>
        private void Read_PLC_Code()
        {
            if ((this.SendPt + 0x40L) < this.EndPost)
            {
                this.ReadDataCount = 0x40;
                this.BuildFrameHeader(0x1002, 0);
            }
            else if (this.SendPt < this.EndPost)
            {
                this.ReadDataCount = this.EndPost - this.SendPt;
                this.BuildFrameHeader(0x1002, 0);
            }
            else
            {
                // Once SendPt reaches EndPost nothing is left to read, so the transfer is closed.
                Array.Clear(this.RecvBuffer, 0, 100);
                this.RecvBufPt = 0;
                this.ComForceClose();
            }
        }

        /// <summary>
        /// First read step: asks for two bytes, which ReadFromPLC_Merge reads as the PLC's size in
        /// words.
        /// </summary>
        private void Read_PLC_DataLength()
        {
            this.ReadDataCount = 2;
            this.BuildFrameHeader(0x1002, 0);
        }

        /// <summary>
        /// Header chunks of 64 bytes; once SendPt reaches the header length no frame is sent, since
        /// the merge step has already moved on.
        /// </summary>
        private void Read_PLC_Header()
        {
            if ((this.SendPt + 0x40L) < this.PLCHeader.Length)
            {
                this.ReadDataCount = 0x40;
                this.BuildFrameHeader(0x1002, 0);
            }
            else if (this.SendPt < this.PLCHeader.Length)
            {
                this.ReadDataCount = (uint) (this.PLCHeader.Length - this.SendPt);
                this.BuildFrameHeader(0x1002, 0);
            }
        }

        private void Read_PLC_PITable()
        {
            if ((this.SendPt + 0x40L) < this.PLCPITable.Length)
            {
                this.ReadDataCount = 0x40;
                this.BuildFrameHeader(0x1002, 0);
            }
            else if (this.SendPt < this.PLCPITable.Length)
            {
                this.ReadDataCount = (uint) (this.PLCPITable.Length - this.SendPt);
                this.BuildFrameHeader(0x1002, 0);
            }
        }

        /// <summary>
        /// Send step of a read job: size query, header, PI table, then code, in the order
        /// ReadFromPLC_Merge switches TransferType.
        /// </summary>
        private void ReadFromPLC_Flow()
        {
            switch (this.TransferType)
            {
                case 0xfc:
                    this.Read_PLC_DataLength();
                    break;

                case 0xfe:
                    this.Read_PLC_Header();
                    break;

                case 0xfd:
                    this.Read_PLC_PITable();
                    break;

                case 7:
                    this.Read_PLC_Code();
                    break;
            }
        }

        /// <summary>
        /// Applies an accepted read reply. The size reply sets EndPost to the code bytes left after
        /// the header and PI table. Header, PI table and code replies are copied from offset 4 of
        /// RecvBuffer to SendPt, and each completed section is decoded before the next one starts.
        /// After the last code chunk the project is rebuilt from the code read, and the next tick
        /// finds nothing left and closes.
        /// </summary>
        private void ReadFromPLC_Merge()
        {
            CPlcTask task = this.MainF.GetActiveTask();
            uint plcSize = task.EncodeData.PLCSize;
            uint codeTail = task.EncodeData.CodeTail;
            byte[] plccode = task.EncodeData.PLCCode;
            union4 union = default(union4);
            union.chnum = new byte[4];
            switch (this.TransferType)
            {
                case 0xfc:
                    union.chnum[1] = this.RecvBuffer[4];
                    union.chnum[0] = this.RecvBuffer[5];
                    // The size is in words: 0x0800 means 4096 bytes, leaving 4096 - 256 - 1280 =
                    // 2560 code bytes.
                    this.EndPost = (uint) (((union.intnum[0] * 2) - this.PLCHeader.Length) - this.PLCPITable.Length);
                    this.MainF.StatusLabel9.ProgressBar.Maximum = union.intnum[0] * 2;
                    this.TransferType = 0xfe;
                    break;

                case 0xfe:
                    if (this.SendPt < this.PLCHeader.Length)
                    {
                        // The data starts at byte 4 of the reply, after its first four bytes.
                        Array.Copy(this.RecvBuffer, 4, this.PLCHeader, this.SendPt, this.ReadDataCount);
                        this.ReadOffsetPt += this.ReadDataCount;
                        this.SendPt += this.ReadDataCount;
                        this.MainF.StatusLabel9.ProgressBar.Value = (int) this.SendPt;
                    }
                    if (this.SendPt < this.PLCHeader.Length)
                    {
                        break;
                    }
                    MainData.ProgramTitle = "";
                    MainData.DesignerName = "";
                    MainData.CompanyName = "";
                    Array.Copy(this.PLCHeader, 0x4a, union.chnum, 0, 2);
                    MainData.MachineType = union.intnum[0];
                    // Each 20-byte field is read without stopping at a zero: zero bytes are
                    // skipped and every other byte becomes one character.
                    for (int i = 0; i < 20; i++)
                    {
                        if (this.PLCHeader[i + 14] != 0)
                        {
                            MainData.ProgramTitle = MainData.ProgramTitle + Convert.ToString((char) this.PLCHeader[i + 14]);
                        }
                        if (this.PLCHeader[i + 0x22] != 0)
                        {
                            MainData.CompanyName = MainData.CompanyName + Convert.ToString((char) this.PLCHeader[i + 0x22]);
                        }
                        if (this.PLCHeader[i + 0x36] != 0)
                        {
                            MainData.DesignerName = MainData.DesignerName + Convert.ToString((char) this.PLCHeader[i + 0x36]);
                        }
                    }
                    this.TransferType = 0xfd;
                    this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length;
                    this.SendPt = 0;
                    break;

                case 0xfd:
                    if (this.SendPt < this.PLCPITable.Length)
                    {
                        Array.Copy(this.RecvBuffer, 4, this.PLCPITable, this.SendPt, this.ReadDataCount);
                        this.ReadOffsetPt += this.ReadDataCount;
                        this.SendPt += this.ReadDataCount;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length + ((int)this.SendPt);
                    }
                    if (this.SendPt < this.PLCPITable.Length)
                    {
                        break;
                    }
                    // Reverses ProjectToHeader's layout to restore the 256 P table entries.
                    for (int j = 0; j < 0x100; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            union.chnum[k] = this.PLCPITable[0x40 + ((j * 4) + (3 - k))];
                        }
                        task.EncodeData.PTable[j] = union.intnum[0];
                    }
                    this.TransferType = 7;
                    this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length + this.PLCPITable.Length;
                    this.SendPt = 0;
                    break;

                case 7:
                    if (this.SendPt < this.EndPost)
                    {
                        Array.Copy(this.RecvBuffer, 4, plccode, this.SendPt, this.ReadDataCount);
                        this.ReadOffsetPt += this.ReadDataCount;
                        this.SendPt += this.ReadDataCount;
                        // The bar is kept below its maximum here; the finishing code below sets it
                        // to Maximum - 1.
                        if ((((this.PLCHeader.Length + this.PLCPITable.Length) + ((int)this.SendPt)) < this.MainF.StatusLabel9.ProgressBar.Maximum))
                        {
                            this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length + this.PLCPITable.Length + ((int)this.SendPt);
                        }
                    }
                    if (this.SendPt >= this.EndPost)
                    {
                        if (this.ReTranTimes < this.TimeOutTryCount)
                        {
                            MessageBox.Show(MainData.MsgList[0x57].ToString());
                        }
                        // The code memory past what was read holds no code.
                        Array.Clear(plccode, (int)this.EndPost, plccode.Length - (int)this.EndPost);
                        // MaxUsedPost updates codeTail from the code; only a positive tail is
                        // converted to ladder.
                        Memoper.MaxUsedPost(plcSize, ref plccode, ref codeTail);
                        string newFileName = "";
                        CommonUtil.GetProjectFileName(CommonUtil.GetDirectoryName(MainData.FilePath), this.MainF.OpenDlg.DefaultExt, ref newFileName, ref MainData.FilePath);
                        if (codeTail > 0)
                        {
                            this.ConvertLad.PlcTask = task;
                            this.ConvertLad.code_to_ladder();
                        }
                        MainData.UserDevList.Clear();
                        MainData.AliasDevList.Clear();
                        this.MainF.OpenProject();
                        this.MainF.CaptionSet();
                        this.MainF.GetActiveLDB().MaxRangeSet();
                        Array.Clear(this.RecvBuffer, 0, 100);
                        this.RecvBufPt = 0;
                        MainData.OldPrjFg = false;
                        MainData.DataChangeFg = false;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.MainF.StatusLabel9.ProgressBar.Maximum - 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Receive half of ComDispatcher, with the same CommunicationType values.
        /// </summary>
        private void ReceiveDataDispatcher()
        {
            switch (this.CommunicationType)
            {
                case 1:
                    this.MonitReceiveData();
                    break;

                case 4:
                    this.WriteToPLC_Merge();
                    break;

                case 5:
                    this.ReadFromPLC_Merge();
                    break;

                case 9:
                    this.MainF.RegView.ReceiveData();
                    break;

                case 10:
                    this.MainF.BitSet.ReceiveData();
                    break;

                case 11:
                    this.MainF.ValSet.ReceiveData();
                    break;

                case 23:
                    this.MainF.BitView.ReceiveData();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the port settings from MainData; ComPortTest calls it only while the port is
        /// closed. The encoding affects only string reads and writes, and frames here go as byte
        /// arrays.
        /// </summary>
        private void setSerialPort()
        {
            this.SeriPort.BaudRate = MainData.Baud;
            this.SeriPort.PortName = MainData.ComNumber;
            this.SeriPort.Parity = MainData.ParityValue;
            this.SeriPort.StopBits = MainData.StopBitsValue;
            this.SeriPort.DataBits = MainData.DataLenValue;
            this.SeriPort.Encoding = Encoding.Unicode;
        }

        private void Sendchar(byte chreg)
        {
            this.SendBuffer[this.SendBufPt++] = chreg;
        }

        /// <summary>
        /// Copies the staged header from RecvBuffer, then DataBufPt bytes of DataBuf, into
        /// SendBuffer, adding every byte to the checksum. A frame is 2, 6 or 8 header bytes, then
        /// up to 64 payload bytes, then one checksum byte.
        /// </summary>
        private void send_to_PLC()
        {
            this.checksum = 0;
            for (int i = 0; i < this.RecvBufPt; i++)
            {
                this.Sendchar(this.RecvBuffer[i]);
                this.checksum = (byte) (this.checksum + this.RecvBuffer[i]);
            }
            for (int j = 0; j < (int) this.DataBufPt; j++)
            {
                this.Sendchar(this.DataBuf[j]);
                this.checksum = (byte) (this.checksum + this.DataBuf[j]);
            }
            this.Sumcheck_send();
        }

        /// <summary>
        /// Appends the checksum, the two's complement of the byte sum, so all frame bytes add to 0
        /// mod 256: a sum of 0x52 gives 0xAE, since 0x52 + 0xAE = 0x100. It then writes the frame,
        /// logs it to textBox1 and reads the reply by calling DataReceive directly, so the exchange
        /// blocks the UI thread for the wait. A write error shows a message and closes through
        /// ComForceClose.
        /// </summary>
        private void Sumcheck_send()
        {
            string str = "";
            this.checksum = (byte) (~this.checksum + 1);
            this.Sendchar(this.checksum);
            this.ComTmr.Enabled = false;
            try
            {
                if (this.SeriPort.IsOpen)
                {
                    // The frame is written and the reply awaited only when the port's write buffer
                    // is larger than the frame.
                    if (this.SeriPort.WriteBufferSize > this.SendBufPt)
                    {
                        // RecvBuffer can be cleared for the reply because the staged header has
                        // already been copied into SendBuffer.
                        this.RecvBufPt = 0;
                        Array.Clear(this.RecvBuffer, 0, this.RecvBuffer.Length);
                        this.SeriPort.DiscardOutBuffer();
                        this.SeriPort.Encoding = Encoding.Unicode;
                        this.SeriPort.Write(this.SendBuffer, 0, this.SendBufPt);
                        for (int i = 0; i < this.SendBufPt; i++)
                        {
                            if ((i % 2) == 1)
                            {
                                str = str + this.SendBuffer[i].ToString("X2") + ", ";
                            }
                            else
                            {
                                str = str + this.SendBuffer[i].ToString("X2");
                            }
                            // Breaks the line after the sixth byte so the frame header stands
                            // alone on the first line.
                            if (i == 5)
                            {
                                str = str + "\r\n";
                                this.textBox1.AppendText(str);
                                str = "";
                            }
                            else if (str.Length == 0x30)
                            {
                                str = str + "\r\n";
                                this.textBox1.AppendText(str);
                                str = "";
                            }
                            else if (i == (this.SendBufPt - 1))
                            {
                                str = str + "\r\n";
                                this.textBox1.AppendText(str);
                                str = "";
                            }
                        }
                        this.ComTmr.Enabled = false;
                        this.DataReceive();
                    }
                    this.SendBufPt = 0;
                }
            }
            catch
            {
                MessageBox.Show(MainData.MsgList[0xa8].ToString());
                this.ComForceClose();
            }
        }

        /// <summary>
        /// Whole range disables the step fields. Step range while writing enables them, sets the
        /// start to 0 and fills the end from CatchEnd. Step range while reading leaves the fields
        /// as they are.
        /// </summary>
        private void TransGroupClick(object sender, EventArgs e)
        {
            if (this.Whole_Rdo.Checked)
            {
                this.StartStep_Lab.Enabled = false;
                this.EndStep_Lab.Enabled = false;
                this.StartStep_Txt.Enabled = false;
                this.EndStep_Txt.Enabled = false;
            }
            else if (this.WorkType.SelectedIndex == 1)
            {
                this.StartStep_Lab.Enabled = true;
                this.EndStep_Lab.Enabled = true;
                this.StartStep_Txt.Enabled = true;
                this.EndStep_Txt.Enabled = true;
                this.StartStep_Txt.Text = Convert.ToString(0);
                this.CatchEnd();
            }
        }

        /// <summary>
        /// Returns the stored value of a monitored device, or a zeroed union if the name is not in
        /// DevStateList.
        /// </summary>
        public union4 ValStateReturn(string DevStr)
        {
            TDEVSTATE tdevstate = new TDEVSTATE();
            union4 union = default(union4);
            union.chnum = new byte[4];
            union.intnum[0] = 0;
            int index = 0;
            for (; index < this.DevStateList.Count; index++)
            {
                tdevstate = (TDEVSTATE) this.DevStateList[index];
                if (tdevstate.DevName == DevStr)
                {
                    break;
                }
            }
            if (index != this.DevStateList.Count)
            {
                return tdevstate.ValState;
            }
            return union;
        }

        /// <summary>
        /// Syncs the controls with the project: a project with no code (PLCSize 0) forces Read from
        /// PLC and locks the choice. Writing enables the range group and refreshes it through
        /// TransGroupClick. Nothing changes when there is no active task.
        /// </summary>
        private void WorkType_Click(object sender, EventArgs e)
        {
            CPlcTask task = this.MainF.GetActiveTask();
            if (task != null)
            {
                uint plcSize = task.EncodeData.PLCSize;
                if (plcSize == 0)
                {
                    this.WorkType.Enabled = false;
                    this.WorkType.SelectedIndex = 0;
                }
                else
                {
                    this.WorkType.Enabled = true;
                }
                this.Pwd_Chk.Enabled = true;
                switch (this.WorkType.SelectedIndex)
                {
                    case 0:
                        this.Range_Grp.Enabled = false;
                        this.StartStep_Lab.Enabled = false;
                        this.EndStep_Lab.Enabled = false;
                        this.StartStep_Txt.Enabled = false;
                        this.EndStep_Txt.Enabled = false;
                        this.OkBtn.Enabled = true;
                        break;

                    case 1:
                        this.Range_Grp.Enabled = true;
                        this.OkBtn.Enabled = true;
                        this.TransGroupClick(sender, e);
                        break;
                }
            }
        }

        /// <summary>
        /// Send step of a write job; WriteToPLC_Merge moves TransferType from 3 to 4 to 5.
        /// </summary>
        private void WriteToPLC_Flow()
        {
            switch (this.TransferType)
            {
                case 3:
                    this.Write_PLC_Header();
                    break;

                case 4:
                    this.Write_PLC_PITable();
                    break;

                case 5:
                    this.Write_PLC_Code();
                    break;
            }
        }

        /// <summary>
        /// Sends the code up to EndPost, 64 bytes a frame. The last frame, whatever its size,
        /// carries mode 2: EndPost 128 sends 64 bytes with mode 0, then 64 with mode 2. With SendPt
        /// at or past EndPost it closes the job instead, which an EndPost of 0 does at once.
        /// </summary>
        private void Write_PLC_Code()
        {
            CPlcTask task = this.MainF.GetActiveTask();
            byte[] plccode = task.EncodeData.PLCCode;
            if ((this.SendPt + 0x40L) < this.EndPost)
            {
                Array.Copy(plccode, this.SendPt, this.DataBuf, 0L, 0x40L);
                this.DataBufPt = 0x40;
                this.BuildFrameHeader(0x2002, 0);
            }
            else if (this.SendPt < this.EndPost)
            {
                Array.Copy(plccode, this.SendPt, this.DataBuf, 0L, this.EndPost - this.SendPt);
                this.DataBufPt = this.EndPost - this.SendPt;
                this.BuildFrameHeader(0x2002, 2);
            }
            else
            {
                this.ComForceClose();
            }
        }

        /// <summary>
        /// Sends the header 64 bytes a frame; only the first frame, at SendPt 0, carries mode 1 and
        /// sets FirstTransFg for the long reply wait.
        /// </summary>
        private void Write_PLC_Header()
        {
            if ((this.SendPt + 0x40L) < this.PLCHeader.Length)
            {
                Array.Copy(this.PLCHeader, this.SendPt, this.DataBuf, 0L, 0x40L);
                this.DataBufPt = 0x40;
                if (this.SendPt == 0)
                {
                    this.FirstTransFg = true;
                    this.BuildFrameHeader(0x2002, 1);
                }
                else
                {
                    this.BuildFrameHeader(0x2002, 0);
                }
            }
            else if (this.SendPt < this.PLCHeader.Length)
            {
                Array.Copy(this.PLCHeader, this.SendPt, this.DataBuf, 0L, this.PLCHeader.Length - this.SendPt);
                this.DataBufPt = (uint) (this.PLCHeader.Length - this.SendPt);
                this.BuildFrameHeader(0x2002, 0);
            }
        }

        /// <summary>
        /// Sends the PI table 64 bytes a frame, all with mode 0, so 1280 bytes take 20 frames.
        /// </summary>
        private void Write_PLC_PITable()
        {
            if ((this.SendPt + 0x40L) < this.PLCPITable.Length)
            {
                Array.Copy(this.PLCPITable, this.SendPt, this.DataBuf, 0L, 0x40L);
                this.DataBufPt = 0x40;
                this.BuildFrameHeader(0x2002, 0);
            }
            else if (this.SendPt < this.PLCPITable.Length)
            {
                Array.Copy(this.PLCPITable, this.SendPt, this.DataBuf, 0L, this.PLCPITable.Length - this.SendPt);
                this.DataBufPt = (uint) (this.PLCPITable.Length - this.SendPt);
                this.BuildFrameHeader(0x2002, 0);
            }
        }

        /// <summary>
        /// Applies an accepted write reply. Each step advances SendPt by a full 64 bytes whatever
        /// was sent, so the last code step can pass EndPost, which the &gt;= checks allow. A
        /// finished header moves to the PI table (4), and a finished PI table moves to the code
        /// (5). Finished code shows the message, fills the progress bar and calls ComForceClose;
        /// the ComTmr tick that follows then does nothing, since CommunicationType is 0.
        /// </summary>
        private void WriteToPLC_Merge()
        {
            switch (this.TransferType)
            {
                case 3:
                    if (this.SendPt < this.PLCHeader.Length)
                    {
                        this.SendPt += 0x40;
                        this.MainF.StatusLabel9.ProgressBar.Value = (int) this.SendPt;
                    }
                    if (this.SendPt >= this.PLCHeader.Length)
                    {
                        this.SendPt = 0;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length;
                        this.TransferType = 4;
                    }
                    break;

                case 4:
                    if (this.SendPt < this.PLCPITable.Length)
                    {
                        this.SendPt += 0x40;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length + ((int)this.SendPt);
                    }
                    if (this.SendPt >= this.PLCPITable.Length)
                    {
                        this.SendPt = 0;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.PLCHeader.Length + this.PLCPITable.Length;
                        this.TransferType = 5;
                    }
                    break;

                case 5:
                    if (this.SendPt < this.EndPost)
                    {
                        this.SendPt += 0x40;
                        if (((this.PLCHeader.Length + this.PLCPITable.Length) + ((int)this.SendPt)) < this.MainF.StatusLabel9.ProgressBar.Maximum)
                        {
                            this.MainF.StatusLabel9.ProgressBar.Value = (this.PLCHeader.Length + this.PLCPITable.Length) + ((int)this.SendPt);
                        }
                    }
                    if ((this.SendPt >= this.EndPost) && (this.ReTranTimes < this.TimeOutTryCount))
                    {
                        MessageBox.Show(MainData.MsgList[0x57].ToString());
                        Array.Clear(this.RecvBuffer, 0, 100);
                        this.RecvBufPt = 0;
                        this.MainF.StatusLabel9.ProgressBar.Value = this.MainF.StatusLabel9.ProgressBar.Maximum;
                        this.ComForceClose();
                    }
                    break;
            }
        }
    }
}
