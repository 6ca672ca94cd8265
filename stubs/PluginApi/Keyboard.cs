// Stand-in for the host's plug-in API (keyboard types): the device software ships these, no registry serves them.
namespace Zalbevan
{
    [Flags]
    public enum ModifierKey
    {
        None = 0,
        Shift = 1,
        Alt = 2,
        Ctrl = 4,
        Win = 8,
        Command = 16
    }

    public enum VirtualKeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Space, Enter, Escape, Tab, Backspace, Delete,
        Left, Right, Up, Down, LeftBracket, RightBracket
    }

    public class KeyboardKey
    {
        public KeyboardKey(VirtualKeyCode virtualKeyCode, ModifierKey modifierKey)
        {
            this.VirtualKeyCode = virtualKeyCode;
            this.ModifierKey = modifierKey;
        }

        public VirtualKeyCode VirtualKeyCode { get; }

        public ModifierKey ModifierKey { get; }

        public static KeyboardKey ChangeModifierKey(KeyboardKey key, ModifierKey modifierKey) =>
            key == null ? null : new KeyboardKey(key.VirtualKeyCode, modifierKey);

        public override String ToString() =>
            this.ModifierKey == ModifierKey.None ? this.VirtualKeyCode.ToString() : $"{this.ModifierKey.ToString().Replace(", ", "+")}+{this.VirtualKeyCode}";
    }

    public class KeyboardShortcut
    {
        public KeyboardShortcut(KeyboardKey keyboardKey1) => this.KeyboardKey1 = keyboardKey1;

        public KeyboardKey KeyboardKey1 { get; }
    }
}
