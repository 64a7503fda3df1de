/*
 * Tests for Setup.exe, driving Module1 and Form1 as Main combines them. Form1(function, driver)
 * picks the question from its two arguments, and btnYes_Click and btnNo_Click move
 * Module1.g_nInstallState through its states; the tests read each state from label1.
 * Module1.Install, DetectPreVersion, UninstallUtilities and DoWork are called directly to set up
 * and check the installed state. Each test gets its own state folder through VELTEVIK_INST_DIR,
 * and the static fields of Module1 are reset, because they keep their values from one test to the
 * next.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Setup_exe;
using Xunit;

namespace Tests
{
    /// <summary>Setup.exe: Module1 and Form1 joined as Main joins them, on the installer stand-in.</summary>
    public class SetupTests : IDisposable
    {
        readonly string outputFolder = AppDomain.CurrentDomain.BaseDirectory;
        readonly string stateFolder = Path.Combine(Path.GetTempPath(), "setup-tests-" + Guid.NewGuid().ToString("N"));

        public SetupTests()
        {
            Directory.CreateDirectory(stateFolder);
            // Points the installer at this test's own state folder, so installs made by one test
            // are not seen by another.
            Environment.SetEnvironmentVariable("VELTEVIK_INST_DIR", stateFolder);
            // Clears any language id a test left, so strings come from the default file.
            Environment.SetEnvironmentVariable("VELTEVIK_LANGID", null);
            // GetLangStr looks for the Language folder from the current directory, which the
            // language test changes.
            Directory.SetCurrentDirectory(outputFolder);
            Module1.g_nInstallState = 0;
            Module1.g_nProgress = 0;
            Gui.UseFormsContext();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(outputFolder);
            Environment.SetEnvironmentVariable("VELTEVIK_INST_DIR", null);
            Directory.Delete(stateFolder, true);
        }

        static string Label(Form1 form) => Gui.Get<Label>(form, "label1").Text;

        static void YesAndWait(Form1 form)
        {
            // The tests expect btnNo to be hidden after Yes and shown again once the work is done
            // and label1 shows the result.
            Gui.Raise(form, "btnYes_Click");
            Gui.PumpUntil(() => Gui.Get<Button>(form, "btnNo").Visible);
        }

        [Fact]
        public void InstallShowsSuccessThenReadMeThenRestart()
        {
            // Function 0 with driver true asks to install both the driver and the utilities.
            Form1 form = new Form1(0, true);
            form.Show();
            Assert.Equal("Do you want to install VelteVik VGA driver and utilities?", Label(form));

            YesAndWait(form);
            // State 4 is the success question about the ReadMe; the progress timer has been
            // stopped, and the driver now counts as a previous version.
            Assert.Equal(4, Module1.g_nInstallState);
            Assert.Equal("Installation success!\nWould you like to view the ReadMe file now?", Label(form));
            Assert.False(Gui.Get<Timer>(form, "timer1").Enabled);
            Assert.True(Module1.DetectPreVersion());

            Gui.Raise(form, "btnYes_Click");
            // After the ReadMe answer, state 1 asks for a restart, and Yes there closes the form.
            Assert.Equal(1, Module1.g_nInstallState);
            Assert.Equal("Do you want to restart your computer to take effect?", Label(form));

            Gui.Raise(form, "btnYes_Click");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void NoOnReadMeAsksToRestartAndNoThenCloses()
        {
            Module1.Install();
            Form1 form = new Form1(0, false);
            form.Show();
            // State 4 is set by hand, so No is tested without running the install.
            Module1.g_nInstallState = 4;
            Gui.Raise(form, "btnNo_Click");
            Assert.Equal(1, Module1.g_nInstallState);
            Assert.Equal("Do you want to restart your computer to take effect?", Label(form));
            Gui.Raise(form, "btnNo_Click");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void PreviousDriverIsRemovedOnYesAndRestartIsAsked()
        {
            Module1.Install();
            Form1 form = new Form1(0, true);
            form.Show();
            // When a driver is already installed, the constructor starts in state 3 and offers to
            // remove it.
            Assert.Equal(3, Module1.g_nInstallState);
            Assert.StartsWith("A previous version of VGA driver was detected.", Label(form));

            YesAndWait(form);
            Assert.Equal(1, Module1.g_nInstallState);
            Assert.Equal("Uninstallation success!\nDo you want to restart your computer to take effect?", Label(form));
            Assert.False(Module1.DetectPreVersion());
            form.Close();
        }

        [Fact]
        public void NoOnPreviousDriverFallsBackToTheInstallQuestion()
        {
            Module1.Install();
            Form1 form = new Form1(0, true);
            Gui.Raise(form, "btnNo_Click");
            // No goes back to state 0 and the install question without closing; the form was never
            // shown, so it is disposed directly.
            Assert.Equal(0, Module1.g_nInstallState);
            Assert.Equal("Do you want to install VelteVik VGA driver and utilities?", Label(form));
            Assert.False(form.IsDisposed);
            form.Dispose();
        }

        [Fact]
        public void UtilitiesInstallThenUninstall()
        {
            Form1 form = new Form1(0, false);
            form.Show();
            Assert.Equal("Do you want to install VelteVik VGA utilities?", Label(form));
            YesAndWait(form);
            Assert.StartsWith("Installation success!", Label(form));
            // Installing only the utilities does not make DetectPreVersion true.
            Assert.False(Module1.DetectPreVersion());
            form.Close();

            Module1.g_nInstallState = 0;
            form = new Form1(1, false);
            form.Show();
            Assert.Equal("Do you want to uninstall VelteVik VGA utilities?", Label(form));
            YesAndWait(form);
            Assert.StartsWith("Uninstallation success!", Label(form));
            // A second uninstall, with nothing left, returns 1605, the same code that
            // FailedUninstallShowsErrorCodeAndOkCloses shows.
            Assert.Equal(1605, Module1.UninstallUtilities());
            form.Close();
        }

        [Fact]
        public void FailedUninstallShowsErrorCodeAndOkCloses()
        {
            Form1 form = new Form1(1, true);
            form.Show();
            Assert.Equal("Do you want to uninstall VelteVik VGA driver and utilities?", Label(form));
            YesAndWait(form);
            // With nothing installed, the uninstall fails: state 2 shows the code, btnNo becomes
            // OK, btnYes is hidden, and OK closes the form.
            Assert.Equal(2, Module1.g_nInstallState);
            Assert.Equal("Uninstallation failure!\nError code : 1605", Label(form));
            Assert.Equal("OK", Gui.Get<Button>(form, "btnNo").Text);
            Assert.False(Gui.Get<Button>(form, "btnYes").Visible);
            Gui.Raise(form, "btnNo_Click");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AssessmentRunsWinsatAndAsksToRestart()
        {
            Form1 form = new Form1(2, true);
            form.Show();
            // Function 2 shows a marquee progress bar, and after Yes it reports the end and asks
            // for a restart.
            Assert.Equal(ProgressBarStyle.Marquee, Gui.Get<ProgressBar>(form, "progressBar1").Style);
            YesAndWait(form);
            Assert.Equal(1, Module1.g_nInstallState);
            Assert.Equal("It's finished!\nDo you want to restart your computer to take effect?", Label(form));
            form.Close();
        }

        [Fact]
        public void SilentSwitchesWorkWithoutAWindowAndTheLaterOfUAndAWins()
        {
            int openForms = Application.OpenForms.Count;
            Module1.Install();
            // -s runs without any form, as the unchanged OpenForms count shows; where -u and -a
            // both appear, the later one decides, so this run leaves the driver installed and the
            // next one removes it.
            Assert.Equal(0, Module1.Main(new[] { "-s", "-u", "-a" }));
            Assert.True(Module1.DetectPreVersion());
            // The unknown -x does not change the result or the return value of 0.
            Assert.Equal(0, Module1.Main(new[] { "-a", "-x", "-u", "-s" }));
            Assert.False(Module1.DetectPreVersion());
            Assert.Equal(0, Module1.Main(new[] { "-s", "-u" }));
            Assert.Equal(0, Module1.Main(new[] { "-p", "-s" }));
            // After these runs the utilities are installed, since a direct uninstall returns 0.
            Assert.Equal(0, Module1.UninstallUtilities());
            Assert.Equal(openForms, Application.OpenForms.Count);
        }

        [Fact]
        public void DoWorkPicksTheCallForEachFunction()
        {
            // The first argument picks install (0), uninstall (1) or assessment (2), and the
            // second picks the driver with the utilities or the utilities alone; a repeated
            // uninstall returns 1605.
            Assert.Equal(0, Module1.DoWork(0, false));
            Assert.False(Module1.DetectPreVersion());
            Assert.Equal(0, Module1.DoWork(1, false));
            Assert.Equal(1605, Module1.DoWork(1, false));
            Assert.Equal(0, Module1.DoWork(0, true));
            // An unknown function such as 7 returns 0 and leaves the driver installed.
            Assert.Equal(0, Module1.DoWork(7, true));
            Assert.True(Module1.DetectPreVersion());
            Assert.Equal(0, Module1.DoWork(1, true));
            Assert.Equal(1605, Module1.DoWork(1, true));
            Assert.Equal(0, Module1.DoWork(2, true));
        }

        [Fact]
        public void ProgressStepsByFourAndStopsAtTheEnd()
        {
            Form1 form = new Form1(0, true);
            Timer timer = Gui.Get<Timer>(form, "timer1");
            // The form is never shown: ticks are raised by hand, and each adds 4 to g_nProgress
            // and to the bar.
            Assert.Equal(2000, timer.Interval);
            Gui.Raise(form, "timer1_Tick");
            Assert.Equal(4, Module1.g_nProgress);
            Assert.Equal(4, Gui.Get<ProgressBar>(form, "progressBar1").Value);
            timer.Enabled = true;
            // Once g_nProgress has reached 100, a tick turns the timer off.
            Module1.g_nProgress = 100;
            Gui.Raise(form, "timer1_Tick");
            Assert.False(timer.Enabled);
            form.Dispose();
        }

        [Fact]
        public void LanguageStringsComeFromTheLanguageFolderOrItsFallbacks()
        {
            string top = Path.Combine(stateFolder, "top");
            Directory.CreateDirectory(Path.Combine(top, "Language"));
            // The empty line is skipped, and a space is accepted in place of the equals sign, as
            // "00005 Ja" shows; a key that is not in the file gives null.
            File.WriteAllLines(Path.Combine(top, "Language", "0409.lng"), new[] { "", "01001=Installer", "00005 Ja" });
            Directory.SetCurrentDirectory(top);
            Assert.Equal("Installer", Module1.GetLangStr("01001"));
            Assert.Equal("Ja", Module1.GetLangStr("00005"));
            Assert.Null(Module1.GetLangStr("09999"));

            // With VELTEVIK_LANGID set to 0407, the strings come from 0407.lng; while that file is
            // missing, the lookup gives null until 0007.lng exists, and that file is then read.
            Environment.SetEnvironmentVariable("VELTEVIK_LANGID", "0407");
            Assert.Null(Module1.GetLangStr("01001"));
            File.WriteAllLines(Path.Combine(top, "Language", "0007.lng"), new[] { "01001=Installationsprogramm" });
            Assert.Equal("Installationsprogramm", Module1.GetLangStr("01001"));

            string inner = Path.Combine(stateFolder, "inner");
            Directory.CreateDirectory(inner);
            Directory.CreateDirectory(Path.Combine(stateFolder, "Language", "uni5"));
            File.WriteAllLines(Path.Combine(stateFolder, "Language", "uni5", "0407.lng"), new[] { "01001=Aus uni5" });
            // From a folder with no Language folder of its own, the lookup finds
            // Language/uni5/0407.lng in its parent folder.
            Directory.SetCurrentDirectory(inner);
            Assert.Equal("Aus uni5", Module1.GetLangStr("01001"));

            Directory.SetCurrentDirectory(outputFolder);
            // From the output folder, no file gives the key, and Form1's title is then "VelteVik
            // VGA Installer"; VELTEVIK_LANGID is still 0407 here, and the next constructor clears
            // it.
            Assert.Null(Module1.GetLangStr("01001"));
            Assert.Equal("VelteVik VGA Installer", new Form1(0, true).Text);
        }
    }
}
