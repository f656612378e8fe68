/*
 * Scene tests that load a level or the main scene through the statically imported Host helpers,
 * then move the player, advance time with Engine.Run or Engine.Step, and check the results. They
 * cover camera clamping, shake and locking, parallax, zone activation, sound rules, tile blinking
 * and logged Android calls. Each test starts with Level or Main before touching any object.
 */
using UnityEngine;
using UnityEngine.UI;
using Tiled2Unity;
using Xunit;
using static Host;

public class WorldTests
{
    /// <summary>
    /// Looks the component up again on each read and keeps no cached reference.
    /// </summary>
    static MainCamera Mc { get { return Camera.main.GetComponent<MainCamera>(); } }
    static Vector3 Cam { get { return Camera.main.transform.position; } }
    /// <summary>
    /// Reads the camera's non-public Shake member through Host's Private helper and casts it to
    /// float.
    /// </summary>
    static float Amplitude { get { return (float)Private(Mc, "Shake"); } }

    [Fact]
    public void L15_CameraFollowsInsideTheLimitsShakesAndLocks()
    {
        Level();
        Place(Player, 10, 0);
        Player.GetComponent<Controller>().LockRgb();
        Engine.Run(0.1f);
        // After only 0.1 seconds the camera must sit strictly between its start and the player at
        // x 10. This checks that it eases toward the player rather than jumping.
        Assert.InRange(Cam.x, 0.5f, 9.5f);
        Engine.Run(2);
        Assert.Equal(10, Cam.x, 1);
        Assert.Equal(2, Cam.y, 1);
        Place(Player, -98, 18);
        Player.GetComponent<Controller>().LockRgb();
        Engine.Run(3);
        // The expected values assume a left edge of -100 and a top edge of 20, with a 0.5 margin.
        // With size 5 at 1920 by 1080, the half width is about 8.889, so x is about -90.61. The
        // half height is 5, so y is 20 - 5 - 0.5 = 14.5.
        Assert.Equal(-100 + 5 * 1920f / 1080 + 0.5f, Cam.x, 2);
        Assert.Equal(20 - 5 - 0.5f, Cam.y, 2);
        Mc.ShakeCamera(0.5f, 0.3f, true);
        Engine.Run(0.2f);
        Assert.True(Mc.IsShake);
        // The shake moves y while x stays at its clamped value.
        Assert.NotEqual(20 - 5 - 0.5f, Cam.y);
        Assert.Equal(-100 + 5 * 1920f / 1080 + 0.5f, Cam.x, 2);
        Engine.Run(0.35f);
        Assert.True(Mc.IsShake);
        // The amplitude must lie strictly inside 0.05 to 0.45 partway through the shake.
        Assert.InRange(Amplitude, 0.05f, 0.45f);
        Engine.Run(1);
        Assert.False(Mc.IsShake);
        // With a second argument of 99 the shake is still running after 3 seconds, so only
        // EndShakeAnimation ends it.
        Mc.ShakeCamera(0.5f, 99, true);
        Engine.Run(3);
        Assert.True(Mc.IsShake);
        Mc.EndShakeAnimation();
        Engine.Run(1);
        Assert.False(Mc.IsShake);
        Mc.LockCameraPoint(new Vector2(-200, 50));
        Engine.Step();
        // A locked point applies after one step, and z is set to -10.
        Assert.Equal(new Vector3(-200, 50, -10), Cam);
        Mc.UnlockCameraPoint();
        Engine.Run(3);
        Assert.Equal(20 - 5 - 0.5f, Cam.y, 1);
        Mc.SetSizeCamera(7);
        // Changing the size takes effect at once, with no step. At 7 the Level text is hidden, and
        // at 5 it shows again.
        Assert.False(Player.transform.FindChild("Level").FindChild("Text").gameObject.activeSelf);
        Assert.Equal(7, Camera.main.orthographicSize);
        Mc.SetSizeCamera(5);
        Assert.True(Player.transform.FindChild("Level").FindChild("Text").gameObject.activeSelf);
    }

    [Fact]
    public void L15_ParallaxAndFlashLight()
    {
        Level();
        Engine.Run(1);
        float mountains = O("Mountains").transform.position.x, clouds = O("Clouds").transform.position.x, cam = Cam.x;
        Place(Player, 6, 0);
        Engine.Run(2);
        float moved = Cam.x - cam;
        // The layers move by a fixed share of the camera's travel. If the camera moves 6, the
        // mountains move 3 and the clouds move 1.2.
        Assert.Equal(moved * 0.5f, O("Mountains").transform.position.x - mountains, 2);
        Assert.Equal(moved * 0.2f, O("Clouds").transform.position.x - clouds, 2);
        O("FlashLight").GetComponent<FlashLight>().OnFlashLight();
        Image image = O("FlashLight/Image").GetComponent<Image>();
        Assert.True(image.gameObject.activeSelf);
        Assert.Equal(0, image.color.a);
        Engine.Step();
        // Alpha starts at 0 and is 204/255, about 0.8, after one step. After 0.1 seconds the image
        // is inactive and alpha is back at 1.
        Assert.Equal(204 / 255f, image.color.a, 3);
        Engine.Run(0.1f);
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(1, image.color.a);
    }

