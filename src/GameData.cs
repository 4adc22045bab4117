/*
 * Loads a tab-separated game data text file into a static table of named sections, then turns
 * those sections on demand into typed arrays for roles, talents, routines, items and weapon types.
 * LoadGameData must run first, because every All* property reads its section from the cache by key
 * and throws if that section was never loaded. Each All* property parses its rows once and keeps
 * the result. The Get*ById methods search those arrays and return a placeholder named after the id
 * when nothing matches.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
namespace WuxiaPre.Game
{
    public enum ItemType
    {
        Unknown = 0,
        Weapon = 1,
        Armor = 2,
        Accessory = 3,
        Drug = 4,
        Task = 5,
        Book = 6
    }
    public enum RoutineType
    {
        Unknown = 0,
        Routine = 1,
        Neigong = 2
    }
    public static class GameData
    {
        private static readonly string _gameDataFile = "GameData.txt";
        /// <summary>
        /// Maps a section name to its rows, each row already split into tab-separated columns; only
        /// _storeData fills it, and every All* property reads from it.
        /// </summary>
        private static Dictionary<string, List<string[]>> _cache = new Dictionary<string, List<string[]>>();
        /// <summary>
        /// Returns false only when the file is missing. Lines before the first "[Name]" header are
        /// dropped because no section is open yet. Blank lines are skipped.
        /// </summary>
        public static bool LoadGameData()
        {
            if (!File.Exists(_gameDataFile))
                return false;
            using (StreamReader sr = new StreamReader(_gameDataFile))
            {
                string line = sr.ReadLine();
                string currentDataName = null;
                List<string> strs = new List<string>();
                while (line != null)
                {
                    // Trimming also strips leading and trailing tabs, so an empty first or last
                    // column disappears from the row before it is split.
                    line = line.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // A new header closes the previous section; ToArray copies the lines, so
                        // clearing strs afterwards does not touch what was stored.
                        if (currentDataName != null)
                            _storeData(currentDataName, strs.ToArray());
                        // Strips the brackets: "[Roles]" has length 7, so Substring(1, 5) yields
                        // "Roles".
                        currentDataName = line.Substring(1, line.Length - 2);
                        strs.Clear();
                    }
                    else if (line.Length > 0)
                    {
                        strs.Add(line);
                    }

                    line = sr.ReadLine();
                }
                // The last section has no header after it, so it is flushed here once the file
                // ends.
                if (currentDataName != null)
                    _storeData(currentDataName, strs.ToArray());
            }

            return true;
        }
        private static List<string[]> _storeData(string name, string[] data)
        {
            List<string[]> contents;
            // If the name is already cached, the new rows are dropped, so with duplicate section
            // names the first one in the file wins and a later LoadGameData call adds only new
            // sections.
            if (!_cache.TryGetValue(name, out contents))
            {
                contents = new List<string[]>();
                foreach (string line in data)
                {
                    // Columns stay strings; the All* properties parse column 0 as the id and read
                    // column 1 as the name.
                    string[] strs = line.Split(new char[] { '\t' });
                    contents.Add(strs);
                }
                _cache.Add(name, contents);
            }
            return contents;
        }
        private static RoleData[] _roles;
        public static RoleData[] AllRoles
        {
            get
            {
                // Built once on first access; a missing "Roles" section throws
                // KeyNotFoundException, and a non-numeric first column throws from int.Parse.
                if (_roles == null)
                {
                    List<string[]> contents = _cache["Roles"];
                    _roles = new RoleData[contents.Count];
                    for (int i = 0; i < contents.Count; i++)
                    {
                        _roles[i] = new RoleData()
                        {
                            Id = int.Parse(contents[i][0]),
                            Name = contents[i][1]
                        };
                    }
                }
                return _roles;
            }
        }
        public static RoleData GetRoleById(int id)
        {
            // Linear search in which the first row with a matching id wins. An unknown id yields a
            // new object whose Name is the id as text, so 42 becomes "42" and callers never get
            // null.
            RoleData data = AllRoles.Where(t => t.Id == id).FirstOrDefault();
            if (data == null)
                data = new RoleData() { Id = id, Name = id.ToString() };
            return data;
        }
        private static TalentData[] _talents;
        public static TalentData[] AllTalents
        {
            get
            {
                if (_talents == null)
                {
                    List<string[]> contents = _cache["Talent"];
                    _talents = new TalentData[contents.Count];
                    for (int i = 0; i < contents.Count; i++)
                    {
                        _talents[i] = new TalentData()
                        {
                            Id = int.Parse(contents[i][0]),
                            Name = contents[i][1]
                        };
                    }
                }
                return _talents;
            }
        }
        public static TalentData GetTalentById(int id)
        {
            TalentData data = AllTalents.Where(t => t.Id == id).FirstOrDefault();
            if (data == null)
                data = new TalentData() { Id = id, Name = id.ToString() };
            return data;
        }
        private static RoutineData[] _routines;
        public static RoutineData[] AllRoutines
        {
            get
            {
                if (_routines == null)
                {
                    // Routine rows come before Neigong rows, and each row's Type comes from the
                    // section it was read from, not from a column.
                    List<RoutineData> datas = new List<RoutineData>(128);
                    //常规
                    datas.AddRange(_loadRoutineData("Routine", RoutineType.Routine));
                    //内功
                    datas.AddRange(_loadRoutineData("Neigong", RoutineType.Neigong));
                    _routines = datas.ToArray();
                }
                return _routines;
            }
        }
        public static RoutineData GetRoutineById(int id)
        {
            RoutineData data = AllRoutines.Where(t => t.Id == id).FirstOrDefault();
            // Unlike the other placeholders, this one also sets ExpType to 1 and Type to Unknown.
            if (data == null)
                data = new RoutineData() { Id = id, Name = id.ToString(), ExpType = 1, Type = RoutineType.Unknown };
            return data;
        }
        public static RoutineData[] OnlyRoutines
        {
            // Builds a new array on every read, but the RoutineData objects inside it are the
            // cached ones.
            get { return AllRoutines.Where(r => r.Type == RoutineType.Routine).ToArray(); }
        }
        public static RoutineData[] OnlyNeigongs
        {
            get { return AllRoutines.Where(r => r.Type == RoutineType.Neigong).ToArray(); }
        }
        private static RoutineData[] _loadRoutineData(string name, RoutineType type)
        {
            List<string[]> contents = _cache[name];
            RoutineData[] datas = new RoutineData[contents.Count];
            for (int i = 0; i < contents.Count; i++)
            {
                // Routine rows need a third column, which is parsed as ExpType; a row with fewer
                // columns throws IndexOutOfRangeException.
                datas[i] = new RoutineData
                {
                    Id = int.Parse(contents[i][0]),
                    Name = contents[i][1],
                    ExpType = int.Parse(contents[i][2]),
                    Type = type
                };
            }
            return datas;
        }
        private static ItemData[] _items;
        public static ItemData[] AllItems
        {
            get
            {
                if (_items == null)
                {
                    List<ItemData> itemDatas = new List<ItemData>();
                    // Enum.GetValues returns values in ascending order, so items are gathered from
                    // Weapon through Book, each from a section named "Item-" plus the enum name,
                    // such as "Item-Weapon".
                    foreach (ItemType it in Enum.GetValues(typeof(ItemType)).Cast<ItemType>())
                    {
                        if (it == ItemType.Unknown)
                            continue;
                        // Every ItemType other than Unknown needs its section in the file or this
                        // throws, so a new enum member needs a matching section.
                        List<string[]> contents = _cache["Item-" + it];
                        for (int i = 0; i < contents.Count; i++)
                        {
                            itemDatas.Add(new ItemData()
                            {
                                Id = int.Parse(contents[i][0]),
                                Name = contents[i][1],
                                Type = it
                            });
                        }
                    }
                    _items = itemDatas.ToArray();
                }
                return _items;
            }
        }
        public static ItemData GetItemById(int id)
        {
            // All item types are searched together, so if two sections reuse an id, the first
            // match in enum order wins.
            ItemData data = AllItems.Where(t => t.Id == id).FirstOrDefault();
            if (data == null)
                data = new ItemData() { Id = id, Name = id.ToString(), Type = ItemType.Unknown };
            return data;
        }
        private static WeaponTypeData[] _weaponTypes;
        public static WeaponTypeData[] AllWeaponTypes
        {
            get
            {
                if (_weaponTypes == null)
                {
                    List<string[]> contents = _cache["WeaponType"];
                    _weaponTypes = new WeaponTypeData[contents.Count];
                    for (int i = 0; i < contents.Count; i++)
                    {
                        _weaponTypes[i] = new WeaponTypeData()
                        {
                            Id = int.Parse(contents[i][0]),
                            Name = contents[i][1]
                        };
                    }
                }
                return _weaponTypes;
            }
        }
        public static WeaponTypeData GetWeaponTypeById(int id)
        {
            WeaponTypeData data = AllWeaponTypes.Where(t => t.Id == id).FirstOrDefault();
            if (data == null)
                data = new WeaponTypeData() { Id = id, Name = id.ToString() };
            return data;
        }
    }
}
