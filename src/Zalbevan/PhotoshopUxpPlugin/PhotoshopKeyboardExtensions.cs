namespace Zalbevan.PhotoshopUxpPlugin
{
    using System.Collections.Generic;

    /// <summary>
    /// Parses shortcut text for the image editor into keyboard key objects.
    /// </summary>
    public static class PhotoshopKeyboardExtensions
    {
        /// <summary>
        /// Modifier lookup is case-sensitive. "Shift" and "shift" both match, but "ctrl" or "ALT"
        /// do not, and a token that does not match makes the whole shortcut fail. "Cmd" maps to the
        /// Win modifier.
        /// </summary>
        private static readonly Dictionary<string, ModifierKey> modifierKeys = new Dictionary<string, ModifierKey>()
        {
            ["None"] = ModifierKey.None,
            ["Shift"] = ModifierKey.Shift,
            ["shift"] = ModifierKey.Shift,
            ["Alt"] = ModifierKey.Alt,
            ["Ctrl"] = ModifierKey.Ctrl,
            ["Control"] = ModifierKey.Ctrl,
            ["Cmd"] = ModifierKey.Win,
        };

        /// <summary>
        /// 
        /// Given a string that represents a keyboard combination like "Ctrl+Shift+c", 
        /// converts that string into a KeyboardKey object with the appropriate ModifierKey set
        /// and the main key set from the last part of the string.
        /// 
        /// </summary>
        public static KeyboardKey GetPhotoshopKeyboardKey(this string shortcut)
        {
            // An empty string means no shortcut is assigned, so null is returned rather than a
            // key.
            if (shortcut == "")
            {
                return null;
            }

            var tokens = shortcut.SplitCsv('+');

            var modifiers = ModifierKey.None;

            // Every token except the last is treated as a modifier; the last token is the main
            // key. For "Ctrl+Shift+c" the tokens are Ctrl and Shift, so modifiers becomes
            // Ctrl|Shift and the key is 'c'.
            for (int i = 0; i < tokens.Length - 1; i += 1)
            {
                var current = tokens[i].toModifierKey();
                // An unrecognised token is rejected. Because "None" also maps to None, a text like
                // "None+c" is rejected here too.
                if (current == ModifierKey.None)
                {
                    Tracer.Error("failed to process ModifierKey: " + tokens[i] + "Stacktrace");
                    return null;
                }
                // Modifier flags are combined with OR, so a repeated token such as "Shift+Shift+a"
                // just sets the same flag again.
                modifiers |= current;

            }

            KeyboardKey key;
            // A last token longer than one character is looked up as a named key, for example "F5"
            // or "Space", and the collected modifiers are then applied to it.
            if (tokens[^1].Length > 1)
            {
                key = tokens[^1].GetKeyboardKey();
                key = KeyboardKey.ChangeModifierKey(key, modifiers);
            }
            else
            {
                // A single character is upper-cased before lookup, so "c" and "C" give the same
                // key.
                key = char.ToUpper(tokens[^1][0]).GetKeyboardKey(modifiers);
            }

            return key;
        }

        /// <summary>
        /// Returns the mapped modifier for a token. On a miss, TryGetValue writes the type's
        /// default value to result.
        /// </summary>
        private static ModifierKey toModifierKey(this string token)
        {

            var result = ModifierKey.None;

            modifierKeys.TryGetValue(token, out result);

            return result;

        }
    }

}
