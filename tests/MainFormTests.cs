/*
 * Each test opens a fresh MainForm and finds its controls by type and visible text instead of by
 * field. It drives them with public calls such as PerformClick, or through Control's protected
 * handlers via reflection where no public call exists. A timer that ticks inside a dialog's modal
 * loop reaches the dialog, so open() can block while act() inspects and then closes the window.
 * The frequent-dreams file is shared between MainForm instances, so it is removed before and after
 * each test, and the restart test depends on it outliving the first form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace dreambook.Tests
{
    // Drives the program's windows through their controls, as a user would, on the Xvfb display.
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// The file sits beside the executable, so every MainForm in the process reads and writes
        /// the same file; xUnit runs the tests of one class one after another, which keeps that
        /// sharing ordered.
        /// </summary>
        private static readonly string FrequentPath = Path.Combine(Application.StartupPath, "frequent-dreams.json");

        /// <summary>
        /// Runs once before the first instance, so the encoding provider and application
        /// configuration are set before any MainForm is built.
        /// </summary>
        static MainFormTests()
        {
            // As Program.Main does before it creates MainForm.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            ApplicationConfiguration.Initialize();
        }

        private readonly MainForm _form;

        public MainFormTests()
        {
            // Clearing first keeps a file left by an earlier aborted run out of this test;
            // File.Delete does nothing when the file is absent.
            File.Delete(FrequentPath);
            _form = Open();
        }

        public void Dispose()
        {
            // The restart test disposes _form itself, and disposing a form twice is allowed.
            _form.Dispose();
            File.Delete(FrequentPath);
        }

        private static MainForm Open()
        {
            var form = new MainForm();
            // Show, not ShowDialog, returns at once, so the test thread keeps control while the
            // form is live.
            form.Show();
            return form;
        }

        /// <summary>
        /// Walks every descendant depth-first, parent before children, so controls nested in panels
        /// or group boxes are found; the root itself is not yielded.
        /// </summary>
        private static IEnumerable<Control> All(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Expects the group box's first child to hold exactly one ListBox; Single throws if the
        /// layout differs, so the test fails rather than reading the wrong list.
        /// </summary>
        private static ListBox List(Form f, string group) =>
            All(f).OfType<GroupBox>().Single(g => g.Text == group).Controls[0].Controls.OfType<ListBox>().Single();

        private ListBox Results => List(_form, "Резултати от търсенето");
        private ListBox Dream => List(_form, "Моят сън");
        /// <summary>
        /// Single requires exactly one Label, and the line below exactly one TextBox, on the whole
        /// form.
        /// </summary>
        private string Status => All(_form).OfType<Label>().Single().Text;
        /// <summary>
        /// The tests check results right after setting Text, with no key or button step.
        /// </summary>
        private void Type(string text) => All(_form).OfType<TextBox>().Single().Text = text;
        private void Press(string button) => All(_form).OfType<Button>().Single(b => b.Text == button).PerformClick();
        private static string[] Rows(ListBox list) => list.Items.Cast<object>().Select(x => x.ToString()).ToArray();

        /// <summary>
        /// The handler is virtual, so the control's own override runs and its event fires as it
        /// would for real input.
        /// </summary>
        private static void Raise(Control c, string handler, EventArgs e) =>
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });

        private static void Select(ListBox list, params int[] rows)
        {
            // Clearing first ensures only the given rows end up selected.
            list.ClearSelected();
            foreach (int r in rows)
                list.SetSelected(r, true);
        }

        private void ClickResult(int row)
        {
            Select(Results, row);
            var r = Results.GetItemRectangle(row);
            // The point lies five pixels inside the row's rectangle, so a handler that maps
            // coordinates back to a row hits this one; the row is also selected for handlers that
            // read the selection instead.
            Raise(Results, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + 5, 0));
        }

        private static void RightClick(ListBox list, int row)
        {
            var r = list.GetItemRectangle(row);
            // Only mouse-down is raised; the clear test shows the row under the pointer is removed
            // even when another row is selected.
            Raise(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, r.X + 5, r.Y + 5, 0));
            list.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Изчисти").PerformClick();
        }

        // Opens a modal window, hands it to act while it is shown, then closes it.
        private static void WithDialog<T>(Action open, Action<T> act) where T : Form
        {
            // A forms timer ticks on the UI thread, including inside the nested loop ShowDialog
            // runs, so act can reach the dialog while open() is still blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a modal form of type T counts, so the main window is skipped and the tick
                // retries every 50 ms until the dialog appears.
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                // Stopping before act keeps a slow act from being entered again by a later tick.
                timer.Stop();
                // Closing in finally ends the modal loop even if act throws, so open() can return.
                try { act(dialog); }
                finally { dialog.Close(); }
            };
            timer.Start();
            open();
            timer.Dispose();
        }

        private static void Menu(Form owner, string menu)
        {
            var items = owner.MainMenuStrip.Items.Cast<ToolStripMenuItem>();
            // Searches top-level items and one level of drop-downs; the cast needs every drop-down
            // entry to be a ToolStripMenuItem.
            items.Concat(items.SelectMany(i => i.DropDownItems.Cast<ToolStripMenuItem>())).Single(i => i.Text == menu).PerformClick();
        }

        /// <summary>
        /// Counts non-blank lines across all embedded .txt resources, one entry per line.
        /// </summary>
        private static int VolumeEntries() =>
            typeof(MainForm).Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".txt"))
                .Sum(n => new StreamReader(typeof(MainForm).Assembly.GetManifestResourceStream(n)).ReadToEnd()
                    .Split('\n').Count(l => l.Trim().Length > 0));

        [Fact]
        public void StartShowsWindowAndLoadsBothVolumes()
        {
            Assert.StartsWith("Цифрово съдържание за Съновник - ", _form.Text);
            Assert.Equal(new[] { "Дневник", "Инфо" }, _form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            // Pins the resource total, so a data change is noticed apart from a counting change in
            // the form.
            Assert.Equal(24, VolumeEntries());
            Assert.Equal($"Готово! Заредени: {VolumeEntries()} записа.", Status);
        }

        [Fact]
        public void WordSearchListsBothVolumesAndShortQueryEmpties()
        {
            Type("КОН");
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Бял кон - 15", "[ТОМ 2] Конец - 36" }, Rows(Results));
            // The status is two lines; 0 and 3 take the same plural wording, while 1 takes a
            // singular form (see the click test).
            Assert.Equal($"Резултати от търсенето: 3{Environment.NewLine}Моят сън: 0 символа добавени", Status);

            // Before the unlock digits are stripped, so "ко 15" is too short and "15 кон" is "кон".
            Type("ко 15");
            Assert.Empty(Results.Items);
            Type("15   кон");
            Assert.Equal(3, Results.Items.Count);
        }

        [Fact]
        public void PageSearchWorksOnlyAfter777()
        {
            Type("15");
            Assert.Empty(Results.Items);

            Type("777");
            Assert.Equal("Търсенето по числа е включено до затваряне на програмата.", Status);
            Assert.Empty(Results.Items);

            Type("15");
            // Rows come ordered by volume, then by name within each volume.
            Assert.Equal(new[] { "[ТОМ 1] Дъжд - 15", "[ТОМ 1] Кон - 15", "[ТОМ 2] Бял кон - 15", "[ТОМ 2] Червена роза - 15" }, Rows(Results));
            Type("3");
            // Matching is exact: "3" finds page 3 but not page 36.
            Assert.Equal(new[] { "[ТОМ 1] Ангел - 3" }, Rows(Results));
            Type("кон");
            // Word search still works after unlocking.
            Assert.Equal(3, Results.Items.Count);
        }

        [Fact]
        public void ClickAddsToDreamOnceAndSorted()
        {
            Type("кон");
            // Row 2 is added first, then row 0, then row 2 again; the dream shows Кон before Конец
            // and holds only two entries, so duplicates are ignored and rows are sorted.
            ClickResult(2);
            Assert.EndsWith("Моят сън: 1 символ добавен", Status);
            ClickResult(0);
            ClickResult(2);
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Конец - 36" }, Rows(Dream));
            Assert.EndsWith("Моят сън: 2 символа добавени", Status);
        }

        [Fact]
        public void SaveAddsSelectedToDreamAndFile()
        {
            Type("кон");
            Select(Results, 0, 2);
            Press("ЗАПАЗИ");
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Конец - 36" }, Rows(Dream));
            // The file is a JSON list of DreamData whose ToString matches the row text.
            var saved = System.Text.Json.JsonSerializer.Deserialize<List<DreamData>>(File.ReadAllText(FrequentPath));
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Конец - 36" }, saved.Select(d => d.ToString()));

            // Nothing new: the file is not written again.
            File.Delete(FrequentPath);
            // Row 2 is already in the dream, so nothing is added.
            Select(Results, 2);
            Press("ЗАПАЗИ");
            Assert.False(File.Exists(FrequentPath));

            // A failed write is shown to the user.
            Directory.CreateDirectory(FrequentPath);
            string title = null;
            Select(Results, 1);
            WithDialog(() => Press("ЗАПАЗИ"), (Form f) => title = f.Text);
            // Removed before the assert, because File.Delete in Dispose would throw on a
            // directory.
            Directory.Delete(FrequentPath);
            Assert.Equal("Грешка при запис", title);
        }

        [Fact]
        public void ClearRemovesSelectedRowOrWholeDream()
        {
            Type("кон");
            Select(Results, 0, 1, 2);
            Press("ЗАПАЗИ");
            Select(Dream, 0);
            RightClick(Dream, 1);
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Конец - 36" }, Rows(Dream));

            RightClick(Dream, 0);
            RightClick(Dream, 0);
            Assert.Empty(Dream.Items);

            ClickResult(0);
            ClickResult(1);
            Dream.ClearSelected();
            // With no row selected or right-clicked, the first menu item empties the whole dream.
            Dream.ContextMenuStrip.Items[0].PerformClick();
            Assert.Empty(Dream.Items);

            ClickResult(0);
            Press("ИЗЧИСТИ СЪНЯ");
            Assert.Empty(Dream.Items);
            Assert.EndsWith("Моят сън: 0 символа добавени", Status);
        }

        [Fact]
        public void FrequentDreamsComeBackAndClearSavesFile()
        {
            Type("кон");
            // Selected out of order, yet the restarted form lists them sorted.
            Select(Results, 2, 0);
            Press("ЗАПАЗИ");
            // Disposing the first form before opening a second stands for a restart that only the
            // file survives.
            _form.Dispose();

            using var restarted = Open();
            string count = null, afterClear = null;
            string[] rows = null;
            WithDialog(() => Menu(restarted, "Често сънувани"), (FrequentDreamsForm f) =>
            {
                count = All(f).OfType<Label>().First().Text;
                var list = All(f).OfType<ListBox>().Single();
                rows = Rows(list);
                RightClick(list, 1);
                // Read while the dialog is still open, this shows that removing one row writes the
                // file at once.
                afterClear = File.ReadAllText(FrequentPath);
                list.ClearSelected();
                list.ContextMenuStrip.Items[0].PerformClick();
            });
            Assert.Equal("Общо добавени символи: 2", count);
            Assert.Equal(new[] { "[ТОМ 1] Кон - 15", "[ТОМ 2] Конец - 36" }, rows);
            Assert.DoesNotContain("36", afterClear);
            // Clearing everything writes an empty JSON list.
            Assert.Equal("[]", File.ReadAllText(FrequentPath));
        }

        [Fact]
        public void AboutCopiesEmailAndOpensLinks()
        {
            // A stand-in browser on PATH records the address it is asked to open.
            string bin = Path.Combine(Path.GetTempPath(), "dreambook-browser"), opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" > {opened}\n");
            // WriteAllText creates the script without execute permission.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepended so this script is found before any other xdg-open.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);

            string title = null;
            object defaultMenu = null;
            WithDialog(() => Menu(_form, "Инфо"), (AboutForm f) =>
            {
                title = f.Text;
                // The test expects this click to open its address through xdg-open on PATH, which
                // the script records.
                Raise(All(f).OfType<Label>().Single(l => l.Text == "Home Page"), "OnClick", EventArgs.Empty);
                // Emptied first so the later read sees only what the menu item copied.
                Clipboard.Clear();
                var mail = All(f).OfType<TextBox>().Single();
                // Mono shows a ContextMenu left on the box (its default one, blocking) instead of the strip.
                defaultMenu = typeof(Control).GetField("context_menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mail);
                mail.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Копирай имейл").PerformClick();
            });
            Assert.Equal("Относно", title);
            // Null means no default menu hides the strip.
            Assert.Null(defaultMenu);
            Assert.Equal("author@mail.example", Clipboard.GetText());
            // The script runs in another process, so the file is polled for up to five seconds (50
            // × 100 ms).
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                System.Threading.Thread.Sleep(100);
            // PATH is restored before the assert, so a failure does not leave it changed for later
            // tests.
            Environment.SetEnvironmentVariable("PATH", path);
            Assert.Equal("https://homepage.example\n", File.ReadAllText(opened));
            Directory.Delete(bin, true);
        }
    }
}
