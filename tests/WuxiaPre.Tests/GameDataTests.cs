/*
 * Holds xUnit tests of the game table loader. One test loads the shipped data file from the
 * working folder and checks each table's contents, its lookups and the fallbacks for unknown ids.
 * The other test points the working folder at an empty temp folder and expects loading to fail.
 */
using System;
using System.IO;
using System.Linq;
using WuxiaPre.Game;
using Xunit;

// GameDataTests changes the working folder, which every test reads from.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WuxiaPre.Tests
{
    public class GameDataTests
    {
        [Fact]
        public void ShippedFileFillsEveryTable()
        {
            // The shipped file has blank lines between its sections, as hand-edited files do.
            Assert.True(GameData.LoadGameData());
            Assert.Contains(GameData.AllRoles, r => r.Id == GameConstants.CORE_TEAMMEMBERS[0]);
            Assert.NotEmpty(GameData.AllTalents);
            Assert.NotEmpty(GameData.AllWeaponTypes);
            // Every item type but Unknown must appear among the shipped items, and Unknown must
            // not.
            foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
                Assert.Equal(type != ItemType.Unknown, GameData.AllItems.Any(i => i.Type == type));
            Assert.Equal(GameData.AllItems.Length, GameData.AllItems.Select(i => i.Id).Distinct().Count());
            Assert.Equal(ItemType.Weapon, GameData.GetItemById(GameData.AllItems[0].Id).Type);

            // The routines split into OnlyRoutines and OnlyNeigongs, with none lost or counted
            // twice.
            Assert.Equal(GameData.AllRoutines.Length, GameData.OnlyRoutines.Length + GameData.OnlyNeigongs.Length);
            Assert.All(GameData.OnlyRoutines, r => Assert.Equal(RoutineType.Routine, r.Type));
            RoutineData neigong = GameData.GetRoutineById(GameData.OnlyNeigongs[0].Id);
            Assert.Equal(RoutineType.Neigong, neigong.Type);
            Assert.True(neigong.ExpType > 0);

            // An unknown id still yields an object: a role that prints as the id, and an item and
            // a routine of Unknown type.
            Assert.Equal("9999", GameData.GetRoleById(9999).ToString());
            Assert.Equal(ItemType.Unknown, GameData.GetItemById(9999).Type);
            Assert.Equal(RoutineType.Unknown, GameData.GetRoutineById(9999).Type);
        }

        [Fact]
        public void LoadFailsWithoutTheFile()
        {
            string cwd = Environment.CurrentDirectory;
            // CreateDirectory returns the folder whether or not an earlier run left it, and the
            // test needs it to hold no data file.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WuxiaPreEmpty")).FullName;
            try
            {
                Assert.False(GameData.LoadGameData());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
