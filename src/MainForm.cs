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
        private SaveTitleObject _saveTitle;
        private SaveObject _save;

        public MainForm()
        {
            Text = "WuxiaPre";
            ClientSize = new Size(840, 420);
            _place(new Label { Text = "Slots" }, 10, 10, 200, 20);
            _place(_slots, 10, 30, 200, 340);
            _slots.Items.AddRange(GameSave.LoadSaveTitles());
            _slots.SelectedIndexChanged += (s, e) => _openSlot();

            _place(new Label { Text = "Money" }, 220, 10, 140, 20);
            _place(_money, 220, 30, 140, 20);
            _place(new Label { Text = "Attribute points" }, 220, 60, 140, 20);
            _place(_attributePoints, 220, 80, 140, 20);
            _place(new Label { Text = "Difficulty" }, 220, 110, 140, 20);
            _place(_difficulty, 220, 130, 140, 20);
            foreach (NumericUpDown n in new[] { _money, _attributePoints, _difficulty })
            {
                n.Minimum = int.MinValue;
                n.Maximum = int.MaxValue;
            }
            _button("Save", 220, 170, (s, e) => _store());

            _place(new Label { Text = "Team" }, 370, 10, 150, 20);
            _place(_team, 370, 30, 150, 250);
            _place(_roles, 370, 290, 150, 20);
            _roles.DropDownStyle = ComboBoxStyle.DropDownList;
            _roles.Items.AddRange(GameData.AllRoles);
            _button("Add", 370, 320, (s, e) =>
            {
                if (_save != null && _save.AddTeamMember(_roles.SelectedItem as RoleData) == null)
                    MessageBox.Show("Refused: no role chosen, the team is full, or the role is already in the team.");
                _showLists();
            });
            _button("Remove", 450, 320, (s, e) =>
            {
                if (_save != null && !_save.RemoveTeamMember(_team.SelectedItem as TeamMemberObject))
                    MessageBox.Show("Refused: no member chosen, or a core member.");
                _showLists();
            });

            _place(new Label { Text = "Backpack" }, 530, 10, 150, 20);
            _place(_items, 530, 30, 150, 250);
            _place(_allItems, 530, 290, 150, 20);
            _allItems.DropDownStyle = ComboBoxStyle.DropDownList;
            _allItems.Items.AddRange(GameData.AllItems);
            _button("Add", 530, 320, (s, e) =>
            {
                if (_save != null && _save.AddItem(_allItems.SelectedItem as ItemData) == null)
                    MessageBox.Show("Refused: no item chosen, or the item is already in the backpack.");
                _showLists();
            });
            _button("Remove", 610, 320, (s, e) =>
            {
                if (_save != null && !_save.RemoveItem(_items.SelectedItem as ItemObject))
                    MessageBox.Show("Refused: no item chosen.");
                _showLists();
            });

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

        private void _openSlot()
        {
            _saveTitle = _slots.SelectedItem as SaveTitleObject;
            _save = _saveTitle == null ? null : GameSave.LoadSaveObject(_saveTitle);
            if (_saveTitle != null && _save == null)
                MessageBox.Show("The save file of this slot can't be read.");
            if (_save != null)
            {
                _money.Value = _save.Money;
                _attributePoints.Value = _save.AttributePoints;
                _difficulty.Value = _save.Difficulty;
            }
            _showLists();
            _npcs.Items.Clear();
            if (_save != null)
                _npcs.Items.AddRange(_save.CurrentNPCs);
        }

        private void _showLists()
        {
            _team.Items.Clear();
            _items.Items.Clear();
            if (_save == null)
                return;
            _team.Items.AddRange(_save.CurrentTeamMembers);
            _items.Items.AddRange(_save.CurrentItems);
        }

        private void _store()
        {
            if (_save == null)
                return;
            _save.Money = (int)_money.Value;
            _save.AttributePoints = (int)_attributePoints.Value;
            _save.Difficulty = (int)_difficulty.Value;
            GameSave.StoreSaveObject(_saveTitle, _save);
        }
    }
}
