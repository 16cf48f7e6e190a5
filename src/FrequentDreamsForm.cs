/*
 * Shows a list of dream entries in a fixed dialog and lets the user delete selected entries, or
 * all of them, from a right-click menu. The constructor builds the controls and fills them through
 * RefreshList. RefreshList re-sorts the caller's list in place with MainForm.SortDreams, reloads
 * the list box and updates the count label. Every deletion edits the caller's list directly, calls
 * the supplied save callback, then refreshes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace dreambook
{
    /// <summary>
    /// Frequent dreams window.
    /// </summary>
    public class FrequentDreamsForm : Form
    {
        /// <summary>
        /// This is the caller's own list, not a copy, so sorting and deletions done here also
        /// change it for the caller.
        /// </summary>
        private readonly List<DreamData> _items;
        /// <summary>
        /// Called once after each deletion, before the list is redrawn.
        /// </summary>
        private readonly Action _saveChanges;

        private readonly Label _countLabel;
        private readonly ListBox _list;

        public FrequentDreamsForm(List<DreamData> items, Action saveChanges)
        {
            _items = items;
            _saveChanges = saveChanges;

            Text = "Често сънувани";
            ClientSize = new Size(620, 420);
            BackColor = Color.FromArgb(245, 245, 245);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            TrySetIcon();

            _countLabel = new Label
            {
                Font = new Font("Arial", 10, FontStyle.Bold),
                ForeColor = Color.DarkGreen,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
                Left = 15,
                Top = 15,
                Width = 400,
                Height = 24
            };

            var box = new GroupBox
            {
                Text = "Списък",
                Left = 15,
                Top = 50,
                Width = 590,
                Height = 310,
                Font = new Font("Arial", 9, FontStyle.Bold),
                ForeColor = Color.FromArgb(231, 76, 60)
            };

            var border = new Panel
            {
                Left = 10,
                Top = 22,
                Width = 570,
                Height = 278,
                BackColor = Color.FromArgb(33, 150, 243),
                Padding = new Padding(1)
            };

            // MultiSimple lets each click toggle an item, so several entries can be chosen for
            // deletion. OwnerDrawFixed passes painting to the DrawItem handler below.
            _list = new ListBox
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 11f),
                BorderStyle = BorderStyle.None,
                DrawMode = DrawMode.OwnerDrawFixed,
                IntegralHeight = false,
                SelectionMode = SelectionMode.MultiSimple
            };

            MainForm.ConfigureDreamListBox(_list);
            // Painting is required because DrawMode is owner-drawn; without this handler the items
            // would not show their text.
            _list.DrawItem += (s, e) => MainForm.DrawDreamListItem(_list, e);

            var menu = new ContextMenuStrip();
            var clear = new ToolStripMenuItem("Изчисти");
            clear.Click += (s, e) => ClearSelectedOrAll();
            menu.Items.Add(clear);
            _list.ContextMenuStrip = menu;

            _list.MouseDown += List_MouseDown;

            border.Controls.Add(_list);
            box.Controls.Add(border);

            var btnClose = new Button
            {
                Text = "Затвори",
                Left = 255,
                Top = 372,
                Width = 100,
                Height = 32
            };
            btnClose.Click += (s, e) => Close();

            Controls.Add(_countLabel);
            Controls.Add(box);
            Controls.Add(btnClose);

            RefreshList();
        }

        private void List_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            // Right-clicking an unselected item makes it the only selection, so the menu acts on
            // the item under the pointer. Right-clicking inside an existing selection keeps that
            // selection, and clicking empty space changes nothing.
            int index = _list.IndexFromPoint(e.Location);
            if (index != ListBox.NoMatches && !_list.GetSelected(index))
            {
                _list.ClearSelected();
                _list.SetSelected(index, true);
            }
        }

        private void ClearSelectedOrAll()
        {
            // Selected items are collected first. If none are selected, the whole list is emptied;
            // otherwise only they are removed, so two selected out of five leaves three.
            var selected = _list.SelectedItems.OfType<DreamData>().ToList();

            if (selected.Count > 0)
            {
                foreach (var d in selected)
                    _items.Remove(d);
            }
            else
            {
                _items.Clear();
            }

            _saveChanges();
            RefreshList();
        }

        private void RefreshList()
        {
            // The sorted sequence is written back into the caller's list so that the stored order
            // and the displayed order match.
            var sorted = MainForm.SortDreams(_items);
            _items.Clear();
            _items.AddRange(sorted);

            // BeginUpdate and EndUpdate hold off repainting while all items are re-added.
            _list.BeginUpdate();
            _list.Items.Clear();

            foreach (var d in _items)
                _list.Items.Add(d);

            _list.EndUpdate();

            _list.HorizontalScrollbar = true;
            MainForm.UpdateHorizontalScroll(_list);

            // Total number of dream symbols currently present/inserted.
            _countLabel.Text = $"Общо добавени символи: {_items.Count}";
        }

        /// <summary>
        /// Prefers icon.ico next to the executable and falls back to the executable's associated
        /// icon. Any failure leaves the default form icon.
        /// </summary>
        private void TrySetIcon()
        {
            try
            {
                string iconPath = Path.Combine(AppContext.BaseDirectory, "icon.ico");
                if (File.Exists(iconPath))
                    Icon = new Icon(iconPath);
                else
                    Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch
            {
            }
        }
    }
}
