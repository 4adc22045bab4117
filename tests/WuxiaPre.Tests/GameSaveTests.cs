/*
 * Holds xUnit tests of save listing, loading, storing and editing, all run against real files
 * under GameConstants.SAVE_PATH. Most tests start from WriteAndOpen, which writes a known save
 * into slot 0 and loads it. Each test therefore begins from the same content, whatever an earlier
 * test stored. The tests run one at a time, as the assembly attribute in GameDataTests sets.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using WuxiaPre.Game;
using Xunit;

namespace WuxiaPre.Tests
{
    public class GameSaveTests
    {
        /// <summary>
        /// Only Id is set; the save file path is read from this title.
        /// </summary>
        private static readonly SaveTitleObject Slot = new SaveTitleObject { Id = 0 };

        // Writes a save with a team of the core member and role 2, a backpack of item 1 and
        // NPCs 3 and 4, into slot 0, and opens it.
        private static SaveObject WriteAndOpen()
        {
            Directory.CreateDirectory(GameConstants.SAVE_PATH);
            // Newtonsoft.Json's parser accepts the single quotes; m_strOther is a field the editor
            // never touches, used to check that storing keeps it.
            File.WriteAllText(Slot.SaveFilePath, "{'m_iMoney':10,'m_iAttributePoints':1,'m_iBattleDifficulty':0,'m_strOther':'kept'," +
                "'m_TeammateList':[{'m_iId':1},{'m_iId':2}],'m_BackpackList':[{'m_iId':1}],'m_NpcList':[{'m_iId':3},{'m_iId':4}]}");
            return GameSave.LoadSaveObject(Slot);
        }

        [Fact]
        public void ListsSlotsWithDataRegularBeforeAuto()
        {
            Directory.CreateDirectory(GameConstants.SAVE_PATH);
            File.WriteAllText(GameConstants.SAVE_PATH + GameConstants.SAVETITLE_FILENAME,
                "[{'m_bHaveData':true,'m_strTrueYear':'Y1'},{'m_bHaveData':false},{'m_bHaveData':true,'m_strTrueYear':'Y2'}]");
            File.WriteAllText(GameConstants.SAVE_PATH + GameConstants.AUTOSAVETITLE_FILENAME,
                "[{'m_bHaveData':true,'m_strTrueYear':'Y3'}]");
            SaveTitleObject[] titles = GameSave.LoadSaveTitles();
            // Only entries with m_bHaveData are listed, regular ones first. The regular file gives
            // ids 0 and 2, skipping the empty entry 1, and the auto file gives id 0 again, told
            // apart by IsAuto.
            Assert.Equal(new[] { 0, 2, 0 }, titles.Select(t => t.Id));
            Assert.Equal(new[] { false, false, true }, titles.Select(t => t.IsAuto));
            Assert.Equal("Y2", titles[1].Time);
            Assert.Equal(GameConstants.SAVE_PATH + string.Format(GameConstants.SAVE_FILE_FORMAT, 2), titles[1].SaveFilePath);
            Assert.Equal(GameConstants.SAVE_PATH + string.Format(GameConstants.AUTOSAVE_FILE_FORMAT, 0), titles[2].SaveFilePath);
        }

        [Fact]
        public void OpensOnlyJsonObjects()
        {
            Assert.Equal(10, WriteAndOpen().Money);
            File.WriteAllText(Slot.SaveFilePath, "not json");
            Assert.Null(GameSave.LoadSaveObject(Slot));
            File.WriteAllText(Slot.SaveFilePath, "[]");
            Assert.Null(GameSave.LoadSaveObject(Slot));
        }

        [Fact]
        public void StoresEditedValuesAndKeepsTheRest()
        {
            SaveObject save = WriteAndOpen();
            save.Money = 5000;
            save.AttributePoints = 7;
            save.Difficulty = 2;
            GameSave.StoreSaveObject(Slot, save);

            SaveObject stored = GameSave.LoadSaveObject(Slot);
            Assert.Equal(new[] { 5000, 7, 2 }, new[] { stored.Money, stored.AttributePoints, stored.Difficulty });
            Assert.Equal("kept", stored.ToJsonObject().Value<string>("m_strOther"));
            Assert.Equal(new[] { 1, 2 }, stored.CurrentTeamMembers.Select(t => t.Id));
        }

        [Fact]
        public void TeamAddAndRemoveWithTheirRefusals()
        {
            SaveObject save = WriteAndOpen();
            Assert.Null(save.AddTeamMember(null));
            // Role 2 is already in the team, so the add is refused with null.
            Assert.Null(save.AddTeamMember(new RoleData { Id = 2 }));
            Assert.Equal(3, save.AddTeamMember(new RoleData { Id = 3 }).Id);
            // Fills the team with fresh ids up to MAX_TEAMMEMBERS; one more add is then refused.
            for (int id = 4; save.CurrentTeamMembers.Length < GameConstants.MAX_TEAMMEMBERS; id++)
                Assert.NotNull(save.AddTeamMember(new RoleData { Id = id }));
            Assert.Null(save.AddTeamMember(new RoleData { Id = 100 }));

            Assert.False(save.RemoveTeamMember(null));
            // Member 1 is the core member, so this removal is refused and it stays, which the
            // count below relies on.
            Assert.False(save.RemoveTeamMember(save.CurrentTeamMembers.First(t => t.Id == 1)));
            Assert.True(save.RemoveTeamMember(save.CurrentTeamMembers.First(t => t.Id == 2)));
            // Storing and reloading shows that the removal reached the file: MAX_TEAMMEMBERS
            // members, less the one removed.
            GameSave.StoreSaveObject(Slot, save);
            int[] ids = GameSave.LoadSaveObject(Slot).CurrentTeamMembers.Select(t => t.Id).ToArray();
            Assert.Equal(GameConstants.MAX_TEAMMEMBERS - 1, ids.Length);
            Assert.DoesNotContain(2, ids);
        }

        [Fact]
        public void BackpackAddAndRemove()
        {
            SaveObject save = WriteAndOpen();
            // Item 1 is already in the backpack, so adding it again is refused.
            Assert.Null(save.AddItem(new ItemData { Id = 1 }));
            Assert.Equal(31, save.AddItem(new ItemData { Id = 31 }).Id);
            // CurrentItems[0] is item 1 from the file; removing it leaves only the added 31, so
            // new items share the list the file's items came from.
            Assert.True(save.RemoveItem(save.CurrentItems[0]));
            Assert.Equal(new[] { 31 }, save.CurrentItems.Select(i => i.Id));
        }

        [Fact]
        public void ListsNpcs()
        {
            Assert.Equal(new[] { 3, 4 }, WriteAndOpen().CurrentNPCs.Select(n => n.Id));
        }
    }
}
