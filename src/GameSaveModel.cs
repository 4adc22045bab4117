/*
 * Gives typed views over entries of a save's JSON lists. Each wrapper keeps the entry's token and
 * reads its m_iId, and the subclasses turn that id into display text through the GameData lookups.
 * The constructors that take data build a fresh token holding only the id, for adding a new entry.
 */
using Newtonsoft.Json.Linq;
using System;
namespace WuxiaPre.Game
{
    /// <summary>
    /// Wraps one entry of a save list. ToJson returns the wrapped token itself, since JArray.Remove
    /// matches by reference.
    /// </summary>
    public class SaveEntryObject
    {
        private JToken _token;
        public SaveEntryObject(JToken token)
        {
            _token = token;
        }
        public int Id
        {
            // Value<int> reads m_iId from the token on every call, so a change to the token shows
            // up here.
            get { return _token.Value<int>("m_iId"); }
        }
        public JToken ToJson()
        {
            return _token;
        }
    }
    public class TeamMemberObject : SaveEntryObject
    {
        public TeamMemberObject(JToken token) : base(token)
        {
        }
        /// <summary>
        /// The new entry carries only m_iId; no other field is written into it.
        /// </summary>
        public TeamMemberObject(RoleData data) : base(new JObject { { "m_iId", data.Id } })
        {
        }
        public override string ToString()
        {
            return GameData.GetRoleById(Id).ToString();
        }
    }
    public class ItemObject : SaveEntryObject
    {
        public ItemObject(JToken token) : base(token)
        {
        }
        public ItemObject(ItemData data) : base(new JObject { { "m_iId", data.Id } })
        {
        }
        public override string ToString()
        {
            return GameData.GetItemById(Id).ToString();
        }
    }
    public class NPCObject : SaveEntryObject
    {
        public NPCObject(JToken token) : base(token)
        {
        }
        public override string ToString()
        {
            return GameData.GetRoleById(Id).ToString();
        }
    }
}
