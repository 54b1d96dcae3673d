/*
 * Harmony prefix on SimpleMouseRotator.GetInput: while MenuInput reports a capture, it returns a
 * zero vector and skips the original method.
 */
using HarmonyLib;
using UnityEngine;

namespace UICoordinator
{
    [HarmonyPatch(typeof(SimpleMouseRotator), "GetInput")]
    internal static class BlockCameraMouseInputPatch
    {
        private static bool Prefix(ref Vector2 __result)
        {
            if (!MenuInput.IsCaptured)
            {
                return true;
            }

            __result = Vector2.zero;
            return false;
        }
    }
}
