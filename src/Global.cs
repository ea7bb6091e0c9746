/*
 * Holds the single process-wide Settings instance, starting from defaults; Save serializes it and
 * both picker view models read its gamedata path.
 */
namespace dordeTia.NPCEditor {
    public static class Global {
        public static Settings Settings { get; set; } = new Settings();
    }
}
