/*
 * String constants shared by the editor: a Discord rich presence client id, the XML and settings
 * file names, the element and attribute names PropertyController matches against character
 * property names, and a list of relative sound paths.
 */
namespace dordeTia.NPCEditor {
    public static class Constants {
        #region DiscordRPC
        public const string ClientId = "YOUR_DISCORD_CLIENT_ID";
        #endregion
        #region Files
        public const string PortretsFilename = "ui_actor_portrets.xml";
        public const string UniqueFilename = "ui_npc_unique.xml";
        public const string SettingsFileName = "settings.json";
        #endregion
        #region XmlTags
        /// <summary>
        /// The tag names below are compared by exact string equality with CharacterProperty names
        /// in PropertyController.
        /// </summary>
        public const string SpecificCharacter = "specific_character";
        public const string Id = "id";
        public const string NoRandom = "no_random";
        public const string TeamDefault = "team_default";

        public const string Name = "name";
        public const string Icon = "icon";
        public const string Biography = "bio";
        public const string MapIcon = "map_icon";
        /// <summary>
        /// x and y are subkeys under map_icon, read through GetSubproperty, which yields 0 when
        /// either is absent.
        /// </summary>
        public const string X = "x";
        public const string Y = "y";

        public const string Team = "team";
        public const string Supplies = "supplies"; 
        /// <summary>
        /// money carries min, max and infinitive subkeys; infinitive counts as true only when its
        /// value is the string 1.
        /// </summary>
        public const string Money = "money";
        public const string Minimal = "min";
        public const string Maximal = "max";
        public const string Infinitive = "infinitive";
        public const string Class = "class";
        public const string Community = "community";
        public const string Terrain = "terrain_sect";

        /// <summary>
        /// snd_config holds a backslash-separated path that SoundConfigDialog splits into sections.
        /// </summary>
        public const string SoundConfig = "snd_config";
        public const string Rank = "rank";
        public const string Reputation = "reputation";
        public const string Visual = "visual";
        public const string StartDialog = "start_dialog";
        public const string ActorDialog = "actor_dialog";
        public const string AvailableTask = "available_task";
        #endregion

        /// <summary>
        /// Relative paths written with backslash separators, the same separator the dialogs split
        /// paths on.
        /// </summary>
        public static readonly string[] SoundConfigs = {
            @"fight\detour\detour_7.ogg",
            @"states\meet\meet_hello_1.ogg",
            @"states\rising\rising_1.ogg",
            @"fight\searching_enemy\search_1.ogg"
        };
    }
}
