/*
 * Plain records that GameData fills from the data file, each with an id and a display name;
 * ToString returns the name, so lists show it directly.
 */
using System;
namespace WuxiaPre.Game
{
    public class BaseData
    {
        public int Id;
        public string Name;
        public override string ToString()
        {
            return Name;
        }
    }
    public class RoleData : BaseData
    {
    }
    public class ItemData : BaseData
    {
        public ItemType Type;
    }
    public class TalentData : BaseData
    {
    }
    public class WeaponTypeData : BaseData
    {
    }
    public class RoutineData : BaseData
    {
        public RoutineType Type;
        public int ExpType;
    }
}
