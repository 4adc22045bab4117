/*
 * Builds a single Windows Forms window that lists save slots, opens the chosen slot's save and
 * edits money, attribute points, difficulty, the team and the backpack. Choosing a slot sets
 * _saveTitle and _save, which every button reads. The Add and Remove buttons change _save at once
 * and then redraw the lists. The numeric fields reach _save only when Save copies them in and
 * writes the file. NPCs are shown but can't be edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WuxiaPre.Game;
namespace WuxiaPre
{
    /// <summary>
    /// The save editor's one window; controls are laid out in code.
    /// </summary>
    public class MainForm : Form
    {
        private ListBox _slots = new ListBox();
        private NumericUpDown _money = new NumericUpDown();
        private NumericUpDown _attributePoints = new NumericUpDown();
        private NumericUpDown _difficulty = new NumericUpDown();
        private ListBox _team = new ListBox();
        private ComboBox _roles = new ComboBox();
        private ListBox _items = new ListBox();
        private ComboBox _allItems = new ComboBox();
        private ListBox _npcs = new ListBox();
        /// <summary>
        /// Both stay null until a slot is chosen, and _save also stays null when the slot's file
        /// can't be read; _store and the edit buttons change nothing while _save is null.
        /// </summary>
        private SaveTitleObject _saveTitle;
        private SaveObject _save;

        public MainForm()
        {
            Text = "WuxiaPre";
            ClientSize = new Size(840, 420);
            _place(new Label { Text = "Slots" }, 10, 10, 200, 20);
            _place(_slots, 10, 30, 200, 340);
            // Slot titles are read once, when the window is built.
            _slots.Items.AddRange(GameSave.LoadSaveTitles());
            _slots.SelectedIndexChanged += (s, e) => _openSlot();

            _place(new Label { Text = "Money" }, 220, 10, 140, 20);
            _place(_money, 220, 30, 140, 20);
            _place(new Label { Text = "Attribute points" }, 220, 60, 140, 20);
            _place(_attributePoints, 220, 80, 140, 20);
            _place(new Label { Text = "Difficulty" }, 220, 110, 140, 20);
            _place(_difficulty, 220, 130, 140, 20);
            // The full int range lets any stored value be shown, since setting Value outside
            // Minimum..Maximum throws; the (int) casts in _store then can't overflow.
            foreach (NumericUpDown n in new[] { _money, _attributePoints, _difficulty })
            {
                n.Minimum = int.MinValue;
                n.Maximum = int.MaxValue;
            }
            _button("Save", 220, 170, (s, e) => _store());

            _editColumn("Team", 370, _team, _roles, GameData.AllRoles);
            // A non-null result is the new wrapper; null means the save refused the add.
            _editButton("Add", 370, () => _save.AddTeamMember(_roles.SelectedItem as RoleData) != null,
                "Refused: no role chosen, the team is full, or the role is already in the team.");
            _editButton("Remove", 450, () => _save.RemoveTeamMember(_team.SelectedItem as TeamMemberObject),
                "Refused: no member chosen, or a core member.");

            _editColumn("Backpack", 530, _items, _allItems, GameData.AllItems);
            _editButton("Add", 530, () => _save.AddItem(_allItems.SelectedItem as ItemData) != null,
                "Refused: no item chosen, or the item is already in the backpack.");
            _editButton("Remove", 610, () => _save.RemoveItem(_items.SelectedItem as ItemObject),
                "Refused: no item chosen.");

            _place(new Label { Text = "NPCs" }, 690, 10, 140, 20);
            _place(_npcs, 690, 30, 140, 340);
        }

        private void _place(Control c, int x, int y, int width, int height)
        {
            c.SetBounds(x, y, width, height);
            Controls.Add(c);
        }

        private void _button(string text, int x, int y, EventHandler click)
        {
            Button b = new Button { Text = text };
            b.Click += click;
            _place(b, x, y, 70, 25);
        }

        // The team or backpack column: its list, and a combo of all that can be added to it.
        private void _editColumn(string title, int x, ListBox list, ComboBox choices, object[] all)
        {
            _place(new Label { Text = title }, x, 10, 150, 20);
            _place(list, x, 30, 150, 250);
            _place(choices, x, 290, 150, 20);
            // DropDownList stops typed text, so SelectedItem is either one of the listed entries
            // or null, which the as-casts and the edits' refusals handle.
            choices.DropDownStyle = ComboBoxStyle.DropDownList;
            choices.Items.AddRange(all);
        }

        // A team or backpack edit: shows the refusal when the edit returns false, then the new lists.
        private void _editButton(string text, int x, Func<bool> edit, string refusal)
        {
            _button(text, x, 320, (s, e) =>
            {
                // With no save open a click only clears the lists; the refusal shows only when an
                // edit on an open save returns false.
                if (_save != null && !edit())
                    MessageBox.Show(refusal);
                _showLists();
            });
        }

        private void _openSlot()
        {
            _saveTitle = _slots.SelectedItem as SaveTitleObject;
            // LoadSaveObject returns null for a file that isn't a JSON object, as the tests check;
            // the message separates that case from having no selection.
            _save = _saveTitle == null ? null : GameSave.LoadSaveObject(_saveTitle);
            if (_saveTitle != null && _save == null)
                MessageBox.Show("The save file of this slot can't be read.");
            // Cleared before refilling, so a failed load leaves no NPCs from the previous slot.
            _npcs.Items.Clear();
            if (_save != null)
            {
                _money.Value = _save.Money;
                _attributePoints.Value = _save.AttributePoints;
                _difficulty.Value = _save.Difficulty;
                _npcs.Items.AddRange(_save.CurrentNPCs);
            }
            _showLists();
        }

        private void _showLists()
        {
            _team.Items.Clear();
            _items.Items.Clear();
            if (_save == null)
                return;
            // Rebuilt from the save after every edit; the Clear above drops any selection.
            _team.Items.AddRange(_save.CurrentTeamMembers);
            _items.Items.AddRange(_save.CurrentItems);
        }

        private void _store()
        {
            if (_save == null)
                return;
            // The numeric fields reach the save only here, so their edits are lost if another slot
            // is opened first.
            _save.Money = (int)_money.Value;
            _save.AttributePoints = (int)_attributePoints.Value;
            _save.Difficulty = (int)_difficulty.Value;
            // Writes the whole save, including team and backpack edits already made through the
            // buttons.
            GameSave.StoreSaveObject(_saveTitle, _save);
        }
    }
}
