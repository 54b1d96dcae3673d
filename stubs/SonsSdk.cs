// Stand-in for the mod SDK and its mod loader: the loader's part is the public calls.
using System;
using HarmonyLib;

namespace SonsSdk
{
    public abstract class SonsMod
    {
        private Harmony _harmony;

        protected bool HarmonyPatchAll { get; set; }
        protected Action OnUpdateCallback { get; set; }

        public static T Load<T>() where T : SonsMod, new()
        {
            T mod = new T();
            if (mod.HarmonyPatchAll)
            {
                mod._harmony = new Harmony(typeof(T).FullName);
                mod._harmony.PatchAll(typeof(T).Assembly);
            }
            return mod;
        }

        public void Frame() => OnUpdateCallback?.Invoke();

        public void StartGame() => OnGameStart();

        public void Deinitialize()
        {
            OnDeinitializeMod();
            _harmony?.UnpatchAll(_harmony.Id);
        }

        protected virtual void OnGameStart()
        {
        }

        protected virtual void OnDeinitializeMod()
        {
        }
    }
}
