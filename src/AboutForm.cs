using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace dreambook
{
    // Displays information about the application:
    // licence, copyright, e-mail address and useful links.
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Text = "Относно";
            ClientSize = new Size(300, 320);
            BackColor = Color.FromArgb(240, 240, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            // Use application icon
            try
            {
                // Any failure while loading either icon is ignored and the default form icon
                // stays.
                string iconPath = Path.Combine(AppContext.BaseDirectory, "icon.ico");
                if (File.Exists(iconPath))
                    Icon = new Icon(iconPath);
                else
                    Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch
            {
            }

            // Labels
            var lblLicence = new Label
            {
                Text = "Licence: Freeware!",
                Font = new Font("Arial", 12, FontStyle.Bold),
                ForeColor = Color.FromArgb(255, 127, 0),
                Size = new Size(300, 30),
                Location = new Point(0, 20),
                TextAlign = ContentAlignment.MiddleCenter
            };

            var lblCopyRight = new Label
            {
                Text = "Copyright © 2026 | Jane Doe",
                Font = new Font("Arial", 10),
                ForeColor = Color.Blue,
                Size = new Size(300, 30),
                Location = new Point(0, 60),
                TextAlign = ContentAlignment.MiddleCenter
            };

            // Email (copyable TextBox)
            var mail = new TextBox
            {
                Text = "author@mail.example",
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                BackColor = Color.FromArgb(240, 240, 240),
                ForeColor = Color.Blue,
                Font = new Font("Arial", 11),
                Size = new Size(300, 20),
                Location = new Point(0, 100),
                TextAlign = HorizontalAlignment.Center,
                TabStop = false
            };

            // Dropping focus on entry stops a caret from sitting in the read-only address; copying
            // goes through the context menu.
            mail.Enter += (s, e) => ActiveControl = null;

            var menu = new ContextMenuStrip();
            var copyItem = new ToolStripMenuItem("Копирай имейл");
            copyItem.Click += (s, e) =>
            {
                // Clipboard.SetText throws on an empty or null string, so copying is skipped then.
                if (!string.IsNullOrEmpty(mail.Text))
                    Clipboard.SetText(mail.Text);
            };
            menu.Items.Add(copyItem);

            mail.ContextMenuStrip = menu;
#if NETFRAMEWORK
            // Mono gives a TextBox a default ContextMenu that would show instead of the strip.
            mail.ContextMenu = null;
#endif

            Controls.Add(lblLicence);
            Controls.Add(lblCopyRight);
            Controls.Add(mail);

            // Links
            AddLink("Поръчай", "https://bookshop.example/?cid=9&pid=10621", 140);
            AddLink("YouTube", "https://www.youtube.com/@ExampleChannel", 175);
            AddLink("Home Page", "https://homepage.example", 210);

            // Centred horizontally: (300 - 100) / 2 = 100. It sits below the last link, which ends
            // at 210 + 25 = 235.
            var btnClose = new Button
            {
                Text = "Затвори",
                Location = new Point(100, 260),
                Size = new Size(100, 35)
            };

            btnClose.Click += (s, e) => Close();
            Controls.Add(btnClose);
        }

        /// <summary>
        /// Adds a full-width, centred link label at vertical offset y that opens url when clicked.
        /// </summary>
        private void AddLink(string text, string url, int y)
        {
            var lbl = new Label
            {
                Text = text,
                Location = new Point(0, y),
                Size = new Size(300, 25),
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.Blue,
                Font = new Font("Arial", 10, FontStyle.Bold | FontStyle.Underline),
                Cursor = Cursors.Hand
            };

            lbl.Click += (s, e) =>
            {
                try
                {
                    // UseShellExecute must be true on .NET 8 so the URL opens in the default
                    // browser; with false it would be run as a program and fail. Errors are
                    // swallowed so a failed launch does not crash the window.
                    Process.Start(new ProcessStartInfo(url)
                    {
                        UseShellExecute = true
                    });
                }
                catch
                {
                    // Mono's shell execute on Linux finds xdg-open but does not run it, so the
                    // URL is handed to xdg-open itself.
                    try { Process.Start("xdg-open", url); } catch { }
                }
            };

            Controls.Add(lbl);
        }
    }
}
