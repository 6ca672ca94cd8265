// Stand-in for the host's plug-in API (helpers): the device software ships these, no registry serves them.
namespace Zalbevan
{
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using Newtonsoft.Json;

    // The host's log: every line goes to standard output, where the host stand-in shows it.
    public static class Tracer
    {
        public static void Trace(String text, Exception exception = null) => Write("trace", text, exception);

        public static void Trace(Exception exception, String text) => Write("trace", text, exception);

        public static void Warning(String text, Exception exception = null) => Write("warning", text, exception);

        public static void Warning(Exception exception, String text) => Write("warning", text, exception);

        public static void Error(String text) => Write("error", text, null);

        public static void Error(Exception exception, String text) => Write("error", text, exception);

        public static void Fatal(String text) => Write("fatal", text, null);

        private static void Write(String level, String text, Exception exception) =>
            Console.WriteLine($"[{level}] {text}{(exception == null ? "" : " (" + exception.Message + ")")}");
    }

    public class PluginLog
    {
        public void Error(Exception exception, String text) => Tracer.Error(exception, text);
    }

    public static class Helpers
    {
        public static Boolean IsMacintosh() => OperatingSystem.IsMacOS();
    }

    public static class IoHelpers
    {
        public static void EnsureDirectoryExists(String path) => Directory.CreateDirectory(path);

        public static void DeleteFile(String path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }

    public static class JsonHelpers
    {
        public static T DeserializeObject<T>(String json) => JsonConvert.DeserializeObject<T>(json);
    }

    // The plug-in's embedded resources, found by full name or by the end of the name.
    public static class EmbeddedResources
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ReadTextFile(String name)
        {
            using var stream = Open(Assembly.GetCallingAssembly(), name);
            return stream == null ? "" : new StreamReader(stream).ReadToEnd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte[] ReadBinaryFile(String name)
        {
            using var stream = Open(Assembly.GetCallingAssembly(), name);
            if (stream == null)
            {
                return null;
            }

            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExtractFile(String name, String path)
        {
            using var stream = Open(Assembly.GetCallingAssembly(), name) ?? throw new FileNotFoundException("No embedded resource " + name);
            using var file = File.Create(path);
            stream.CopyTo(file);
        }

        internal static Stream Open(Assembly assembly, String name)
        {
            var fullName = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name));
            return fullName == null ? null : assembly.GetManifestResourceStream(fullName);
        }
    }

    public static class PluginExtensions
    {
        // A repeated key overwrites the earlier value.
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IDictionary<TKey, TValue> source)
        {
            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value;
            }
        }

        public static Boolean TryGetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, out TValue value)
        {
            value = default;
            return key != null && dictionary.TryGetValue(key, out value);
        }

        public static Boolean IsNullOrEmpty(this String text) => String.IsNullOrEmpty(text);

        // Splits on the separator; a part in double quotes keeps its separators, and the quotes are dropped.
        public static String[] SplitCsv(this String text, Char separator)
        {
            var parts = new List<String>();
            var part = new System.Text.StringBuilder();
            var quoted = false;
            foreach (var c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == separator && !quoted)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(c);
                }
            }

            parts.Add(part.ToString());
            return parts.ToArray();
        }

        // A key by its name, such as "F5", "Space" or "Left"; null for a name the keyboard doesn't have.
        public static KeyboardKey GetKeyboardKey(this String name) =>
            !Char.IsDigit(name[0]) && Enum.TryParse<VirtualKeyCode>(name, true, out var code) ? new KeyboardKey(code, ModifierKey.None) : null;

        // A letter, digit or bracket key with the given modifiers; null for any other character.
        public static KeyboardKey GetKeyboardKey(this Char c, ModifierKey modifiers)
        {
            var name = c switch
            {
                '[' => nameof(VirtualKeyCode.LeftBracket),
                ']' => nameof(VirtualKeyCode.RightBracket),
                _ when Char.IsDigit(c) => "D" + c,
                _ when c >= 'A' && c <= 'Z' => c.ToString(),
                _ => null
            };
            return name == null ? null : new KeyboardKey(Enum.Parse<VirtualKeyCode>(name), modifiers);
        }
    }
}
