/*
 * Tests for AlbeTix.exe's mode changes, run on the form shared through TrayFixture. Each change
 * goes through Click, which opens the tray menu and clicks a submenu item, then answers the
 * DesDialog by raising one of its handlers; AssertAnswered and Mode check the dialog, the tray
 * menu and the display mode read back from the system. The constructor and Dispose set the mode to
 * 1024x768 at 60 Hz, so each test starts and ends there. Other tests raise the polling timer and
 * display-change handlers, and call StringToDEVMODE directly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlbeTix;
using AlbeTix.Des_Dialog;
using AlbeTix.Info_Dialog;
using AlbeTix.VelteVikKrl_Func;
using AlbeTix.VelteVikKrl_Struct;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>AlbeTix.exe: mode changes and their confirmation, polling and display events.</summary>
    public class ModeTests : IClassFixture<TrayFixture>, IDisposable
    {
        readonly AlbeTixForm form;

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public ModeTests(TrayFixture fixture)
        {
            Gui.UseFormsContext();
            form = fixture.Form;
            // Gives every test the same start mode, which the expected strings below rely on.
            TrayFixture.SetMode(1024, 768, 60);
        }

        public void Dispose()
        {
            TrayFixture.SetMode(1024, 768, 60);
        }

        static string Mode()
        {
            Krl_Struct.VELTEVIK_DEVMODE dm = TrayFixture.CurrentMode();
            // Formats the mode as width x height @ frequency / orientation, for example
            // "800x600@60/0".
            return $"{dm.dmPelsWidth}x{dm.dmPelsHeight}@{dm.dmDisplayFrequency}/{dm.u.dmDisplayOrientation}";
        }

        /// <summary>Opens the tray menu, clicks an item of a submenu and gives back the dialog that opens.</summary>
        DesDialog Click(string menu, string item)
        {
            // Raising Opening makes the form build its submenus from the current mode, so the
            // clicked item exists and is up to date.
            Gui.Raise(form, "AlbeTixMenuStrip_Opening", new CancelEventArgs());
            Gui.Get<ToolStripMenuItem>(form, menu).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            // While a DesDialog is open, the form flags it and the tray menu is disabled, so no
            // second change can be started.
            Assert.True(form.m_bDesDialogExist);
            Assert.False(Gui.Get<ContextMenuStrip>(form, "TrayMenuStrip").Enabled);
            // The newest DesDialog in OpenForms is the one this click opened.
            DesDialog dialog = Application.OpenForms.OfType<DesDialog>().Last();
            // The dialog's countdown timer runs from the moment it opens.
            Assert.True(Gui.Get<Timer>(dialog, "Des_Timer").Enabled);
            return dialog;
        }

        void AssertAnswered(DesDialog dialog)
        {
            // Any answer disposes the dialog, clears the flag and enables the tray menu again.
            Assert.True(dialog.IsDisposed);
            Assert.False(form.m_bDesDialogExist);
            Assert.True(Gui.Get<ContextMenuStrip>(form, "TrayMenuStrip").Enabled);
        }

        [Fact]
        public void ResolutionClickChangesTheModeAndYesKeepsIt()
        {
            DesDialog dialog = Click("ResolutionMenuItem", "800*600 pixels");
            Assert.Equal("800x600@60/0", Mode());
            Gui.Raise(dialog, "VelteVik_Label_Yes_Click");
            AssertAnswered(dialog);
            Assert.Equal("800x600@60/0", Mode());
            // Reopening the menu checks the item of the kept size.
            Gui.Raise(form, "AlbeTixMenuStrip_Opening", new CancelEventArgs());
            Assert.True(((ToolStripMenuItem)Gui.Get<ToolStripMenuItem>(form, "ResolutionMenuItem").DropDownItems["800*600 pixels"]).Checked);
        }

        [Fact]
        public void RefreshRateClickChangesTheRate()
        {
            DesDialog dialog = Click("RefreshMenuItem", "75 Hertz");
            Assert.Equal("1024x768@75/0", Mode());
            // Return pressed on the Yes label counts as Yes.
            Gui.Raise(dialog, "VelteVik_Label_Yes_KeyDown", new KeyEventArgs(Keys.Return));
            AssertAnswered(dialog);
            Assert.Equal("1024x768@75/0", Mode());
        }

        [Fact]
        public void RotateSwapsWidthAndHeightOnlyBetweenLandscapeAndPortrait()
        {
            // Orientation 1 and 3 swap width and height against 0 and 2, for example 90 degree
            // gives 768x1024 with orientation 1, while 180 degree keeps 1024x768 with orientation
            // 2.
            foreach (var (item, mode) in new[] { ("90 degree", "768x1024@60/1"), ("270 degree", "768x1024@60/3"),
                                                 ("180 degree", "1024x768@60/2"), ("0 degree", "1024x768@60/0") })
            {
                DesDialog dialog = Click("RotateMenuItem", item);
                Assert.Equal(mode, Mode());
                // The Y key on the Yes label keeps the mode.
                Gui.Raise(dialog, "VelteVik_Label_Yes_KeyDown", new KeyEventArgs(Keys.Y));
                AssertAnswered(dialog);
                Assert.Equal(mode, Mode());
            }
        }

        [Fact]
        public void EveryWayOfSayingNoRestoresThePreviousMode()
        {
            // Each pair is a handler and its argument that must restore 1024x768: clicking No,
            // Return or N on the No label, N on the Yes label, and clicking or pressing Return on
            // the close button.
            foreach (var (handler, args) in new (string, EventArgs)[] {
                ("VelteVik_Label_No_Click", EventArgs.Empty), ("VelteVik_Label_No_KeyDown", new KeyEventArgs(Keys.Return)),
                ("VelteVik_Label_No_KeyDown", new KeyEventArgs(Keys.N)), ("VelteVik_Label_Yes_KeyDown", new KeyEventArgs(Keys.N)),
                ("btn_Close_Click", EventArgs.Empty), ("btn_Close_KeyDown", new KeyEventArgs(Keys.Return)) })
            {
                DesDialog dialog = Click("ResolutionMenuItem", "640*480 pixels");
                Assert.Equal("640x480@60/0", Mode());
                Gui.Raise(dialog, handler, args);
                AssertAnswered(dialog);
                Assert.Equal("1024x768@60/0", Mode());
            }

            DesDialog counting = Click("RotateMenuItem", "90 degree");
            // Fourteen ticks leave the label showing 1 and the rotated mode still in place; the
            // fifteenth answers the dialog and restores 1024x768 at orientation 0.
            for (int tick = 1; tick < 15; tick++)
                Gui.Raise(counting, "Des_Timer_Tick");
            Assert.Equal("1", Gui.Get<Label>(counting, "label_RESUMETIME").Text);
            Assert.Equal("768x1024@60/1", Mode());
            Gui.Raise(counting, "Des_Timer_Tick");
            AssertAnswered(counting);
            Assert.Equal("1024x768@60/0", Mode());
        }

        [Fact]
        public void YesOnAMissingRateAppliesTheNearestModeAndTellsSo()
        {
            DesDialog dialog = Click("ResolutionMenuItem", "800*600 pixels");
            // At 800x600 the current 60 Hz is also offered, so the flag stays true and no
            // InfoDialog is shown.
            Gui.Raise(dialog, "VelteVik_Label_No_KeyDown", new KeyEventArgs(Keys.Y));
            Assert.True(form.m_bIsRefreshRateSupport);
            Assert.Empty(Application.OpenForms.OfType<InfoDialog>());

            // Starting from 75 Hz, 1280x1024 is set at 60 Hz, because that size lacks 75 Hz, as
            // RatesTheCurrentSizeLacksAreDisabled shows; the form records this in
            // m_bIsRefreshRateSupport.
            TrayFixture.SetMode(1024, 768, 75);
            dialog = Click("ResolutionMenuItem", "1280*1024 pixels");
            Assert.Equal("1280x1024@60/0", Mode());
            Assert.False(form.m_bIsRefreshRateSupport);
            bool told = false;
            // The timer is started before the Raise call and stopped after it, so its ticks find
            // the InfoDialog opened during that call and press its OK; told records that one was
            // seen.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (InfoDialog info in Application.OpenForms.OfType<InfoDialog>().ToArray())
                {
                    told = true;
                    Gui.Raise(info, "VelteVik_Label_OK_Click");
                }
            };
            closer.Start();
            // The Y key on the close button keeps the mode.
            Gui.Raise(dialog, "btn_Close_KeyDown", new KeyEventArgs(Keys.Y));
            closer.Stop();
            Assert.True(told);
            AssertAnswered(dialog);
            Assert.Equal("1280x1024@60/0", Mode());
        }

        [Fact]
        public void ASizeOfferedOnlyAtAnotherDepthIsRefusedWithAMessage()
        {
            Gui.Raise(form, "AlbeTixMenuStrip_Opening", new CancelEventArgs());
            bool told = false;
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                // The timer closes any open form titled Information while the click runs.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Information").ToArray())
                {
                    told = true;
                    box.Close();
                }
            };
            closer.Start();
            // The click is expected to open that Information form instead of a DesDialog, and to
            // leave the mode at 1024x768.
            Gui.Get<ToolStripMenuItem>(form, "ResolutionMenuItem").DropDownItems["1600*1200 pixels"].PerformClick();
            closer.Stop();
            Assert.True(told);
            Assert.False(form.m_bDesDialogExist);
            Assert.Equal("1024x768@60/0", Mode());
        }

        [Fact]
        public void LabelsComeFromTheLanguageFile()
        {
            string folder = Path.Combine(AlbeTixForm.g_sExecutablePath, "Language");
            Directory.CreateDirectory(folder);
            // Writes a language file under the executable's folder, with keys in Common, Control
            // Center and DriverMode sections, and deletes it in finally so later tests see the
            // English texts again.
            File.WriteAllText(Path.Combine(folder, "0409.lng"), "[Common]\n00005=Ja\n00007=Nein\n[Control Center]\n03008=Behalten?\n[DriverMode]\n07012=Bildpunkte\n07013=Hz\n");
            try
            {
                // Click raises Opening after the file is written, so the menu item text already
                // uses 07012 in place of pixels.
                DesDialog dialog = Click("ResolutionMenuItem", "800*600 Bildpunkte");
                // The rate items use 07013 in place of Hertz, and the dialog's description and Yes
                // and No labels use 03008, 00005 and 00007.
                Assert.Equal("60 Hz", Gui.Get<ToolStripMenuItem>(form, "RefreshMenuItem").DropDownItems[0].Text);
                Assert.Equal("Behalten?", Gui.Get<Label>(dialog, "label_DESCRIPTION").Text);
                Assert.Equal("Ja", Gui.Get<AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl>(dialog, "VelteVik_Label_Yes").TextString);
                Assert.Equal("Nein", Gui.Get<AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl>(dialog, "VelteVik_Label_No").TextString);
                Gui.Raise(dialog, "VelteVik_Label_Yes_Click");
                Assert.Equal("800x600@60/0", Mode());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CompositionGoesOffWhileAPlayerRunsAndOnAfter()
        {
            bool composition = false;
            // AeroSetting 1 under the driver key turns on the check, made on a polling tick, that
            // switches composition off while a process named wmplayer runs.
            TrayFixture.DriverValue("VelteVik.VIDEO.AeroSetting", 1);
            Process player = StartCopyNamed("wmplayer");
            try
            {
                Gui.Raise(form, "m_TimerPulling_Tick");
                Krl_Func.DwmIsCompositionEnabled(ref composition);
                Assert.False(composition);
                // Composition being off is paired with SuppressDisableCompositionUI set to 1 under
                // the current user's DWM key; once the process has exited, the next tick turns
                // composition on and sets it to 0.
                Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", null));

                player.Kill();
                player.WaitForExit();
                Gui.Raise(form, "m_TimerPulling_Tick");
                Krl_Func.DwmIsCompositionEnabled(ref composition);
                Assert.True(composition);
                Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "SuppressDisableCompositionUI", null));
            }
            finally
            {
                // The cleanup ends the process, deletes AeroSetting and
                // SuppressDisableCompositionUI and turns composition on, so later tests start from
                // the same state.
                if (!player.HasExited)
                    player.Kill();
                TrayFixture.DriverValue("VelteVik.VIDEO.AeroSetting", null);
                Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\DWM", true)?.DeleteValue("SuppressDisableCompositionUI", false);
                Krl_Func.DwmEnableComposition(true);
            }
        }

        [Fact]
        public void RefreshIsAskedOnceAfterABenchmarkEnds()
        {
            Process benchmark = StartCopyNamed("Bit");
            try
            {
                Gui.Raise(form, "m_TimerPulling_Tick");
                // On a tick, a running process named Bit sets m_bENGWAIT; the first tick after it
                // has exited clears it.
                Assert.True(Gui.Get<bool>(form, "m_bENGWAIT"));
                benchmark.Kill();
                benchmark.WaitForExit();
                Gui.Raise(form, "m_TimerPulling_Tick");
                Assert.False(Gui.Get<bool>(form, "m_bENGWAIT"));
            }
            finally
            {
                if (!benchmark.HasExited)
                    benchmark.Kill();
            }
        }

        [Fact]
        public void DisplayChangeReadsTheSizeAndCompositionAgain()
        {
            TrayFixture.SetMode(800, 600, 60);
            Krl_Func.DwmEnableComposition(false);
            // The handler reads the screen size and the composition state again: 800x600 leaves
            // m_bIsLargerThan1024by768 false, and 1280x1024 makes it true.
            Gui.Raise(form, "SystemEvents_DisplaySettingsChanged");
            Assert.False(Gui.Get<bool>(form, "m_bIsLargerThan1024by768"));
            Assert.False(AlbeTixForm.g_bIsDwmEnabled);

            TrayFixture.SetMode(1280, 1024, 60);
            Krl_Func.DwmEnableComposition(true);
            Gui.Raise(form, "SystemEvents_DisplaySettingsChanged");
            Assert.True(Gui.Get<bool>(form, "m_bIsLargerThan1024by768"));
            Assert.True(AlbeTixForm.g_bIsDwmEnabled);
        }

        [Fact]
        public void StringToDevmodeParsesWhatDevmodeToStringWrites()
        {
            Krl_Struct.VELTEVIK_DEVMODE dm = new Krl_Struct.VELTEVIK_DEVMODE();
            // The string is split into width, height, colour depth and frequency; for the colour
            // depth, "True Color (32 bit)" gives 32 and "High Color (16 bit)" gives 16.
            form.StringToDEVMODE("1024 * 768 pixels , True Color (32 bit) , 60 Hertz", ref dm);
            Assert.Equal((1024, 768, 32, 60), (dm.dmPelsWidth, dm.dmPelsHeight, (int)dm.dmBitsPerPel, dm.dmDisplayFrequency));
            form.StringToDEVMODE("800 * 600 pixels , High Color (16 bit) , 75 Hertz", ref dm);
            Assert.Equal((800, 600, 16, 75), (dm.dmPelsWidth, dm.dmPelsHeight, (int)dm.dmBitsPerPel, dm.dmDisplayFrequency));
            // "256 Colors" has no bit count in the text, yet it gives 8; dm is reused, so only the
            // depth is checked here.
            form.StringToDEVMODE("640 * 480 pixels , 256 Colors , 72 Hertz", ref dm);
            Assert.Equal(8, dm.dmBitsPerPel);
        }

        static Process StartCopyNamed(string name)
        {
            // The program checks running processes by name, so a copy of sleep is given that name
            // in a folder of its own and run for 60 seconds.
            string folder = Path.Combine(Path.GetTempPath(), "albetix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy("/bin/sleep", Path.Combine(folder, name));
            return Process.Start(Path.Combine(folder, name), "60");
        }
    }
}
