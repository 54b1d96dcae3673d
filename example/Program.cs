// Plays the mod loader's and the game's part: loads the mod, then runs a frame a step while two
// other mods' menus open and close.
using System;
using Sons.Input;
using SonsSdk;
using TheForest.Utils;
using UICoordinator;
using UnityEngine;

internal static class Program
{
    /// <summary>
    /// A fixed mouse movement of (1.5, -0.5), so each Step shows whether the camera's input comes
    /// through unchanged.
    /// </summary>
    private static readonly SimpleMouseRotator Camera = new() { MouseMovement = new Vector2(1.5f, -0.5f) };
    private static UICoordinatorMod _mod;

    private static void Main()
    {
        _mod = SonsMod.Load<UICoordinatorMod>();
        // Hides and locks the cursor as the game does in play, before the mod sees the game start.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        _mod.StartGame();
        Step("game started");
        IDisposable map = MenuInput.Acquire("Map");
        Step("map menu opened");
        IDisposable unnamed = MenuInput.Acquire("");
        Step("unnamed menu opened");
        // Relocks the cursor while both menus are still open, as the game might, so the next Step
        // shows what a frame does about it.
        Cursor.lockState = CursorLockMode.Locked;
        Step("game locked the cursor");
        map.Dispose();
        Step("map menu closed");
        unnamed.Dispose();
        Step("unnamed menu closed");
        _mod.Deinitialize();
        Console.WriteLine("mod deinitialized");
    }

    /// <summary>
    /// Runs the frame's update callback before reading any state, so each printed line shows what
    /// that frame left.
    /// </summary>
    private static void Step(string name)
    {
        _mod.Frame();
        Vector2 input = Camera.GetInput();
        Console.WriteLine($"{name}: captured {MenuInput.IsCaptured}, cursor visible {Cursor.visible}, " +
            $"lock {Cursor.lockState}, menu state {InputSystem.GetState(InputState.Menu)}, camera ({input.x}, {input.y})");
    }
}
