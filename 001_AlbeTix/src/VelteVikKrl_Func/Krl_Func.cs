/*
 * Declares P/Invoke entry points into the native VelteVik library and a few Win32 functions, and
 * routes calls into the VelteVik library through wrappers. Each VelteVik export is imported twice,
 * once per library file, and the public wrappers pick between the pair by reading the static flag
 * AlbeTixForm.g_bIsWow64Process, the only shared state involved. Struct and array arguments use
 * layouts from Krl_Struct, and results come back through ref parameters, caller-supplied arrays
 * and a StringBuilder. The gdi32, user32, kernel32 and dwmapi imports have no wrappers and are
 * called directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using AlbeTix.VelteVikKrl_Struct;

namespace AlbeTix.VelteVikKrl_Func
{
    public class Krl_Func
    {
        /// <summary>
        /// "32" imports load VelteVikFunc.dll and "64" imports load SysWOW64\VelteVikFun32.dll by
        /// relative path. The suffix names the wrapper branch: "64" is taken when
        /// AlbeTixForm.g_bIsWow64Process is true.
        /// </summary>
        [DllImport("VelteVikFunc.dll", EntryPoint = "VelteVikEscGetInfo", CharSet = CharSet.Auto, CallingConvention=CallingConvention.Cdecl)]
        public static extern void VelteVikEscGetInfo32(
                ref Krl_Struct._SISESC_GETINFO_OUT_NT   lpVelteVikEscInfo,
                string sDeviceName);
        /// <summary>
        /// VelteVik imports use Cdecl, so the caller pops the arguments, while the Win32 imports
        /// below use StdCall. The runtime loads a DllImport library only on the first call to that
        /// entry, so a missing library file raises DllNotFoundException only when a wrapper
        /// actually takes its branch.
        /// </summary>
        [DllImport("SysWOW64\\VelteVikFun32.dll", EntryPoint = "VelteVikEscGetInfo", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VelteVikEscGetInfo64(
                ref Krl_Struct._SISESC_GETINFO_OUT_NT lpVelteVikEscInfo,
                string sDeviceName);
        
        /// <summary>
        /// CharSet.Auto marshals these string arguments as UTF-16 on Windows NT-family systems. The
        /// text is written into sReturnContent, which is copied back to the caller.
        /// </summary>
        [DllImport("VelteVikFunc.dll", EntryPoint = "GetLngString", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLngString32(
                string sSectionName,
                string sStringId,
                string sLangFilePath, 
                StringBuilder sReturnContent);
        /// <summary>
        /// StringBuilder is marshaled as an in/out buffer whose size is its capacity, which
        /// GetLngString sets before the call.
        /// </summary>
        [DllImport("SysWOW64\\VelteVikFun32.dll", EntryPoint = "GetLngString", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLngString64(
                string sSectionName,
                string sStringId,
                string sLangFilePath,
                StringBuilder sReturnContent);
        
        /// <summary>
        /// puiCount goes by reference, so the native side can both read it and write a count back.
        /// uint is blittable, so uiID is pinned and native writes land directly in the caller's
        /// array; its length is never passed, so the caller must size it for whatever the native
        /// side writes.
        /// </summary>
        [DllImport("VelteVikFunc.dll", EntryPoint = "VelteVikEscGetConnectedID", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscGetConnectedID32(
                uint uiFlag,
                ref uint puiCount,
                uint[] uiID);
        [DllImport("SysWOW64\\VelteVikFun32.dll", EntryPoint = "VelteVikEscGetConnectedID", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscGetConnectedID64(
                uint uiFlag,
                ref uint puiCount,
                uint[] uiID);

        /// <summary>
        /// Passes its count and array the same way as VelteVikEscGetConnectedID, but keyed by a
        /// source ID instead of a flag.
        /// </summary>
        [DllImport("VelteVikFunc.dll", EntryPoint = "VelteVikEscGetActiveTopology", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscGetActiveTopology32(
            uint uiSourceID,
            ref uint puiCount,
            uint[] uiTargetID);
        [DllImport("SysWOW64\\VelteVikFun32.dll", EntryPoint = "VelteVikEscGetActiveTopology", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscGetActiveTopology64(
            uint uiSourceID,
            ref uint puiCount,
            uint[] uiTargetID);

        [DllImport("VelteVikFunc.dll", EntryPoint = "VelteVikEscMisc", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscMisc32(
            ushort usSubFunc,
            short sOp);
        [DllImport("SysWOW64\\VelteVikFun32.dll", EntryPoint = "VelteVikEscMisc", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscMisc64(
            ushort usSubFunc,
            short sOp);

        /// <summary>
        /// There is only a VelteVikFunc.dll import for this entry, so it never goes through the
        /// WOW64 choice the other wrappers make.
        /// </summary>
        [DllImport("VelteVikFunc.dll", EntryPoint = "VelteVikEscSetActiveTopology", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VelteVikEscSetActiveTopology(
            uint uiTotalSource,
            uint[] uiSourceID,
            uint[] uiCount,
            uint[] uiTargetID,
            ushort[] usBPP,
            ushort[] usHres,
            ushort[] usVres,
            uint[] uiFrequency,
            uint[] uiRotate);

        /// <summary>
        /// Returns IntPtr.Zero on failure; a DC made by CreateDC is released with DeleteDC by
        /// whoever holds it.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateDC", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr CreateDC(
            string sDriver,
            string sDevice,
            string sOutput,
            IntPtr lpInitData);

        /// <summary>
        /// RAMP goes by reference as 1536 bytes: three 256-entry ushort tables, red, green, then
        /// blue.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetDeviceGammaRamp", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetDeviceGammaRamp(
            IntPtr hDC,
            ref Krl_Struct.RAMP lpRamp);

        /// <summary>
        /// GetDC with IntPtr.Zero returns a DC for the whole screen, which is released with
        /// ReleaseDC rather than DeleteDC.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDC", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetDC(IntPtr hWnd);
        
        /// <summary>
        /// The answer is written into bWow64Process, while the return value only reports whether
        /// the query itself worked; bool marshals as a 4-byte Win32 BOOL by default, matching the
        /// native pointer type.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "IsWow64Process", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsWow64Process(
            IntPtr hProcess, 
            ref bool bWow64Process);

        /// <summary>
        /// Both dwmapi functions return an HRESULT, typed here as IntPtr, where zero means success.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr DwmIsCompositionEnabled(ref bool bDwmEnabled);

        [DllImport("dwmapi.dll", EntryPoint = "DwmEnableComposition", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr DwmEnableComposition(bool bEnable);

        /// <summary>
        /// pvParam is a raw IntPtr, so for set actions that take a value instead of a pointer, the
        /// value itself is cast to IntPtr and passed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SystemParametersInfo(
            uint uiAction,
            uint uiParam,
            IntPtr pvParam,
            uint fWinIni);

        /// <summary>
        /// Every wrapper reads AlbeTixForm.g_bIsWow64Process at call time, so the flag must be set
        /// before the first native call to reach the intended library.
        /// </summary>
        public static void VelteVikEscGetInfo(
            ref Krl_Struct._SISESC_GETINFO_OUT_NT lpVelteVikEscInfo,
            string sDeviceName)
        {
            if (AlbeTixForm.g_bIsWow64Process)
            {
                VelteVikEscGetInfo64(
                    ref lpVelteVikEscInfo,
                    sDeviceName);
            }
            else
            {
                VelteVikEscGetInfo32(
                    ref lpVelteVikEscInfo,
                    sDeviceName);
            }
        }

        /// <summary>
        /// Passes through the native bool from whichever library the flag selects. The text comes
        /// back in sReturnContent, padded with NULs to the length of the buffer passed in.
        /// </summary>
        public static bool GetLngString(
            string sSectionName,
            string sStringId,
            string sLangFilePath,
            ref string sReturnContent)
        {
            // Only the incoming string's Length is used, as the buffer capacity; its characters
            // are never passed to native code, and a null string throws here.
            StringBuilder sbReturnContent = new StringBuilder(sReturnContent.Length);
            bool bFound;
            if(AlbeTixForm.g_bIsWow64Process)
            {
                bFound = GetLngString64(
                    sSectionName,
                    sStringId,
                    sLangFilePath,
                    sbReturnContent);
            }
            else
            {
                bFound = GetLngString32(
                    sSectionName,
                    sStringId,
                    sLangFilePath,
                    sbReturnContent);
            }
            // PadRight never shortens, so the result is at least the original length: a
            // 256-character input with 5 characters of text returns those 5 followed by 251 NULs,
            // which callers that compare or display it need to trim.
            sReturnContent = sbReturnContent.ToString().PadRight(sReturnContent.Length, '\0');
            return bFound;
        }

        public static void VelteVikEscGetConnectedID(
            uint uiFlag,
            ref uint puiCount,
            uint[] uiID)
        {
            // The native int result is dropped, so callers get only what the native side wrote
            // into puiCount and uiID.
            if (AlbeTixForm.g_bIsWow64Process)
            {
                VelteVikEscGetConnectedID64(
                    uiFlag,
                    ref puiCount,
                    uiID);
            }
            else
            {
                VelteVikEscGetConnectedID32(
                    uiFlag,
                    ref puiCount,
                    uiID);
            }
        }

        /// <summary>
        /// Unlike VelteVikEscGetConnectedID, this wrapper returns the native int result to the
        /// caller.
        /// </summary>
        public static int VelteVikEscGetActiveTopology(
            uint uiSourceID, 
            ref uint puiCount, 
            uint[] uiTargetID)
        {
            if (AlbeTixForm.g_bIsWow64Process)
            {
                return VelteVikEscGetActiveTopology64(
                    uiSourceID, 
                    ref puiCount, 
                    uiTargetID);
            }
            else
            {
                return VelteVikEscGetActiveTopology32(
                    uiSourceID, 
                    ref puiCount, 
                    uiTargetID);
            }
        }

        /// <summary>
        /// The native int result is discarded, as in VelteVikEscGetConnectedID.
        /// </summary>
        public static void VelteVikEscMisc(
            ushort usSubFunc,
            short sOp)
        {
            if(AlbeTixForm.g_bIsWow64Process)
            {
                VelteVikEscMisc64(
                    usSubFunc,
                    sOp);
            }
            else
            {
                VelteVikEscMisc32(
                    usSubFunc,
                    sOp);
            }
        }
    }
}
