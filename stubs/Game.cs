// Stand-in for the game: its menu input state and the camera whose mouse look the mod patches.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TheForest.Utils;
using UnityEngine;

namespace TheForest.Utils
{
    public enum InputState
    {
        Menu
    }
}

namespace Sons.Input
{
    public static class InputSystem
    {
        private static readonly Dictionary<InputState, bool> States = new();
        private static Dictionary<InputState, bool> _refreshed = new();

        public static bool GetState(InputState state) => States.GetValueOrDefault(state);

        public static void SetState(InputState state, bool on) => States[state] = on;

        // The game acts on the states set so far only here.
        public static void ForceRefreshState() => _refreshed = new(States);

        public static bool GetRefreshedState(InputState state) => _refreshed.GetValueOrDefault(state);
    }
}

public class SimpleMouseRotator
{
    public Vector2 MouseMovement;

    // Not inlined, so that a Harmony patch on it takes.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Vector2 GetInput() => MouseMovement;
}
