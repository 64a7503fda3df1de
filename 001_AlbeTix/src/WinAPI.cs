/*
 * Gathers Win32 message and style constants, display-setting constants taken from Krl_Struct, and
 * P/Invoke declarations for user32 calls on window styles, layered-window alpha, window device
 * contexts, messages, and display devices and modes. The class keeps no state of its own.
 */
using System;
using AlbeTix.VelteVikKrl_Struct;

using System.Runtime.InteropServices;

namespace AlbeTix
{
    class WinAPI
    {
        public const int WS_EX_TOOLWINDOW = 0x80;
        public const int WS_EX_APPWINDOW = 0x40000;
        public const int WS_EX_LAYERED = 0x80000;
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_NCPAINT = 0x0085;
        public const int WM_PAINT = 0x000F;
        public const int WM_PRINTCLIENT = 0x0318;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// With LWA_ALPHA, SetLayeredWindowAttributes applies bAlpha from 0 (transparent) to 255
        /// (opaque), and only to a window whose GWL_EXSTYLE includes WS_EX_LAYERED, added with
        /// GetWindowLong then SetWindowLong.
        /// </summary>
        public const int LWA_ALPHA = 0x00000002;
        public const int GWL_EXSTYLE = (-20);
        public const int ENUM_CURRENT_SETTINGS = Krl_Struct.ENUM_CURRENT_SETTINGS;
        public const uint CDS_TEST = Krl_Struct.CDS_TEST;
        public const int DISP_CHANGE_SUCCESSFUL = Krl_Struct.DISP_CHANGE_SUCCESSFUL;
        public const int DISP_CHANGE_RESTART = Krl_Struct.DISP_CHANGE_RESTART;

        /// <summary>
        /// Display orientations, the DMDO_* values of a device mode's dmDisplayOrientation.
        /// </summary>
        public enum DMDO
        {
            DEFAULT = Krl_Struct.DMDO_DEFAULT,
            D90 = Krl_Struct.DMDO_90,
            D180 = Krl_Struct.DMDO_180,
            D270 = Krl_Struct.DMDO_270
        }
      
        [DllImport("user32.dll")]
        public static extern int SetLayeredWindowAttributes(
                IntPtr hwnd, // handle to the layered window
                int crKey, // specifies the color key
                int bAlpha, // value for the blend function
                int dwFlags); // action


        [DllImport("user32.dll")]
        public static extern int SetWindowLong(
            IntPtr hwnd, 
            int nIndex, 
            int dwNewLong
        );

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(
            IntPtr hwnd,
            int nIndex
        );

        
        /// <summary>
        /// A DC from GetWindowDC covers the whole window including the non-client area and must be
        /// given back with ReleaseDC on the same hwnd.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(
            IntPtr       hwnd
        );

        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(
            IntPtr       hwnd,
            IntPtr       hdc
        );

        [DllImport("user32.dll")]
        public static extern int SendMessage(
        IntPtr hwnd,
        int wMsg,
        int wParam,
        int lParam);

         
         [DllImport("user32.dll", SetLastError=true)]
         public static extern bool EnumDisplayDevices(IntPtr lpDevice,uint iDevNum, ref Krl_Struct.VELTEVIK_DISPLAY_DEVICE lpDisplayDevice,uint dwFlags);

        /// <summary>
        /// Passing ENUM_CURRENT_SETTINGS as modeNum reads the active mode; Win32 expects the
        /// structure's size field to be set before the call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref Krl_Struct.VELTEVIK_DEVMODE devMode);

        /// <summary>
        /// With CDS_TEST in dwflags the mode is only checked, not applied; a zero device name
        /// pointer targets the default display, and results include DISP_CHANGE_SUCCESSFUL and
        /// DISP_CHANGE_RESTART.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ChangeDisplaySettingsEx(
        IntPtr   lpszDeviceName, 
        ref Krl_Struct.VELTEVIK_DEVMODE      devMode, 
        IntPtr   hwnd, 
        uint       dwflags, 
        IntPtr   lParam);
    }
}
