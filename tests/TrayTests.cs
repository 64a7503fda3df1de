/*
 * Tests for AlbeTix.exe's start, tray menu and menu items. Most use the AlbeTixForm shared through
 * TrayFixture and raise its private handlers through Gui. Start is tested by calling Program.Main
 * through reflection and reading Program.TrayForm, and by building new forms after the driver key
 * values have been changed. Mode and registry changes are undone in finally blocks, so the shared
 * form and the later tests start from 1024x768 at 60 Hz and the default driver values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlbeTix;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>AlbeTix.exe: start, tray menu and its items, with AlbeTixForm as Program joins it.</summary>
    public class TrayTests : IClassFixture<TrayFixture>
    {
        readonly TrayFixture fixture;

        public TrayTests(TrayFixture fixture)
        {
            this.fixture = fixture;
            // Resets the current directory, which other tests change.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Gui.UseFormsContext();
        }

        static readonly Type Program = typeof(AlbeTixForm).Assembly.GetType("AlbeTix.Program");

        static void RunMain()
        {
            // Clears TrayForm first, so a form from an earlier run cannot satisfy the checks after
            // Main.
            Program.GetField("TrayForm").SetValue(null, null);
            Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        static AlbeTixForm TrayForm => (AlbeTixForm)Program.GetField("TrayForm").GetValue(null);

        static ToolStripItem[] Items(AlbeTixForm form, string menu)
        {
            return Gui.Get<ToolStripMenuItem>(form, menu).DropDownItems.Cast<ToolStripItem>().ToArray();
        }

        static string[] Texts(AlbeTixForm form, string menu) => Items(form, menu).Select(i => i.Text).ToArray();

        static string Checked(AlbeTixForm form, string menu)
        {
            // Exactly one item of the submenu must be checked, and it must show an image.
            ToolStripMenuItem item = Items(form, menu).Cast<ToolStripMenuItem>().Single(i => i.Checked);
            Assert.NotNull(item.Image);
            return item.Text;
        }

        static void OpenMenu(AlbeTixForm form) => Gui.Raise(form, "AlbeTixMenuStrip_Opening", new CancelEventArgs());

        [Fact]
        public void StartShowsTheTrayIconWithEnglishLabels()
        {
            AlbeTixForm form = fixture.Form;
            Assert.True(form.m_bDriverExist);
            NotifyIcon icon = Gui.Get<NotifyIcon>(form, "AlbeTix");
            Assert.Equal("AlbeTix", icon.Text);
            Assert.True(icon.Visible);
            Assert.NotNull(icon.Icon);
            ContextMenuStrip menu = Gui.Get<ContextMenuStrip>(form, "TrayMenuStrip");
            Assert.Same(menu, icon.ContextMenuStrip);
            // Separators have no text, so they appear as empty strings in the expected list.
            Assert.Equal(new[] { "Control Center", "", "Resolution", "Refresh Rate", "Rotate", "", "Application", "About", "", "Exit" },
                menu.Items.Cast<ToolStripItem>().Select(i => i.Text ?? "").ToArray());
            // The driver key is a numbered subkey under a GUID in the Video key.
            Assert.Matches(@"^HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Video\\\{[0-9A-F-]+\}\\0000$", AlbeTixForm.m_sRegFullSWKey);
            // The fixture makes the test host's command line name AlbeTix.exe in the output
            // folder, so g_sExecutablePath is that folder without its trailing slash.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), AlbeTixForm.g_sExecutablePath);
            Assert.True(Gui.Get<ToolStripMenuItem>(form, "RotateMenuItem").Enabled);
            // The polling timer is off unless the driver key turns it on.
            Assert.False(Gui.Get<System.Windows.Forms.Timer>(form, "m_TimerPulling").Enabled);
        }

        [Fact]
        public void StartReadsRotateAndPollingFlagsUnderTheDriverKey()
        {
            // The shared form is built before the driver values change, so it keeps the default
            // settings.
            Assert.NotNull(fixture.Form);
            TrayFixture.DriverValue("Customer.RotateEnable", 0);
            TrayFixture.DriverValue("Utility.PullingFunc", 1);
            try
            {
                using (AlbeTixForm form = new AlbeTixForm())
                {
                    System.Windows.Forms.Timer polling = Gui.Get<System.Windows.Forms.Timer>(form, "m_TimerPulling");
                    Assert.True(polling.Enabled);
                    // Stopping the timer keeps it from ticking on during later tests.
                    polling.Stop();
                    // RotateEnable 0 disables the Rotate item and leaves its submenu empty, while
                    // the five resolutions are still listed.
                    Assert.False(Gui.Get<ToolStripMenuItem>(form, "RotateMenuItem").Enabled);
                    OpenMenu(form);
                    Assert.Empty(Items(form, "RotateMenuItem"));
                    Assert.Equal(5, Items(form, "ResolutionMenuItem").Length);
                }
            }
            finally
            {
                TrayFixture.DriverValue("Customer.RotateEnable", null);
                TrayFixture.DriverValue("Utility.PullingFunc", null);
            }
        }

        [Fact]
        public void StartWithoutAnAdapterEndsWithNoWindow()
        {
            // VELTEVIK_NO_ADAPTER makes Main find no adapter: TrayForm is set, but no driver is
            // found and no window handle is created.
            Environment.SetEnvironmentVariable("VELTEVIK_NO_ADAPTER", "1");
            try
            {
                RunMain();
                Assert.False(TrayForm.m_bDriverExist);
                Assert.False(TrayForm.IsHandleCreated);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VELTEVIK_NO_ADAPTER", null);
                // The variable is cleared before the shared form's private GetESCData runs again,
                // so that run happens without VELTEVIK_NO_ADAPTER set.
                typeof(AlbeTixForm).GetMethod("GetESCData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fixture.Form, null);
            }
        }

        [Fact]
        public void SecondCopyIsRefused()
        {
            string folder = Path.Combine(Path.GetTempPath(), "albetix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy("/bin/sleep", Path.Combine(folder, "AlbeTix"));
            // Two sleep processes named AlbeTix are running while Main runs, and Main ends without
            // setting TrayForm.
            Process[] copies = { Process.Start(Path.Combine(folder, "AlbeTix"), "60"), Process.Start(Path.Combine(folder, "AlbeTix"), "60") };
            Environment.SetEnvironmentVariable("VELTEVIK_NO_ADAPTER", "1");
            try
            {
                RunMain();
                Assert.Null(TrayForm);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VELTEVIK_NO_ADAPTER", null);
                foreach (Process copy in copies)
                    copy.Kill();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MenuListsTheModesAndChecksTheCurrentOnes()
        {
            AlbeTixForm form = fixture.Form;
            OpenMenu(form);
            Assert.Equal(new[] { "640*480 pixels", "800*600 pixels", "1024*768 pixels", "1280*1024 pixels", "1600*1200 pixels" }, Texts(form, "ResolutionMenuItem"));
            Assert.Equal("1024*768 pixels", Checked(form, "ResolutionMenuItem"));
            Assert.Equal(new[] { "60 Hertz", "75 Hertz" }, Texts(form, "RefreshMenuItem"));
            Assert.Equal("60 Hertz", Checked(form, "RefreshMenuItem"));
            // At 1024x768 both 60 and 75 Hz are enabled.
            Assert.All(Items(form, "RefreshMenuItem"), i => Assert.True(i.Enabled));
            Assert.Equal(new[] { "0 degree", "90 degree", "180 degree", "270 degree" }, Texts(form, "RotateMenuItem"));
            Assert.Equal("0 degree", Checked(form, "RotateMenuItem"));
            // Opening the menu leaves VelteVikMenuRenderer as the renderer for all tool strips.
            Assert.IsType<VelteVikMenuRenderer>(ToolStripManager.Renderer);
        }

        [Fact]
        public void RatesTheCurrentSizeLacksAreDisabled()
        {
            AlbeTixForm form = fixture.Form;
            TrayFixture.SetMode(1280, 1024, 60);
            try
            {
                OpenMenu(form);
                Assert.Equal("1280*1024 pixels", Checked(form, "ResolutionMenuItem"));
                Assert.Equal("60 Hertz", Checked(form, "RefreshMenuItem"));
                // At 1280x1024 the 75 Hz item is listed but disabled.
                Assert.Equal(new[] { true, false }, Items(form, "RefreshMenuItem").Select(i => i.Enabled).ToArray());
            }
            finally
            {
                TrayFixture.SetMode(1024, 768, 60);
            }
        }

        [Fact]
        public void RemoveModesCuts640By480UnlessItIsCurrent()
        {
            AlbeTixForm form = fixture.Form;
            // With RemoveModes 3, 640*480 is left out unless it is the current mode, as the checks
            // at 640x480 and 75 Hz show; with RemoveModes 1, all five sizes are listed.
            TrayFixture.DriverValue("VelteVik.2D.RemoveModes", 3);
            try
            {
                OpenMenu(form);
                Assert.Equal(new[] { "800*600 pixels", "1024*768 pixels", "1280*1024 pixels", "1600*1200 pixels" }, Texts(form, "ResolutionMenuItem"));
                TrayFixture.SetMode(640, 480, 75);
                OpenMenu(form);
                Assert.Equal("640*480 pixels", Checked(form, "ResolutionMenuItem"));
                Assert.Equal("75 Hertz", Checked(form, "RefreshMenuItem"));
                TrayFixture.DriverValue("VelteVik.2D.RemoveModes", 1);
                TrayFixture.SetMode(1024, 768, 60);
                OpenMenu(form);
                Assert.Equal(new[] { "640*480 pixels", "800*600 pixels", "1024*768 pixels", "1280*1024 pixels", "1600*1200 pixels" }, Texts(form, "ResolutionMenuItem"));
            }
            finally
            {
                TrayFixture.DriverValue("VelteVik.2D.RemoveModes", null);
                TrayFixture.SetMode(1024, 768, 60);
            }
        }

        [Fact]
        public void RendererColoursTextForItsBackground()
        {
            VelteVikMenuRenderer renderer = new VelteVikMenuRenderer();
            ContextMenuStrip strip = new ContextMenuStrip { BackgroundImage = new Bitmap(4, 4) };
            ToolStripMenuItem item = new ToolStripMenuItem("Exit");
            strip.Items.Add(item);
            Color TextColor()
            {
                using (Bitmap canvas = new Bitmap(100, 20))
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    // Color.Red is passed in, and each check shows the renderer replacing it.
                    ToolStripItemTextRenderEventArgs e = new ToolStripItemTextRenderEventArgs(g, item, item.Text, new Rectangle(0, 0, 100, 20), Color.Red, item.Font, TextFormatFlags.Left);
                    renderer.DrawItemText(e);
                    return e.TextColor;
                }
            }
            // Colours are compared through ToArgb, because Color equality also compares names, so
            // Color.Black would not equal the same colour made from numbers.
            Assert.Equal(Color.Black.ToArgb(), TextColor().ToArgb());
            // Without a background image the text is light blue, and a disabled item is gray.
            strip.BackgroundImage = null;
            Assert.Equal(Color.FromArgb(109, 207, 246).ToArgb(), TextColor().ToArgb());
            item.Enabled = false;
            Assert.Equal(Color.Gray.ToArgb(), TextColor().ToArgb());
            strip.Dispose();
        }

        [Fact]
        public void ControlCenterStartsFromTheProgramFolder()
        {
            AlbeTixForm form = fixture.Form;
            // The Control Center executable must be in the program folder; the test passes if the
            // click raises no exception.
            Assert.True(File.Exists(Path.Combine(AlbeTixForm.g_sExecutablePath, "VelteVik.exe")));
            Gui.Raise(form, "SiSCCMenuItem_Click");
        }

        [Fact]
        public void AboutOpensOnceShowsTheVersionsAndCloses()
        {
            AlbeTixForm form = fixture.Form;
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VelteVik VGA Utilities", "VelteVik.Utility.PackageVersion", "6.14");
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VelteVik VGA Utilities", "VelteVik.Utility.FolderVersion", "VGA 6.14.10");
            try
            {
                Gui.Raise(form, "AboutMenuItem_Click");
                AlbeTix.About_Dialog.About about = form.m_aboutDlg;
                Assert.True(about.Visible);
                // A second click while the dialog is open reuses the same About dialog.
                Gui.Raise(form, "AboutMenuItem_Click");
                Assert.Same(about, form.m_aboutDlg);
                Assert.Equal("Version 6.14", Gui.Get<Label>(about, "label_Version").Text);
                Assert.Equal("VGA 6.14.10", Gui.Get<Label>(about, "label_Utility").Text);
                // The link handler is raised with a null link and must not throw.
                Gui.Raise(about, "linkLabel_SiSHTTP_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Gui.Raise(about, "VelteVik_Label_OK_Click");
                Assert.True(about.IsDisposed);

                foreach (string way in new[] { "VelteVik_Label_OK_KeyDown", "btn_Close_KeyDown", "btn_Close_Click" })
                {
                    Gui.Raise(form, "AboutMenuItem_Click");
                    about = form.m_aboutDlg;
                    Assert.False(about.IsDisposed);
                    // KeyEventArgs is also an EventArgs, so the same Enter argument serves the
                    // click handler as well.
                    Gui.Raise(about, way, new KeyEventArgs(Keys.Enter));
                    Assert.True(about.IsDisposed, way);
                }
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\VelteVik VGA Utilities", false);
            }
        }

        [Fact]
        public void AltF4AsksForTheShutdownDialogAndTheUtilityStays()
        {
            AlbeTixForm form = fixture.Form;
            // Standard output is captured, because Shell.ShutdownWindows writes its notice there;
            // the writer is restored in finally.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Gui.Raise(form, "AlbeTixForm_KeyDown", new KeyEventArgs(Keys.Alt | Keys.F4));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("shutdown dialog was asked for", output.ToString());
            // Closing the form after Alt+F4 leaves it undisposed, so the tray utility keeps
            // running.
            form.Close();
            Application.DoEvents();
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            AlbeTixForm form = fixture.Form;
            // The Exit handler is run from within a message loop on a thread of its own, and Join
            // shows that Application.Run on that thread returned within 10 seconds.
            Thread program = new Thread(() =>
            {
                Form loop = new Form { ShowInTaskbar = false };
                loop.Load += (s, e) => Gui.Raise(form, "ExitMenuItem_Click");
                Application.Run(loop);
            });
            program.Start();
            Assert.True(program.Join(10000));
            NotifyIcon icon = Gui.Get<NotifyIcon>(form, "AlbeTix");
            Assert.False(icon.Visible);
            // The icon is shown again, since later tests share this form.
            icon.Visible = true;
        }
    }
}
