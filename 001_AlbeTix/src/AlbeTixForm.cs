using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlbeTix.VelteVikKrl_Struct;
using AlbeTix.VelteVikKrl_Func;
using Shell32;

using Microsoft.Win32;
using System.Threading;

namespace AlbeTix
{
    /// <summary>
    /// The form itself stays hidden and minimized; the user works only through the NotifyIcon
    /// AlbeTix and its TrayMenuStrip, whose submenus are rebuilt each time the menu opens.
    /// </summary>
    public class AlbeTixForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tray icon. It has the same name as the namespace, so a bare AlbeTix inside this class
        /// means this field, and code reaches the namespace through global::AlbeTix.
        /// </summary>
        private System.Windows.Forms.NotifyIcon AlbeTix;
        private System.Windows.Forms.ContextMenuStrip TrayMenuStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ResolutionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RefreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RotateMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem APMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AboutMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ExitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SiSCCMenuItem;

        /// <summary>
        /// Handle of this form, used in the constructor to add the tool-window extended style.
        /// </summary>
        private IntPtr WindowHandle;
        /// <summary>
        /// Driver info filled by GetESCData and shared statically. A dwChipID of zero makes the
        /// constructor stop before building any UI, and szSWKey is the source of every registry
        /// path built in this class.
        /// </summary>
        public static VelteVikKrl_Struct.Krl_Struct._SISESC_GETINFO_OUT_NT m_EscGetInfoData;
        /// <summary>
        /// Full registry path built by GetESCData: the Video key, then szSWKey up to its last '}',
        /// then \0000.
        /// </summary>
        public static string m_sRegFullSWKey;
        /// <summary>
        /// Buffer of 256 NUL characters, created in GetESCData and passed to VelteVikEscGetInfo.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public static string m_szDeviceName;

        /// <summary>
        /// Every mode EnumDisplaySettings reported at the last menu opening, plus the current mode
        /// if it was not listed, minus the 640x480 modes when the RemoveModes bit is set.
        /// </summary>
        private List<VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE> ModeList;
        /// <summary>
        /// Modes of ModeList that share Finding_Dm's size and depth; InitializeRefreshRateItem
        /// disables any rate that no entry here offers.
        /// </summary>
        private List<VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE> TempModeList;
        /// <summary>
        /// Distinct sizes in enumeration order. The list is never sorted, so the Resolution submenu
        /// follows the order the modes were enumerated in.
        /// </summary>
        private List<VELTEVIK_RESOLUTION> ResolutionList;
        /// <summary>
        /// Distinct rates, sorted ascending when the Refresh Rate submenu is built.
        /// </summary>
        private List<int> RefreshRateList;
        /// <summary>
        /// Distinct depths. The list is not cleared between openings, and the BPPMatch check adds
        /// each depth only once.
        /// </summary>
        private List<int> BPPList;
        /// <summary>
        /// Holds 0, 90, 180 and 270 while RotateMenuItem is enabled and is empty otherwise.
        /// </summary>
        private List<int> RotateList;

        //Device settings
        private VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Device_CurrentDm;
        /// <summary>
        /// Snapshot of the current mode taken at each menu opening; the Initialize*Item methods use
        /// it to decide which item gets the check mark.
        /// </summary>
        private VELTEVIK_RESOLUTION Device_ResolutionValue;
        private int Device_RefreshRateValue;
        private int Device_BPPValue;
        /// <summary>
        /// Raw dmDisplayOrientation value, which InitializeRotateItem uses directly as an index
        /// into the rotation items.
        /// </summary>
        private UInt32 Device_RotateValue;

        //Finding struct 
        public VELTEVIK_RESOLUTION Finding_ResolutionValue;
        /// <summary>
        /// The Finding_* fields are the hidden arguments of the predicate methods near the end of
        /// the class. Whichever loop or handler ran last decides their value.
        /// </summary>
        public int Finding_RefreshRateValue;
        public int Finding_BPPValue;
        private UInt32 Finding_RotateValue;
        /// <summary>
        /// Mode whose size and depth ModeMatch and ModeNearestMatch compare against.
        /// </summary>
        private VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Finding_Dm;

        /// <summary>
        /// Width and height pair stored in ResolutionList; ResolutionMatch compares both fields.
        /// </summary>
        public struct VELTEVIK_RESOLUTION
        {
            public int Width;
            public int Height;
        }

        //item
        private ToolStripMenuItem Current_ResolutionItem;
        /// <summary>
        /// These hold the items that carry the check mark and spot image. A click handler does
        /// nothing when the clicked item is the one stored here.
        /// </summary>
        private ToolStripMenuItem Current_RefreshRateItem;
        private ToolStripMenuItem Current_RotateItem;

        //Rotate
        private UInt32 m_uiDegree;
        /// <summary>
        /// Size before rotation, saved by RotateItem_Click so that width and height can be swapped.
        /// </summary>
        private int m_CurrentPelsWidth;
        private int m_CurrentPelsHeight;

        /// <summary>
        /// Filled by GetActiveInfo with the active topology of sources 0 and 1.
        /// </summary>
        public static VelteVikKrl_Struct.Krl_Struct.VELTEVIK_SETTOPOLOGYPRVDATA m_RecordDisplayInfo;
        /// <summary>
        /// Settings read just before each requested change; EndDialogFunc applies them again when
        /// the change is not accepted.
        /// </summary>
        private VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE m_PrevDm;

        /// <summary>
        /// Set by Alt+F4 in AlbeTixForm_KeyDown. The next FormClosing cancels the close and clears
        /// the flag, so only one close is blocked.
        /// </summary>
        bool exit = false;

        /// <summary>
        /// Cleared by the constructor when the driver reports chip ID zero; the form is then left
        /// without its components and lists.
        /// </summary>
        public bool m_bDriverExist;
        /// <summary>
        /// True while the confirmation dialog is open. The menu opening then skips rebuilding the
        /// submenus, and EndDialogFunc clears the flag.
        /// </summary>
        public bool m_bDesDialogExist;

        public System.Threading.Thread m_aboutThread;
        public About_Dialog.About m_aboutDlg;

        /// <summary>
        /// Set by RotateItem_Click when the new orientation swaps width and height, and cleared
        /// only when the menu opens. While it is set, VelteVikChangeDeviceSetting swaps the size
        /// back before looking it up in ModeList.
        /// </summary>
        private bool m_bIsChangeWH;

        /// <summary>
        /// Becomes false when VelteVikChangeDeviceSetting finds no exact listed mode and applies a
        /// substitute; EndDialogFunc then shows the info dialog.
        /// </summary>
        public bool m_bIsRefreshRateSupport;

        /// <summary>
        /// Filled by IsWow64Process in the constructor.
        /// </summary>
        public static bool g_bIsWow64Process;

        /// <summary>
        /// Folder of the running executable, with no trailing separator; every GetLngString call
        /// receives it.
        /// </summary>
        public static string g_sExecutablePath;

        //Aero setting
        public static bool g_bIsDwmEnabled;
        /// <summary>
        /// Set while the polling timer has switched composition off for a running video player.
        /// g_bIsDwmEnabled, read in the constructor and on each display change, tells the timer
        /// whether composition should be switched back on.
        /// </summary>
        public static bool g_bIsVideoEnabled;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread. It is started only when
        /// Utility.PullingFunc is 1.
        /// </summary>
        private System.Windows.Forms.Timer m_TimerPulling;

        /// <summary>
        /// Disposing the designer container also disposes the tray icon and context menu, because
        /// both were created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. The form starts minimized, borderless and out of the taskbar, and
        /// KeyPreview lets it see Alt+F4 before any control does. The menu uses table layout with
        /// AutoSize off and a fixed 220x155 size, which SetMultiLang later widens to fit the
        /// longest item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlbeTixForm));
            this.AlbeTix = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SiSCCMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ResolutionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RotateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.APMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayMenuStrip.SuspendLayout();
            this.SuspendLayout();

            this.AlbeTix.ContextMenuStrip = this.TrayMenuStrip;
            this.AlbeTix.Icon = ((System.Drawing.Icon)(resources.GetObject("AlbeTix.Icon")));
            this.AlbeTix.Text = "AlbeTix";
            this.AlbeTix.Visible = true;

