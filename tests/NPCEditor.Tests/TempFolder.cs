using System;
using System.IO;

namespace dordeTia.NPCEditor.Tests
{
    /// <summary>
    /// A new folder for each test, deleted after it.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected readonly string Folder = Directory.CreateTempSubdirectory("npceditor").FullName;

        protected string Write(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose() => Directory.Delete(Folder, true);
    }
}
