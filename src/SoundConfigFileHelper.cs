/*
 * Static file-system helpers: picking a random file or subfolder name from a directory, and
 * finding the first of several candidate file names that exists there. Both random methods share
 * one Random seeded from the current tick count.
 */
using System;
using System.IO;
using System.Linq;

namespace dordeTia.NPCEditor {
    /// <summary>
    /// Класс для проверки наличия звуковых конфигов и выдачи случайного имени файла из определенной папки
    /// </summary>
    public class SoundConfigFileHelper {
        /// <summary>
        /// The cast keeps only the low 32 bits of the tick count as the seed.
        /// </summary>
        private static Random Randomizer = new Random((int)DateTime.Now.Ticks);

        public static string GenerateRandomFilename(string directoryPath) {
            string[] files = Directory.GetFiles(directoryPath);
            // Next(0, n) yields 0 to n-1; for an empty folder it yields 0, ElementAtOrDefault
            // gives null, and the method returns null.
            int index = Randomizer.Next(0, files.Length);
            // Only the text after the last backslash is returned, e.g. a full path ending in
            // hello_1.ogg gives hello_1.ogg.
            return files.ElementAtOrDefault(index)?.Split('\\').Last();
        }

        public static string GenerateRandomSubDirectory(string directoryPath) {
            string[] directories = Directory.GetDirectories(directoryPath);
            int index = Randomizer.Next(0, directories.Length);
            return directories.ElementAtOrDefault(index)?.Split('\\').Last();
        }

        public static string FindFirstExistFile(string directoryPath, string[] fileNames) {
            foreach (var fileName in fileNames) {
                // directoryPath is concatenated with each name unchanged, so it needs a trailing
                // separator; array order sets priority, and null means none exist.
                if (File.Exists(directoryPath + fileName)) {
                    return fileName;
                }
            }
            return null;
        }
    }
}
