/*
 * Integration tests that scan with the engines on the machine. Each test gets a file holding the
 * standard EICAR test string, which engines report as a threat by convention, plus a clean file
 * and a started scanner. Dispose stops the scanner, turns the GUI alarm off, closes any alerts and
 * deletes both files.
 */
using ManualScanByDynamicLibrary;
using ManualSCanByCommandLine;
using MultiAntivirus;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class ScanTests : IDisposable
    {
        const string Eicar = @"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*";
        private readonly string eicarFile = Path.GetTempFileName();
        private readonly string cleanFile = Path.GetTempFileName();
        private readonly MultiAntivirusIntegration scanner = new MultiAntivirusIntegration();

        public ScanTests()
        {
            File.WriteAllText(eicarFile, Eicar);
            File.WriteAllText(cleanFile, "nothing to see");
            scanner.Start();
        }

        public void Dispose()
        {
            scanner.Stop();
            scanner.SetUseIntegrateGuiAlarm(false);
            // ToList copies the forms first, since closing a form removes it from OpenForms during
            // the loop.
            foreach (FormFound frm in Application.OpenForms.OfType<FormFound>().ToList())
                frm.Close();
            File.Delete(eicarFile);
            File.Delete(cleanFile);
        }

        /// <summary>
        /// One string per open alert, with its label and button texts joined by a space.
        /// </summary>
        private static string[] AlertTexts()
        {
            return Application.OpenForms.OfType<FormFound>().Select(f => string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))).ToArray();
        }

        [Fact]
        public void ScanFindsEicarAndPassesCleanData()
        {
            Assert.True(scanner.ScanFile(eicarFile).isVirus);
            Assert.False(scanner.ScanFile(cleanFile).isVirus);
            // The test string still counts after other text, with or without an extension given.
            Assert.True(scanner.ScanString("text " + Eicar).isVirus);
            Assert.True(scanner.ScanString(Eicar, ".js").isVirus);
            Assert.False(scanner.ScanString("clean text", ".js").isVirus);

            // With the engine list emptied by Stop, even the test file is reported clean.
            scanner.Stop();
            Assert.False(scanner.ScanFile(eicarFile).isVirus);
        }

        [Fact]
        public void GuiAlarmOpensAnAlertOnDetectionOnly()
        {
            scanner.SetUseIntegrateGuiAlarm(true);
            // Clean data opens no alert; a detection opens exactly one alert, which names the
            // path.
            scanner.ScanFile(cleanFile);
            Assert.Empty(AlertTexts());

            scanner.ScanFile(eicarFile);
            Assert.Contains(eicarFile, Assert.Single(AlertTexts()));

            scanner.SetCallerApp("mail client");
            scanner.ScanString(Eicar, ".js");
            // With a caller app set, the new alert's text includes its name.
            Assert.Contains(AlertTexts(), t => t.Contains("mail client"));

            FormFound frm = Application.OpenForms.OfType<FormFound>().First();
            // Close on one alert closes only that one, leaving one of the two.
            frm.Controls.OfType<Button>().Single().PerformClick();
            Assert.Single(AlertTexts());
        }

        [Fact]
        public void ShowGuiExampleOpensAnAlert()
        {
            scanner.ShowGuiExample();
            Assert.Contains("test", Assert.Single(AlertTexts()));
        }

        [Fact]
        public void CommandLineScansEachPath()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Runs the entry point of the assembly holding ProfileCLI with three paths while
                // Console output is captured; finally restores the console even if it throws.
                typeof(ProfileCLI).Assembly.EntryPoint.Invoke(null, new object[] { new[] { eicarFile, cleanFile, "/no/such/file" } });
            }
            finally
            {
                Console.SetOut(console);
            }
            // The split drops empty lines; the verdicts follow argument order.
            Assert.Equal(new[] { "MultiAntivirusDLL 1.0.6", eicarFile + ": virus found", cleanFile + ": clean", "/no/such/file: not found" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
