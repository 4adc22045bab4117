/*
 * Starts the editor, but only after GameData.LoadGameData succeeds; on failure it shows a message
 * and exits before the window opens.
 */
using System;
using System.Windows.Forms;
using WuxiaPre.Game;
namespace WuxiaPre
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            if (!GameData.LoadGameData())
            {
                MessageBox.Show("GameData.txt is missing.", "WuxiaPre");
                return;
            }
            Application.Run(new MainForm());
        }
    }
}
