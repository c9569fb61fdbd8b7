// Stand-in for UnityEngine.U2D.SpriteAtlas: holds named sprites the host adds; GetSprite returns
// the one with that name, or null when there is none.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public List<Sprite> sprites = new List<Sprite>();

        public int spriteCount => sprites.Count;

        public Sprite GetSprite(string name) => sprites.Find(s => s != null && s.name == name);
    }
}
