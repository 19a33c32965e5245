/*
 * Each test boots the game, builds a small object tree by hand, adds effect components with their
 * fields set, and then drives simulated time with EngineLoop.Run or Step. Afterwards it checks
 * activity, transforms, material values or pool state. Off makes objects inactive so their fields
 * are in place before the components' OnEnable runs, and activating them starts the effect. Child
 * parents objects without changing their local transform. Private fields the effects read are
 * filled by reflection through Set. Most time checks come in pairs, one just before an event and
 * one just after it, to bracket when it happens.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The effect scripts over simulated time, each on an object built here as its view would hold it.
/// </summary>
public class EffectTests : GameRun
{
    [Fact]
    public void RestartTweenReplaysItsTweenAndTheOneShotTogglesEveryCycle()
    {
        Boot();
        // All four components go on fx, which stays inactive until their fields are set.
        GameObject fx = Off("fx");
        GameObject shown = Off("shown");
        GameObject hidden = new GameObject("hidden");
        // on shows shown after its 0.5 s delay and then disables itself.
        AutoActive_enabled on = fx.AddComponent<AutoActive_enabled>();
        on.hide = shown;
        on.delay = 0.5f;
        // off has no delay set here, and the checks place its hiding of hidden between 0.6 s and
        // 1.1 s.
        AutoDeactive_enabled off = fx.AddComponent<AutoDeactive_enabled>();
        off.show = hidden;
        TweenScale tween = fx.AddComponent<TweenScale>();
        tween.from = Vector3.zero;
        tween.duration = 0.5f;
        // RestartTween is given fx itself. The later checks expect on and off to be enabled again
        // and the tween to replay.
        fx.AddComponent<RestartTween>().obj = new[] { fx };
        fx.SetActive(true);

        // At 0.6 s, on's delay has passed but off's has not.
        EngineLoop.Run(0.6f);
        Assert.True(shown.activeSelf);
        Assert.False(on.enabled);
        Assert.True(hidden.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.False(hidden.activeSelf);
        Assert.False(off.enabled);

        // Undo both effects so the replay can be seen to redo them.
        shown.SetActive(false);
        hidden.SetActive(true);
        EngineLoop.Run(1f);
        // By 2.1 s a restart has happened: both scripts are enabled again, and the scale is back
        // in its first half, between 0 and 0.5 of the way from zero.
        Assert.True(on.enabled && off.enabled);
        Assert.InRange(tween.transform.localScale.x, 0f, 0.5f);
        EngineLoop.Run(1.1f);
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);
        // At 3.2 s the replayed cycle has shown shown, hidden hidden and finished the tween at
        // full scale.
        Assert.Equal(Vector3.one, tween.transform.localScale);

        // Hidden while it waits and shown again, it goes on replaying.
        fx.SetActive(false);
        // The replay survives a deactivation. 2.1 s after fx is shown again, the tween is once
        // more near its start.
        EngineLoop.Run(0.5f);
        fx.SetActive(true);
        EngineLoop.Run(2.1f);
        Assert.InRange(tween.transform.localScale.x, 0f, 0.5f);
    }

    [Fact]
    public void AutoActivesShowsInTurnAndAutoDeactiveHidesAfterEveryEnable()
    {
        Boot();
        GameObject fx = Off("fx");
        GameObject first = Off("first"), second = Off("second"), shown = new GameObject("shown");
        AutoActives actives = fx.AddComponent<AutoActives>();
        actives.Hide = new[] { first, second };
        // With a set to 0.3, the checks expect first to be shown by 0.4 s and second only by 0.7
        // s.
        actives.a = 0.3f;
        AutoDeactive deactive = fx.AddComponent<AutoDeactive>();
        deactive.show = shown;
        // deactive hides shown after 0.5 s, so shown is still active at 0.4 s and gone at 0.7 s.
        deactive.delay = 0.5f;
        fx.SetActive(true);

        EngineLoop.Run(0.4f);
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);
        Assert.True(shown.activeSelf);
        EngineLoop.Run(0.3f);
        Assert.True(second.activeSelf);
        Assert.False(shown.activeSelf);

        // Resets shown and toggles fx off and on. The hide must happen again after this new
        // enable.
        shown.SetActive(true);
        fx.SetActive(false);
        fx.SetActive(true);
        EngineLoop.Run(0.6f);
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void ShowUpEffectShowsItsPartsAndTheDirtDestroysItselfAfterItsDelay()
    {
        Boot();
        GameObject birth = Off("birth");
        GameObject dirt = Child(birth, "dirt"), suprise = Child(birth, "suprise"), rock = Child(birth, "rock");
        // The parts start hidden, and the dirt's tween and AutoDestroy start disabled, so only the
        // effect's calls can turn them on.
        suprise.SetActive(false);
        rock.SetActive(false);
        TweenScale dirtTween = dirt.AddComponent<TweenScale>();
        dirtTween.enabled = false;
        AutoDestroy autoDestroy = dirt.AddComponent<AutoDestroy>();
        autoDestroy.delayTime = 1f;
        autoDestroy.enabled = false;
        ShowUpEffect effect = birth.AddComponent<ShowUpEffect>();
        effect.dirt = dirtTween;
        effect.suprise = suprise;
        effect.rock = rock;
        birth.SetActive(true);

        // The three calls are made directly, with no frame between them.
        effect.Warning();
        effect.ShowRock();
        effect.ShowupEffect();
        Assert.True(suprise.activeSelf && rock.activeSelf && dirtTween.enabled);
        EngineLoop.Run(0.9f);
        // Unity's overloaded == makes a destroyed object equal null. The dirt is still alive at
        // 0.9 s and destroyed by 1.1 s, around its 1 s delayTime.
        Assert.False(dirt == null);
        EngineLoop.Run(0.2f);
        Assert.True(dirt == null);
    }

    [Fact]
    public void PooledEffectsGoBackToTheirPoolAfterTheirLifeTime()
    {
        Boot();
        // The flash comes from the shared UI pool as it is. The other two pools are replaced by
        // fresh SpawnPools that hold only the inactive Shot prefab, whose AutoRelaseSelf lasts 0.5
        // s.
        Transform flash = UIManager.uiPool.Spawn("Effect_Flash");
        GameObject shot = Off("Shot");
        shot.AddComponent<AutoRelaseSelf>().lifeTime = 0.5f;
        UIManager.playerSpawnPool = new GameObject("players").AddComponent<SpawnPool>();
        UIManager.playerSpawnPool.prefabs = new[] { shot };
        UIManager.enemySpawnPool = new GameObject("enemies").AddComponent<SpawnPool>();
        UIManager.enemySpawnPool.prefabs = new[] { shot };
        Transform mine = UIManager.playerSpawnPool.Spawn("Shot");
        Transform theirs = UIManager.enemySpawnPool.Spawn("Shot");

        // At 0.4 s all three are still spawned. By 0.6 s each has been despawned and deactivated,
        // the flash in the same window as the 0.5 s shots.
        EngineLoop.Run(0.4f);
        Assert.True(UIManager.uiPool.IsSpawned(flash) && UIManager.playerSpawnPool.IsSpawned(mine) && UIManager.enemySpawnPool.IsSpawned(theirs));
        EngineLoop.Run(0.2f);
        Assert.False(UIManager.uiPool.IsSpawned(flash) || UIManager.playerSpawnPool.IsSpawned(mine) || UIManager.enemySpawnPool.IsSpawned(theirs));
        Assert.False(flash.gameObject.activeSelf || mine.gameObject.activeSelf || theirs.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MaterialAndLightEffectsFadeGrowAndFlickerOverTime()
    {
        Boot();
        GameObject fx = new GameObject("fx");
        MeshRenderer renderer = fx.AddComponent<MeshRenderer>();
        // One object carries all five effects, so they act on the same material and light. _Power
        // starts at 2.
        renderer.material.SetFloat("_Power", 2);
        fx.AddComponent<AutoBlack>().speed = 1;
        AlphatoZero1 alpha = fx.AddComponent<AlphatoZero1>();
        alpha.speed = 2;
        fx.AddComponent<AutoBoom>().Speed = 0.25f;
        fx.AddComponent<Light>();
        AutoLight flicker = fx.AddComponent<AutoLight>();
        flicker.IntensityMIN = 2;
        flicker.speed = 0.3f;

        // After 0.3 s, red has darkened to about 0.7, tint alpha has fallen to about 0.4, _Power
        // has risen past 3.1 and the light has an intensity of at least IntensityMIN 2.
        EngineLoop.Run(0.3f);
        Assert.InRange(renderer.material.color.r, 0.68f, 0.74f);
        Assert.InRange(renderer.material.GetColor("_TintColor").a, 0.38f, 0.44f);
        Assert.InRange(renderer.material.GetFloat("_Power"), 3.1f, 3.3f);
        Assert.InRange(fx.GetComponent<Light>().intensity, 2f, 8f);
        // At 2 s, _Power has settled at 8, tint alpha is at zero or below and the light is fully
        // off.
        EngineLoop.Run(1.7f);
        Assert.InRange(renderer.material.GetFloat("_Power"), 8f, 8.1f);
        Assert.True(renderer.material.GetColor("_TintColor").a <= 0);
        Assert.Equal(0, fx.GetComponent<Light>().intensity);

        // Toggling AlphatoZero1 puts tint alpha back to 1 at once, with no frame run in between.
        alpha.enabled = false;
        alpha.enabled = true;
        Assert.Equal(1, renderer.material.GetColor("_TintColor").a);
    }

    [Fact]
    public void AutoshakeShakesAfterItsDelayWithinItsPowerThenRestsAtZero()
    {
        Boot();
        GameObject fx = Off("fx");
        // Starting away from the origin shows that the shake happens around zero, not around this
        // starting point.
        fx.transform.localPosition = new Vector3(1, 1, 0);
        autoshake shake = fx.AddComponent<autoshake>();
        shake.Delay = 1;
        shake.PowerX = shake.PowerY = 1;
        shake.DurTime = 1;
        fx.SetActive(true);

        // Before the 1 s delay the position is untouched. Just after it, the object sits near
        // zero, within ±0.5.
        EngineLoop.Run(0.9f);
        Assert.Equal(new Vector3(1, 1, 0), fx.transform.localPosition);
        EngineLoop.Run(0.2f);
        Assert.InRange(fx.transform.localPosition.x, -0.5f, 0.5f);
        Assert.InRange(fx.transform.localPosition.y, -0.5f, 0.5f);
        // It shakes for its whole second, more weakly towards the end.
        EngineLoop.Run(0.5f);
        // From 1.7 s to 1.9 s it is still moving, but within ±0.2, the weaker tail of its 1 s
        // DurTime.
        for (int i = 0; i < 3; i++)
        {
            EngineLoop.Run(0.1f);
            Assert.NotEqual(Vector3.zero, fx.transform.localPosition);
            Assert.InRange(fx.transform.localPosition.x, -0.2f, 0.2f);
            Assert.InRange(fx.transform.localPosition.y, -0.2f, 0.2f);
        }
        // At 2.1 s, past Delay plus DurTime, it rests exactly at zero.
        EngineLoop.Run(0.2f);
        Assert.Equal(Vector3.zero, fx.transform.localPosition);
    }

    [Fact]
    public void ParticleAutoScaleScalesItsParticlesWithItselfOrItsParent()
    {
        Boot();
        GameObject root = new GameObject("root");
        GameObject fx = Child(root, "fx");
        GameObject own = Child(fx, "own"), parents = Child(fx, "parents");
        // Both particle objects start at (1, 2, 1). The Step runs the scripts once with these base
        // scales before any scale changes.
        own.transform.localScale = parents.transform.localScale = new Vector3(1, 2, 1);
        ParticleAutoScale byOwn = fx.AddComponent<ParticleAutoScale>();
        byOwn.par = new[] { own };
        ParticleAutoScale byParent = fx.AddComponent<ParticleAutoScale>();
        byParent.par = new[] { parents };
        byParent.needParentScale = true;
        EngineLoop.Step();

        // byOwn multiplies by fx's scale of 2, giving (2, 4, 2). byParent follows root's scale of
        // 3 instead, giving (3, 6, 3).
        fx.transform.localScale = Vector3.one * 2;
        root.transform.localScale = Vector3.one * 3;
        EngineLoop.Step();
        Assert.Equal(new Vector3(2, 4, 2), own.transform.localScale);
        Assert.Equal(new Vector3(3, 6, 3), parents.transform.localScale);
        // Reset puts own back to its base scale with no frame step.
        byOwn.Reset();
        Assert.Equal(new Vector3(1, 2, 1), own.transform.localScale);
    }

    [Fact]
    public void FrameAnimationStepsThroughItsTilesAndLoopsAfterItsDelay()
    {
        Boot();
        GameObject fx = new GameObject("fx");
        Material material = fx.AddComponent<MeshRenderer>().material;
        FrameAnimation frames = fx.AddComponent<FrameAnimation>();
        // On a 2 by 2 sheet each tile is half the texture each way, and the first tile is the
        // top-left one at offset (0, 0.5).
        frames.tileX = 2;
        frames.tileY = 2;
        frames.framerate = 8;
        frames.delaytime = 0.45f;
        frames.loop = true;

        EngineLoop.Step();
        Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureScale("_MainTex"));
        Assert.Equal(new Vector2(0, 0.5f), material.GetTextureOffset("_MainTex"));
        // At 8 frames a second the tiles move on to the top-right (0.5, 0.5) by 0.2 s and to the
        // last tile, bottom-right (0.5, 0), by 0.5 s.
        EngineLoop.Run(0.2f);
        Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureOffset("_MainTex"));
        EngineLoop.Run(0.3f);
        Assert.Equal(new Vector2(0.5f, 0), material.GetTextureOffset("_MainTex"));
        // With loop on, the last tile holds through the 0.45 s delay. It is unchanged at 0.9 s and
        // back to the first tile at 1.1 s.
        EngineLoop.Run(0.4f);
        Assert.Equal(new Vector2(0.5f, 0), material.GetTextureOffset("_MainTex"));
        EngineLoop.Run(0.2f);
        Assert.Equal(new Vector2(0, 0.5f), material.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void SceneCollectionsAnimationFliesInTheChosenIconAndHidesBothWhenDisabled()
    {
        Boot();
        GameObject root = new GameObject("SceneCollections");
        GameObject puzzle = Child(root, "puzzle"), collection = Child(root, "collection");
        // Both icons start hidden, and Build is told which one to show.
        puzzle.SetActive(false);
        collection.SetActive(false);
        SceneCollectionsAnimation effect = root.AddComponent<SceneCollectionsAnimation>();
        effect.rootTr = root.AddComponent<TweenRotation>();
        effect.puzzleTp = puzzle.AddComponent<TweenPosition>();
        effect.collectionTp = collection.AddComponent<TweenPosition>();
        effect.puzzle = puzzle;
        effect.collection = collection;
        effect.rootTr.to = new Vector3(0, 0, 90);
        effect.puzzleTp.to = new Vector3(0, 100, 0);
        effect.rootTr.duration = effect.puzzleTp.duration = 0.5f;

        // After 0.6 s, past the 0.5 s tweens, puzzle has flown to (0, 100, 0) and the root has
        // turned 90 degrees, while collection stays hidden.
        effect.Build("puzzle");
        EngineLoop.Run(0.6f);
        Assert.True(puzzle.activeSelf);
        Assert.False(collection.activeSelf);
        Assert.Equal(new Vector3(0, 100, 0), puzzle.transform.localPosition);
        Assert.Equal(90, root.transform.localEulerAngles.z, 3);
        // Deactivating the root sets puzzle itself inactive, not just hidden through its parent.
        root.SetActive(false);
        Assert.False(puzzle.activeSelf);
    }

    [Fact]
    public void WeaponEffectBrightensTheWeaponAndAddsGlowStarsAndLightningByLevel()
    {
        Boot();
        GameObject weapon = new GameObject("weapon");
        weapon.AddComponent<MeshFilter>().mesh = new Mesh();
        // The emission starts red, so a changed red channel shows that Build set its own value.
        weapon.AddComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.red);
        WeaponEffect effect = new GameObject("WeaponEffect").AddComponent<WeaponEffect>();
        ParticleSystem glow = Particles(effect, "glow"), star = Particles(effect, "star"), lightning = Particles(effect, "lightning");
        // glowRenderer is private too, so Set fills it like the three particle fields.
        Set(effect, "glowRenderer", glow.gameObject.AddComponent<ParticleSystemRenderer>());

        // At level 5, the emission red becomes 150/255, glow is on at 20 per second, and star and
        // lightning are off.
        effect.Build(weapon, 5);
        Assert.Equal(150f / 255f, weapon.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r, 3);
        Assert.True(glow.gameObject.activeSelf);
        Assert.Equal(20, glow.emission.rateOverTime.constant);
        Assert.False(star.gameObject.activeSelf || lightning.gameObject.activeSelf);
        // Level 10 adds star at size 0.15 and lightning shaped on the weapon's own mesh.
        effect.Build(weapon, 10);
        Assert.True(star.gameObject.activeSelf && lightning.gameObject.activeSelf);
        Assert.Equal(0.15f, star.main.startSize.constant);
        Assert.Same(weapon.GetComponent<MeshFilter>().mesh, lightning.shape.mesh);
    }

    /// <summary>
    /// Makes a child named after the field, adds a ParticleSystem to it and assigns that to the
    /// private field of the same name on effect.
    /// </summary>
    static ParticleSystem Particles(WeaponEffect effect, string field)
    {
        ParticleSystem particles = Child(effect.gameObject, field).AddComponent<ParticleSystem>();
        Set(effect, field, particles);
        return particles;
    }

    /// <summary>
    /// Finds only non-public instance fields declared on the object's own type. A wrong name makes
    /// GetField return null, so SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>An inactive object, so its scripts' fields are set before their OnEnable.</summary>
    static GameObject Off(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as created, so its
        // world transform follows the parent's.
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
