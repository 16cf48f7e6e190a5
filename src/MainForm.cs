/*
 * Reads one entry per non-blank line from embedded volume resources into a master list, filters it
 * live as the user types, and lets the user collect results into a sorted saved list. Entries
 * saved with the button are also copied into a frequent-dreams list kept as JSON beside the
 * executable and shared with the frequent-dreams dialog. The constructor builds the controls first
 * because the status update reads them. The _showLoadedStatus flag chooses between the
 * loaded-count message and the result and saved counts, and a special input unlocks page-number
 * search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace dreambook
{
    public class MainForm : Form
    {
        /// <summary>
        /// Filled once by LoadVolumes and only read afterwards; every live search filters it.
        /// </summary>
        private readonly List<DreamData> _masterData = new List<DreamData>();
        /// <summary>
        /// Holds the same DreamData objects shown in the results list, not copies; RefreshSavedList
        /// replaces this reference with a newly sorted list each time.
        /// </summary>
        private List<DreamData> _savedItems = new List<DreamData>();
        /// <summary>
        /// Holds copies made by AddToFrequentDreams; this list instance is handed to
        /// FrequentDreamsForm.
        /// </summary>
        private List<DreamData> _frequentDreams = new List<DreamData>();
        private readonly string _frequentDreamsPath =
            Path.Combine(Application.StartupPath, "frequent-dreams.json");

        // Polished Classic Colors
        private readonly Color myBlue = Color.FromArgb(33, 150, 243);
        private readonly Color myRed = Color.FromArgb(231, 76, 60);

        private TextBox _searchBox = new TextBox();
        private ListBox _liveResultsList = new ListBox();
        private ListBox _savedDreamList = new ListBox();
        private Label _statusLabel = new Label();
        /// <summary>
        /// True until the first search, save or clear, and never set back to true; while true, an
        /// empty search box shows the loaded-record count.
        /// </summary>
        private bool _showLoadedStatus = true;
        /// <summary>
        /// Set by HandleNumericSearchUnlock and never cleared, so page search stays on until the
        /// form closes.
        /// </summary>
        private bool _numericSearchUnlocked;

        /// <summary>
        /// UpdateStatusLabel reads the master count and the list controls, so it must run after
        /// SetupInterface and LoadVolumes.
        /// </summary>
        public MainForm()
        {
            SetupInterface();
            LoadFrequentDreams();
            LoadVolumes();
            UpdateStatusLabel(showLoadedMessage: true);
        }

        private void SetupInterface()
        {
            Text = "Цифрово съдържание за Съновник - Петър Иванов, © 2011 Издателство Пример";
            Size = new Size(650, 590);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(245, 245, 245);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            TrySetFormIcon();

            // --- MENU ---
            var menu = new MenuStrip();
            var frequentMenu = new ToolStripMenuItem("Дневник");
            var showFrequentMenu = new ToolStripMenuItem("Често сънувани");
            var infoMenu = new ToolStripMenuItem("Инфо") { Alignment = ToolStripItemAlignment.Right };

            showFrequentMenu.Click += (s, e) => OpenFrequentDreamsWindow();
            infoMenu.Click += (s, e) =>
            {
                using var dialog = new AboutForm();
                dialog.ShowDialog(this);
            };

            frequentMenu.DropDownItems.Add(showFrequentMenu);
            menu.Items.Add(frequentMenu);
            menu.Items.Add(infoMenu);
            MainMenuStrip = menu;

            // --- SEARCH BOX (Full Width) ---
            _searchBox = new TextBox
            {
                Left = 20,
                Top = 46,
                Width = 440,
                Font = new Font("Arial", 14F),
                ForeColor = myBlue
            };

            var addToMyDreamButton = new Button
            {
                Left = 470,
                Top = 45,
                Text = "ЗАПАЗИ",
                Width = 145,
                Height = 31,
                BackColor = myBlue,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Arial", 10F, FontStyle.Bold)
            };
            addToMyDreamButton.FlatAppearance.BorderSize = 0;

            // --- RESULTS GROUP ---
            var resultsGroup = new GroupBox
            {
                Text = "Резултати от търсенето",
                Left = 20,
                Top = 92,
                Width = 595,
                Height = 180,
                Font = new Font("Arial", 9F, FontStyle.Bold),
                ForeColor = myRed
            };

            // A blue panel with one pixel of padding around a borderless docked list shows as a
            // one-pixel blue frame.
            var resultsBorder = new Panel { Left = 10, Top = 22, Width = 575, Height = 148, BackColor = myBlue, Padding = new Padding(1) };
            // Owner drawing lets DrawDreamListItem colour the volume prefix; extended selection
            // allows Ctrl and Shift ranges for the save button.
            _liveResultsList = new ListBox
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 11F),
                BorderStyle = BorderStyle.None,
                DrawMode = DrawMode.OwnerDrawFixed,
                SelectionMode = SelectionMode.MultiExtended,
                ForeColor = Color.Black,
                IntegralHeight = false
            };
            // Must follow the Font assignment, since the item height is measured from the list's
            // font.
            ConfigureDreamListBox(_liveResultsList);
            _liveResultsList.DrawItem += (s, e) => DrawDreamListItem(_liveResultsList, e);
            resultsBorder.Controls.Add(_liveResultsList);
            resultsGroup.Controls.Add(resultsBorder);

            // --- SAVED DREAM GROUP ---
            var savedGroup = new GroupBox
            {
                Text = "Моят сън",
                Left = 20,
                Top = 286,
                Width = 595,
                Height = 180,
                Font = new Font("Arial", 9F, FontStyle.Bold),
                ForeColor = myRed
            };

            var savedBorder = new Panel { Left = 10, Top = 22, Width = 575, Height = 148, BackColor = myBlue, Padding = new Padding(1) };
            // Simple multi-selection makes each click toggle an item, so several can be marked for
            // the context menu's clear action.
            _savedDreamList = new ListBox
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 11F, FontStyle.Italic),
                BorderStyle = BorderStyle.None,
                DrawMode = DrawMode.OwnerDrawFixed,
                ForeColor = Color.Black,
                IntegralHeight = false,
                SelectionMode = SelectionMode.MultiSimple
            };
            ConfigureDreamListBox(_savedDreamList);
            _savedDreamList.DrawItem += (s, e) => DrawDreamListItem(_savedDreamList, e);
            savedBorder.Controls.Add(_savedDreamList);
            savedGroup.Controls.Add(savedBorder);

            var savedDreamContextMenu = new ContextMenuStrip();
            var clearMenuItem = new ToolStripMenuItem("Изчисти");
            clearMenuItem.Click += (s, e) => ClearSelectedOrAllSavedItems();
            savedDreamContextMenu.Items.Add(clearMenuItem);
            _savedDreamList.ContextMenuStrip = savedDreamContextMenu;

            var clearDreamButton = new Button
            {
                Left = 470,
                Top = 480,
                Text = "ИЗЧИСТИ СЪНЯ",
                Width = 145,
                Height = 31,
                BackColor = myBlue,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Arial", 9F, FontStyle.Bold)
            };
            clearDreamButton.FlatAppearance.BorderSize = 0;

            // --- STATUS BESIDE BUTTON ---
            _statusLabel = new Label
            {
                Left = 20,
                Top = 475,
                Width = 440,
                Height = 48,
                Font = new Font("Arial", 9F, FontStyle.Bold),
                ForeColor = Color.DarkGreen
            };

            // --- EVENTS ---
            _searchBox.TextChanged += (s, e) =>
            {
                string text = _searchBox.Text.Trim();

                // The unlocking input is consumed: results are cleared, no search runs, and the
                // unlock message stays in the status label.
                if (HandleNumericSearchUnlock(text))
                {
                    _liveResultsList.Items.Clear();
                    UpdateHorizontalScroll(_liveResultsList);
                    return;
                }

                // Before unlock, "ab1c" becomes "abc", length 3, so it searches, while "12"
                // becomes empty and clears the results; after unlock, "12" needs one character and
                // searches by page.
                string searchQuery = BuildSearchQuery(text);
                int minimumSearchLength = GetMinimumSearchLength(searchQuery);

                if (searchQuery.Length >= minimumSearchLength) { _showLoadedStatus = false; PerformLiveSearch(searchQuery); }
                else
                {
                    _liveResultsList.Items.Clear();
                    // An empty box restores the loaded message only while nothing has been
                    // searched, saved or cleared; a short non-empty query in that state leaves the
                    // status text unchanged.
                    if (text.Length == 0 && _showLoadedStatus)
                    {
                        UpdateStatusLabel(showLoadedMessage: true);
                    }
                    else if (!_showLoadedStatus)
                    {
                        UpdateStatusLabel(showLoadedMessage: false);
                    }
                }
            };

            // The click has already updated the selection, so a click that selects an item adds
            // it, while a Ctrl-click that deselects it adds nothing; this path does not touch the
            // frequent list.
            _liveResultsList.MouseClick += (s, e) =>
            {
                int index = _liveResultsList.IndexFromPoint(e.Location);
                if (index != ListBox.NoMatches && _liveResultsList.GetSelected(index) && _liveResultsList.Items[index] is DreamData entry)
                {
                    AddEntriesToSaved(new[] { entry });
                }
            };

            _savedDreamList.MouseDown += SavedDreamList_MouseDown;

            addToMyDreamButton.Click += (s, e) =>
            {
                var selectedEntries = _liveResultsList.SelectedItems.OfType<DreamData>().ToList();
                if (selectedEntries.Count == 0 && _liveResultsList.SelectedItem is DreamData singleEntry)
                {
                    selectedEntries.Add(singleEntry);
                }

                if (selectedEntries.Count == 0)
                {
                    return;
                }

                // AddEntriesToSaved refreshes the saved list; only this button path also writes
                // new entries to the frequent list on disk.
                _showLoadedStatus = false;
                AddEntriesToSaved(selectedEntries);
                AddToFrequentDreams(selectedEntries);
                UpdateStatusLabel(showLoadedMessage: false);
            };
            clearDreamButton.Click += (s, e) =>
            {
                _showLoadedStatus = false;
                _savedItems.Clear();
                RefreshSavedList();
            };

            // --- FINAL ADD TO CONTROLS ---
            Controls.Add(menu);
            Controls.AddRange(new Control[] { _searchBox, addToMyDreamButton, resultsGroup, savedGroup, clearDreamButton, _statusLabel });
        }

        /// <summary>
        /// Right-clicking an unselected item makes it the only selection, so the context menu's
        /// clear removes just that item; a right-click inside the current selection or on empty
        /// space keeps the selection.
        /// </summary>
        private void SavedDreamList_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            int index = _savedDreamList.IndexFromPoint(e.Location);
            if (index != ListBox.NoMatches && !_savedDreamList.GetSelected(index))
            {
                _savedDreamList.ClearSelected();
                _savedDreamList.SetSelected(index, true);
            }
        }

        /// <summary>
        /// Removal works by reference, since the list box holds the same objects as _savedItems and
        /// DreamData does not override Equals; with nothing selected the whole list is emptied.
        /// </summary>
        private void ClearSelectedOrAllSavedItems()
        {
            _showLoadedStatus = false;
            var selectedEntries = _savedDreamList.SelectedItems.OfType<DreamData>().ToList();

            if (selectedEntries.Count > 0)
            {
                foreach (var entry in selectedEntries)
                {
                    _savedItems.Remove(entry);
                }
            }
            else
            {
                _savedItems.Clear();
            }

            RefreshSavedList();
        }

        /// <summary>
        /// Skips items whose Text and Source match a saved entry, including items added earlier in
        /// the same call, so a duplicate selection is added once; with no additions, nothing is
        /// refreshed.
        /// </summary>
        private bool AddEntriesToSaved(IEnumerable<DreamData> items)
        {
            bool addedAny = false;

            foreach (var item in items)
            {
                if (_savedItems.Any(x => x.Text == item.Text && x.Source == item.Source))
                {
                    continue;
                }

                _savedItems.Add(item);
                addedAny = true;
            }

            if (addedAny)
            {
                _showLoadedStatus = false;
                RefreshSavedList();
            }

            return addedAny;
        }

        private void RefreshSavedList()
        {
            // Re-sorting on every refresh keeps volume, page, text order whatever order items
            // arrived in.
            _savedItems = SortDreams(_savedItems);
            _savedDreamList.BeginUpdate();
            _savedDreamList.Items.Clear();

            foreach (var item in _savedItems)
            {
                _savedDreamList.Items.Add(item);
            }

            _savedDreamList.EndUpdate();
            UpdateHorizontalScroll(_savedDreamList);
            UpdateStatusLabel(showLoadedMessage: false);
        }

        /// <summary>
        /// A page search runs only when unlocked and the query is all digits that fit an int;
        /// otherwise it is a case-insensitive substring match. "45" lists entries ending in "- 45",
        /// "0" lists entries without a parsable page, and an eleven-digit number fails TryParse and
        /// becomes a substring search.
        /// </summary>
        private void PerformLiveSearch(string q)
        {
            int page = 0;
            // page needs a value up front because the out argument is skipped when an earlier
            // condition short-circuits.
            bool isNumSearch = _numericSearchUnlocked && q.All(char.IsDigit) && int.TryParse(q, out page);
            var results = isNumSearch
                ? _masterData.Where(x => x.PageNumber == page).ToList()
                : _masterData.Where(x => x.Text.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

            _liveResultsList.BeginUpdate();
            _liveResultsList.Items.Clear();
            foreach (var r in results) _liveResultsList.Items.Add(r);
            _liveResultsList.EndUpdate();
            UpdateHorizontalScroll(_liveResultsList);
            UpdateStatusLabel(showLoadedMessage: false);
        }

        /// <summary>
        /// Returns true only on the call that performs the unlock; every call afterwards returns
        /// false, so queries then run normally.
        /// </summary>
        private bool HandleNumericSearchUnlock(string text)
        {
            if (_numericSearchUnlocked)
            {
                return false;
            }

            if (text == "777")
            {
                _numericSearchUnlocked = true;
                _statusLabel.ForeColor = Color.DarkGreen;
                _statusLabel.Text = "Търсенето по числа е включено до затваряне на програмата.";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Before unlock, digits are removed and whitespace runs collapsed, so "sea 12 shore"
        /// becomes "sea shore"; after unlock the text passes through unchanged.
        /// </summary>
        private string BuildSearchQuery(string text)
        {
            if (_numericSearchUnlocked)
            {
                return text;
            }

            var lettersOnly = new string(text.Where(c => !char.IsDigit(c)).ToArray());
            lettersOnly = Regex.Replace(lettersOnly, @"\s+", " ").Trim();
            return lettersOnly;
        }

        /// <summary>
        /// When unlocked, any digit lowers the minimum to one character, so "a1" runs a text
        /// search; every other query needs three characters.
        /// </summary>
        private int GetMinimumSearchLength(string query)
        {
            if (_numericSearchUnlocked && query.Any(char.IsDigit))
            {
                return 1;
            }

            return 3;
        }

        /// <summary>
        /// The loaded message needs both the argument and the flag, so once the flag is cleared,
        /// callers passing true still get the counts.
        /// </summary>
        private void UpdateStatusLabel(bool showLoadedMessage = false)
        {
            _statusLabel.ForeColor = Color.DarkGreen;

            if (showLoadedMessage && _showLoadedStatus)
            {
                _statusLabel.Text = $"Готово! Заредени: {_masterData.Count} записа.";
                return;
            }

            string savedStatus = _savedItems.Count == 1 ? "1 символ добавен" : $"{_savedItems.Count} символа добавени";
            _statusLabel.Text = $"Резултати от търсенето: {_liveResultsList.Items.Count}{Environment.NewLine}Моят сън: {savedStatus}";
        }

        /// <summary>
        /// Each resource whose name ends with a volume file name is read under that volume's label;
        /// the label's digits give VolumeNumber, and its text matches the prefix that
        /// DrawDreamListItem colours. An exception stops loading silently and keeps the entries
        /// already added.
        /// </summary>
        private void LoadVolumes()
        {
            try
            {
                var asm = Assembly.GetExecutingAssembly();
                foreach (var res in asm.GetManifestResourceNames())
                {
                    if (res.EndsWith("Tom 1.txt", StringComparison.OrdinalIgnoreCase))
                        _masterData.AddRange(ReadFromStream(asm.GetManifestResourceStream(res), "ТОМ 1"));

                    if (res.EndsWith("Tom 2.txt", StringComparison.OrdinalIgnoreCase))
                        _masterData.AddRange(ReadFromStream(asm.GetManifestResourceStream(res), "ТОМ 2"));
                }
            }
            catch { }
        }

        /// <summary>
        /// A missing file or a null result leaves the list as it is; any read or parse failure
        /// resets it to empty without telling the user.
        /// </summary>
        private void LoadFrequentDreams()
        {
            try
            {
                if (!File.Exists(_frequentDreamsPath))
                {
                    return;
                }

                string json = File.ReadAllText(_frequentDreamsPath, System.Text.Encoding.UTF8);
                var loaded = JsonSerializer.Deserialize<List<DreamData>>(json);
                if (loaded != null)
                {
                    _frequentDreams = SortDreams(loaded);
                }
            }
            catch
            {
                _frequentDreams = new List<DreamData>();
            }
        }

        /// <summary>
        /// Stores new DreamData copies and skips entries whose Text and Source are already present;
        /// the list is re-sorted and written only if something was added.
        /// </summary>
        private void AddToFrequentDreams(IEnumerable<DreamData> items)
        {
            bool added = false;
            foreach (var item in items)
            {
                if (_frequentDreams.Any(x => x.Text == item.Text && x.Source == item.Source))
                {
                    continue;
                }

                _frequentDreams.Add(new DreamData { Source = item.Source, Text = item.Text });
                added = true;
            }

            if (!added)
            {
                return;
            }

            _frequentDreams = SortDreams(_frequentDreams);
            SaveFrequentDreams();
        }

        private void SaveFrequentDreams()
        {
            try
            {
                // The whole list is written each time. If the write fails, the in-memory list is
                // kept as it is and the user is told.
                string json = JsonSerializer.Serialize(_frequentDreams, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(_frequentDreamsPath, json, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Често сънуваните символи не бяха запазени.{Environment.NewLine}{ex.Message}", "Грешка при запис", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OpenFrequentDreamsWindow()
        {
            using var dialog = new FrequentDreamsForm(_frequentDreams, SaveFrequentDreams);
            dialog.ShowDialog(this);
        }

        // Helper methods 
        private void TrySetFormIcon()
        {
            // Tries icon.ico in the base directory, then in the startup folder, and otherwise uses
            // the executable's associated icon; any failure keeps the default icon.
            try
            {
                string iconPath = Path.Combine(AppContext.BaseDirectory, "icon.ico");
                if (!File.Exists(iconPath))
                {
                    iconPath = Path.Combine(Application.StartupPath, "icon.ico");
                }

                if (File.Exists(iconPath))
                {
                    Icon = new Icon(iconPath);
                }
                else
                {
                    Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a new list ordered by volume digits, then page, then text ignoring case: ТОМ 1
        /// page 0, ТОМ 1 page 12, ТОМ 2 page 3, and a source without digits sorts last.
        /// </summary>
        internal static List<DreamData> SortDreams(IEnumerable<DreamData> items)
        {
            return items
                .OrderBy(x => x.VolumeNumber)
                .ThenBy(x => x.PageNumber)
                .ThenBy(x => x.Text, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Sets the extent only when the widest measured item exceeds the client width, adding 10
        /// pixels: 700 in a 573-pixel client gives 710, while 400 gives 0.
        /// </summary>
        internal static void UpdateHorizontalScroll(ListBox listBox)
        {
            int maxW = 0;
            using (var g = listBox.CreateGraphics())
            {
                foreach (var item in listBox.Items)
                {
                    var text = listBox.GetItemText(item) ?? string.Empty;
                    var size = TextRenderer.MeasureText(g, text, listBox.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding);
                    if (size.Width > maxW)
                    {
                        maxW = size.Width;
                    }
                }

                listBox.HorizontalScrollbar = true;
                listBox.HorizontalExtent = maxW > listBox.ClientSize.Width ? maxW + 10 : 0;
            }
        }

        /// <summary>
        /// Uses the measured "Ag" height plus 4, with 22 as the minimum: a 20-pixel line gives 24,
        /// and a 15-pixel line gives 22.
        /// </summary>
        internal static void ConfigureDreamListBox(ListBox listBox)
        {
            const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
            var textSize = TextRenderer.MeasureText("Ag", listBox.Font, new Size(int.MaxValue, int.MaxValue), flags);
            listBox.ItemHeight = Math.Max(textSize.Height + 4, 22);
        }

        /// <summary>
        /// Paints the whole line, then repaints the volume prefix in dark green at the same spot;
        /// the guard covers the -1 index raised for an empty list.
        /// </summary>
        internal static void DrawDreamListItem(ListBox listBox, DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index < 0 || e.Index >= listBox.Items.Count)
            {
                return;
            }

            string displayText = listBox.GetItemText(listBox.Items[e.Index]) ?? string.Empty;
            // Matches the "[ТОМ n] " prefix that ToString produces, trailing spaces included;
            // lines from other sources are drawn in one colour.
            var volumeMatch = Regex.Match(displayText, @"^\[(ТОМ\s+\d+)\]\s*");
            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Color foreColor = isSelected ? SystemColors.HighlightText : listBox.ForeColor;
            Color backColor = isSelected ? SystemColors.Highlight : listBox.BackColor;
            const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;

            var textRect = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, Math.Max(0, e.Bounds.Width - 4), e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, displayText, listBox.Font, textRect, foreColor, backColor, flags);

            if (volumeMatch.Success)
            {
                string volumeText = volumeMatch.Value;
                Size volumeSize = TextRenderer.MeasureText(e.Graphics, volumeText, listBox.Font, new Size(int.MaxValue, int.MaxValue), flags);
                // The badge starts where the full text starts and is as wide as the measured
                // prefix, so its fill covers only the prefix drawn earlier.
                var volumeBadgeRect = new Rectangle(textRect.Left, textRect.Top, volumeSize.Width, textRect.Height);

                using var backgroundBrush = new SolidBrush(backColor);
                e.Graphics.FillRectangle(backgroundBrush, volumeBadgeRect);
                TextRenderer.DrawText(e.Graphics, volumeText, listBox.Font, volumeBadgeRect, Color.DarkGreen, backColor, flags);
            }

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// A null stream, which is what is returned for a missing resource, gives an empty list;
        /// each non-blank line becomes one trimmed entry tagged with the label.
        /// </summary>
        private static List<DreamData> ReadFromStream(Stream stream, string label)
        {
            var list = new List<DreamData>();
            if (stream == null)
            {
                return list;
            }

            using var reader = new StreamReader(stream, System.Text.Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    list.Add(new DreamData { Source = label, Text = line.Trim() });
                }
            }
            return list;
        }
    }
}