            this.TrayMenuStrip.AutoSize = false;
            this.TrayMenuStrip.BackgroundImage = global::AlbeTix.Properties.Resources.Tray_BG;
            this.TrayMenuStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.TrayMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SiSCCMenuItem,
            this.toolStripSeparator3,
            this.ResolutionMenuItem,
            this.RefreshMenuItem,
            this.RotateMenuItem,
            this.toolStripSeparator1,
            this.APMenuItem,
            this.AboutMenuItem,
            this.toolStripSeparator2,
            this.ExitMenuItem});
            this.TrayMenuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.TrayMenuStrip.Name = "TrayMenuStrip";
            this.TrayMenuStrip.Size = new System.Drawing.Size(220, 155);
            this.TrayMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.AlbeTixMenuStrip_Opening);

            this.SiSCCMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.SiSCCMenuItem.Name = "SiSCCMenuItem";
            this.SiSCCMenuItem.Size = new System.Drawing.Size(140, 22);
            this.SiSCCMenuItem.Text = "Control Center";
            this.SiSCCMenuItem.Click += new System.EventHandler(this.SiSCCMenuItem_Click);

            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(216, 6);

            this.ResolutionMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_Res;
            this.ResolutionMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.ResolutionMenuItem.Name = "ResolutionMenuItem";
            this.ResolutionMenuItem.Size = new System.Drawing.Size(140, 22);
            this.ResolutionMenuItem.Text = "Resolution";

            this.RefreshMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_Refresh;
            this.RefreshMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.RefreshMenuItem.Name = "RefreshMenuItem";
            this.RefreshMenuItem.Size = new System.Drawing.Size(140, 22);
            this.RefreshMenuItem.Text = "Refresh Rate";

            this.RotateMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_Rot;
            this.RotateMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.RotateMenuItem.Name = "RotateMenuItem";
            this.RotateMenuItem.Size = new System.Drawing.Size(140, 22);
            this.RotateMenuItem.Text = "Rotate";

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(216, 6);

            this.APMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_AP;
            this.APMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.APMenuItem.Name = "APMenuItem";
            this.APMenuItem.Size = new System.Drawing.Size(140, 22);
            this.APMenuItem.Text = "Application";
            this.APMenuItem.Visible = false;

            this.AboutMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_AboutDlg;
            this.AboutMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.AboutMenuItem.Name = "AboutMenuItem";
            this.AboutMenuItem.Size = new System.Drawing.Size(140, 22);
            this.AboutMenuItem.Text = "About";
            this.AboutMenuItem.Click += new System.EventHandler(this.AboutMenuItem_Click);

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(216, 6);

            this.ExitMenuItem.Image = global::AlbeTix.Properties.Resources.Tray_Close;
            this.ExitMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.ExitMenuItem.Name = "ExitMenuItem";
            this.ExitMenuItem.Size = new System.Drawing.Size(140, 22);
            this.ExitMenuItem.Text = "Exit";
            this.ExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(246, 207);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "AlbeTixForm";
            this.ShowInTaskbar = false;
            this.Text = "AlbeTix";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AlbeTixForm_FormClosed);
            this.SizeChanged += new System.EventHandler(this.AlbeTixForm_SizeChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AlbeTixForm_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlbeTixForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AlbeTixForm_KeyDown);
            this.Load += new System.EventHandler(this.AlbeTixForm_Load);
            this.TrayMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Statics that later methods read, such as g_sExecutablePath and the composition state,
        /// are set before the driver check. If the driver is missing, the early return leaves the
        /// lists, menu and tray icon uncreated.
        /// </summary>
        public AlbeTixForm()
        {
            g_bIsWow64Process = false;
            m_bDriverExist = true;
            m_bDesDialogExist = false;

            StringBuilder sbProcessExecutablePath = new StringBuilder();
            string sProcessExecutablePath = Application.ExecutablePath;
            // Cuts off the file name: for a path like C:\Apps\Tool.exe this keeps C:\Apps.
            int nProcessExecutablePath = sProcessExecutablePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            sbProcessExecutablePath.Append(sProcessExecutablePath.Substring(0, nProcessExecutablePath));
            g_sExecutablePath = sbProcessExecutablePath.ToString();

            // No composition change for video is active at start. The composition state is read
            // once here and read again on each display change.
            g_bIsVideoEnabled = false;
            //DwmIsCompositionEnabled
            VelteVikKrl_Func.Krl_Func.DwmIsCompositionEnabled(ref g_bIsDwmEnabled);

            // Fires every 500 ms once started; the Utility.PullingFunc check at the end of the
            // constructor decides whether it starts.
            m_TimerPulling = new System.Windows.Forms.Timer();
            m_TimerPulling.Interval = 500;
            m_TimerPulling.Tick += new EventHandler(m_TimerPulling_Tick);

            //Catch display event
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            //If this process is running as a 32bit process on x64 processor
            IntPtr _ProcessHandle = Process.GetCurrentProcess().Handle;
            Krl_Func.IsWow64Process(_ProcessHandle, ref g_bIsWow64Process);

            //Get Driver Info
            GetESCData();
            // A chip ID of zero is taken to mean no supported driver. Returning here skips all UI
            // setup, including the tray icon.
            if (m_EscGetInfoData.dwChipID == 0)
            {
                m_bDriverExist = false;
                return;
            }

            //View Control Center
            InitializeComponent();
            // Sets the texts of the menu items created by InitializeComponent, so it must come
            // after that call.
            SetMultiLang();

            this.Visible = false;
            // Reading Handle creates the window if needed, so its extended style can be changed
            // right away. WS_EX_TOOLWINDOW keeps the window off the taskbar and the Alt+Tab list.
            WindowHandle = this.Handle;
            int nWindowLong = WinAPI.GetWindowLong(WindowHandle, WinAPI.GWL_EXSTYLE);
            WinAPI.SetWindowLong(WindowHandle, WinAPI.GWL_EXSTYLE, nWindowLong | WinAPI.WS_EX_TOOLWINDOW);

            TrayMenuStrip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            // The renderer applies to every ToolStrip in the application that uses
            // ManagerRenderMode, not only to this menu.
            ToolStripManager.Renderer = new VelteVikMenuRenderer();//optional

            // The lists are created only after the driver check passes, so the menu code always
            // finds them.
            ModeList = new List<VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE>();
            ResolutionList = new List<VELTEVIK_RESOLUTION>();
            RefreshRateList = new List<int>();
            BPPList = new List<int>();
            RotateList = new List<int>();

            // Orientation stays zero until the first menu opening reads the real value.
            m_uiDegree = 0;
            m_PrevDm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
            m_bIsChangeWH = false;

            //About Dialog.
            m_aboutDlg = new About_Dialog.About();
            // Creating the dialog and disposing it at once leaves IsDisposed true.
            // AboutMenuItem_Click requires that before it opens a new About window, so the first
            // click gets through.
            m_aboutDlg.Dispose();
			
            //Spi-ex9 clear
            Krl_Func.SystemParametersInfo(Krl_Struct.SPI_SETDROPSHADOW, 0, IntPtr.Zero, 0);
            // These calls and the one above pass zero as the value and zero as the update flags.
            // Drop shadows, tooltip animation and tooltip fade are switched off without writing
            // the user profile.
            Krl_Func.SystemParametersInfo(Krl_Struct.SPI_SETTOOLTIPANIMATION, 0, IntPtr.Zero, 0);
            Krl_Func.SystemParametersInfo(Krl_Struct.SPI_SETTOOLTIPFADE, 0, IntPtr.Zero, 0);

            //6255 process start for wow64
            StringBuilder strPath = new StringBuilder();
            // Same folder as g_sExecutablePath, rebuilt from the split made above.
            strPath.Append(sProcessExecutablePath.Substring(0, nProcessExecutablePath));
            strPath.Append("\\VelteVik.exe");

            //To avoid the result from monitorchange
            System.Threading.Thread.Sleep(5000);

            // Starts the helper with the argument "false". The five-second sleep before it blocks
            // the thread that is building this form.
            Process.Start(strPath.ToString(), "false");



            //Special Setting
            StringBuilder sbReg = new StringBuilder();
            // Registry path of the driver's settings: the Video key, then szSWKey up to and
            // including its last '}', then \0000. If szSWKey has no '}', LastIndexOf gives -1, so
            // nothing of szSWKey is appended.
            sbReg.Append(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Video\");
            string szGet = new string(m_EscGetInfoData.szSWKey);
            sbReg.Append(m_EscGetInfoData.szSWKey, 0, szGet.LastIndexOf(@"}") + 1);
            sbReg.Append(@"\0000");
            // Registry.GetValue returns the default 1 when the value is missing but null when the
            // key is missing. Convert.ToInt32(null) is 0, so a missing key disables Rotate just as
            // an explicit 0 does.
            if (Convert.ToInt32(Microsoft.Win32.Registry.GetValue(sbReg.ToString(), "Customer.RotateEnable", 1)) == 0)
            {
                RotateMenuItem.Enabled = false;
            }

            // Records whether the user already had a non-zero value; if so, the timer never writes
            // it. A missing key or value reads as false.
            m_bIsSpecialKeyExist = Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 0));

            VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Currentdm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
            // This is the same preparation used before every EnumDisplaySettings call in this
            // class: 32-character name buffers and dmSize set to the marshaled size.
            Currentdm.dmDeviceName = new string(new char[32]);
            Currentdm.dmFormName = new string(new char[32]);
            Currentdm.dmSize = (short)Marshal.SizeOf(Currentdm);
            WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref Currentdm);

            m_bIsLargerThan1024by768 = false;
            // Exactly 1024x768 counts as large. The timer's video handling runs only while this
            // flag holds.
            if (Currentdm.dmPelsWidth >= 1024 && Currentdm.dmPelsHeight >= 768)
            {
                m_bIsLargerThan1024by768 = true;
            }

            m_bENGWAIT = false;
            // As with Rotate, a missing key reads as 0, so the timer stays off unless the value is
            // exactly 1.
            if (Convert.ToInt32(Microsoft.Win32.Registry.GetValue(sbReg.ToString(), "Utility.PullingFunc", 0)) == 1)
            {
                m_TimerPulling.Start();
            }
        }

        /// <summary>
        /// True when the RemoveModes bit is on and the current mode is not 640x480, so the removal
        /// loop ran at the last opening.
        /// </summary>
        private bool m_bIsCutting640by480Mode;

        /// <summary>
        /// Recomputed in the constructor and on each display change.
        /// </summary>
        private bool m_bIsLargerThan1024by768;

        //Special key
        private bool m_bIsSpecialKeyExist;

        public uint m_uiSourceCount;
        public uint m_uiTargetCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] m_uiSourceID = new uint[4];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] m_uiTargetID = new uint[4];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] m_uiCount = new uint[4];

        public uint[][] m_uiMonitorID;

        /// <summary>
        /// Set while any listed process runs. The first tick after they have all exited clears it
        /// and sends the reset escape.
        /// </summary>
        private bool m_bENGWAIT;

        /// <summary>
        /// Each tick runs two independent checks. The first is the composition toggle for video
        /// players, done only at sizes of at least 1024x768. The second is the process watch, whose
        /// early returns end the tick as soon as one listed name is found.
        /// </summary>
        private void m_TimerPulling_Tick(object sender, EventArgs e)
        {
            if (m_bIsLargerThan1024by768)
            {
                // The path is rebuilt on every tick, and AeroSetting is read on every tick, so a
                // change to that value takes effect on the next tick.
                StringBuilder SWRegPath = new StringBuilder();
                SWRegPath.Append(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Video\");
                string tmp = new string(m_EscGetInfoData.szSWKey);
                SWRegPath.Append(m_EscGetInfoData.szSWKey, 0, tmp.LastIndexOf(@"}") + 1);
                SWRegPath.Append(@"\0000");

                int nAeroSetting = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(SWRegPath.ToString(), "VelteVik.VIDEO.AeroSetting", 0));

                // Only the value 1 turns on the video handling. Any other value, including a
                // missing key read as 0, restores composition if the timer had switched it off.
                switch (nAeroSetting)
                {
                    case 1:
                        // Three process names are checked in turn. Finding any of them switches
                        // composition off; composition is switched back on only when none of them
                        // runs.
                        Process[] processes_powerdvd = Process.GetProcessesByName("PowerDVD");
                        if (processes_powerdvd.Length < 1)
                        {
                            processes_powerdvd = Process.GetProcessesByName("WinDVD");
                            if (processes_powerdvd.Length > 0)
                            {//open
                                // Marks that composition is being switched off for video, which
                                // the restore branches check before switching it back on.
                                g_bIsVideoEnabled = true;

                                bool bIsDwmOpen = true;
                                // SuppressDisableCompositionUI is set to 1 before composition is
                                // switched off, unless the user already had it set, in which case
                                // the value is left alone.
                                if (!m_bIsSpecialKeyExist)
                                {
                                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 1);
                                }
                                // Reads the live state, so DwmEnableComposition(false) is called
                                // only while composition is on; later ticks with the player still
                                // running skip that call.
                                VelteVikKrl_Func.Krl_Func.DwmIsCompositionEnabled(ref bIsDwmOpen);

                                if (bIsDwmOpen)
                                {
                                    VelteVikKrl_Func.Krl_Func.DwmEnableComposition(false);

                                }
                            }
                            else
                            {
                                Process[] processeswmp = Process.GetProcessesByName("wmplayer");
                                if (processeswmp.Length < 1)
                                {
                                    //close and waterfall
                                    if (g_bIsVideoEnabled && g_bIsDwmEnabled)
                                    {
                                        // Restores only if this program switched composition off
                                        // and composition was on at startup or at the last display
                                        // change. The registry value goes back to 0 unless the
                                        // user had set it.
                                        if (!m_bIsSpecialKeyExist)
                                        {
                                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 0);
                                        }
                                        VelteVikKrl_Func.Krl_Func.DwmEnableComposition(true);

                                        // Cleared so that later ticks with no player running do
                                        // not restore again.
                                        g_bIsVideoEnabled = false;
                                    }
                                }
                                else
                                {
                                    //open
                                    g_bIsVideoEnabled = true;

                                    // Same switch-off steps as above, taken when only the third
                                    // process name is running.
                                    bool bIsDwmOpen = true;
                                    if (!m_bIsSpecialKeyExist)
                                    {
                                        Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 1);
                                    }
                                    VelteVikKrl_Func.Krl_Func.DwmIsCompositionEnabled(ref bIsDwmOpen);

                                    if (bIsDwmOpen)
                                    {
                                        VelteVikKrl_Func.Krl_Func.DwmEnableComposition(false);

                                    }

                                }
                            }
                        }
                        else
                        {
                            // The first process name was found: the same switch-off steps.
                            g_bIsVideoEnabled = true;

                            bool bIsDwmOpen = true;
                            if (!m_bIsSpecialKeyExist)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 1);
                            }
                            VelteVikKrl_Func.Krl_Func.DwmIsCompositionEnabled(ref bIsDwmOpen);

                            if (bIsDwmOpen)
                            {
                                VelteVikKrl_Func.Krl_Func.DwmEnableComposition(false);
                            }
                        }
                        break;
                    default:
                        //close and waterfall
                        if (g_bIsVideoEnabled && g_bIsDwmEnabled)
                        {
                            if (!m_bIsSpecialKeyExist)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", 0);

                            }
                            VelteVikKrl_Func.Krl_Func.DwmEnableComposition(true);

                            // Reset so that the restore happens once for each switch-off.
                            g_bIsVideoEnabled = false;
                        }
                        break;

                }
            }

            //Force monitor refresh when closing some third party appiction which changes display settings.
            Process[] pro_Bit = Process.GetProcessesByName("Bit");
            // Each check sets the flag and ends the tick, so the reset below waits until none of
            // the seven listed process names is running.
            if (pro_Bit.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm2000 = Process.GetProcessesByName("3DMARK2000");
            if (pro_3dm2000.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm2001 = Process.GetProcessesByName("3DMARK2001");
            if (pro_3dm2001.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm2001SE = Process.GetProcessesByName("3DMARK2001SE");
            if (pro_3dm2001SE.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm03 = Process.GetProcessesByName("3DMARK03");
            if (pro_3dm03.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm05 = Process.GetProcessesByName("3DMARK05");
            if (pro_3dm05.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }

            Process[] pro_3dm06 = Process.GetProcessesByName("3DMARK06");
            if (pro_3dm06.Length > 0)
            {
                m_bENGWAIT = true;
                return;
            }


            // Sends the reset once after the listed processes are gone: the flag was set on an
            // earlier tick and is cleared before the call.
            if (m_bENGWAIT)
            {
                m_bENGWAIT = false;
                VelteVikKrl_Func.Krl_Func.VelteVikEscMisc(Krl_Struct.VELTEVIK_ENGWAITCONTROL, Krl_Struct.VELTEVIK_ENGWAIT_RESET); //must refresh
            }


        }

        /// <summary>
        /// Handles SystemEvents' display-change event and keeps the size flag and composition state
        /// current for the timer.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e) 
        {
            VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE CurrentDm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
            CurrentDm.dmDeviceName = new string(new char[32]);
            CurrentDm.dmFormName = new string(new char[32]);
            CurrentDm.dmSize = (short)Marshal.SizeOf(CurrentDm);

            WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref CurrentDm);

            m_bIsLargerThan1024by768 = false;
            if (CurrentDm.dmPelsWidth >= 1024 && CurrentDm.dmPelsHeight >= 768)
            {
                m_bIsLargerThan1024by768 = true;
            }

            VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE newDm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
            newDm.dmSize = (short)Marshal.SizeOf(newDm);
            string szDev = @"\\.\DISPLAY1";
            WinAPI.EnumDisplaySettings(szDev, 0, ref newDm);

            // Composition may have changed along with the mode, so g_bIsDwmEnabled is read again
            // for the timer's restore check.
            Krl_Func.DwmIsCompositionEnabled(ref g_bIsDwmEnabled);
        }

        /// <summary>
        /// Hides the icon before ending the message loop, so the icon leaves the notification area
        /// at once.
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            AlbeTix.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// Starts VelteVik.exe from the program's folder with no arguments; the constructor starts
        /// the same file with the argument "false".
        /// </summary>
        private void SiSCCMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder strSiSCCPath = new StringBuilder();
            string strProcessExecutablePath = Application.ExecutablePath;
            int nProcessExecutablePath = strProcessExecutablePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            strSiSCCPath.Append(strProcessExecutablePath.Substring(0, nProcessExecutablePath));
            strSiSCCPath.Append("\\VelteVik.exe");

            Process.Start(strSiSCCPath.ToString());
        }

        /// <summary>
        /// Fills the static driver info and, on success, m_sRegFullSWKey. Returns false after a
        /// message box when szSWKey comes back null. The constructor decides by dwChipID, not by
        /// this result.
        /// </summary>
        private bool GetESCData()
        {
            //GetDriverinfo
            m_szDeviceName = new string(new char[256]);
            m_EscGetInfoData = new Krl_Struct._SISESC_GETINFO_OUT_NT();
            Krl_Func.VelteVikEscGetInfo(ref m_EscGetInfoData, m_szDeviceName);
            if (m_EscGetInfoData.szSWKey == null)
            {
                MessageBox.Show("Get m_EscGetInfoData fail", "ControlCenter");
                return false;
            }
            StringBuilder RegPath = new StringBuilder();
            RegPath.Append(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Video\");
            string tmp = new string(m_EscGetInfoData.szSWKey);
            RegPath.Append(m_EscGetInfoData.szSWKey, 0, tmp.LastIndexOf(@"}") + 1);  //Because of VC's append function , but C# not
            RegPath.Append(@"\0000");
            m_sRegFullSWKey = RegPath.ToString();
            return true;
        }

        /// <summary>
        /// Rebuilds the submenus from a fresh enumeration on each opening, except while the
        /// confirmation dialog is open. The event is never cancelled; during the dialog,
        /// TrayMenuStrip is disabled.
        /// </summary>
        private void AlbeTixMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_bDesDialogExist == false)
            {
                // The width/height swap state applies only to clicks made from this opening.
                m_bIsChangeWH = false;

                //1.Enum all devmode
                int iModeNum = 0;
                VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE dm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
                dm.dmDeviceName = new string(new char[32]);
                dm.dmFormName = new string(new char[32]);
                dm.dmSize = (short)Marshal.SizeOf(dm);

                ModeList.Clear();
                // Mode indices count up from 0 until EnumDisplaySettings returns false, and each
                // success adds the filled struct to ModeList.
                while (WinAPI.EnumDisplaySettings(null, iModeNum, ref dm))
                {
                    ModeList.Add(dm);
                    iModeNum++;
                }

                // ENUM_CURRENT_SETTINGS overwrites dm with the active mode, including the
                // orientation that the steps below read.
                WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref dm);

                //2.Get Current display info
                Device_CurrentDm = dm;
                // Makes sure the current mode is listed, compared by size, depth and rate, so the
                // lookups that place the check marks can find it.
                if (!ModeList.Exists(CurrentModeExist))
                {
                    ModeList.Add(Device_CurrentDm);
                    iModeNum++;
                }

                //3.Find nearest mode                
                Finding_Dm = dm;
                // Collects the modes that share the current size and depth, which are used to
                // disable refresh rates that size lacks. It runs before the 640x480 removal below.
                TempModeList = ModeList.FindAll(ModeNearestMatch);

                //4.Save device info.
                Device_ResolutionValue.Width = dm.dmPelsWidth;
                Device_ResolutionValue.Height = dm.dmPelsHeight;
                Device_RefreshRateValue = dm.dmDisplayFrequency;
                Device_BPPValue = dm.dmBitsPerPel;
                Device_RotateValue = dm.u.dmDisplayOrientation;
                // m_uiDegree keeps the orientation that RotateItem_Click compares against to
                // decide whether width and height swap.
                m_uiDegree = dm.u.dmDisplayOrientation;

                StringBuilder RegPath = new StringBuilder();
                RegPath.Append(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Video\");
                string tmp = new string(m_EscGetInfoData.szSWKey);
                RegPath.Append(m_EscGetInfoData.szSWKey, 0, tmp.LastIndexOf(@"}") + 1);  //Because of VC's append function , but C# not
                RegPath.Append(@"\0000");

                //RMX2 , cutting 640x480 mode from enum modes if value is TRUE
                if ((Convert.ToInt32(Microsoft.Win32.Registry.GetValue(RegPath.ToString(), "VelteVik.2D.RemoveModes", 0x00)) & 0x02) != 0)
                {
                    //Special Case , if Current Resolution is 640*480 then not cutting this mode 
                    if (Device_ResolutionValue.Width == 640 && Device_ResolutionValue.Height == 480)
                    {
                        // Keeping 640x480 when it is the current mode keeps the current size in
                        // ResolutionList, which InitializeResolutionItem relies on when it places
                        // the check mark.
                        m_bIsCutting640by480Mode = false;
                    }
                    else
                    {
                        m_bIsCutting640by480Mode = true;
                        // Removes entries in place, and the i-- after RemoveAt revisits the index
                        // the next element moved into. Example: with 640x480 at indices 3 and 4,
                        // index 3 is removed, i returns to 3, and the former index 4 is removed
                        // next.
                        for (int i = 0; i < ModeList.Count; i++)
                        {
                            if (ModeList[i].dmPelsWidth == 640 && ModeList[i].dmPelsHeight == 480)
                            {
                                ModeList.RemoveAt(i);
                                i--;
                            }
                        }
                    }

                }

                //5.Parsing all modes
                ParsingMode();

            }
        }

        /// <summary>
        /// Asks the driver for the active topology of sources 0 and 1 and stores up to four target
        /// IDs and the count for each source. It then counts the sources with a non-zero count into
        /// uiNumOfSource.
        /// </summary>
        private void GetActiveInfo()
        {
            m_RecordDisplayInfo = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_SETTOPOLOGYPRVDATA();
            m_RecordDisplayInfo.TopologyPrvData = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_TOPOLOGY_PRV_DATA[2];
            m_RecordDisplayInfo.TopologyPrvData[0].ulTargetID = new ulong[4];
            m_RecordDisplayInfo.TopologyPrvData[1].ulTargetID = new ulong[4];

            uint ulCount = 0;
            uint[] ulDataBuffer = new uint[4];

            //Clear buffer first
            for (int i = 0; i < 2; i++)
            {
                // The shared buffer is zeroed before each query, so targets from source 0 cannot
                // carry over into source 1's record.
                for (int j = 0; j < 4; j++)
                {
                    ulDataBuffer[j] = 0;
                }
                ulCount = 0;
                VelteVikKrl_Func.Krl_Func.VelteVikEscGetActiveTopology((uint)i, ref ulCount, ulDataBuffer);
                m_RecordDisplayInfo.TopologyPrvData[i].ulSourceID = (uint)i;
                m_RecordDisplayInfo.TopologyPrvData[i].ulCount = ulCount;
                for (int j = 0; j < 4; j++)
                {
                    m_RecordDisplayInfo.TopologyPrvData[i].ulTargetID[j] = ulDataBuffer[j];
                }
            }

            for (int i = 0; i < 2; i++)
            {
                // Example: counts of 2 and 0 give uiNumOfSource 1.
                if (m_RecordDisplayInfo.TopologyPrvData[i].ulCount != 0)
                {
                    m_RecordDisplayInfo.uiNumOfSource++;
                }
            }
        }

        /// <summary>
        /// Parses text in the layout DEVMODEToString builds by stepping between spaces. Trace for
        /// "1024 * 768 pixels , True Color (32 bit) , 60 Hertz": the width is the text before index
        /// 4, and the height is "768" between the spaces at 6 and 10. The depth name runs from 20
        /// to just before the comma at 40. The rate is " 60", which Convert.ToInt32 reads as 60 by
        /// skipping the leading space.
        /// </summary>
        public void StringToDEVMODE(string InputString, ref VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Input_dm)
        {
            int i = 0;
            int j = InputString.IndexOf(" ", i);

            Input_dm.dmPelsWidth = Convert.ToInt32(InputString.Substring(i, j - i));
            i = j + 1;
            j = InputString.IndexOf(" ", i);
            i = j + 1;
            j = InputString.IndexOf(" ", i);

            Input_dm.dmPelsHeight = Convert.ToInt32(InputString.Substring(i, j - i));
            i = j + 1;
            j = InputString.IndexOf(" ", i);
            i = j + 1;
            j = InputString.IndexOf(" ", i);
            i = j + 1;
            j = InputString.IndexOf(",", i);


            // j - 1 drops the space before the comma.
            string sBitDepth = InputString.Substring(i, j - 1 - i);
            string sBitDepth256 = new string(new char[256]);
            string sBitDepth16bits = new string(new char[256]);
            string sBitDepth32bits = new string(new char[256]);
            // Depth names are looked up with the same IDs DEVMODEToString uses, so text it
            // produced compares equal. On success, the 256-character buffer is cut at its first
            // NUL.
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07009", g_sExecutablePath, ref sBitDepth256))
            {
                sBitDepth256 = "256 Colors";
            }
            else
            {
                int nEndIndex = sBitDepth256.IndexOf("\0");
                sBitDepth256 = sBitDepth256.Substring(0, nEndIndex);
            }
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07010", g_sExecutablePath, ref sBitDepth16bits))
            {
                sBitDepth16bits = "High Color (16 bit)";
            }
            else
            {
                int nEndIndex = sBitDepth16bits.IndexOf("\0");
                sBitDepth16bits = sBitDepth16bits.Substring(0, nEndIndex);
            }
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07011", g_sExecutablePath, ref sBitDepth32bits))
            {
                sBitDepth32bits = "True Color (32 bit)";
            }
            else
            {
                int nEndIndex = sBitDepth32bits.IndexOf("\0");
                sBitDepth32bits = sBitDepth32bits.Substring(0, nEndIndex);
            }

            // A depth name that matches none of the three leaves dmBitsPerPel as it was passed in.
            if (sBitDepth.Equals(sBitDepth256))
            {
                Input_dm.dmBitsPerPel = 8;
            }
            else if (sBitDepth.Equals(sBitDepth16bits))
            {
                Input_dm.dmBitsPerPel = 16;
            }
            else if (sBitDepth.Equals(sBitDepth32bits))
            {
                Input_dm.dmBitsPerPel = 32;
            }

            i = j + 1;
            string sHertz = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07013", g_sExecutablePath, ref sHertz))
            {
                sHertz = "Hertz";
            }
            else
            {
                int nEndIndex = sHertz.IndexOf("\0");
                sHertz = sHertz.Substring(0, nEndIndex);
            }
            // The unit is searched from the start of the string, so the rate is the text after the
            // second comma, up to the space before the unit.
            j = InputString.IndexOf(sHertz);
            Input_dm.dmDisplayFrequency = Convert.ToInt32(InputString.Substring(i, j - 1 - i));
        }

        /// <summary>
        /// Builds "W * H unit , depth , F unit" from localized words, with English fallbacks.
        /// Example: 1280x1024 at 32 bpp and 75 Hz gives "1280 * 1024 pixels , True Color (32 bit) ,
        /// 75 Hertz" when no language strings are found. Depths other than 8, 16 and 32 get no
        /// depth segment.
        /// </summary>
        private string DEVMODEToString(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Input_dm)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Input_dm.dmPelsWidth + " * " + Input_dm.dmPelsHeight);

            string sResolution = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07012", g_sExecutablePath, ref sResolution))
            {
                sb.Append(" pixels");
            }
            else
            {
                int nEndIndex = sResolution.IndexOf("\0");
                sResolution = sResolution.Substring(0, nEndIndex);
                sb.Append(" " + sResolution);
            }
            // Inserting at sb.Length adds the text at the end, just as Append would.
            sb.Insert(sb.Length, " , ");

            if (Input_dm.dmBitsPerPel == 8)
            {
                string sColor = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07009", g_sExecutablePath, ref sColor))
                {
                    sb.Append("256 Colors");
                }
                else
                {
                    int nEndIndex = sColor.IndexOf("\0");
                    sColor = sColor.Substring(0, nEndIndex);
                    sb.Append(sColor);
                }
                sb.Append(" , ");
            }
            else if (Input_dm.dmBitsPerPel == 16)
            {
                string sColor = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07010", g_sExecutablePath, ref sColor))
                {
                    sb.Append("High Color (16 bit)");
                }
                else
                {
                    int nEndIndex = sColor.IndexOf("\0");
                    sColor = sColor.Substring(0, nEndIndex);
                    sb.Append(sColor);
                }
                sb.Append(" , ");
            }
            else if (Input_dm.dmBitsPerPel == 32)
            {
                string sColor = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07011", g_sExecutablePath, ref sColor))
                {
                    sb.Append("True Color (32 bit)");
                }
                else
                {
                    int nEndIndex = sColor.IndexOf("\0");
                    sColor = sColor.Substring(0, nEndIndex);
                    sb.Append(sColor);
                }
                sb.Append(" , ");
            }

            sb.Append(Input_dm.dmDisplayFrequency);
            string sHz = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07013", g_sExecutablePath, ref sHz))
            {
                sb.Append(" Hertz");
            }
            else
            {
                int nEndIndex = sHz.IndexOf("\0");
                sHz = sHz.Substring(0, nEndIndex);
                sb.Append(" " + sHz);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns ModeList into distinct rates, sizes and depths in list order, then builds the
        /// submenus. The Exists predicates read the Finding_* fields, so each loop sets the field
        /// from the current mode first. Example: modes 800x600@60, 800x600@75 and 1024x768@60 give
        /// the rates {60, 75} and the sizes {800x600, 1024x768}.
        /// </summary>
        private void ParsingMode()
        {
            // At this point ModeList holds at least the current mode, so index 0 exists.
            int iWidth = ModeList[0].dmPelsWidth;
            int iHeight = ModeList[0].dmPelsHeight;
            int iRefreshRate = ModeList[0].dmDisplayFrequency;
            int iBPP = ModeList[0].dmBitsPerPel;

            RefreshRateList.Clear();
            ResolutionList.Clear();
            RotateList.Clear();

            //Refresh Rate
            foreach (VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE List_Dm in ModeList)
            {
                //Current refreshrate write into refreshratevalue , decide select menu item 
                Finding_RefreshRateValue = List_Dm.dmDisplayFrequency;
                if (!RefreshRateList.Exists(RefreshRateMatch))
                {
                    RefreshRateList.Add(List_Dm.dmDisplayFrequency);
                }
            }
            //Resolution
            foreach (VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE List_Dm in ModeList)
            {
                Finding_ResolutionValue.Width = List_Dm.dmPelsWidth;
                Finding_ResolutionValue.Height = List_Dm.dmPelsHeight;
                if (!ResolutionList.Exists(ResolutionMatch))
                {
                    ResolutionList.Add(Finding_ResolutionValue);
                }
            }
            //Bits per Pixel
            foreach (VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE List_Dm in ModeList)
            {
                Finding_BPPValue = List_Dm.dmBitsPerPel;
                if (!BPPList.Exists(BPPMatch))
                {
                    BPPList.Add(Finding_BPPValue);//when there is match,this line will not be done
                }
            }
            //Display Rotate
            RotateList.Clear();
            // The rotation choices are fixed rather than taken from the modes, and they are
            // offered only when the registry left Rotate enabled.
            if (RotateMenuItem.Enabled)
            {
                RotateList.Add(0);   //will not sort list, so when it not in rotatemenuitem function, initial 0,90,180,270
                RotateList.Add(90);
                RotateList.Add(180);
                RotateList.Add(270);
            }

            InitializeResolutionItem();
            InitializeRefreshRateItem();
            if (RotateMenuItem.Enabled)
            {
                InitializeRotateItem();
            }
        }

        /// <summary>
        /// Each item's Text and Name are "W*H" plus the pixel word, with no spaces around the star;
        /// ResolutionItem_Click parses that Text back.
        /// </summary>
        private void InitializeResolutionItem()
        {
            ResolutionMenuItem.DropDownItems.Clear();

            int i = 0;
            ToolStripMenuItem[] miValueSub = new ToolStripMenuItem[ResolutionList.Count]; ;
            foreach (VELTEVIK_RESOLUTION List_resolution in ResolutionList)
            {
                StringBuilder sbtmp = new StringBuilder();
                miValueSub[i] = new ToolStripMenuItem();
                sbtmp.Append(List_resolution.Width);
                sbtmp.Append(@"*");
                sbtmp.Append(List_resolution.Height);

                string szPixels = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07012", g_sExecutablePath, ref szPixels))
                {
                    sbtmp.Append(" pixels");
                }
                else
                {
                    int nEndIndex = szPixels.IndexOf("\0");
                    szPixels = szPixels.Substring(0, nEndIndex);
                    sbtmp.Append(" " + szPixels);
                }

                miValueSub[i].Name = sbtmp.ToString();
                miValueSub[i].Text = sbtmp.ToString();
                miValueSub[i].Click += new System.EventHandler(ResolutionItem_Click);

                i++;
            }
            ResolutionMenuItem.DropDownItems.AddRange(miValueSub);
            // Setting the shared field makes ResolutionMatch find the current size. That size is
            // always in ResolutionList, because the current mode is added to ModeList and never
            // removed.
            Finding_ResolutionValue = Device_ResolutionValue;     //something to do with current display info
            miValueSub[ResolutionList.FindIndex(ResolutionMatch)].Checked = true;
            miValueSub[ResolutionList.FindIndex(ResolutionMatch)].Image = global::AlbeTix.Properties.Resources.spot;
            miValueSub[ResolutionList.FindIndex(ResolutionMatch)].ImageTransparentColor = Color.Fuchsia;
            Current_ResolutionItem = miValueSub[ResolutionList.FindIndex(ResolutionMatch)];
        }

        /// <summary>
        /// Rates are sorted ascending, and each item's Name is the bare number that
        /// RefreshRateItem_Click converts back. A rate is disabled when no mode in TempModeList,
        /// the modes of the selected size and depth, offers it. Example: if that size offers only
        /// 60 and 75 while another size offers 85, the 85 item is disabled.
        /// </summary>
        private void InitializeRefreshRateItem()
        {
            RefreshRateList.Sort();
            RefreshMenuItem.DropDownItems.Clear();

            int i = 0;
            ToolStripMenuItem[] miValueSub = new ToolStripMenuItem[RefreshRateList.Count]; ;
            foreach (int List_RefreshRate in RefreshRateList)
            {
                StringBuilder sbtmp = new StringBuilder();
                sbtmp.Append(List_RefreshRate.ToString());

                string szHertz = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("DriverMode", "07013", g_sExecutablePath, ref szHertz))
                {
                    sbtmp.Append(" Hertz");
                }
                else
                {
                    int nEndIndex = szHertz.IndexOf("\0");
                    szHertz = szHertz.Substring(0, nEndIndex);
                    sbtmp.Append(" " + szHertz);
                }

                miValueSub[i] = new ToolStripMenuItem();
                miValueSub[i].Name = List_RefreshRate.ToString();
                miValueSub[i].Text = sbtmp.ToString();
                // Set for each item, so that RefreshRateSupportMatch tests this rate.
                Finding_RefreshRateValue = List_RefreshRate;

                if (!TempModeList.Exists(RefreshRateSupportMatch))
                {
                    miValueSub[i].Enabled = false;
                }
                miValueSub[i].Click += new System.EventHandler(RefreshRateItem_Click);
                i++;
            }
            RefreshMenuItem.DropDownItems.AddRange(miValueSub);
            // After the loop, the shared field goes back to the current rate. That rate is always
            // in the list because the current mode is in ModeList, and ModeMatch reads this value
            // later.
            Finding_RefreshRateValue = Device_RefreshRateValue;     //something to do with current display info
            miValueSub[RefreshRateList.FindIndex(RefreshRateMatch)].Checked = true;
            miValueSub[RefreshRateList.FindIndex(RefreshRateMatch)].Image = global::AlbeTix.Properties.Resources.spot;
            miValueSub[RefreshRateList.FindIndex(RefreshRateMatch)].ImageTransparentColor = Color.Fuchsia;
            Current_RefreshRateItem = miValueSub[RefreshRateList.FindIndex(RefreshRateMatch)];
        }

        /// <summary>
        /// After sorting, the items are 0, 90, 180 and 270, with Name holding the bare number for
        /// RotateItem_Click. The check mark uses Device_RotateValue directly as the index, so the
        /// orientation value must be 0 to 3, and index 1 is the 90 item.
        /// </summary>
        private void InitializeRotateItem()
        {
            RotateList.Sort();
            RotateMenuItem.DropDownItems.Clear();
            int i = 0;
            ToolStripMenuItem[] miValueSub = new ToolStripMenuItem[RotateList.Count]; ;
            foreach (int List_Rotate in RotateList)
            {
                StringBuilder sbtmp = new StringBuilder();
                string szUnit = new string(new char[256]);
                if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02007", g_sExecutablePath, ref szUnit))
                {
                    sbtmp.Append(List_Rotate.ToString() + " degree");
                }
                else
                {
                    int nEndIndex = szUnit.IndexOf("\0");
                    szUnit = szUnit.Substring(0, nEndIndex);
                    sbtmp.Append(List_Rotate.ToString() + " " + szUnit);
                }
                miValueSub[i] = new ToolStripMenuItem();
                miValueSub[i].Name = List_Rotate.ToString();
                miValueSub[i].Text = sbtmp.ToString();
                miValueSub[i].Click += new System.EventHandler(RotateItem_Click);
                i++;
            }
            RotateMenuItem.DropDownItems.AddRange(miValueSub);
            Finding_RotateValue = Device_RotateValue;     //something to do with current display info
            miValueSub[Device_RotateValue].Checked = true;
            miValueSub[Device_RotateValue].Image = global::AlbeTix.Properties.Resources.spot;
            miValueSub[Device_RotateValue].ImageTransparentColor = Color.Fuchsia;
            Current_RotateItem = miValueSub[Device_RotateValue];
        }

        /// <summary>
        /// Starts from the current settings, keeping depth, rate and orientation, and replaces only
        /// the size parsed from the item text. Example: "1024*768 pixels" has '*' at 4 and the
        /// first space at 8, which gives the width "1024" and the height Substring(5, 3) = "768".
        /// </summary>
        private void ResolutionItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ResolutionItem = (ToolStripMenuItem)sender;
            if (sender != Current_ResolutionItem)
            {
                VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Display_Dm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
                Display_Dm.dmDeviceName = new string(new char[32]);
                Display_Dm.dmFormName = new string(new char[32]);
                Display_Dm.dmSize = (short)Marshal.SizeOf(Display_Dm);

                WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref Display_Dm);

                //Record Display DM
                m_PrevDm = Display_Dm;

                string ResolutionValue = ResolutionItem.Text;
                int Width_Endindex = ResolutionValue.IndexOf("*");
                int Height_Endindex = ResolutionValue.IndexOf(" ");
                Display_Dm.dmPelsWidth = Convert.ToInt32(ResolutionValue.Substring(0, Width_Endindex)); //Width
                Display_Dm.dmPelsHeight = Convert.ToInt32(ResolutionValue.Substring(Width_Endindex + 1, Height_Endindex - Width_Endindex - 1));//Height
                Display_Dm.dmFields = 0x7C0080; //Width, height, bpp, display flags, frequency, orientation
                // Finding_Dm must hold the new size before FindAll, so that TempModeList lists the
                // modes of that size.
                Finding_Dm = Display_Dm;

                //Find Nearest device mode
                TempModeList = ModeList.FindAll(ModeNearestMatch);

                // Rebuilds the rate submenu so that rates the new size lacks are disabled; the
                // check mark stays on the device's current rate.
                InitializeRefreshRateItem();
                //VelteVikChangeDeviceSetting
                VelteVikChangeDeviceSetting(Display_Dm);
            }
        }

        /// <summary>
        /// Changes only the refresh rate and keeps the current size, depth and orientation.
        /// </summary>
        private void RefreshRateItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem RefreshRateItem = (ToolStripMenuItem)sender;
            if (sender != Current_RefreshRateItem)
            {
                VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Display_Dm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
                Display_Dm.dmDeviceName = new string(new char[32]);
                Display_Dm.dmFormName = new string(new char[32]);
                Display_Dm.dmSize = (short)Marshal.SizeOf(Display_Dm);

                WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref Display_Dm);

                //Record Display DM
                m_PrevDm = Display_Dm;

                Display_Dm.dmDisplayFrequency = Convert.ToInt32(RefreshRateItem.Name); //Refresh rate
                Display_Dm.dmFields = 0x7C0080; //Width, height, bpp, display flags, frequency, orientation

                VelteVikChangeDeviceSetting(Display_Dm);
            }
        }
        /// <summary>
        /// Builds a mode with the chosen orientation. When the change moves between upright (0,
        /// 180) and sideways (90, 270), width and height are swapped. Example: 1024x768 at 0, with
        /// 90 chosen, requests 768x1024 and sets m_bIsChangeWH.
        /// </summary>
        private void RotateItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem RotateItem = (ToolStripMenuItem)sender;
            if (sender != Current_RotateItem)
            {
                VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE Display_Dm = new VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE();
                Display_Dm.dmDeviceName = new string(new char[32]);
                Display_Dm.dmFormName = new string(new char[32]);
                Display_Dm.dmSize = (short)Marshal.SizeOf(Display_Dm);

                WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref Display_Dm);

                //Record Display DM
                m_PrevDm = Display_Dm;

                m_CurrentPelsHeight = Display_Dm.dmPelsHeight;
                m_CurrentPelsWidth = Display_Dm.dmPelsWidth;

                // The choice is compared against m_uiDegree, the orientation read at the last menu
                // opening.
                switch (Convert.ToInt32(RotateItem.Name))
                {
                    case 0:  //Never change to align monitor offset
                        if (m_uiDegree == (int)WinAPI.DMDO.D90 || m_uiDegree == (int)WinAPI.DMDO.D270)
                        {
                            m_bIsChangeWH = true;
                            Display_Dm.dmPelsHeight = m_CurrentPelsWidth;
                            Display_Dm.dmPelsWidth = m_CurrentPelsHeight;
                        }
                        Display_Dm.u.dmDisplayOrientation = (int)WinAPI.DMDO.DEFAULT;

                        break;
                    case 90:
                        if (m_uiDegree == (int)WinAPI.DMDO.DEFAULT || m_uiDegree == (int)WinAPI.DMDO.D180)
                        {
                            m_bIsChangeWH = true;
                            Display_Dm.dmPelsHeight = m_CurrentPelsWidth;
                            Display_Dm.dmPelsWidth = m_CurrentPelsHeight;
                        }
                        Display_Dm.u.dmDisplayOrientation = (int)WinAPI.DMDO.D90;

                        break;
                    case 180:
                        if (m_uiDegree == (int)WinAPI.DMDO.D90 || m_uiDegree == (int)WinAPI.DMDO.D270)
                        {
                            m_bIsChangeWH = true;
                            Display_Dm.dmPelsHeight = m_CurrentPelsWidth;
                            Display_Dm.dmPelsWidth = m_CurrentPelsHeight;
                        }
                        Display_Dm.u.dmDisplayOrientation = (int)WinAPI.DMDO.D180;
                        break;
                    case 270:
                        if (m_uiDegree == (int)WinAPI.DMDO.DEFAULT || m_uiDegree == (int)WinAPI.DMDO.D180)
                        {
                            m_bIsChangeWH = true;
                            Display_Dm.dmPelsHeight = m_CurrentPelsWidth;
                            Display_Dm.dmPelsWidth = m_CurrentPelsHeight;
                        }
                        Display_Dm.u.dmDisplayOrientation = (int)WinAPI.DMDO.D270;

                        break;
                }

                Display_Dm.dmFields = 0x7C0080; //Width, height, bpp, display flags, frequency, orientation
                VelteVikChangeDeviceSetting(Display_Dm);
            }
        }

        /// <summary>
        /// Change display Mode , if ok return true else return false.
        /// </summary>
        /// <param name="dm"></param>
        /// <returns></returns>
        private bool VelteVikChangeDeviceSetting(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE dm)
        {
            //initialize
            m_bIsRefreshRateSupport = true;

            // Finding_Dm is the lookup key for size and depth, and dm is what gets applied.
            // ModeMatch takes the rate from Finding_RefreshRateValue, which
            // InitializeRefreshRateItem last set to the device's current rate.
            Finding_Dm = dm;

            // Swaps a rotated size back to how it appears in ModeList, which was enumerated at the
            // last opening. Example: a request for 768x1024 is looked up as 1024x768.
            if (m_bIsChangeWH)
            {
                int iWidth = Finding_Dm.dmPelsHeight;
                Finding_Dm.dmPelsHeight = Finding_Dm.dmPelsWidth;
                Finding_Dm.dmPelsWidth = iWidth;
            }

            //Some value can't match list.
            if (!(m_bIsRefreshRateSupport = ModeList.Exists(ModeMatch)) && ModeList.Exists(ModeNearestMatch))
            {
                // No listed mode has this size, depth and rate, so the first listed mode with the
                // same size and depth is applied instead. m_bIsRefreshRateSupport stays false, and
                // EndDialogFunc uses it to show the info dialog. When the size is listed only at
                // another depth, dm is left as asked and the driver's answer below decides.
                dm = ModeList[ModeList.FindIndex(ModeNearestMatch)];
            }

            //VelteVik EM module
            int iRet = WinAPI.ChangeDisplaySettingsEx(IntPtr.Zero, ref dm, IntPtr.Zero, WinAPI.CDS_TEST, IntPtr.Zero);
            // Check the mode without applying it. Only DISP_CHANGE_FAILED stops here; other
            // non-success results still go on to the real change below.
            if (iRet == Krl_Struct.DISP_CHANGE_FAILED)
            {
                MessageBox.Show("Description: Unable To Process Your Request. " + "Sorry For This Inconvenience.", "Information",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            iRet = WinAPI.ChangeDisplaySettingsEx(IntPtr.Zero, ref dm, IntPtr.Zero, Krl_Struct.CDS_UPDATEREGISTRY, IntPtr.Zero);
            // On success, the new mode stands until the confirmation dialog answers through
            // EndDialogFunc. The tray menu is disabled and m_bDesDialogExist is set, so the menu
            // is not rebuilt in the meantime.
            if (iRet == WinAPI.DISP_CHANGE_SUCCESSFUL)
            {
                //Initialize dialog delegate function
                Des_Dialog.DesDialog.SetEndDialogFunc = new Des_Dialog.DesDialog.EndDialog(EndDialogFunc);
                Des_Dialog.DesDialog desDialog = new Des_Dialog.DesDialog();
                TrayMenuStrip.Enabled = false;
                m_bDesDialogExist = true;
                // Show is modeless, so this method returns true before the user answers.
                desDialog.Show();
                return true;
            }
            else if (iRet == WinAPI.DISP_CHANGE_RESTART)
            {
                // A restart result keeps the change in the registry and shows a message. No
                // confirmation dialog opens, so m_PrevDm is not applied again.
                MessageBox.Show("Description: You Need To Reboot For The Change To Happen.\n If You Feel Any Problem After Rebooting Your Machine\n" + "Then Try To Change Resolution In Safe Mode.", "Information",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            else
            {
                MessageBox.Show("Description: Failed To Change The Resolution.", "Information",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// dialog delegate function
        /// </summary>
        /// <param name="bIsChanged"></param>
        public void EndDialogFunc(bool bIsChanged)
        {
            // False means the new mode was not accepted. The menu is enabled again, and m_PrevDm,
            // read before the change, is tested and then written back with a registry update.
            if (!bIsChanged)
            {
                //Resume previous device mode
                //20090415, for group Traymenu
                TrayMenuStrip.Enabled = true;
                m_bDesDialogExist = false;
                WinAPI.ChangeDisplaySettingsEx(IntPtr.Zero, ref m_PrevDm, IntPtr.Zero, WinAPI.CDS_TEST, IntPtr.Zero);
                WinAPI.ChangeDisplaySettingsEx(IntPtr.Zero, ref m_PrevDm, IntPtr.Zero, Krl_Struct.CDS_UPDATEREGISTRY, IntPtr.Zero);
            }
            else
            {
                //20090415, for group Traymenu
                TrayMenuStrip.Enabled = true;
                m_bDesDialogExist = false;
                // Shows the modal info dialog when the applied mode was a substitute for the one
                // asked for.
                if (!m_bIsRefreshRateSupport)
                {
                    Info_Dialog.InfoDialog infoDialog = new Info_Dialog.InfoDialog();
                    infoDialog.ShowDialog();
                }
            }
        }

        private void FindNearestMode()
        {
        }

        //----------------------------------
        //Find Function
        //----------------------------------
        private bool RefreshRateMatch(int List_RefreshRate)
        {
            // These predicates take their target from the Finding_* fields, so a caller sets the
            // field and then calls Exists, FindIndex or FindAll before anything else overwrites
            // it.
            if (List_RefreshRate == Finding_RefreshRateValue)
            {
                return true;
            }
            return false;
        }

        private bool RefreshRateSupportMatch(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE List_Dm)
        {
            // Used on TempModeList to decide which rate items stay enabled.
            if (List_Dm.dmDisplayFrequency == Finding_RefreshRateValue)
            {
                return true;
            }
            return false;
        }

        private bool ResolutionMatch(VELTEVIK_RESOLUTION List_resolution)
        {
            // Both width and height must match.
            if (List_resolution.Width == Finding_ResolutionValue.Width &&
                List_resolution.Height == Finding_ResolutionValue.Height)
            {
                return true;
            }
            return false;
        }

        private bool BPPMatch(int ListBPP)
        {
            if (ListBPP == Finding_BPPValue)
            {
                return true;
            }
            return false;
        }

        private bool RotateMatch(int ListRotate)
        {
            if (ListRotate == Finding_RotateValue)
            {
                return true;
            }
            return false;

        }

        private bool ModeMatch(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE ListDm)
        {
            // Takes size and depth from Finding_Dm but the rate from Finding_RefreshRateValue.
            if (ListDm.dmPelsHeight == Finding_Dm.dmPelsHeight && ListDm.dmPelsWidth == Finding_Dm.dmPelsWidth
                && ListDm.dmBitsPerPel == Finding_Dm.dmBitsPerPel && ListDm.dmDisplayFrequency == Finding_RefreshRateValue)
            {
                return true;
            }
            return false;
        }

        private bool ModeNearestMatch(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE ListDm)
        {
            // Ignores the rate, so any mode of the same size and depth matches, and FindIndex
            // picks the first one in enumeration order.
            if (ListDm.dmPelsHeight == Finding_Dm.dmPelsHeight && ListDm.dmPelsWidth == Finding_Dm.dmPelsWidth
                && ListDm.dmBitsPerPel == Finding_Dm.dmBitsPerPel)
            {
                return true;
            }
            return false;
        }

        private bool CurrentModeExist(VelteVikKrl_Struct.Krl_Struct.VELTEVIK_DEVMODE ListDm)
        {
            // Compares against Device_CurrentDm on size, depth and rate; orientation is not
            // compared.
            if (ListDm.dmPelsHeight == Device_CurrentDm.dmPelsHeight &&
                ListDm.dmPelsWidth == Device_CurrentDm.dmPelsWidth &&
                ListDm.dmBitsPerPel == Device_CurrentDm.dmBitsPerPel &&
                ListDm.dmDisplayFrequency == Device_CurrentDm.dmDisplayFrequency)
            {
                return true;
            }
            return false;
        }

        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a new window only when the previous one has been disposed, so at most one
            // About window exists at a time.
            if (m_aboutDlg.IsDisposed == true)
            {
                m_aboutDlg = new About_Dialog.About();
                m_aboutDlg.Show();
            }
        }

        /// <summary>
        /// Sets each main item's text from the language file, falling back to English, and keeps
        /// the widest measured text. Each lookup fills a 256-character NUL buffer that is cut at
        /// its first NUL. The menu is then sized to that width plus 25, at a fixed height of 155.
        /// </summary>
        private void SetMultiLang()
        {
            int iMaxWidth = 0;
            int iItemWidth = 0;

            //Control Center
            string sCC = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02001", g_sExecutablePath, ref sCC))
            {
                SiSCCMenuItem.Text = "Control Center";
            }
            else
            {
                int nEndIndex = sCC.IndexOf("\0");
                sCC = sCC.Substring(0, nEndIndex);
                SiSCCMenuItem.Text = sCC;
            }
            Size SiSCCSize = TextRenderer.MeasureText(SiSCCMenuItem.Text, SiSCCMenuItem.Font);
            iMaxWidth = SiSCCSize.Width;

            //Resolution MenuItem
            string sResItem = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02002", g_sExecutablePath, ref sResItem))
            {
                ResolutionMenuItem.Text = "Resolution";
            }
            else
            {
                int nEndIndex = sResItem.IndexOf("\0");
                sResItem = sResItem.Substring(0, nEndIndex);
                ResolutionMenuItem.Text = sResItem;
            }
            Size ResSize = TextRenderer.MeasureText(ResolutionMenuItem.Text, ResolutionMenuItem.Font);
            iItemWidth = ResSize.Width;
            if (iItemWidth > iMaxWidth)
            {
                iMaxWidth = iItemWidth;
            }

            //Refresh Rate MenuItem
            string sRefreshItem = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02003", g_sExecutablePath, ref sRefreshItem))
            {
                RefreshMenuItem.Text = "Refresh Rate";
            }
            else
            {
                int nEndIndex = sRefreshItem.IndexOf("\0");
                sRefreshItem = sRefreshItem.Substring(0, nEndIndex);
                RefreshMenuItem.Text = sRefreshItem;
            }
            Size RefreshSize = TextRenderer.MeasureText(RefreshMenuItem.Text, RefreshMenuItem.Font);
            iItemWidth = RefreshSize.Width;
            if (iItemWidth > iMaxWidth)
            {
                iMaxWidth = iItemWidth;
            }

            //Rotate Item
            string sRotateItem = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02004", g_sExecutablePath, ref sRotateItem))
            {
                RotateMenuItem.Text = "Rotate";
            }
            else
            {
                int nEndIndex = sRotateItem.IndexOf("\0");
                sRotateItem = sRotateItem.Substring(0, nEndIndex);
                RotateMenuItem.Text = sRotateItem;
            }
            Size RotateSize = TextRenderer.MeasureText(RotateMenuItem.Text, RotateMenuItem.Font);
            iItemWidth = RotateSize.Width;
            if (iItemWidth > iMaxWidth)
            {
                iMaxWidth = iItemWidth;
            }

            //About Item
            string sAboutItem = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02005", g_sExecutablePath, ref sAboutItem))
            {
                AboutMenuItem.Text = "About";
            }
            else
            {
                int nEndIndex = sAboutItem.IndexOf("\0");
                sAboutItem = sAboutItem.Substring(0, nEndIndex);
                AboutMenuItem.Text = sAboutItem;
            }
            Size AboutSize = TextRenderer.MeasureText(AboutMenuItem.Text, AboutMenuItem.Font);
            iItemWidth = AboutSize.Width;
            if (iItemWidth > iMaxWidth)
            {
                iMaxWidth = iItemWidth;
            }

            //Exit Item
            string sExitItem = new string(new char[256]);
            if (!VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02006", g_sExecutablePath, ref sExitItem))
            {
                ExitMenuItem.Text = "Exit";
            }
            else
            {
                int nEndIndex = sExitItem.IndexOf("\0");
                sExitItem = sExitItem.Substring(0, nEndIndex);
                ExitMenuItem.Text = sExitItem;
            }
            iItemWidth = TextRenderer.MeasureText(ExitMenuItem.Text, ExitMenuItem.Font).Width;
            if (iItemWidth > iMaxWidth)
            {
                iMaxWidth = iItemWidth;
            }

            // AutoSize is switched on for the size assignment and off again afterwards, leaving it
            // off as in InitializeComponent.
            TrayMenuStrip.AutoSize = true;
            TrayMenuStrip.Size = new Size(iMaxWidth + 25, 155);
            TrayMenuStrip.AutoSize = false;
        }

        /// <summary>
        /// Any restore or maximize hides the form again, so only the tray icon stays visible.
        /// </summary>
        private void AlbeTixForm_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
                this.Hide();
        }

        private void AlbeTixForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Cancels exactly one close after Alt+F4 has set exit, then clears the flag so later
        /// closes, including Exit, go ahead.
        /// </summary>
        private void AlbeTixForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = exit;
            exit = false;
        }

        private void AlbeTixForm_Load(object sender, EventArgs e)
        {

        }

        private void AlbeTixForm_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// With KeyPreview on, Alt+F4 opens the Windows shut-down dialog through Shell32 instead of
        /// closing this form; exit makes the next FormClosing cancel the close.
        /// </summary>
        private void AlbeTixForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.F4)
            {
                //enc shut down 
                Shell32.Shell shell = new Shell32.Shell();
                shell.ShutdownWindows();
                exit = true;
            }
        }
    }
}
