/*
 * Reads and writes save files as JSON through Newtonsoft.Json without mapping them to fixed
 * classes. Title files list the save slots, and each slot's Id and IsAuto choose the path of its
 * full save file. A loaded save is held as a JObject inside SaveObject, whose properties and
 * add/remove methods edit that object directly, so StoreSaveObject writes back every change made
 * through them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WuxiaPre.Game
{
    public class GameSave
    {
        public static SaveTitleObject[] LoadSaveTitles()
        {
            var saveTitles = _loadSaveTitle(GameConstants.SAVETITLE_FILENAME, false);
            var autoSaveTitles = _loadSaveTitle(GameConstants.AUTOSAVETITLE_FILENAME, true);
            // Manual saves come first, then auto saves; the two kinds can share an Id, and IsAuto
            // tells them apart.
            return saveTitles.Concat(autoSaveTitles).ToArray();
        }
        private static SaveTitleObject[] _loadSaveTitle(string fileName, bool isAuto)
        {
            List<SaveTitleObject> objs = new List<SaveTitleObject>();
            string fp = GameConstants.SAVE_PATH + fileName;
            // A missing title file yields no entries instead of an error.
            if (File.Exists(fp))
            {
                string json = File.ReadAllText(fp);
                JArray jar = JsonConvert.DeserializeObject(json) as JArray;
                for (int i = 0; i < jar.Count; i++)
                {
                    var jo = jar[i];
                    // Empty slots are skipped, but Id is still the slot's index in the array, so
                    // slot 3 keeps Id 3 even when slots 0 to 2 are empty.
                    if (jo.Value<bool>("m_bHaveData"))
                    {
                        objs.Add(new SaveTitleObject
                        {
                            Id = i,
                            Time = jo.Value<string>("m_strTrueYear"),
                            PlaceName = jo.Value<string>("m_strPlaceImageName"),
                            IsAuto = isAuto
                        });
                    }
                }
            }
            return objs.ToArray();
        }
        public static SaveObject LoadSaveObject(SaveTitleObject saveTitle)
        {
            SaveObject save = null;
            // Any read or parse failure is swallowed, so callers get null both for a broken file
            // and for JSON whose top level is not an object.
            try
            {
                string fp = saveTitle.SaveFilePath;
                string json = File.ReadAllText(fp);
                JObject jo = JsonConvert.DeserializeObject(json) as JObject;
                if (jo != null)
                {
                    save = new SaveObject(jo);
                }
            }
            catch (Exception)
            {
            }
            return save;
        }
        public static void StoreSaveObject(SaveTitleObject saveTitle, SaveObject save)
        {
            // Serializes the same JObject that was loaded, including every edit made through
            // SaveObject, and replaces the file's contents.
            string json = JsonConvert.SerializeObject(save.ToJsonObject());
            File.WriteAllText(saveTitle.SaveFilePath, json);
        }
    }
    public class SaveTitleObject
    {
        public int Id;
        public string Time;
        public string PlaceName;
        public bool IsAuto;
        public string SaveFilePath
        {
            get
            {
                // Id fills placeholder {0} of the file-name format that IsAuto selects.
                return GameConstants.SAVE_PATH + string.Format(
                    (IsAuto ? GameConstants.AUTOSAVE_FILE_FORMAT : GameConstants.SAVE_FILE_FORMAT), Id);
            }
        }
        public override string ToString()
        {
            return string.Format((IsAuto ? GameConstants.AUTOSAVE_FILE_FORMAT : GameConstants.SAVE_FILE_FORMAT) + " - {1}", Id, Time);
        }
    }
    public class SaveObject
    {
        /// <summary>
        /// Holds the parsed save itself; every property reads and writes its fields by key.
        /// </summary>
        private JObject _coreObject;
        /// <summary>
        /// Filled on the first read of CurrentNPCs and kept after that, so later changes to
        /// m_NpcList in _coreObject are not seen through it.
        /// </summary>
        private NPCObject[] _npcs;
        public SaveObject(JObject coreObject)
        {
            _coreObject = coreObject;
        }
        public JObject ToJsonObject()
        {
            return _coreObject;
        }
        public int Money
        {
            get { return _coreObject.Value<int>("m_iMoney"); }
            set
            {
                _coreObject["m_iMoney"] = value;
            }
        }
        public int AttributePoints
        {
            get { return _coreObject.Value<int>("m_iAttributePoints"); }
            set
            {
                _coreObject["m_iAttributePoints"] = value;
            }
        }
        public int Difficulty
        {
            get { return _coreObject.Value<int>("m_iBattleDifficulty"); }
            set
            {
                _coreObject["m_iBattleDifficulty"] = value;
            }
        }

        public TeamMemberObject[] CurrentTeamMembers
        {
            get
            {
                var ja = _coreObject.Value<JArray>("m_TeammateList");
                // Builds new wrappers on every read, so two reads return different objects for the
                // same members.
                return ja.Select(j => new TeamMemberObject(j)).ToArray();
            }
        }
        public bool RemoveTeamMember(TeamMemberObject obj)
        {
            // Null and members listed in CORE_TEAMMEMBERS are refused; otherwise the method
            // returns true whether or not the token was found in the list.
            if (obj == null || GameConstants.CORE_TEAMMEMBERS.Contains(obj.Id))
                return false;
            _coreObject.Value<JArray>("m_TeammateList").Remove(obj.ToJson());
            return true;
        }
        public TeamMemberObject AddTeamMember(RoleData data)
        {
            // Returns null for null data, for a team already at MAX_TEAMMEMBERS, or for a role
            // whose Id is already in the team; each check rebuilds CurrentTeamMembers.
            if (data == null
                || CurrentTeamMembers.Count() == GameConstants.MAX_TEAMMEMBERS
                || CurrentTeamMembers.Count(t => t.Id == data.Id) > 0)
                return null;
            TeamMemberObject obj = new TeamMemberObject(data);
            _coreObject.Value<JArray>("m_TeammateList").Add(obj.ToJson());
            return obj;
        }

        public ItemObject[] CurrentItems
        {
            get
            {
                var ja = _coreObject.Value<JArray>("m_BackpackList");
                return ja.Select(j => new ItemObject(j)).ToArray();
            }
        }
        public bool RemoveItem(ItemObject obj)
        {
            if (obj == null)
                return false;
            // As in RemoveTeamMember, true only means obj was not null, because the result of
            // JArray.Remove is ignored.
            _coreObject.Value<JArray>("m_BackpackList").Remove(obj.ToJson());
            return true;
        }
        public ItemObject AddItem(ItemData data)
        {
            // Only a duplicate Id stops an item from being added; the backpack has no size check
            // here.
            if (data == null
                || CurrentItems.Count(t => t.Id == data.Id) > 0)
                return null;
            ItemObject obj = new ItemObject(data);
            _coreObject.Value<JArray>("m_BackpackList").Add(obj.ToJson());
            return obj;
        }
        public NPCObject[] CurrentNPCs
        {
            get
            {
                if (_npcs == null)
                {
                    JArray ja = _coreObject.Value<JArray>("m_NpcList");
                    _npcs = ja.Select(j => new NPCObject(j)).ToArray();
                }
                return _npcs;
            }
        }
    }
}
