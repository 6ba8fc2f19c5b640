/*
 * Each fact loads a scene through Play, and Game also presses start. It then adds objects with
 * Make, advances time with Engine.RunSeconds or Engine.Frame, and checks positions, scales,
 * colours, emit flags or recorded gizmo calls. Objects are made after the load because Play.Load
 * resets the engine. Near compares vectors by distance, since eased motion only gets close to its
 * goal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// View helpers and effects. Scripts no scene builder places go on an object made in a loaded
// scene, as an instance of a prefab holding them would be.
public class ViewTests
{
    // A play scene after start (timeScale 1); the tutorial's static camera flag off, as in a new process.
    static GameManager Game(string scene = "GameScene", int level = 1)
    {
        // The flag is static and outlives a scene load, so a Tutorial run would otherwise flip the
        // camera in the next GameScene run.
        TutorialController.isCameraReversed = false;
        Play.Load(scene, "tagWaveBased", level);
        Play.Click(GameManager.sharedInstance().btnStart);
        return GameManager.sharedInstance();
    }

    /// <summary>
    /// Creates the object at pos and adds each given component type in order. With no types it is a
    /// bare transform, used as a target or spawn point.
    /// </summary>
    static GameObject Make(Vector3 pos, params System.Type[] parts)
    {
        var go = new GameObject("Made");
        go.transform.position = pos;
        foreach (var t in parts) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Passes when the points are closer than eps, 0.05 units by default. The failure message
    /// prints the actual vector.
    /// </summary>
    static void Near(Vector3 want, Vector3 got, float eps = 0.05f) => Assert.True(Vector3.Distance(want, got) < eps, $"{got}");

    [Fact]
    public void CameraFollowsThePlayerReversedInTheTutorial()
    {
        // The GameScene camera keeps 10 up and 5 behind the player. In the Tutorial it sits on the
        // other side, at z +5 and 2 to the left.
        foreach (var (scene, level, offset) in new[] { ("GameScene", 1, new Vector3(0, 10, -5)), ("Tutorial", 0, new Vector3(-2, 10, 5)) })
        {
            var gm = Game(scene, level);
            var cam = gm.mainCamera.transform;
            var p = gm.player.transform;
            // The player jumps 6 on x and 4 on z at once. Three seconds lets the camera catch up
            // to within 0.1, and the angle check shows it also aims at the player.
            p.position += new Vector3(6, 0, 4);
            Engine.RunSeconds(3);
            Near(p.position + offset, cam.position, 0.1f);
            Assert.True(Vector3.Angle(cam.forward, p.position - cam.position) < 1);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CustomLookAtEasesTowardItsTarget()
    {
        Game();
        var look = Make(new Vector3(0, 0, -8), typeof(CustomLookAt)).GetComponent<CustomLookAt>();
        look.target = Make(new Vector3(6, 6, 0)).transform;
        look.speed = 2;
        // Angle in degrees between the object's facing and the direction to its target.
        float Off() => Vector3.Angle(look.transform.forward, look.target.position - look.transform.position);
        Engine.RunSeconds(0.12f);
        Assert.InRange(Off(), 20, 35);   // eased, not snapped (31 degrees at first)
        Engine.RunSeconds(3);
        // Within 3 degrees after three more seconds, so the easing converges.
        Assert.True(Off() < 3);
    }

    [Fact]
    public void AutoScreenPositionScalesXByTheAspectRatio()
    {
        Game();   // a HUD element; 1024x768 is 1.33 against the 1.5 reference
        var go = Make(Vector3.zero, typeof(AutoScreenPosition));
        // Passing false keeps local values, so the localPosition set next is in the HUD's frame.
        go.transform.SetParent(GameObject.Find("ScreenController").transform, false);
        go.transform.localPosition = new Vector3(300, 1, 200);
        Engine.Frame();
        // Only x is scaled: 300 × 1.333 / 1.5 = 266.67, while y and z stay.
        Near(new Vector3(266.67f, 1, 200), go.transform.localPosition);
    }

    [Fact]
    public void DragTransformFollowsTheHeldMouseAndTintsOnHover()
    {
        Play.Load("Credits");   // under the Credits camera (looking down +z, 10 units high)
        var go = Make(new Vector3(2, 1, 0), typeof(BoxCollider), typeof(MeshRenderer), typeof(DragTransform));
        go.renderer.material = new Material { color = Color.red };
        Engine.Frame();
        var at = Engine.ScreenPointOf(go);
        Engine.SetMouse(at, false);
        Engine.Frame();
        // Hovering with the button up tints it blue.
        Assert.Equal(Color.blue, go.renderer.material.color);
        Engine.SetMouse(at + new Vector3(20, 10, 0), true);   // grabbed off its centre
        Engine.Frame();
        Engine.SetMouse(at + new Vector3(116, 58, 0), true);
        Engine.Frame();
        // The grab is 20,10 px off centre and the mouse then moves a further 96,48 px. The object
        // moves by that delta, 1.25 and 0.625 units, to 3.25,1.625, rather than jumping to the
        // cursor.
        Near(new Vector3(3.25f, 1.625f, 0), go.transform.position);   // 96 px of 1024 is 1.25 units
        Engine.SetMouse(at + new Vector3(300, 0, 0), false);
        Engine.Frame();
        Engine.Frame();
        Near(new Vector3(3.25f, 1.625f, 0), go.transform.position);   // let go: it stays
        Assert.Equal(Color.red, go.renderer.material.color);          // and the mouse left it
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NavPointsControllerDrawsItsPath()
    {
        Game();   // a path from the spawn points to the target; the editor would draw it
        var nav = Make(new Vector3(1, 2, 3), typeof(NavPointsController)).GetComponent<NavPointsController>();
        // The null entry breaks the path: no segment goes into or out of it.
        var t = new[] { "SpawnPoint01", "SpawnPoint02", null, "HeroTarget", "EnemyTarget" }
            .Select(n => n == null ? null : GameObject.Find(n).transform).ToArray();
        nav.navPoints = t;
        nav.OnDrawGizmos();
        nav.OnDrawGizmosSelected();
        Assert.Equal(new[] { (t[0].position, t[1].position, Color.blue), (t[3].position, t[4].position, Color.blue) }, Gizmos.lines);
        // Together the two calls record only the two blue segments around the null and one white
        // sphere of radius 5 at the controller's own position.
        Assert.Equal(new[] { (new Vector3(1, 2, 3), 5f, Color.white) }, Gizmos.spheres);
    }

    [Fact]
    public void DebugControllerKeepsItsLastLines()
    {
        Game();
        var debug = Make(Vector3.zero, typeof(GUIText), typeof(DebugController)).GetComponent<DebugController>();
        debug.debugText = debug.GetComponent<GUIText>();
        // Three slots; the static print reaches this instance.
        debug.log = new string[3];
        DebugController.print("a");
        DebugController.print("b");
        // Each slot is followed by a newline, and the unused third slot stays empty.
        Assert.Equal("a\nb\n\n", debug.debugText.text);
        DebugController.print("c");
        DebugController.print("d");
        // The fourth line pushes out the oldest, "a".
        Assert.Equal("b\nc\nd\n", debug.debugText.text);
    }

    [Fact]
    public void EffectsEmitOnTheirScheduleAndAutoDestroyEnds()
    {
        Game();   // an explosion's parts, made where a bomb went off
        // Each digit of Emits follows this order.
        var kinds = new[] { typeof(EmitStopSoon), typeof(EmitStop), typeof(EmitStopLate), typeof(Delay), typeof(DelaySmoke) };
        var emitters = kinds.Select(k => Make(Vector3.zero, typeof(ParticleEmitter), k).particleEmitter).ToArray();
        var gone = Make(Vector3.zero, typeof(AutoDestroy));
        gone.GetComponent<AutoDestroy>().time = 2;
        // Runs until the absolute time until and returns one digit per emitter, 1 while it emits.
        string Emits(float until)
        {
            Engine.RunSeconds(until - Time.time);
            return string.Concat(emitters.Select(e => e.emit ? "1" : "0"));
        }
        float t0 = Time.time;
        Assert.Equal("11100", Emits(t0 + 0.3f));
        Assert.Equal("01111", Emits(t0 + 1.2f));
        // By 1.6 s Delay has stopped while EmitStop, EmitStopLate and DelaySmoke still emit.
        Assert.Equal("01101", Emits(t0 + 1.6f));
        Assert.True(gone != null);
        Assert.Equal("00100", Emits(t0 + 2.5f));
        // With time 2, AutoDestroy has removed its object between 1.6 s and 2.5 s; Unity's
        // equality reports destroyed objects as null.
        Assert.True(gone == null);
        Assert.Equal("00000", Emits(t0 + 3.5f));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FallingLeavesBurstHighEnergyParticles()
    {
        Game("GameScene", 2);   // level 2 keeps its leaves; the emitter on one of them
        var leaves = GameObject.Find("FallingLeaves/Leaves1");
        var emitter = leaves.AddComponent<ParticleEmitter>();
        // Registered as a prefab so that its instances are named LeafBurst(Clone).
        var burst = Engine.Prefab(new GameObject("LeafBurst"));
        leaves.AddComponent<FallingLeaves>().explosionObject = burst.transform;
        emitter.particles = new[] { 5f, 12f, 8f, 20f }.Select((e, i) => new Particle { energy = e, position = new Vector3(i, 9, 0) }).ToArray();
        Engine.Frame();
        // After one frame the 12 and 20 energy particles are gone, and the 5 and 8 remain.
        Assert.Equal(new[] { 5f, 8f }, emitter.particles.Select(p => p.energy));
        // One burst is made at each removed particle's position, x 1 and x 3.
        Assert.Equal(new[] { new Vector3(1, 9, 0), new Vector3(3, 9, 0) },
            Engine.LiveObjects.Where(o => o.name == "LeafBurst(Clone)").Select(o => o.transform.position));
    }

    [Fact]
    public void AnimateBackgroundPulses()
    {
        Play.Load("MainMenu");   // a background behind the menu
        var bg = Make(Vector3.zero, typeof(AnimateBackground));
        bg.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        Engine.RunSeconds(0.9f);
        // Unchanged for the first 0.9 s.
        Near(new Vector3(1.2f, 1.2f, 1), bg.transform.localScale, 0.001f);
        Engine.RunSeconds(15.1f);
        // At 16 s x and y have dropped 0.1 and z 0.15. At 31 s the scale reaches 1,1,0.7, and by
        // 61 s it is back at its start.
        Near(new Vector3(1.1f, 1.1f, 0.85f), bg.transform.localScale, 0.01f);
        Engine.RunSeconds(15);
        Near(new Vector3(1, 1, 0.7f), bg.transform.localScale, 0.01f);
        Engine.RunSeconds(30);
        Near(new Vector3(1.2f, 1.2f, 1), bg.transform.localScale, 0.01f);
    }

    [Fact]
    public void CoinsRiseAndSpin()
    {
        var gm = Game();
        // A kill's money bag (MoneyBagController) rises to y 5 spinning, then drops and is gone.
        gm.createCoin(Make(new Vector3(2, 0, 0)).transform);
        Engine.RunSeconds(1.5f);
        var bag = GameObject.Find("MoneyBag(Clone)");
        // Above y 4.9 at 1.5 s and turned on z, so it spins as it rises.
        Assert.True(bag.transform.position.y > 4.9f);
        Assert.NotEqual(0f, bag.transform.eulerAngles.z);
        Engine.RunSeconds(1.7f);
        // Gone 3.2 s after the kill.
        Assert.True(bag == null);
        // A coin (CoinController, placed by no builder) rises 1.5 over its spawn point, spinning on.
        var coin = Make(new Vector3(3, 0, 0), typeof(CoinController));
        // The coin's target is spawnPoint plus 1.5 on y.
        coin.GetComponent<CoinController>().spawnPoint = new Vector3(3, 0, 0);
        Engine.RunSeconds(0.3f);
        // Partway up at 0.3 s, so it eases rather than jumps.
        Assert.InRange(coin.transform.position.y, 0.7f, 1.1f);
        Engine.RunSeconds(1);
        Assert.InRange(coin.transform.position.y, 1.5f, 1.56f);
        var turn = coin.transform.rotation;
        Engine.RunSeconds(0.5f);
        Assert.InRange(coin.transform.position.y, 1.5f, 1.56f);
        // Its height holds at the top while its rotation keeps changing.
        Assert.NotEqual(turn, coin.transform.rotation);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PurchaseConfirmationPanelSlidesInAndBack()
    {
        var gm = Game();
        var panel = PurchaseConfirmationPanel.sharedInstance().transform;
        Play.Click(gm.btnOpenShopping);
        Engine.RunSeconds(0.5f);
        InAppBillingManager.answersPaid = true;
        try {
            Play.Click(ShoppingController.sharedInstance().btnExtraBombs);
        } finally {
            InAppBillingManager.answersPaid = false;
        }
        Assert.Equal("10 extra bombs added", panel.GetComponent<PurchaseConfirmationPanel>().textConfirmationText.text);
        Assert.InRange(panel.position.z, 30, 45);   // 5 a frame from 50
        Engine.RunSeconds(0.6f);
        // It reaches -100 within 0.6 s and holds there for at least 0.4 s.
        Assert.Equal(-100f, panel.position.z);
        Engine.RunSeconds(0.4f);
        Assert.Equal(-100f, panel.position.z);      // a pause, then back
        Engine.RunSeconds(0.8f);
        // Back at its resting z of 50 after the hold.
        Assert.Equal(50f, panel.position.z);
        Assert.Empty(Engine.Errors);
    }
}
