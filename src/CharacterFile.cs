/*
 * Reads and writes a character XML file. Every child element of the root that carries an id
 * attribute becomes a Character; its element children become properties, their attributes become
 * subproperties, and loose text lines become include entries. Load replaces the Characters
 * collection only after the whole document has parsed, and Save rebuilds the same shape from the
 * in-memory objects. Filepath records the last file loaded, and Reset empties everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace dordeTia.NPCEditor
{
    public class CharacterFile
    {
        public ObservableCollection<Character> Characters { get; set; }
        public string Filepath { get; set; }

        public CharacterFile()
        {
            Characters = new ObservableCollection<Character>();
            Filepath = null;
        }

        /// <summary>
        /// Any exception from Load escapes the constructor, so a file that cannot be opened or
        /// parsed yields no object.
        /// </summary>
        public CharacterFile(string _filepath)
        {
            Characters = new ObservableCollection<Character>();
            Load(_filepath);
        }

        /// <summary>
        /// XML comments are dropped by the reader settings, so they neither become properties nor
        /// survive a later Save. Open and parse errors are rethrown, and because Characters.Clear
        /// and the Filepath assignment run only after doc.Load succeeds, a failed load keeps the
        /// previous contents. Whenever the method returns, the result is true.
        /// </summary>
        public bool Load(string _filepath)
        {
            XmlReaderSettings settings = new XmlReaderSettings()
            {
                IgnoreComments = true
            };

            XmlReader reader;
            try
            {
                reader = XmlReader.Create(_filepath, settings);
            }
            catch (System.IO.IOException e)
            {
                throw e;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(reader);
            }
            catch (System.Xml.XmlException e)
            {
                reader.Close();
                throw e;
            }
            reader.Close();

            Filepath = _filepath;
            Characters.Clear();
            // Non-element nodes under the root have null Attributes and are skipped, as are
            // elements without an id attribute.
            foreach (XmlNode node in doc.DocumentElement)
            {
                if (node.Attributes != null)
                {
                    var idAttr = node.Attributes.GetNamedItem(Constants.Id);
                    var teamDefaultAttr = node.Attributes.GetNamedItem(Constants.TeamDefault);
                    var noRandomAttr = node.Attributes.GetNamedItem(Constants.NoRandom);

                    if (idAttr != null)
                    {
                        var character = new Character(idAttr.Value);
                        // Only the attribute's presence is checked; its value is not read, so a
                        // value of "0" still sets the flag.
                        if (teamDefaultAttr != null)
                        {
                            character.IsTeamDefault = true;
                        }
                        if (noRandomAttr != null)
                        {
                            character.IsNoRandom = true;
                        }

                        // i counts only the children turned into properties, so ElementAt(i) below
                        // is the property just added. Text nodes do not advance it. Example: for
                        // children text, <a/>, <b x="1"/>, i is 1 when b's attribute is read,
                        // which selects b.
                        int i = 0;
                        foreach (XmlNode propNode in node.ChildNodes)
                        {
                            if (propNode.Name == "#text")
                            {
                                // Text directly inside the character element is split on line
                                // feeds, and each non-blank line becomes an IncludeItem, kept
                                // untrimmed. A Windows line ending therefore leaves a trailing
                                // carriage return in the stored line.
                                var words = propNode.Value.Split('\n');
                                foreach (var item in words)
                                {
                                    if (!string.IsNullOrWhiteSpace(item))
                                    {
                                        character.Includes.Add(new IncludeItem(item));
                                    }
                                }
                            }

                            if (propNode.Name != "#text" && propNode.Name != "#comment")
                            {
                                // InnerText is the concatenated text of the element and its
                                // descendants, and each attribute becomes a subproperty whose
                                // Parent is this property.
                                character.Properties.Add(new CharacterProperty(propNode.Name, propNode.InnerText));

                                if (propNode.Attributes.Count > 0)
                                {
                                    foreach (XmlNode subproperty in propNode.Attributes)
                                    {
                                        var prop = character.Properties.ElementAt(i);
                                        prop.Subproperties.Add(new CharacterPropertyNode(subproperty.Name, subproperty.Value)
                                        {
                                            Parent = prop
                                        });
                                    }
                                }

                                i++;
                            }
                        }
                        Characters.Add(character);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ids come back in collection order; duplicates and empty ids are kept.
        /// </summary>
        public List<string> GetIdList()
        {
            return Characters.Select(c => c.Id).ToList();
        }

        /// <summary>
        /// The whole tree is built in memory before doc.Save, so a property name that is not a
        /// valid XML name throws while building and the target file is not touched. Exceptions from
        /// writing are rethrown to the caller.
        /// </summary>
        public void Save(string _filepath)
        {
            XDocument doc = new XDocument();
            XElement root = new XElement("xml");

            foreach (var character in Characters)
            {
                XElement el = new XElement(Constants.SpecificCharacter);

                el.Add(new XAttribute(Constants.Id, character.Id));

                // A flag is written as "1" only when it is set; a false flag leaves the attribute
                // out, which matches Load's presence test.
                if (character.IsTeamDefault)
                {
                    el.Add(new XAttribute(Constants.TeamDefault, "1"));
                }

                if (character.IsNoRandom)
                {
                    el.Add(new XAttribute(Constants.NoRandom, "1"));
                }

                foreach (var prop in character.Properties)
                {
                    XElement propElement = new XElement(prop.Name, prop.Value);
                    if (prop.HasSubproperties)
                    {
                        foreach (var subprop in prop.Subproperties)
                        {
                            propElement.Add(new XAttribute(subprop.Name, subprop.Value));
                        }
                    }
                    el.Add(propElement);
                }

                // Includes are written as one text node after the property elements. It starts
                // with a line feed and ends each entry with one, so Load's split on '\n' recovers
                // each Data line. Example: entries A and B give "\nA\nB\n".
                if (character.Includes.Count > 0)
                {
                    var includes = "\n";
                    foreach (var item in character.Includes)
                    {
                        includes += item.Data + "\n";
                    }
                    el.Add(new XText(includes));
                }

                root.Add(el);
            }

            doc.Add(root);

            try
            {
                doc.Save(_filepath);
            }
            catch (UnauthorizedAccessException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Each character's properties and id are cleared before the collection itself is emptied,
        /// and Filepath returns to null as in the parameterless constructor.
        /// </summary>
        public void Reset()
        {
            Filepath = null;

            foreach (var item in Characters)
            {
                item.Properties.Clear();
                item.Id = "";
            }

            Characters.Clear();
        }
    }
}