    [Fact]
    public void L16_ZonesShowTheirObjectsOnce()
    {
        Level();
        GameObject hidden = O("Raditz (1)");
        Place(Player, -24, 0);
        Engine.Step();
        Engine.Step();
        // Two steps pass before this check. GameObject's bool conversion is false for a null
        // result from Find.
        Assert.True(hidden.activeSelf);
        Assert.False(GameObject.Find("Call Op"));
        Assert.False(GameObject.Find("Optimization"));
        Place(Player, -26, 0);
        Engine.Step();
        Assert.True(O("Rock Move").activeSelf);
        O("Rock Move").SetActive(false);
        // Leaving the zone and coming back turns Rock Move on again after it was switched off.
        Place(Player, -20, 0);
        Engine.Step();
        Place(Player, -26, 0);
        Engine.Step();
        Assert.True(O("Rock Move").activeSelf);
        Object.Destroy(O("Rock Move"));
        Place(Player, -20, 0);
        Engine.Step();
        Place(Player, -26, 0);
        Engine.Step();
        Engine.Step();
        // After Rock Move is destroyed, re-entering leaves no Open Objs object in the scene.
        Assert.False(GameObject.Find("Open Objs"));
    }

    [Fact]
    public void L16_BigOptimizationBySideAndSavePoint()
    {
        Level();
        GameObject bai = O("Bai Quai");
        Place(Player, -49.5f, 0);
        Engine.Run(0.1f);
        // The trigger lies between -49.5 and -50.5, and moving back to -45 does not hide Bai Quai
        // again.
        Assert.False(bai.activeSelf);
        Place(Player, -50.5f, 0);
        Engine.Run(0.1f);
        Assert.True(bai.activeSelf);
        Place(Player, -45, 0);
        Engine.Run(0.1f);
        Assert.True(bai.activeSelf);
        bai.SetActive(false);
        Place(Player, -55, 0);
        Engine.Step();
        // Reaching -55 stores the save point and turns Bai Quai back on.
        Assert.Equal(new Vector2(-55, 0), Library.Point);
        Assert.True(bai.activeSelf);
    }

    [Fact]
    public void L18_SoundManagerRulesAndMainAudio()
    {
        Level();
        SoundManager sm = O("Sound Manager").GetComponent<SoundManager>();
        AudioSource[] au = O("Sound Manager").GetComponents<AudioSource>();
        sm.PlaySound(3, 2, false);
        sm.PlaySound(4, 2, false);
        // A second non-forced play on source 2 keeps Sound 3, while the forced call at 140
        // replaces it and loops.
        Assert.Equal("Sound 3", au[2].clip.name);
        sm.PlaySound(5, 2, true, true);
        Assert.Equal("Sound 5", au[2].clip.name);
        Assert.True(au[2].loop);
        Engine.Run(1);
        Assert.True(au[2].isPlaying);
        sm.UnLoopAudios();
        Engine.Run(0.6f);
        // Once UnLoopAudios clears the loop, the clip ends within 0.6 seconds.
        Assert.False(au[2].isPlaying);
        sm.PlaySound(6, 2, true);
        sm.StopSound(2);
        Assert.False(au[2].isPlaying);
        Library.SoundFx = 0;
        sm.PlaySound(7, 2, true);
        // With SoundFx at 0, PlaySound starts nothing, and SetVolumeSoundFx sets source 5's volume
        // to 0.
        Assert.False(au[2].isPlaying);
        sm.SetVolumeSoundFx();
        Assert.Equal(0, au[5].volume);
        MainAudio.Instance.SoundClick();
        Assert.True(O("Main Audio").GetComponents<AudioSource>()[1].isPlaying);
        Assert.True(O("Main Audio").GetComponents<AudioSource>()[0].isPlaying);
    }

    [Fact]
    public void L19_TiledComponents()
    {
        Level();
        MeshRenderer tile = O("Tile").GetComponent<MeshRenderer>();
        Engine.Run(0.2f);
        // The tile's renderer is off at 0.2 seconds, on at 0.3, off at 0.55 and on at 1.25.
        Assert.False(tile.enabled);
        Engine.Run(0.1f);
        Assert.True(tile.enabled);
        Engine.Run(0.25f);
        Assert.False(tile.enabled);
        Engine.Run(0.7f);
        Assert.True(tile.enabled);
        Assert.Equal(new Color(1, 1, 1, 0.5f), O("Map Layer").GetComponent<MeshRenderer>().material.GetColor("_Color"));
        GameObject import = new GameObject("Import", typeof(ImportBehaviour));
        Engine.Step(); Engine.Step(); Engine.Step();
        // Count tallies logged messages. Three steps with the import object give three warnings,
        // and destroying it brings the total matching "left in scene" to four.
        Assert.Equal(3, Count("ImportBehaviour based on '' left in scene"));
        Object.Destroy(import);
        Engine.Run(0.1f);
        Assert.Equal(4, Count("left in scene"));
    }

    [Fact]
    public void L20_MobileAdsClientInitialisesWithTheActivity()
    {
        Main();
        GoogleMobileAds.Android.MobileAdsClient.Instance.Initialize("app-1");
        // Initialize is checked only through the Java calls it logs.
        Assert.True(Logged("Android com.unity3d.player.UnityPlayer.currentActivity()"));
        Assert.True(Logged("Android com.google.android.gms.ads.MobileAds.initialize(com.unity3d.player.UnityPlayer.currentActivity, app-1)"));
    }
}
