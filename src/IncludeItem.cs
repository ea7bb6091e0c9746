/*
 * One include line of a character, stored whole in Data. Path reads and writes the text between
 * the first pair of double quotes.
 */
namespace dordeTia.NPCEditor
{
    public class IncludeItem : ChangesCommitableObject
    {
        public string Data { get; set; }
        /// <summary>
        /// Example: for Data #include "a.ltx", the quotes are at 9 and 15, giving Substring(10, 5)
        /// = a.ltx. Setting Path rebuilds the full line and calls Change; assigning Data directly
        /// does not.
        /// </summary>
        public string Path
        {
            get
            {
                var from = Data.IndexOf("\"");
                var to = Data.IndexOf("\"", from + 1);
                return Data.Substring(from + 1, to - from - 1);
            }
            set
            {
                Data = "#include \"" + value + "\"";
                Change();
            }
        }

        public IncludeItem(string data)
        {
            Data = data;
            CommitChanges();
        }
    }
}
