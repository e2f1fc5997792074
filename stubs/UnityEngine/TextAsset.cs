// Stand-in for the Unity engine: TextAsset, a text file from Resources or set up by the host.
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        // Decoded as Unity does: the encoding is taken from a byte-order mark, else UTF-8.
        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(bytes)))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
