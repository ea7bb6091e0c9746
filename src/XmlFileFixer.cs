using System;
using System.IO;

namespace dordeTia.NPCEditor {
    /// <summary>
    /// Removes all closed comments blocks from xml; an unclosed one is left as it is
    /// </summary>
    public class XmlFileFixer {
        public static void RemoveIncorrectComments(string pathToXml) {
            using StreamReader streamReader = new StreamReader(pathToXml);

            string FileText = streamReader.ReadToEnd();
            int firstCommentTagIndex = FileText.IndexOf("<!--");
            // The closing marker is looked for after the opening one.
            int secondCommentTagIndex = FileText.IndexOf("-->", firstCommentTagIndex + 1);
            while (firstCommentTagIndex != -1 && secondCommentTagIndex != -1) {
                FileText = FileText.Remove(firstCommentTagIndex, secondCommentTagIndex - firstCommentTagIndex + 3);

                firstCommentTagIndex = FileText.IndexOf("<!--");
                secondCommentTagIndex = FileText.IndexOf("-->", firstCommentTagIndex + 1);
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
