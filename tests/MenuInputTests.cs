/*
 * Tests the mod's menu mouse capture with xUnit, which builds a new instance for each test, so the
 * constructor and Dispose surround every test. Each test starts from a game in play (cursor hidden
 * and locked, menu state off and refreshed) and a freshly loaded mod. Claims are taken with
 * MenuInput.Acquire and released by disposing them. AssertCaptured checks that the capture flag,
 * cursor visibility, lock mode, menu state and its refreshed copy all agree.
 */
using System;
using Sons.Input;
using SonsSdk;
using TheForest.Utils;
using UICoordinator;
using UnityEngine;
using Xunit;

public class MenuInputTests : IDisposable
{
    private readonly UICoordinatorMod _mod;

    public MenuInputTests()
    {
        SetGame(false, CursorLockMode.Locked, false);
        // Refreshes with the menu state off, so the refreshed copy also starts off, as
        // AssertCaptured(false) expects.
        InputSystem.ForceRefreshState();
        _mod = SonsMod.Load<UICoordinatorMod>();
    }

    public void Dispose() => _mod.Deinitialize();

    private static void SetGame(bool visible, CursorLockMode lockMode, bool menu)
    {
        Cursor.visible = visible;
        Cursor.lockState = lockMode;
        InputSystem.SetState(InputState.Menu, menu);
    }

    private static void AssertCaptured(bool captured)
    {
        Assert.Equal(captured, MenuInput.IsCaptured);
        Assert.Equal(captured, Cursor.visible);
        Assert.Equal(captured ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(captured, InputSystem.GetState(InputState.Menu));
        Assert.Equal(captured, InputSystem.GetRefreshedState(InputState.Menu));
    }

    [Fact]
    public void AcquireCapturesTheMouse()
    {
        MenuInput.Acquire(" ");
        AssertCaptured(true);
    }

    [Fact]
    public void ReleaseIsCounted()
    {
        IDisposable first = MenuInput.Acquire("first");
        IDisposable second = MenuInput.Acquire("second");
        first.Dispose();
        // A second Dispose of the same lease must release nothing more, so the second claim alone
        // keeps the mouse captured.
        first.Dispose();
        AssertCaptured(true);
        second.Dispose();
        AssertCaptured(false);
    }

    [Fact]
    public void CameraGetsNoMouseWhileCaptured()
    {
        var camera = new SimpleMouseRotator { MouseMovement = new Vector2(3f, -2f) };
        IDisposable lease = MenuInput.Acquire("menu");
        Assert.Equal(Vector2.zero, camera.GetInput());
        lease.Dispose();
        Assert.Equal(new Vector2(3f, -2f), camera.GetInput());
    }

    [Fact]
    public void FramePutsBackWhatTheGameTook()
    {
        _mod.Frame();
        AssertCaptured(false);
        MenuInput.Acquire("menu");
        // The game takes back the cursor and menu state while a claim is held, and the next frame
        // is expected to restore them.
        SetGame(false, CursorLockMode.Locked, false);
        _mod.Frame();
        AssertCaptured(true);
        // The menu state is on but not yet refreshed: a frame leaves the refresh to the game.
        InputSystem.SetState(InputState.Menu, false);
        InputSystem.ForceRefreshState();
        InputSystem.SetState(InputState.Menu, true);
        _mod.Frame();
        Assert.False(InputSystem.GetRefreshedState(InputState.Menu));
    }

    [Fact]
    public void GameStartAndDeinitializeDropEveryClaim()
    {
        MenuInput.Acquire("menu");
        _mod.StartGame();
        AssertCaptured(false);
        IDisposable lease = MenuInput.Acquire("menu");
        _mod.Deinitialize();
        AssertCaptured(false);
        // The game sets its own state after deinitializing, and disposing a lease taken before
        // then must leave that state alone.
        SetGame(true, CursorLockMode.None, true);
        lease.Dispose();
        Assert.True(Cursor.visible);
        Assert.True(InputSystem.GetState(InputState.Menu));
    }
}
