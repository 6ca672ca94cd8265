/*
 * Serves int, long, float and double constants by index from one table, which is loaded once from
 * an embedded resource passed through m.ax. The resource holds four sections in that order, each
 * an XOR-masked count followed by its values. h uses the same reader helpers to rebuild a single
 * typed array from a byte blob instead of from the resource.
 */
using System;
using System.IO;
using System.Reflection;

internal class e {
    public static int d(int index) {
        return ConstantTable.Instance.ints[index];
    }

    public static long dr(int index) {
        return ConstantTable.Instance.longs[index];
    }

    public static float f(int index) {
        return ConstantTable.Instance.floats[index];
    }

    public static double g(int index) {
        return ConstantTable.Instance.doubles[index];
    }

    /// <summary>
    /// The blob must follow the ReadArray layout: masked length, type name, kind byte, then the
    /// elements.
    /// </summary>
    public static Array h(byte[] data) {
        using (MemoryStream buffer = new(data))
        using (Stream stream = m.ax(buffer)) {
            return ConstantTable.ReadArray(stream);
        }
    }

    public static string i() {
        var text = "ÄßÔÿì";
        var chars = text.ToCharArray();
        var index = chars.Length;
        while ((index = index - 1) >= 0) {
            chars[index] = (char)(chars[index] ^ 158);
        }

        return new string(chars);
    }

    #nullable disable
    private delegate string ResourceNameProvider();
    #nullable restore

    private sealed class ConstantTable {
        private static readonly ResourceNameProvider resourceName = new ResourceNameProvider(global::e.i);
        /// <summary>
        /// resourceName must stay declared above Instance, because the constructor reads it while
        /// the static fields are being initialized.
        /// </summary>
        public static readonly ConstantTable Instance = new ConstantTable();
        /// <summary>
        /// An array stays null when its count is zero or negative, so the accessors above then
        /// throw NullReferenceException.
        /// </summary>
        internal int[] ints;
        internal long[] longs;
        internal float[] floats;
        internal double[] doubles;

        private ConstantTable() {
            Stream stream = m.ax(System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(resourceName.Invoke()));
            Load(stream);
        }

        private void Load(Stream stream) {
            var reader = new BinaryReader(stream);
            // Values fill the array from the last index down, so with count 3 the first stored
            // value lands at index 2 and the last at index 0.
            int count = reader.ReadInt32() ^ 1768069741;
            if (count > 0) {
                ints = new int[count];
                while ((count = count - 1) >= 0) {
                    ints[count] = reader.ReadInt32() ^ 1169703480;
                }
            }

            // The long mask is a positive int widened to long, so only the low 32 bits of each
            // value are flipped.
            count = reader.ReadInt32() ^ (-1643558275 ^ -69430890);
            if (count > 0) {
                longs = new long[count];
                while ((count = count - 1) >= 0) {
                    longs[count] = reader.ReadInt64() ^ 486011205;
                }
            }

            count = reader.ReadInt32() ^ (717899191 ^ 207162748);
            if (count > 0) {
                floats = new float[count];
                while ((count = count - 1) >= 0) {
                    // Floats and doubles are stored without a mask.
                    floats[count] = reader.ReadSingle();
                }
            }

            count = reader.ReadInt32() ^ 2034969402;
            if (count > 0) {
                doubles = new double[count];
                while ((count = count - 1) >= 0) {
                    doubles[count] = reader.ReadDouble();
                }
            }
        }

        internal static System.Array ReadArray(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            int length = reader.ReadInt32() ^ (2083374195 ^ 628286137);
            string typeName = reader.ReadString();
            byte kind = reader.ReadByte();
            // Kinds 1 and 2 ignore typeName and return a byte[] or char[] directly.
            if (kind == 1) {
                byte[] bytes = new byte[length];
                reader.Read(bytes, 0, length);
                return bytes;
            }

            if (kind == 2) {
                // length counts characters, not bytes; how many bytes are consumed depends on the
                // reader's encoding.
                return reader.ReadChars(length);
            }

            // Passing true makes an unresolvable type name throw instead of returning null.
            Type elementType = Type.GetType(typeName, true);
            Array array = Array.CreateInstance(elementType, length);
            ReadElements(kind, array, length, reader);
            return array;
        }

        private static void ReadElements(byte kind, Array target, int count, BinaryReader reader) {
            for (int index = 0; index < count; index++) {
                object value = null;
                switch (kind) {
                    case 3:
                        value = reader.ReadBoolean();
                        break;
                    case 4:
                        value = reader.ReadDouble();
                        break;
                    case 5:
                        value = reader.ReadInt16();
                        break;
                    case 6:
                        value = reader.ReadInt32();
                        break;
                    case 7:
                        value = reader.ReadInt64();
                        break;
                    case 8:
                        value = reader.ReadSByte();
                        break;
                    case 9:
                        value = reader.ReadSingle();
                        break;
                    case 10:
                        value = reader.ReadUInt16();
                        break;
                    case 11:
                        value = reader.ReadUInt32();
                        break;
                    case 12:
                        value = reader.ReadUInt64();
                        break;
                    case 13:
                        value = reader.ReadDecimal();
                        break;
                    default:
                        // Any kind outside 3 to 13 ends the read with an exception, because 1 and
                        // 2 were already handled.
                        throw new InvalidOperationException();
                }

                // SetValue throws if the boxed value cannot be stored in the element type named by
                // typeName.
                target.SetValue(value, index);
            }
        }
    }
}
