/*
 * Builds a fixed-size alert window whose label shows the location of a scan result, with a Close
 * button.
 */
using Pelmevel.Optional;
using System;
using System.Windows.Forms;

namespace ManualScanByDynamicLibrary
{
    /// <summary>
    /// The alert window of a detected threat.
    /// </summary>
    public class FormFound : Form
    {
        public FormFound(ScanResult result)
        {
            Text = "MultiAntivirus";
            Width = 420;
            Height = 160;

            Label message = new Label();
            message.Text = "A threat was found: " + result.location;
            message.SetBounds(12, 12, 380, 60);

            Button close = new Button();
            close.Text = "Close";
            close.SetBounds(160, 80, 90, 28);
            // Close only closes this window; the scan tests find alerts by counting the open
            // FormFound forms.
            close.Click += delegate (object sender, EventArgs e) { Close(); };

            Controls.Add(message);
            Controls.Add(close);
        }
    }
}
