using System;
namespace WuxiaPre.Game
{
    public static class GameConstants
    {
        // The game's save folder, relative to the working folder.
        public const string SAVE_PATH = "Save/";
        public const string SAVETITLE_FILENAME = "SaveTitle.json";
        public const string AUTOSAVETITLE_FILENAME = "AutoSaveTitle.json";
        // {0} is the slot id.
        public const string SAVE_FILE_FORMAT = "Save{0}.json";
        public const string AUTOSAVE_FILE_FORMAT = "AutoSave{0}.json";
        // Role ids that can never leave the team.
        public static readonly int[] CORE_TEAMMEMBERS = { 1 };
        public const int MAX_TEAMMEMBERS = 6;
    }
}
