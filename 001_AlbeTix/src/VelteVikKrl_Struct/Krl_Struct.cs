/*
 * Holds the constants and interop layouts used by the VelteVik wrappers and display code: device
 * masks, Win32 display and settings flags, rotation codes, and structs mirroring native buffers.
 * Structs without a StructLayout attribute are sequential by default, and because none names a
 * CharSet, their char arrays and ByValTStr strings marshal as one-byte ANSI characters, so sizes
 * follow the SizeConst counts in bytes. The MAX_* constants fix embedded array lengths, so
 * changing one changes every struct that uses it. Structs holding a List are for managed
 * bookkeeping only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AlbeTix;
using AlbeTix.VelteVikKrl_Struct;

namespace AlbeTix.VelteVikKrl_Struct
{
    public class Krl_Struct
    {
        /// <summary>
        /// MAX_TARGET_TOTAL sizes every target-ID array below and MAX_TOPOLOGY_PRV_DATA the
        /// topology entry array; each marshaled ByValArray takes exactly that many slots.
        /// </summary>
        public const int MAX_SOURCE_TOTAL = 4;
        public const int MAX_TARGET_TOTAL = 4;
        public const int MAX_AVAILABLE_ID = 4;
        public const int MAX_TOPOLOGY_PRV_DATA = 2;

        public const int GETCONNECTEDIDS_TARGET = 0;
        public const int GETCONNECTEDIDS_SOURCE = 1;

        /// <summary>
        /// The device masks share the high bit 0x80000000 and each adds a distinct low bit, so they
        /// combine by OR: CRT | LCD1 = 0x80000003. Because of the shared high bit, (m &amp; LCD1)
        /// is nonzero for any mask, so a test must compare the result, as in (m &amp; LCD1) ==
        /// LCD1.
        /// </summary>
        public const uint CRT = 0x80000001;
        public const uint LCD1 = 0x80000002;
        public const uint LCD2 = 0x80000004;
        public const uint TV = 0x80000008;

        public const int GAMMA_DEFAULT_RGB = 100;
        public const int GAMMA_DEFAULT_BRIGHTNESS = 0;
        public const int GAMMA_DEFAULT_TINT = 9;

        //定義DISPLAY_DEVICE的flag定義

        public const UInt32 DISPLAY_DEVICE_ATTACHED_TO_DESKTOP = 0x00000001;
        /// <summary>
        /// These are Win32 StateFlags bits in the layout of VELTEVIK_DISPLAY_DEVICE.uiStateFlags
        /// and can be set together; for example, 0x5 means attached to the desktop and primary.
        /// </summary>
        public const UInt32 DISPLAY_DEVICE_MIRRORING_DRIVER = 0x00000008;
        public const UInt32 DISPLAY_DEVICE_MODESPRUNED = 0x08000000;
        public const UInt32 DISPLAY_DEVICE_PRIMARY_DEVICE = 0x00000004;
        public const UInt32 DISPLAY_DEVICE_REMOVABLE = 0x00000020;
        public const UInt32 DISPLAY_DEVICE_VGA_COMPATIBLE = 0x00000010;

        //定義change mode 的 return code

        public const Int32 DISP_CHANGE_SUCCESSFUL = 0;
        /// <summary>
        /// Win32 display-change results: zero is success, 1 means the new mode needs a restart, and
        /// negative values are failures.
        /// </summary>
        public const Int32 DISP_CHANGE_RESTART = 1;
        public const Int32 DISP_CHANGE_FAILED = -1;
        public const Int32 DISP_CHANGE_BADMODE = -2;

        //定義cdsFlags 的flag定義

        public const uint CDS_NORESET = 0x10000000;
        /// <summary>
        /// Bits for the flags of the Win32 display-change call: CDS_TEST only checks whether a mode
        /// could be set, and CDS_NORESET stores a change without applying it until a later call.
        /// </summary>
        public const uint CDS_UPDATEREGISTRY = 0x00000001;
        public const uint CDS_TEST = 0x00000002;
        public const uint CDS_SET_PRIMARY = 0x00000010;

        //定義DEVMODE 的 dmFiles enum

        public const Int32 DM_PELSWIDTH = 0x80000;
        /// <summary>
        /// Bits for dmFields naming which VELTEVIK_DEVMODE members hold valid data; resolution plus
        /// colour depth is DM_PELSWIDTH | DM_PELSHEIGHT | DM_BITSPERPEL = 0x1C0000.
        /// </summary>
        public const Int32 DM_PELSHEIGHT = 0x100000;
        public const Int32 DM_BITSPERPEL = 0x40000;
        public const Int32 DM_DISPLAYFREQUENCY = 0x400000;
        public const Int32 DM_DISPLAYFLAGS = 0x200000;
        public const Int32 DM_POSITION = 0x20;
        public const Int32 DM_DISPLAYORIENTATION = 0x80;

        //定義DEVMODE 的 dmDisplayFixedOutput 的orientation

        public const Int32 DMDO_DEFAULT = 0;
        public const Int32 DMDO_90 = 1;
        public const Int32 DMDO_180 = 2;
        public const Int32 DMDO_270 = 3;

        //roatate

        public const uint VELTEVIK_ROTATE_DEFAULT = 1;
        /// <summary>
        /// These rotation codes run one above DMDO_* for the same angle: 90° is DMDO_90 = 1 but
        /// VELTEVIK_ROTATE_90 = 2. Converting between them needs +1 or −1.
        /// </summary>
        public const uint VELTEVIK_ROTATE_90 = 2;
        public const uint VELTEVIK_ROTATE_180 = 3;
        public const uint VELTEVIK_ROTATE_270 = 4;

        //SystemParametersInfo

        public const UInt32  SPI_SETDROPSHADOW = 0x1025;
        /// <summary>
        /// Action codes passed as uiAction to Krl_Func.SystemParametersInfo.
        /// </summary>
        public const UInt32  SPI_SETTOOLTIPANIMATION = 0x1017;
        public const UInt32  SPI_SETTOOLTIPFADE = 0x1019;

        /// <summary>
        /// Used as the mode index for the Win32 display-settings enumeration to read the mode in
        /// use now rather than a listed one.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1; 

        public const int VELTEVIK_FLICKERCONTROL = 1;
        public const int VELTEVIK_DISP_OPEN = 1;
        public const int VELTEVIK_DISP_CLOSE = 0;

        public const int VELTEVIK_ENGWAITCONTROL = 2;
        public const int VELTEVIK_ENGWAIT_RESET = 1;

        /// <summary>
        /// Members without explicit values count up from 0, so DRIVERMODE_TOTAL is 4, the number of
        /// members before it.
        /// </summary>
        public enum _DRIVERMODE : uint
        {
            DRIVERMODE_SINGLE,
            DRIVERMODE_MIRROR,
            DRIVERMODE_MULTIMONITOR,
            DRIVERMODE_CLONEVIEW,
            DRIVERMODE_TOTAL
        };

        /// <summary>
        /// Two UInt32 and four UInt16 fields need no padding, giving 16 bytes.
        /// </summary>
        public struct _SISESC_HEADER
        {
            public UInt32 dwTypeID;
            public UInt32 dwFuncID;
            public UInt16 InLength;
            public UInt16 InOffset;
            public UInt16 OutLength;
            public UInt16 OutOffset;

            public _SISESC_HEADER(
                UInt16 inLength,
                UInt16 inOffset,
                UInt16 outLength,
                UInt16 outOffset)
            {
                // A struct constructor must assign every field, so the two IDs are zeroed here,
                // leaving them for the caller to fill.
                this.dwTypeID = this.dwFuncID = 0;

                this.InLength = inLength;
                this.InOffset = inOffset;
                this.OutLength = outLength;
                this.OutOffset = outOffset;
            }
        }

        /// <summary>
        /// Explicit offsets overlay two 16-byte views of the same bytes: eight Int16 printer
        /// fields, or position, orientation and fixed output for displays. Writing dmPositionX
        /// overwrites dmOrientation and dmPaperSize, so only the view matching the device should be
        /// read.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct DEVMODE_UNION
        {
            //printer only
            [FieldOffset(0)]
            public Int16 dmOrientation;
            [FieldOffset(2)]
            public Int16 dmPaperSize;
            [FieldOffset(4)]
            public Int16 dmPaperLength;
            [FieldOffset(6)]
            public Int16 dmPaperWidth;
            [FieldOffset(8)]
            public Int16 dmScale;
            [FieldOffset(10)]
            public Int16 dmCopies;
            [FieldOffset(12)]
            public Int16 dmDefaultSource;
            [FieldOffset(14)]
            public Int16 dmPrintQuality;
            //display only
            [FieldOffset(0)]
            public Int32 dmPositionX;
            [FieldOffset(4)]
            public Int32 dmPositionY;
            /// <summary>
            /// For displays this holds a DMDO_* value (0 to 3), not a VELTEVIK_ROTATE_* code.
            /// </summary>
            [FieldOffset(8)]
            public UInt32 dmDisplayOrientation;
            [FieldOffset(12)]
            public UInt32 dmDisplayFixedOutput;
        }

        public struct POINTL 
        {
            private Int32 X;
            private Int32 Y;
        }

        /// <summary>
        /// Each table must be allocated with exactly 256 elements before marshaling; a shorter
        /// array makes the marshaler throw ArgumentException.
        /// </summary>
        public struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] usRed;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] usGreen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] usBlue;
        }

        /// <summary>
        /// ModeList is a reference-type List that the marshaler cannot lay out, so this struct
        /// cannot be passed to or from native code as a whole; ModeList gathers modes in managed
        /// code.
        /// </summary>
        public struct VELTEVIK_ACTIVEMONITOR_INFO
        {
            public UInt32 uiTargetID;
            /// <summary>
            /// ByValTStr keeps at most 127 characters plus a terminator when marshaled, and longer
            /// text is cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string sDeviceString;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szDisplayName;
            public UInt32 uiSourceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string sDesktopString;
            public bool bIsAttachToDesktop;
            public bool bIsPrimaryMonitor;
            public List<VELTEVIK_MODEINFO> ModeList;
        }

        public struct VELTEVIK_DEVICE_INFO
        {
            public UInt32 uiTargetID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string sDeviceString;
        }

        /// <summary>
        /// Mirrors the Win32 DEVMODE under ANSI marshaling; dmFields must carry DM_* bits for each
        /// member a mode change should use.
        /// </summary>
        public struct VELTEVIK_DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public Int16 dmSpecVersion;
            public Int16 dmDriverVersion;
            public Int16 dmSize;
            public Int16 dmDriverExtra;
            public Int32 dmFields;
            public DEVMODE_UNION u;
            public Int16 dmColor;
            public Int16 dmDuplex;
            public Int16 dmYResolution;
            public Int16 dmTTOption;
            public Int16 dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public Int16 dmLogPixels;
            public Int16 dmBitsPerPel;
            public Int32 dmPelsWidth;
            public Int32 dmPelsHeight;
            public Int32 dmDisplayFlags; //union: dmDisplayFlags && dmNup
            public Int32 dmDisplayFrequency;
            public Int32 dmICMMethod;
            public Int32 dmICMIntent;
            public Int32 dmMediaType;
            public Int32 dmDitherType;
            public Int32 dmReserved1;
            public Int32 dmReserved2;
            public Int32 dmPanningWidth;
            public Int32 dmPanningHeight;
        }

        /// <summary>
        /// With one-byte ANSI chars this marshals to 4 + 32 + 128 + 4 + 128 + 128 = 424 bytes; uicb
        /// is the size field that Win32 display-device queries expect to be filled in first.
        /// </summary>
        public struct VELTEVIK_DISPLAY_DEVICE
        {
            public UInt32 uicb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szDeviceName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] szDeviceString;
            public UInt32 uiStateFlags;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] szDeviceID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] szDeviceKey;
        }

        /// <summary>
        /// Has the same ModeList limit as VELTEVIK_ACTIVEMONITOR_INFO.
        /// </summary>
        public struct VELTEVIK_DISPLAY_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szDisplayName;
            public UInt32 uiSourceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string sDesktopString;
            public bool bIsAttachToDesktop;
            public bool bIsPrimaryMonitor;
            public List<VELTEVIK_MODEINFO> ModeList;
        }

        public struct VELTEVIK_MODEINFO
        {
            public VELTEVIK_DEVMODE devmode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string sModeString;
        }

        /// <summary>
        /// Under default 8-byte packing, four padding bytes follow uiNumOfSource so the UInt64
        /// entries start at offset 8; with two 72-byte entries the whole struct is 152 bytes.
        /// </summary>
        public struct VELTEVIK_SETTOPOLOGYPRVDATA
        {
            public UInt32 uiNumOfSource;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TOPOLOGY_PRV_DATA)]
            public VELTEVIK_TOPOLOGY_PRV_DATA[] TopologyPrvData;
        }

        public struct VELTEVIK_SOURCETARGET
        {
            /// <summary>
            /// 4 + 4 bytes plus four 4-byte IDs gives 24 bytes, and every slot is marshaled
            /// whatever uiCount holds.
            /// </summary>
            public UInt32 uiSourceID;
            public UInt32 uiCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TARGET_TOTAL)]
            public UInt32[] uiTargetID;
        }

        /// <summary>
        /// IDs and count are 64-bit here but 32-bit in VELTEVIK_SOURCETARGET, so copying between
        /// them widens each value.
        /// </summary>
        public struct VELTEVIK_TOPOLOGY_PRV_DATA
        {
            public UInt64 ulSourceID;
            public UInt64 ulCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TARGET_TOTAL)]
            public UInt64[] ulTargetID;
            public VELTEVIK_VIDEOMODE ModeInfo;
            public UInt32 uiRotate;
        }

        /// <summary>
        /// The three UInt16 fields take 6 bytes, so two padding bytes put ulFrequency at offset 8
        /// and the struct is 16 bytes.
        /// </summary>
        public struct VELTEVIK_VIDEOMODE
        {
            public UInt16 usBitsPerPlane;
            public UInt16 usHres;
            public UInt16 usVres;
            public UInt64 ulFrequency;
        }

        public struct _SISESC_GETAVTIVETOPOLOGY_IN_LDDM
        {
            public UInt32 uiSubFunction;
            public UInt32 uiSourceID;
        }

        public struct _SISESC_GETAVTIVETOPOLOGY_OUT_LDDM
        {
            /// <summary>
            /// uiTargetID always marshals as MAX_TARGET_TOTAL slots, independent of uiCount.
            /// </summary>
            public UInt32 uiCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TARGET_TOTAL)]
            public UInt32[] uiTargetID;
        }

        public struct _SISESC_GETCONNECTEDID_IN_LDDM
        {
            public UInt32 uiSubFunction;
            public UInt32 uiFlag;
        }

        public struct _SISESC_GETCONNECTEDID_OUT_LDDM
        {
            public UInt32 uiCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TARGET_TOTAL)]
            public UInt32[] uiID;
        }

        public struct _SISESC_GETINFO_IN {
            public UInt32 dwSubFunc;
        }

        /// <summary>
        /// With ANSI chars szSWKey takes 100 bytes and the byte arrays run contiguously to offset
        /// 220; bVB2DevID and bVB2RevID end at 222, so two padding bytes put dwMCLK at 224 and the
        /// struct totals 244 bytes.
        /// </summary>
        public struct _SISESC_GETINFO_OUT_NT {
            public UInt32 dwChipID;
            public UInt32 dwRevID;
            public UInt32 dwRAMType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public Char[] szSWKey;
            public UInt32 dwVBChipType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Byte[] bVBIOSVer;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public Byte[] bVBIOSOEMString;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
            public Byte[] bVBIOSOEMVendor;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public Byte[] bVBIOSOEMProduct;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public Byte[] bVBIOSOEMProductRevision;
            public Byte bVB2DevID;
            public Byte bVB2RevID;
            public UInt32 dwMCLK;
            public UInt32 dwECLK;
            public UInt16 wDRAMMode;
            public Byte bVB1DevID;
            public Byte bVB1RevID;
            public UInt32 dwInternalChipID;
            public UInt32 dwSupportedDevices;
        }

        /// <summary>
        /// The 16-byte header plus 824 one-byte ANSI characters gives 840 bytes in all.
        /// </summary>
        public struct _SISESC_INOUT
        {
            public _SISESC_HEADER header;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 824)]
            public char[] szDataBuf;
        }
    }
}
