using System;
using System.IO;
using System.Runtime.InteropServices;
using AlbeTix;
using AlbeTix.VelteVikKrl_Struct;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// One AlbeTixForm for the tests that can share it (its constructor waits 5 s), built again
    /// only when a test has closed it; the display stand-in's mode and the driver key's values.
    /// </summary>
    public class TrayFixture : IDisposable
    {
        AlbeTixForm form;

        /// <summary>
        /// The tests run in the test host, whose command line names its own folder: AlbeTix reads
        /// its folder from there (Application.ExecutablePath) to start the Control Center.
        /// </summary>
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public TrayFixture()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            mono_runtime_set_main_args(1, new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlbeTix.exe") });
        }

        public AlbeTixForm Form
        {
            get
            {
                if (form == null || form.IsDisposed)
                {
                    Gui.UseFormsContext();
                    form = new AlbeTixForm();
                }
                return form;
            }
        }

        public static void SetMode(int width, int height, int frequency, uint orientation = 0)
        {
            Krl_Struct.VELTEVIK_DEVMODE dm = CurrentMode();
            dm.dmPelsWidth = width;
            dm.dmPelsHeight = height;
            dm.dmDisplayFrequency = frequency;
            dm.u.dmDisplayOrientation = orientation;
            WinAPI.ChangeDisplaySettingsEx(IntPtr.Zero, ref dm, IntPtr.Zero, 1, IntPtr.Zero);
        }

        public static Krl_Struct.VELTEVIK_DEVMODE CurrentMode()
        {
            Krl_Struct.VELTEVIK_DEVMODE dm = new Krl_Struct.VELTEVIK_DEVMODE();
            dm.dmSize = (short)Marshal.SizeOf(dm);
            WinAPI.EnumDisplaySettings(null, WinAPI.ENUM_CURRENT_SETTINGS, ref dm);
            return dm;
        }

        /// <summary>Sets a value under the driver key, or deletes it when value is null.</summary>
        public static void DriverValue(string name, object value)
        {
            string key = AlbeTixForm.m_sRegFullSWKey.Substring(@"HKEY_LOCAL_MACHINE\".Length);
            using (RegistryKey driver = Registry.LocalMachine.CreateSubKey(key))
            {
                if (value == null)
                    driver.DeleteValue(name, false);
                else
                    driver.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            form?.Dispose();
            SetMode(1024, 768, 60);
        }
    }
}
