/*
 * Holds the key bound to editor mode, which is F9 unless reassigned.
 */
using UnityEngine;

namespace PelroNia.Rockcrash.Prototype
{
    public static class KeyBindings
    {
        public static KeyCode EditorMode = KeyCode.F9;
    }
}
