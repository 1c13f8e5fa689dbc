/*
 * One font dictionary entry: a texture ID plus integer U and V coordinates.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public struct FontDictionaryData
    {
        public int textureID;
        public int textureU;
        public int textureV;
    }
}
