using System.Collections.Generic;

namespace TormeBex
{
    /// <summary>
    /// Character to glyph place, built from the font map: key the character, value
    /// "textureID,textureU,textureV".
    /// </summary>
    public class FontDictionary
    {
        private Dictionary<char, FontDictionaryData> dictionary = new Dictionary<char, FontDictionaryData>();

        public FontDictionary(Dictionary<string, string> xml)
        {
            foreach (KeyValuePair<string, string> pair in xml)
            {
                string[] values = pair.Value.Split(',');
                FontDictionaryData data;
                data.textureID = int.Parse(values[0]);
                data.textureU = int.Parse(values[1]);
                data.textureV = int.Parse(values[2]);
                dictionary[pair.Key[0]] = data;
            }
        }

        /// <summary>
        /// False when the map lacks the character.
        /// </summary>
        public bool TryGetValue(char character, out FontDictionaryData data)
        {
            return dictionary.TryGetValue(character, out data);
        }
    }
}
