/*
 * Reference-counts menu input capture across callers: each Acquire records an owner under a fresh
 * Guid and returns a lease whose Dispose releases it. The first acquisition saves cursor
 * visibility, lock mode and the game's Menu input state. While any owner remains, capture shows
 * and unlocks the cursor and forces Menu state on, and the mod's update callback reapplies this
 * each frame. Releasing the last owner, or Reset at game start and mod deinitialization, restores
 * the saved values. One lock guards all of this state.
 */
using System;
using System.Collections.Generic;
using TheForest.Utils;
using UnityEngine;

namespace UICoordinator
{
    public static class MenuInput
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<Guid, string> Owners = new();

        private static bool _savedCursorVisible;
        private static CursorLockMode _savedCursorLock;
        private static bool _savedMenuInputState;
        private static bool _hasSavedInputState;

        public static bool IsCaptured
        {
            get
            {
                lock (Sync)
                {
                    return Owners.Count > 0;
                }
            }
        }

        public static IDisposable Acquire(string owner)
        {
            Guid id = Guid.NewGuid();

            lock (Sync)
            {
                // Save state only for the first owner, so later owners do not overwrite the
                // snapshot with already-captured values.
                if (Owners.Count == 0)
                {
                    _savedCursorVisible = Cursor.visible;
                    _savedCursorLock = Cursor.lockState;
                    _savedMenuInputState = Sons.Input.InputSystem.GetState(InputState.Menu);
                    _hasSavedInputState = true;
                }

                Owners.Add(id, string.IsNullOrWhiteSpace(owner) ? "Unnamed mod menu" : owner);
                ApplyCapture();
            }

            return new Lease(id);
        }

        internal static void Update()
        {
            lock (Sync)
            {
                if (Owners.Count == 0)
                {
                    return;
                }

                // Reapplies capture each frame while any owner holds it, so cursor and Menu state
                // are set again if they changed since the last call.
                ApplyCapture();
            }
        }

        internal static void Reset()
        {
            lock (Sync)
            {
                if (Owners.Count > 0)
                {
                    RestoreCursor();
                }
                Owners.Clear();
            }
        }

        private static void Release(Guid id)
        {
            lock (Sync)
            {
                // An unknown or already removed id, or owners that still remain, leave the capture
                // in place; only the last release restores.
                if (!Owners.Remove(id) || Owners.Count > 0)
                {
                    return;
                }
                RestoreCursor();
            }
        }

        private static void ApplyCapture()
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            if (!Sons.Input.InputSystem.GetState(InputState.Menu))
            {
                Sons.Input.InputSystem.SetState(InputState.Menu, true);
                Sons.Input.InputSystem.ForceRefreshState();
            }
        }

        private static void RestoreCursor()
        {
            Cursor.visible = _savedCursorVisible;
            Cursor.lockState = _savedCursorLock;

            // The flag is cleared after restoring, so the Menu state is written back at most once
            // per saved snapshot.
            if (_hasSavedInputState)
            {
                Sons.Input.InputSystem.SetState(InputState.Menu, _savedMenuInputState);
                Sons.Input.InputSystem.ForceRefreshState();
                _hasSavedInputState = false;
            }
        }

        private sealed class Lease : IDisposable
        {
            private readonly Guid _id;
            private bool _disposed;

            internal Lease(Guid id)
            {
                _id = id;
            }

            public void Dispose()
            {
                // Repeated Dispose calls return early, so one lease releases its owner only once.
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                Release(_id);
            }
        }
    }

    public sealed class UICoordinatorMod : SonsSdk.SonsMod
    {
        public UICoordinatorMod()
        {
            HarmonyPatchAll = true;
            OnUpdateCallback = MenuInput.Update;
        }

        protected override void OnGameStart()
        {
            MenuInput.Reset();
        }

        protected override void OnDeinitializeMod()
        {
            MenuInput.Reset();
        }
    }
}
