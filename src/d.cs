/*
 * Looks up strings by integer id in a table built once from a manifest resource of the running
 * assembly. The resource name comes from b with key 0, the stream goes through m.ax, and each
 * length-prefixed string is keyed by a value derived from the offset where it starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class d {
    public static string a(int id) {
        return StringTable.Instance.Get(id);
    }

    public static string b(int key) {
        var text = "ÞÜëïÓ";
        var chars = text.ToCharArray();
        var index = chars.Length;
        while ((index = index - 1) >= 0) {
            chars[index] = (char)(chars[index] ^ 154 ^ key);
        }

        return new string(chars);
    }

    #nullable disable
    private delegate string StringDecoder(int key);
    #nullable restore

    private sealed class StringTable {
        private static readonly StringDecoder decoder = new StringDecoder(d.b);
        /// <summary>
        /// Static initializers run in textual order, so decoder must be declared above Instance;
        /// otherwise the constructor would call a null delegate.
        /// </summary>
        public static readonly StringTable Instance = new StringTable();

        private Dictionary<int, string> strings;

        private StringTable() {
            Stream stream = m.ax(Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(decoder.Invoke(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();
            while (stream.Position < length) {
                // Offsets strictly increase, and adding then XORing with a constant is one-to-one,
                // so keys cannot collide as long as offsets fit in an int.
                strings.Add(((int)stream.Position + 93) ^ 30623, reader.ReadString());
            }
        }

        public string Get(int id) {
            // An id not produced from a string's start offset throws KeyNotFoundException.
            return strings[id];
        }
    }
}
