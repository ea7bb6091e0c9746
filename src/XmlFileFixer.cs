using System;
using System.IO;

namespace dordeTia.NPCEditor {
    /// <summary>
    /// Removes all comments blocks from xml
    /// </summary>
    public class XmlFileFixer {
        public static void RemoveIncorrectComments(string pathToXml) {
            StreamReader streamReader = new StreamReader(pathToXml);

            string FileText = streamReader.ReadToEnd();
            int firstCommentTagIndex = FileText.IndexOf("<!--");
            int secondCommentTagIndex = FileText.IndexOf("-->");
            while (firstCommentTagIndex != -1) {
                FileText = FileText.Remove(firstCommentTagIndex, secondCommentTagIndex - firstCommentTagIndex + 3);

                firstCommentTagIndex = FileText.IndexOf("<!--");
                secondCommentTagIndex = FileText.IndexOf("-->");
            }
            streamReader.Close();

            try {
                StreamWriter streamWriter = new StreamWriter(pathToXml);
                streamWriter.Write(FileText);
                streamWriter.Close();
            } catch (Exception e) {
                throw e;
            }
        }
    }
}
